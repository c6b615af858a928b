/* Stand-in for the hotel PMS's native interface library WBJKApi.dll (Eissoft's SRWBIO), which
 * cannot be had here. It answers from a plain text file, WBJKApi.txt in the current directory
 * (or the file named by WBJKAPI_DATA): one line per answer, "type<TAB>request<TAB>reply".
 * A request found there returns 1 with its reply; any other returns 0 (no such guest or account). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

int SRWBIO(const char *type, const char *request, char *result, int del, int version, int handle)
{
    const char *path = getenv("WBJKAPI_DATA");
    char line[1024];
    FILE *file = fopen(path ? path : "WBJKApi.txt", "r");
    result[0] = 0;
    if (!file)
        return 0;
    while (fgets(line, sizeof line, file)) {
        char *tab1 = strchr(line, '\t'), *tab2;
        if (!tab1 || !(tab2 = strchr(tab1 + 1, '\t')))
            continue;
        *tab1 = 0;
        *tab2 = 0;
        if (strcmp(line, type) == 0 && strcmp(tab1 + 1, request) == 0) {
            line[strcspn(tab2 + 1, "\r\n") + (tab2 + 1 - line)] = 0;
            strncpy(result, tab2 + 1, 199);
            result[199] = 0;
            fclose(file);
            return 1;
        }
    }
    fclose(file);
    return 0;
}
