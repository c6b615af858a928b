/*
 * Stand-in for LK_rfidreader64.dll, the native library of the LK smart-tray RFID reader that
 * LKRFIDReader calls (mapped to libLK_rfidreader64.so by the dllmap in MealBusiness.exe.config).
 * There is no reader here: the tray is a text file, one plate UID a line, named by the
 * environment variable LK_RFIDREADER_TRAY (LK_rfidreader64.tray in the working folder when it is
 * not set). devConnect answers 1 (connected) when that file can be read, else 0; InventoryB reads
 * the plates on it; GetDatasB hands them out one a call as "n:UID", then answers 0.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_TAGS 64

static char tags[MAX_TAGS][64];
static int tagCount = 0;
static int nextTag = 0;

static const char *TrayFile(void)
{
    const char *path = getenv("LK_RFIDREADER_TRAY");
    return path != NULL && path[0] != '\0' ? path : "LK_rfidreader64.tray";
}

int devConnect(int nComm, const char *szSetStr)
{
    FILE *tray = fopen(TrayFile(), "r");
    if (tray == NULL)
    {
        return 0;
    }
    fclose(tray);
    return 1;
}

int information(char *pInfo, int buflen)
{
    snprintf(pInfo, buflen, "LK RFID reader stand-in");
    return 1;
}

int InventoryB(int r_addr, int r_mode, char *pResultbuf)
{
    char line[64];
    FILE *tray = fopen(TrayFile(), "r");
    tagCount = 0;
    nextTag = 0;
    if (tray == NULL)
    {
        return 0;
    }
    while (tagCount < MAX_TAGS && fgets(line, sizeof line, tray) != NULL)
    {
        line[strcspn(line, "\r\n")] = '\0';
        if (line[0] != '\0')
        {
            strcpy(tags[tagCount++], line);
        }
    }
    fclose(tray);
    sprintf(pResultbuf, "%d", tagCount);
    return tagCount;
}

int GetDatasB(char *pResultbuf)
{
    if (nextTag >= tagCount)
    {
        pResultbuf[0] = '\0';
        return 0;
    }
    sprintf(pResultbuf, "%d:%s", nextTag + 1, tags[nextTag]);
    nextTag++;
    return 1;
}
