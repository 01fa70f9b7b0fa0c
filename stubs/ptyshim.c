/* Stand-in helper for the stand-in DTU: an LD_PRELOAD library that lets Mono's SerialPort open a
 * pseudo-terminal. Mono sets DTR/RTS with the modem-line ioctls, which a pty refuses with ENOTTY;
 * here those calls succeed instead (TIOCMGET reports DTR, RTS, CTS, DSR and CD up).
 * Build: gcc -shared -fPIC -o stubs/libptyshim.so stubs/ptyshim.c
 * Use:   LD_PRELOAD=$PWD/stubs/libptyshim.so mono ...  (a real serial port needs none of it) */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list ap;
    void *arg;
    int ret;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    ret = real_ioctl(fd, request, arg);
    if (ret < 0 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
            *(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
        ret = 0;
    }
    return ret;
}
