/* Stand-in for the modem control lines of a serial port, which a pseudo-terminal lacks: preloaded into
 * the program that opens the modem's port (LD_PRELOAD=bin/libModemLines.so), it answers the line
 * ioctls that fail on a pseudo-terminal's line. Reading the lines (TIOCMGET) gives CTS, DSR and CD held
 * while the other end, the modem stand-in (Modem.exe), holds the line open, and none once it has gone;
 * setting DTR and RTS (TIOCMSET, TIOCMBIS, TIOCMBIC) succeeds. (Mono 6.8's SerialPort cannot open a
 * port whose lines cannot be set.) Every other ioctl, and these on a real port, go to the system. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <poll.h>
#include <stdarg.h>
#include <stddef.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>

#define PTY_SLAVE_MAJOR_FIRST 136
#define PTY_SLAVE_MAJOR_LAST 143

int ioctl(int fd, unsigned long request, ...)
{
    static int (*system_ioctl)(int, unsigned long, ...);
    struct stat line;
    struct pollfd other_end = { fd, POLLIN, 0 };
    va_list args;
    void *arg;
    int result, error;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (system_ioctl == NULL)
        system_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    result = system_ioctl(fd, request, arg);
    error = errno;
    if (result == 0 || (error != ENOTTY && error != EINVAL)
        || (request != TIOCMGET && request != TIOCMSET && request != TIOCMBIS && request != TIOCMBIC)
        || fstat(fd, &line) != 0 || !S_ISCHR(line.st_mode)
        || major(line.st_rdev) < PTY_SLAVE_MAJOR_FIRST || major(line.st_rdev) > PTY_SLAVE_MAJOR_LAST) {
        errno = error;
        return result;
    }
    if (request == TIOCMGET)
        *(int *)arg = poll(&other_end, 1, 0) >= 0 && !(other_end.revents & POLLHUP) ? TIOCM_CTS | TIOCM_DSR | TIOCM_CD : 0;
    return 0;
}
