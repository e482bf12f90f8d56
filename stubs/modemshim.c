/*
 * Stand-in for the modem lines of a serial port. A pseudo-terminal has no RTS, DTR, CTS or DSR and
 * refuses their ioctls (ENOTTY), so Mono's SerialPort cannot open one. Loaded with LD_PRELOAD, this
 * library answers the modem-line ioctls (TIOCMGET, TIOCMSET, TIOCMBIS, TIOCMBIC) itself where the
 * device refuses them; every other ioctl goes to the C library unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int modem_lines = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    void *argp;
    int result;

    va_start(args, request);
    argp = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, argp);
    if (result == -1) {
        switch (request) {
        case TIOCMGET: *(int *)argp = modem_lines; return 0;
        case TIOCMSET: modem_lines = *(int *)argp; return 0;
        case TIOCMBIS: modem_lines |= *(int *)argp; return 0;
        case TIOCMBIC: modem_lines &= ~*(int *)argp; return 0;
        }
    }
    return result;
}
