/*
 * Lets Mono 6.8's SerialPort open a pseudo-terminal (the serial devices' stand-ins in the tests
 * are socat pseudo-terminal pairs). Mono sets the DTR and RTS lines on every open; a
 * pseudo-terminal has no modem lines, and on Linux 5.13 and later the kernel answers ENOTTY,
 * which Mono 6.8 takes for an error (later Mono versions accept it). This set_signal is Mono's,
 * but accepts ENOTTY; the tests map MonoPosixHelper's set_signal to it (SerialPair), and every
 * other MonoPosixHelper function comes from the real library this one links to.
 */
#include <errno.h>
#include <sys/ioctl.h>

int set_signal(int fd, int signal, int value)
{
    int signals, expected, activated;
    switch (signal)
    {
        case 1: expected = TIOCM_CD; break;
        case 2: expected = TIOCM_CTS; break;
        case 4: expected = TIOCM_DSR; break;
        case 8: expected = TIOCM_DTR; break;
        case 16: expected = TIOCM_RTS; break;
        default: return -1;
    }
    if (ioctl(fd, TIOCMGET, &signals) == -1)
    {
        return errno == EINVAL || errno == ENOTTY ? 1 : -1;
    }
    activated = (signals & expected) != 0;
    if (activated == value)
    {
        return 1;
    }
    if (value)
    {
        signals |= expected;
    }
    else
    {
        signals &= ~expected;
    }
    return ioctl(fd, TIOCMSET, &signals) == -1 ? -1 : 1;
}
