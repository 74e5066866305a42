/*
 * Stand-in for the Windows user32.dll calls of src/Win32Helper.cs and src/Frm_Main.cs, for
 * Mono on Linux (see README): the same work on the X display. A window handle is an X11
 * window id; under Mono's X11 driver a form's Handle is its client window, whose parent is
 * the form's frame. The program's GPS_Viewer.exe.config maps user32.dll here.
 */
#include <stdint.h>
#include <X11/Xlib.h>

typedef struct { int32_t Left, Top, Right, Bottom; } RECT;

static Display *dpy;
static int x_failed;
static int (*mono_handler)(Display *, XErrorEvent *);

static int on_error(Display *d, XErrorEvent *e)
{
    x_failed = 1;
    return 0;
}

/* Opens the display once and, until x_end, turns X errors into a failed call. */
static int x_begin(void)
{
    if (dpy == NULL && (dpy = XOpenDisplay(NULL)) == NULL)
        return 0;
    x_failed = 0;
    mono_handler = XSetErrorHandler(on_error);
    return 1;
}

static int x_end(void)
{
    XSync(dpy, False);
    XSetErrorHandler(mono_handler);
    return !x_failed;
}

/* The window that has the input focus. */
uintptr_t GetForegroundWindow(void)
{
    Window focus = 0;
    int revert;
    if (!x_begin())
        return 0;
    XGetInputFocus(dpy, &focus, &revert);
    x_end();
    return focus > PointerRoot ? focus : 0;
}

/* The outer rectangle, in screen coordinates, of the frame that holds the window. */
int GetWindowRect(uintptr_t hwnd, RECT *rect)
{
    Window root, parent, *children = NULL, child, frame = (Window)hwnd;
    unsigned int count;
    XWindowAttributes attr;
    int x = 0, y = 0, ok;
    if (hwnd == 0 || !x_begin())
        return 0;
    if (XQueryTree(dpy, frame, &root, &parent, &children, &count) && parent != root)
        frame = parent;
    if (children != NULL)
        XFree(children);
    ok = XGetWindowAttributes(dpy, frame, &attr) &&
         XTranslateCoordinates(dpy, frame, attr.root, 0, 0, &x, &y, &child);
    if (!x_end() || !ok)
        return 0;
    rect->Left = x - attr.border_width;
    rect->Top = y - attr.border_width;
    rect->Right = x + attr.width + attr.border_width;
    rect->Bottom = y + attr.height + attr.border_width;
    return 1;
}

/* Moves and sizes the window; false for a zero handle. */
int MoveWindow(uintptr_t hwnd, int x, int y, int width, int height, int repaint)
{
    if (hwnd == 0 || width <= 0 || height <= 0 || !x_begin())
        return 0;
    XMoveResizeWindow(dpy, (Window)hwnd, x, y, (unsigned)width, (unsigned)height);
    return x_end();
}
