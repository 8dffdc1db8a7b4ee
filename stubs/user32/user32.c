/* Stand-in for the few user32.dll functions that parts 038, 042 and 030 (for 026) call through P/Invoke: the window
 * text length, EM_LINEINDEX, and the window placement. Under Mono a window handle belongs to
 * Mono's own WinForms, so each call finds the managed control (Control.FromHandle) through the
 * Mono runtime that has loaded this library, and asks it. Built into bin/libuser32.so and mapped
 * by a <dllmap> in the calling assembly's .config. */
#include <string.h>
#include <mono/jit/jit.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/object.h>
#include <mono/metadata/class.h>
#include <mono/metadata/threads.h>
#include <mono/metadata/image.h>

#define EM_LINEINDEX 0xBB
#define SW_NORMAL 1
#define SW_MAXIMIZE 3
#define WPF_RESTORETOMAXIMIZED 2

typedef struct { int x, y; } POINT;
typedef struct { int left, top, right, bottom; } RECT;
typedef struct { int length, flags, showCmd; POINT ptMin, ptMax; RECT normal; } WINDOWPLACEMENT;
typedef struct { int x, y, w, h; } RECTANGLE; /* System.Drawing.Rectangle */

static MonoMethod *find_method(MonoClass *k, const char *name, int n)
{
    for (; k; k = mono_class_get_parent(k)) {
        MonoMethod *m = mono_class_get_method_from_name(k, name, n);
        if (m) return m;
    }
    return NULL;
}

static MonoProperty *find_prop(MonoClass *k, const char *name)
{
    for (; k; k = mono_class_get_parent(k)) {
        MonoProperty *p = mono_class_get_property_from_name(k, name);
        if (p) return p;
    }
    return NULL;
}

static MonoObject *control(void *hwnd)
{
    /* The caller is a managed thread, already in its own application domain. */
    MonoImage *img = mono_image_loaded("System.Windows.Forms");
    if (!img) return NULL;
    MonoClass *k = mono_class_from_name(img, "System.Windows.Forms", "Control");
    MonoMethod *m = k ? mono_class_get_method_from_name(k, "FromHandle", 1) : NULL;
    if (!m) return NULL;
    void *args[1] = { &hwnd };
    MonoObject *exc = NULL;
    MonoObject *o = mono_runtime_invoke(m, NULL, args, &exc);
    return exc ? NULL : o;
}

static MonoObject *get(MonoObject *o, const char *name)
{
    MonoProperty *p = find_prop(mono_object_get_class(o), name);
    MonoObject *exc = NULL;
    MonoObject *r = p ? mono_property_get_value(p, o, NULL, &exc) : NULL;
    return exc ? NULL : r;
}

static void set(MonoObject *o, const char *name, void *value)
{
    MonoProperty *p = find_prop(mono_object_get_class(o), name);
    MonoObject *exc = NULL;
    void *args[1] = { value };
    if (p) mono_property_set_value(p, o, args, &exc);
}

static int call_int(MonoObject *o, const char *name, int n, void **args)
{
    MonoMethod *m = find_method(mono_object_get_class(o), name, n);
    MonoObject *exc = NULL;
    MonoObject *r = m ? mono_runtime_invoke(m, o, args, &exc) : NULL;
    return (r && !exc) ? *(int *)mono_object_unbox(r) : -1;
}

/* Text length as Windows counts it: each line break is CR LF. */
int GetWindowTextLength(void *hwnd)
{
    MonoObject *c = control(hwnd);
    MonoString *s = c ? (MonoString *)get(c, "Text") : NULL;
    if (!s) return 0;
    mono_unichar2 *t = mono_string_chars(s);
    int n = mono_string_length(s), len = n;
    for (int i = 0; i < n; i++)
        if (t[i] == '\n' && (i == 0 || t[i - 1] != '\r')) len++;
    return len;
}

/* EM_LINEINDEX: first character index of line wParam (-1: the caret's line). */
void *SendMessage(void *hwnd, int msg, int wParam, void *lParam)
{
    MonoObject *c = control(hwnd);
    if (!c || msg != EM_LINEINDEX) return 0;
    if (wParam == -1)
        return (void *)(long)call_int(c, "GetFirstCharIndexOfCurrentLine", 0, NULL);
    void *args[1] = { &wParam };
    return (void *)(long)call_int(c, "GetFirstCharIndexFromLine", 1, args);
}

int GetWindowPlacement(void *hwnd, WINDOWPLACEMENT *wp)
{
    MonoObject *c = control(hwnd);
    MonoObject *st = c ? get(c, "WindowState") : NULL;
    MonoObject *rb = c ? get(c, "RestoreBounds") : NULL;
    if (!st || !rb) return 0;
    int max = *(int *)mono_object_unbox(st) == 2; /* FormWindowState.Maximized */
    RECTANGLE r = *(RECTANGLE *)mono_object_unbox(rb);
    wp->showCmd = max ? SW_MAXIMIZE : SW_NORMAL;
    wp->flags = max ? WPF_RESTORETOMAXIMIZED : 0;
    wp->normal.left = r.x; wp->normal.top = r.y;
    wp->normal.right = r.x + r.w; wp->normal.bottom = r.y + r.h;
    return 1;
}

int SetWindowPlacement(void *hwnd, WINDOWPLACEMENT *wp)
{
    MonoObject *c = control(hwnd);
    if (!c) return 0;
    RECTANGLE r = { wp->normal.left, wp->normal.top, wp->normal.right - wp->normal.left, wp->normal.bottom - wp->normal.top };
    int state = wp->showCmd == SW_MAXIMIZE ? 2 : 0;
    set(c, "Bounds", &r);
    set(c, "WindowState", &state);
    return 1;
}

/* The clipboard viewer chain (042's editors join it to hear of copies): SetClipboardViewer puts
 * the window at the head of the chain and returns the window that was there, which the caller
 * passes clipboard messages on to; ChangeClipboardChain takes a window out. Mono's clipboard
 * sends no WM_DRAWCLIPBOARD, so the chain is only kept. */
static void *clipboard_viewer;

void *SetClipboardViewer(void *hwnd)
{
    void *next = clipboard_viewer;
    clipboard_viewer = hwnd;
    return next;
}

int ChangeClipboardChain(void *hwndRemove, void *hwndNewNext)
{
    if (clipboard_viewer == hwndRemove)
        clipboard_viewer = hwndNewNext;
    return 1;
}

/* DestroyIcon (026's editor frees the cursors it made with Bitmap.GetHicon): under Mono an icon
 * handle is a libgdiplus image, so it is disposed there. */
#include <dlfcn.h>

int DestroyIcon(void *icon)
{
    static int (*dispose)(void *);
    if (!dispose) {
        void *gdiplus = dlopen("libgdiplus.so.0", RTLD_LAZY);
        if (!gdiplus)
            gdiplus = dlopen("libgdiplus.so", RTLD_LAZY);
        if (gdiplus)
            dispose = (int (*)(void *))dlsym(gdiplus, "GdipDisposeImage");
    }
    return icon != NULL && dispose != NULL && dispose(icon) == 0;
}
