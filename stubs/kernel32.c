/*
 * Stand-in for the Windows kernel32.dll serial calls that src/RS232.cs makes, for Mono on
 * Linux (see README). Only those functions, doing the work on a tty; the program's
 * GPS_Viewer.exe.config maps kernel32.dll here. The structs follow the layouts RS232.cs
 * declares. Handles are the tty's file descriptors; functions answer 1 (TRUE) or 0 (FALSE).
 */
#include <errno.h>
#include <fcntl.h>
#include <poll.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <time.h>
#include <unistd.h>

typedef struct {
    int32_t DCBlength, BaudRate, fBinary, fParity, fOutxCtsFlow, fOutxDsrFlow, fDtrControl,
        fDsrSensitivity, fTXContinueOnXoff, fOutX, fInX, fErrorChar, fNull, fRtsControl,
        fAbortOnError, fDummy2;
    uint16_t wReserved, XonLim, XoffLim;
    uint8_t ByteSize, Parity, StopBits;
    char XonChar, XoffChar, ErrorChar, EofChar, EvtChar;
    uint16_t wReserved1;
} DCB;

typedef struct {
    int32_t ReadIntervalTimeout, ReadTotalTimeoutMultiplier, ReadTotalTimeoutConstant,
        WriteTotalTimeoutMultiplier, WriteTotalTimeoutConstant;
} COMMTIMEOUTS;

typedef struct {
    int32_t cbOutQue, cbInQue, fReserved, fTxim, fEof, fXoffSent, fXoffHold, fRlsdHold,
        fDsrHold, fCtsHold;
} COMSTAT;

#define PURGE_TXABORT 0x0001
#define PURGE_RXABORT 0x0002
#define PURGE_TXCLEAR 0x0004
#define PURGE_RXCLEAR 0x0008

#define MAX_HANDLES 1024
#define MAXDWORD -1

/* The timeouts set on each handle; a new handle starts with none set, all zero. */
static COMMTIMEOUTS timeouts[MAX_HANDLES];

static int valid(int h) { return h >= 0 && h < MAX_HANDLES && fcntl(h, F_GETFD) != -1; }

/* Opens the path after the "\\.\" device prefix; -1 when it can't be opened. */
int CreateFile(const char *name, uint32_t access, int share, int security, int disposition,
               int flags, int template_file)
{
    const char *prefix = "\\\\.\\";
    if (strncmp(name, prefix, strlen(prefix)) == 0)
        name += strlen(prefix);
    /* O_NONBLOCK only for the open itself, so it doesn't wait for carrier. */
    int fd = open(name, O_RDWR | O_NOCTTY | O_NONBLOCK);
    if (fd < 0)
        return -1;
    fcntl(fd, F_SETFL, fcntl(fd, F_GETFL) & ~O_NONBLOCK);
    if (fd < MAX_HANDLES)
        memset(&timeouts[fd], 0, sizeof(COMMTIMEOUTS));
    return fd;
}

/* A tty's queues have a fixed size under Linux. */
int SetupComm(int h, int in_queue, int out_queue) { return valid(h); }

int GetCommTimeouts(int h, COMMTIMEOUTS *t)
{
    if (!valid(h))
        return 0;
    *t = timeouts[h];
    return 1;
}

int SetCommTimeouts(int h, COMMTIMEOUTS *t)
{
    if (!valid(h))
        return 0;
    timeouts[h] = *t;
    return 1;
}

/* Reads "baud=4800 parity=N data=8 stop=1" into the DCB. */
int BuildCommDCB(const char *def, DCB *dcb)
{
    static const char parities[] = "NOEMS";
    int baud = 0, data = 8;
    char parity = 'N';
    float stop = 1;
    const char *p;
    if ((p = strstr(def, "baud=")) == NULL || sscanf(p, "baud=%d", &baud) != 1)
        return 0;
    if ((p = strstr(def, "parity=")) != NULL)
        sscanf(p, "parity=%c", &parity);
    if ((p = strstr(def, "data=")) != NULL)
        sscanf(p, "data=%d", &data);
    if ((p = strstr(def, "stop=")) != NULL)
        sscanf(p, "stop=%f", &stop);
    dcb->DCBlength = sizeof(DCB);
    dcb->BaudRate = baud;
    dcb->fBinary = 1;
    dcb->ByteSize = (uint8_t)data;
    dcb->Parity = (uint8_t)(strchr(parities, parity) ? strchr(parities, parity) - parities : 0);
    dcb->StopBits = stop == 2 ? 2 : (stop == 1 ? 0 : 1);
    return 1;
}

/* Puts the line in raw 8N1 at the DCB's rate. */
int SetCommState(int h, DCB *dcb)
{
    static const struct { int baud; speed_t speed; } rates[] = {
        {1200, B1200}, {2400, B2400}, {4800, B4800}, {9600, B9600}, {19200, B19200},
        {38400, B38400}, {57600, B57600}, {115200, B115200}, {230400, B230400}};
    struct termios tio;
    for (size_t i = 0; i < sizeof(rates) / sizeof(rates[0]); i++) {
        if (rates[i].baud != dcb->BaudRate)
            continue;
        if (tcgetattr(h, &tio) != 0)
            return 0;
        cfmakeraw(&tio);
        tio.c_cflag = (tio.c_cflag & ~(CSIZE | PARENB | CSTOPB | CRTSCTS)) | CS8 | CLOCAL | CREAD;
        tio.c_cc[VMIN] = 0;
        tio.c_cc[VTIME] = 0;
        cfsetispeed(&tio, rates[i].speed);
        cfsetospeed(&tio, rates[i].speed);
        return tcsetattr(h, TCSANOW, &tio) == 0;
    }
    return 0;
}

/* No line errors are kept; reports the bytes waiting in both queues. */
int ClearCommError(int h, int32_t *errors, COMSTAT *stat)
{
    int in = 0, out = 0;
    *errors = 0;
    if (ioctl(h, FIONREAD, &in) != 0)
        return 0;
    ioctl(h, TIOCOUTQ, &out);
    memset(stat, 0, sizeof(*stat));
    stat->cbInQue = in;
    stat->cbOutQue = out;
    return 1;
}

int PurgeComm(int h, uint32_t flags)
{
    int ok = valid(h);
    if (flags & (PURGE_RXABORT | PURGE_RXCLEAR))
        ok &= tcflush(h, TCIFLUSH) == 0;
    if (flags & (PURGE_TXABORT | PURGE_TXCLEAR))
        ok &= tcflush(h, TCOFLUSH) == 0;
    return ok;
}

static long now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec * 1000L + ts.tv_nsec / 1000000;
}

/* As the handle's timeouts say: a MAXDWORD interval with zero totals returns at once with at
 * most what is queued, possibly nothing. Otherwise it waits for count bytes, for no longer than
 * multiplier * count + constant ms when that is nonzero, and once a byte has come for no longer
 * than a nonzero interval between bytes. */
int ReadFile(int h, uint8_t *buf, int count, int *read_count, void *overlapped)
{
    int queued = 0;
    *read_count = 0;
    if (!valid(h))
        return 0;
    COMMTIMEOUTS t = timeouts[h];
    if (t.ReadIntervalTimeout == MAXDWORD && t.ReadTotalTimeoutMultiplier == 0 &&
        t.ReadTotalTimeoutConstant == 0) {
        if (ioctl(h, FIONREAD, &queued) != 0)
            return 0;
        if (queued == 0)
            return 1;
        ssize_t n = read(h, buf, queued < count ? queued : count);
        if (n < 0)
            return 0;
        *read_count = (int)n;
        return 1;
    }
    long total = (long)t.ReadTotalTimeoutMultiplier * count + t.ReadTotalTimeoutConstant;
    long end = now_ms() + total;
    while (*read_count < count) {
        long wait = total > 0 ? end - now_ms() : -1;
        if (total > 0 && wait <= 0)
            break;
        if (*read_count > 0 && t.ReadIntervalTimeout > 0 && (wait < 0 || t.ReadIntervalTimeout < wait))
            wait = t.ReadIntervalTimeout;
        struct pollfd p = {h, POLLIN, 0};
        int ready = poll(&p, 1, (int)wait);
        if (ready < 0 && errno == EINTR)
            continue;
        if (ready == 0)
            break;
        ssize_t n = ready < 0 ? -1 : read(h, buf + *read_count, count - *read_count);
        if (n <= 0)
            return 0;
        *read_count += (int)n;
    }
    return 1;
}

int WriteFile(int h, const uint8_t *buf, int count, int *written, void *overlapped)
{
    *written = 0;
    while (*written < count) {
        ssize_t n = write(h, buf + *written, count - *written);
        if (n < 0)
            return 0;
        *written += (int)n;
    }
    return 1;
}

int CloseHandle(int h) { return close(h) == 0; }

int FlushFileBuffers(int h) { return tcdrain(h) == 0; }
