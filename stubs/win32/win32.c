/*
 * Stand-in for the Windows desktop (user32, gdi32, shell32, kernel32, UxTheme) under Mono on
 * Linux. It is not the Windows API: it holds only the entry points Tut Player calls, and answers
 * them from a table of windows.
 *
 * The table is read from the file TUT_DESKTOP names, one window per line, as key=value pairs
 * (values with spaces in double quotes; '#' starts a comment line):
 *
 *   hwnd=0x7f001 parent=0 class=Button id=1 rect=10,10,90,30 style=0x50010000 pid=4242 text="OK"
 *
 * Keys: hwnd, parent (0 = top level), owner, class, id, rect (left,top,right,bottom on the screen; the
 * client area is the whole window), style (WS_VISIBLE, WS_DISABLED and the control's own bits),
 * exstyle, pid, text, check (button check state), items (the entries of a list, combo box, tab
 * control or list view, separated by '|'; a tree view's items are paths such as "Root/Leaf"; a
 * toolbar's are its buttons' command ids), sel (the selected entry), pos and range=min,max (a
 * trackbar), menu (a top window's menu bar, or the open popup menu of a "#32768" window: its
 * items as paths with their command ids, e.g. "File/Open=101|File/Recent/One=110|Edit/Copy=201").
 * A line "dpi=N" sets the screen's dots per inch (96 when unset). Any other handle the program
 * uses (its own Mono controls) gets an entry on first use, owned by this process; a window closed
 * by WM_CLOSE is gone with its children, and calls on it fail.
 *
 * Every message and action the program sends changes the entry's state and is written as one
 * line to the log TUT_DESKTOP_LOG names (stderr when unset).
 */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { int32_t x, y; } POINT;

#define MAX_ITEMS 64

typedef struct Win {
    intptr_t hwnd, parent, owner;
    char cls[64];
    char text[256];
    int id;
    RECT rc;
    uint32_t style, exstyle;
    uint32_t pid;
    int check;
    char items[1024];
    char menu[1024];
    int sel, pos, range_min, range_max;
    uint32_t item_state[MAX_ITEMS];
    int item_height[MAX_ITEMS];
    int scroll;
    int gone;
    struct Win *next;
} Win;

static Win *windows;
static int loaded;
static int screen_dpi = 96;
static FILE *logfile;

static void log_line(const char *fmt, ...)
{
    va_list ap;
    if (!logfile) {
        const char *path = getenv("TUT_DESKTOP_LOG");
        logfile = path && *path ? fopen(path, "a") : NULL;
        if (!logfile)
            logfile = stderr;
    }
    va_start(ap, fmt);
    vfprintf(logfile, fmt, ap);
    va_end(ap);
    fputc('\n', logfile);
    fflush(logfile);
}

/* Reads the next key=value pair of a desktop line; returns the position after it or NULL. */
static char *next_pair(char *p, char **key, char **value)
{
    while (*p == ' ' || *p == '\t')
        p++;
    if (!*p || *p == '\n' || *p == '#')
        return NULL;
    *key = p;
    while (*p && *p != '=' && *p != ' ' && *p != '\n')
        p++;
    if (*p != '=')
        return NULL;
    *p++ = 0;
    if (*p == '"') {
        *value = ++p;
        while (*p && *p != '"')
            p++;
    } else {
        *value = p;
        while (*p && *p != ' ' && *p != '\t' && *p != '\n')
            p++;
    }
    if (*p)
        *p++ = 0;
    return p;
}

/* Windows are kept in the order of the file, then of first use. */
static Win *new_window(intptr_t hwnd)
{
    Win *w = calloc(1, sizeof(Win)), **end = &windows;
    w->hwnd = hwnd;
    w->pid = (uint32_t)getpid();
    w->sel = -1;
    while (*end)
        end = &(*end)->next;
    *end = w;
    return w;
}

static void load_desktop(void)
{
    char line[1024];
    const char *path = getenv("TUT_DESKTOP");
    FILE *f;
    loaded = 1;
    if (!path || !(f = fopen(path, "r")))
        return;
    while (fgets(line, sizeof line, f)) {
        char *p = line, *key, *value;
        Win *w = NULL;
        while ((p = next_pair(p, &key, &value))) {
            if (!strcmp(key, "dpi"))
                screen_dpi = atoi(value);
            else if (!strcmp(key, "hwnd"))
                w = new_window((intptr_t)strtoll(value, NULL, 0));
            else if (!w)
                continue;
            else if (!strcmp(key, "parent"))
                w->parent = (intptr_t)strtoll(value, NULL, 0);
            else if (!strcmp(key, "owner"))
                w->owner = (intptr_t)strtoll(value, NULL, 0);
            else if (!strcmp(key, "class"))
                snprintf(w->cls, sizeof w->cls, "%s", value);
            else if (!strcmp(key, "text"))
                snprintf(w->text, sizeof w->text, "%s", value);
            else if (!strcmp(key, "id"))
                w->id = (int)strtol(value, NULL, 0);
            else if (!strcmp(key, "style"))
                w->style = (uint32_t)strtoul(value, NULL, 0);
            else if (!strcmp(key, "exstyle"))
                w->exstyle = (uint32_t)strtoul(value, NULL, 0);
            else if (!strcmp(key, "pid"))
                w->pid = (uint32_t)strtoul(value, NULL, 0);
            else if (!strcmp(key, "check"))
                w->check = atoi(value);
            else if (!strcmp(key, "items"))
                snprintf(w->items, sizeof w->items, "%s", value);
            else if (!strcmp(key, "menu"))
                snprintf(w->menu, sizeof w->menu, "%s", value);
            else if (!strcmp(key, "sel"))
                w->sel = atoi(value);
            else if (!strcmp(key, "pos"))
                w->pos = atoi(value);
            else if (!strcmp(key, "range"))
                sscanf(value, "%d,%d", &w->range_min, &w->range_max);
            else if (!strcmp(key, "rect"))
                sscanf(value, "%d,%d,%d,%d", &w->rc.left, &w->rc.top, &w->rc.right, &w->rc.bottom);
        }
    }
    fclose(f);
}

/* The entry of a handle; a handle the table does not hold gets one on first use, a closed one none. */
static Win *find(void *hwnd)
{
    Win *w;
    if (!loaded)
        load_desktop();
    if (!hwnd)
        return NULL;
    for (w = windows; w; w = w->next)
        if (w->hwnd == (intptr_t)hwnd)
            return w->gone ? NULL : w;
    return new_window((intptr_t)hwnd);
}

/* A closed window and its children leave the desktop. */
static void destroy(Win *w)
{
    Win *child;
    w->gone = 1;
    for (child = windows; child; child = child->next)
        if (child->parent == w->hwnd && !child->gone)
            destroy(child);
    log_line("DestroyWindow hwnd=0x%lx", (long)w->hwnd);
}

/* What a control sends its parent on a change, written to the log. */
static void notify(Win *w, const char *what)
{
    log_line("notify parent=0x%lx id=%d %s", (long)w->parent, w->id, what);
}

/* Text is kept in UTF-8 and handed out in UTF-16 (the Basic Multilingual Plane). */
static int to_utf16(const char *in, uint16_t *out, int max)
{
    int n = 0;
    const unsigned char *c = (const unsigned char *)in;
    while (*c && n < max - 1) {
        uint16_t ch = *c++;
        if (ch >= 0xE0 && c[0] && c[1]) {
            ch = (uint16_t)(((ch & 0x0F) << 12) | ((c[0] & 0x3F) << 6) | (c[1] & 0x3F));
            c += 2;
        } else if (ch >= 0xC0 && c[0]) {
            ch = (uint16_t)(((ch & 0x1F) << 6) | (c[0] & 0x3F));
            c++;
        }
        out[n++] = ch;
    }
    if (max > 0)
        out[n] = 0;
    return n;
}

static void to_utf8(const uint16_t *in, char *out, int max)
{
    int n = 0;
    for (; *in && n < max - 4; in++) {
        if (*in < 0x80)
            out[n++] = (char)*in;
        else if (*in < 0x800) {
            out[n++] = (char)(0xC0 | (*in >> 6));
            out[n++] = (char)(0x80 | (*in & 0x3F));
        } else {
            out[n++] = (char)(0xE0 | (*in >> 12));
            out[n++] = (char)(0x80 | ((*in >> 6) & 0x3F));
            out[n++] = (char)(0x80 | (*in & 0x3F));
        }
    }
    out[n] = 0;
}

/* ---- user32: messages ---- */

#define WM_CLOSE 0x0010
#define WM_COMMAND 0x0111
#define WM_SYSCOMMAND 0x0112
#define SC_CLOSE 0xF060
#define MN_GETHMENU 0x01E1
#define WM_VSCROLL 0x0115
#define EM_GETLINECOUNT 0x00BA
#define BM_GETCHECK 0x00F0
#define BM_SETCHECK 0x00F1
#define BM_CLICK 0x00F5
#define CB_GETCOUNT 0x0146
#define CB_GETCURSEL 0x0147
#define CB_SETCURSEL 0x014E
#define LB_SETSEL 0x0185
#define LB_SETCURSEL 0x0186
#define LB_GETSEL 0x0187
#define LB_GETCURSEL 0x0188
#define LB_GETCOUNT 0x018B
#define LB_SETITEMHEIGHT 0x01A0
#define LB_GETITEMHEIGHT 0x01A1
#define TBM_GETPOS 0x0400
#define TBM_GETRANGEMIN 0x0401
#define TBM_GETRANGEMAX 0x0402
#define TBM_SETPOS 0x0405
#define TB_GETRECT 0x0433
#define LVM_SETITEMSTATE 0x102B
#define TVM_GETNEXTITEM 0x110A
#define TVM_SELECTITEM 0x110B
#define TVM_GETITEMW 0x113E
#define TCM_GETITEMCOUNT 0x1304
#define TCM_GETCURSEL 0x130B
#define TCM_SETCURSEL 0x130C
#define TCM_SETCURFOCUS 0x1330
#define SB_LINEUP 0
#define SB_LINEDOWN 1
#define SB_BOTTOM 7
#define SB_TOP 6
#define WS_VISIBLE 0x10000000
#define WS_DISABLED 0x08000000
#define LBS_MULTIPLESEL 0x0008
#define LBS_EXTENDEDSEL 0x0800

typedef struct { uint32_t mask; int32_t item, sub_item; uint32_t state, state_mask; } LVITEM;
typedef struct { uint32_t mask; intptr_t item; uint32_t state, state_mask; uint16_t *text; int32_t text_max; } TVITEM;

/* The n-th entry of a window's items (n from 0); its length, or -1 past the last. */
static int item_at(Win *w, int n, const char **start)
{
    const char *c = w->items;
    if (!*c)
        return -1;
    while (n-- > 0) {
        c = strchr(c, '|');
        if (!c)
            return -1;
        c++;
    }
    *start = c;
    return strchr(c, '|') ? (int)(strchr(c, '|') - c) : (int)strlen(c);
}

static int item_count(Win *w)
{
    const char *start;
    int n = 0;
    while (item_at(w, n, &start) >= 0)
        n++;
    return n;
}

/* A tree item (handle n + 1): the length of its parent path, or -1 at the top. */
static int tree_parent_len(Win *w, int n)
{
    const char *start, *slash = NULL, *c;
    int len = item_at(w, n, &start);
    for (c = start; c < start + len; c++)
        if (*c == '/')
            slash = c;
    return slash ? (int)(slash - start) : -1;
}

/* The next tree item after index from whose parent path equals that of parent (-1: the top). */
static intptr_t tree_find(Win *w, int from, const char *parent, int parent_len)
{
    const char *start;
    int n;
    for (n = from; item_at(w, n, &start) >= 0; n++)
        if (tree_parent_len(w, n) == parent_len && (parent_len < 0 || !strncmp(start, parent, parent_len)))
            return n + 1;
    return 0;
}

static intptr_t tree_next(Win *w, uint32_t how, intptr_t item)
{
    const char *start = NULL;
    int len;
    if (how == 0) /* TVGN_ROOT */
        return tree_find(w, 0, NULL, -1);
    if (item <= 0 || (len = item_at(w, (int)item - 1, &start)) < 0)
        return 0;
    if (how == 1) /* TVGN_NEXT */
        return tree_find(w, (int)item, start, tree_parent_len(w, (int)item - 1));
    if (how == 4) /* TVGN_CHILD */
        return tree_find(w, (int)item, start, len);
    return 0;
}

/* Sets a selection; the result is the index, or -1 (CB_ERR) when there is no such entry. */
static intptr_t select_item(Win *w, intptr_t index)
{
    if (index < -1 || index >= item_count(w))
        return -1;
    w->sel = (int)index;
    return index;
}

/* ---- user32: menus, read from a window's menu paths ---- */

/* A menu handle: the paths it is read from and the path of the sub-menu it stands for. */
typedef struct Menu { const char *paths; char prefix[256]; struct Menu *next; } Menu;

static Menu *menus;

/* Every window's system menu holds the standard commands (SC_RESTORE ... SC_CLOSE). */
static const char system_menu[] = "Restore=61728|Move=61456|Size=61440|Minimize=61472|Maximize=61488|Close=61536";

static Menu *new_menu(const char *paths, const char *prefix, int prefix_len)
{
    Menu *m;
    if (!*paths)
        return NULL;
    m = calloc(1, sizeof(Menu));
    m->paths = paths;
    snprintf(m->prefix, sizeof m->prefix, "%.*s", prefix_len, prefix);
    m->next = menus;
    menus = m;
    return m;
}

/* The menu of a handle; NULL for a handle this desktop never gave. */
static Menu *menu_of(void *handle)
{
    Menu *m;
    for (m = menus; m && m != handle; m = m->next)
        ;
    return m;
}

/* Whether a path before this one names the same item (its first len characters). */
static int named_before(const char *paths, const char *path, size_t len)
{
    const char *p;
    for (p = paths; p < path; p += strcspn(p, "|") + 1)
        if (!strncmp(p, path, len) && strchr("/=|", p[len]))
            return 1;
    return 0;
}

/* The first path through a menu's item at position n, with *len the length up to the item's
   end ('/' follows a sub-menu, '=' a command id); NULL past the last item. */
static const char *menu_item(Menu *m, int n, size_t *len)
{
    size_t prefix_len = strlen(m->prefix);
    const char *p;
    for (p = m->paths; *p; p += p[strcspn(p, "|")] ? strcspn(p, "|") + 1 : strcspn(p, "|")) {
        if (strncmp(p, m->prefix, prefix_len))
            continue;
        *len = prefix_len + strcspn(p + prefix_len, "/=|");
        if (!named_before(m->paths, p, *len) && n-- == 0)
            return p;
    }
    return NULL;
}

void *GetMenu(void *hwnd)
{
    Win *w = find(hwnd);
    return w ? new_menu(w->menu, "", 0) : NULL;
}

void *GetSystemMenu(void *hwnd, int32_t revert)
{
    return find(hwnd) ? new_menu(system_menu, "", 0) : NULL;
}

void *GetSubMenu(void *menu, int32_t position)
{
    size_t len;
    const char *item = menu_of(menu) ? menu_item(menu, position, &len) : NULL;
    return item && item[len] == '/' ? new_menu(((Menu *)menu)->paths, item, (int)len + 1) : NULL;
}

/* A sub-menu's item has no command id (-1). */
int32_t GetMenuItemID(void *menu, int32_t position)
{
    size_t len;
    const char *item = menu_of(menu) ? menu_item(menu, position, &len) : NULL;
    int32_t id = item && item[len] == '=' ? atoi(item + len + 1) : -1;
    log_line("GetMenuItemID menu=\"%s\" position=%d result=%d", menu_of(menu) ? ((Menu *)menu)->prefix : "(none)", position, id);
    return id;
}

intptr_t SendMessageW(void *hwnd, uint32_t msg, uintptr_t wparam, intptr_t lparam)
{
    Win *w = find(hwnd);
    intptr_t result = 0;
    const char *start;
    int len;
    if (!w)
        return 0;
    switch (msg) {
    case BM_GETCHECK:
        result = w->check;
        break;
    case BM_SETCHECK:
        w->check = (int)(uint32_t)wparam;
        break;
    case BM_CLICK: /* an automatic check box or radio button changes its state */
        if ((w->style & 0xF) == 3 || (w->style & 0xF) == 6)
            w->check = (w->check + 1) % ((w->style & 0xF) == 6 ? 3 : 2);
        else if ((w->style & 0xF) == 9) {
            Win *sibling;
            for (sibling = windows; sibling; sibling = sibling->next)
                if (sibling->parent == w->parent && (sibling->style & 0xF) == 9)
                    sibling->check = sibling == w;
        }
        notify(w, "WM_COMMAND BN_CLICKED");
        break;
    case WM_CLOSE:
        destroy(w);
        break;
    case WM_SYSCOMMAND:
        if ((wparam & 0xFFF0) == SC_CLOSE)
            destroy(w);
        break;
    case MN_GETHMENU:
        result = (intptr_t)new_menu(w->menu, "", 0);
        break;
    case CB_GETCOUNT:
    case LB_GETCOUNT:
    case TCM_GETITEMCOUNT:
        result = item_count(w);
        break;
    case LB_SETCURSEL: /* a multiple-selection list box has no current selection to set */
        result = w->style & (LBS_MULTIPLESEL | LBS_EXTENDEDSEL) ? -1 : select_item(w, (int32_t)wparam);
        break;
    case CB_SETCURSEL:
        result = select_item(w, (int32_t)wparam);
        break;
    case LB_SETSEL: { /* lparam -1: every item */
        int n;
        for (n = 0; n < item_count(w) && n < MAX_ITEMS; n++)
            if ((int32_t)lparam == -1 || (int32_t)lparam == n)
                w->item_state[n] = wparam ? 2 : 0;
        result = (int32_t)lparam < item_count(w) ? 0 : -1;
        break;
    }
    case LB_GETSEL:
        result = (uint32_t)wparam < MAX_ITEMS ? w->item_state[(uint32_t)wparam] != 0 : -1;
        break;
    case TCM_SETCURSEL:
        result = w->sel;
        if (select_item(w, (int32_t)wparam) < 0)
            result = -1;
        break;
    case TCM_SETCURFOCUS: /* as a user's click, the parent is told before and after the change */
        if ((int32_t)wparam != w->sel && (int32_t)wparam < item_count(w)) {
            notify(w, "WM_NOTIFY TCN_SELCHANGING");
            select_item(w, (int32_t)wparam);
            notify(w, "WM_NOTIFY TCN_SELCHANGE");
        }
        break;
    case CB_GETCURSEL:
    case LB_GETCURSEL:
    case TCM_GETCURSEL:
        result = w->sel;
        break;
    case TBM_GETPOS:
        result = w->pos;
        break;
    case TBM_GETRANGEMIN:
        result = w->range_min;
        break;
    case TBM_GETRANGEMAX:
        result = w->range_max;
        break;
    case TBM_SETPOS: /* the position is kept within the range */
        w->pos = (int32_t)lparam < w->range_min ? w->range_min
               : (int32_t)lparam > w->range_max ? w->range_max : (int32_t)lparam;
        break;
    case TB_GETRECT: { /* the buttons are squares of the toolbar's height, from its left */
        RECT *r = (RECT *)lparam;
        int n, height = w->rc.bottom - w->rc.top;
        for (n = 0; (len = item_at(w, n, &start)) >= 0; n++)
            if (atoi(start) == (int32_t)wparam) {
                r->left = n * height;
                r->right = r->left + height;
                r->top = 0;
                r->bottom = height;
                result = 1;
            }
        break;
    }
    case LVM_SETITEMSTATE: { /* item -1: every item */
        LVITEM *item = (LVITEM *)lparam;
        int32_t n;
        for (n = 0; n < item_count(w) && n < MAX_ITEMS; n++)
            if ((int32_t)wparam == -1 || (int32_t)wparam == n) {
                w->item_state[n] = (w->item_state[n] & ~item->state_mask) | (item->state & item->state_mask);
                result = 1;
            }
        break;
    }
    case TVM_GETNEXTITEM:
        result = tree_next(w, (uint32_t)wparam, lparam);
        break;
    case TVM_SELECTITEM:
        if (lparam > 0 && lparam <= item_count(w)) {
            w->sel = (int)lparam - 1;
            result = 1;
        }
        break;
    case TVM_GETITEMW: {
        TVITEM *item = (TVITEM *)lparam;
        char text[256];
        if ((len = item->item > 0 ? item_at(w, (int)item->item - 1, &start) : -1) < 0)
            break;
        if (tree_parent_len(w, (int)item->item - 1) >= 0) {
            int skip = tree_parent_len(w, (int)item->item - 1) + 1;
            start += skip;
            len -= skip;
        }
        snprintf(text, sizeof text, "%.*s", len, start);
        to_utf16(text, item->text, item->text_max);
        result = 1;
        break;
    }
    case LB_SETITEMHEIGHT:
        if ((uint32_t)wparam < MAX_ITEMS)
            w->item_height[(uint32_t)wparam] = (int32_t)lparam & 0xFF;
        break;
    case LB_GETITEMHEIGHT:
        result = (uint32_t)wparam < MAX_ITEMS ? w->item_height[(uint32_t)wparam] : 0;
        break;
    case EM_GETLINECOUNT: {
        const char *c;
        result = 1;
        for (c = w->text; *c; c++)
            result += *c == '\n';
        break;
    }
    case WM_VSCROLL:
        if ((wparam & 0xFFFF) == SB_LINEDOWN)
            w->scroll++;
        else if ((wparam & 0xFFFF) == SB_LINEUP && w->scroll > 0)
            w->scroll--;
        else if ((wparam & 0xFFFF) == SB_TOP)
            w->scroll = 0;
        break;
    }
    log_line("SendMessage hwnd=0x%lx id=%d class=%s msg=0x%x wparam=%ld lparam=%ld result=%ld",
             (long)w->hwnd, w->id, w->cls, msg, (long)wparam, (long)lparam, (long)result);
    return result;
}

static uint32_t registered_next = 0xC000;
static struct { char name[128]; uint32_t id; } registered[64];
static int registered_count;

uint32_t RegisterWindowMessageW(const uint16_t *name)
{
    char ascii[128];
    int i;
    for (i = 0; name[i] && i < 127; i++)
        ascii[i] = (char)name[i];
    ascii[i] = 0;
    for (i = 0; i < registered_count; i++)
        if (!strcmp(registered[i].name, ascii))
            return registered[i].id;
    if (registered_count == 64)
        return 0;
    snprintf(registered[registered_count].name, 128, "%s", ascii);
    registered[registered_count].id = registered_next++;
    log_line("RegisterWindowMessage %s id=0x%x", ascii, registered[registered_count].id);
    return registered[registered_count++].id;
}

/* ---- user32: input, capture, painting ---- */

static unsigned char key_down[256];
static POINT cursor;
static intptr_t capture;

int16_t GetAsyncKeyState(int32_t key)
{
    return key_down[key & 0xFF] ? (int16_t)0x8000 : 0;
}

int32_t GetCursorPos(POINT *p)
{
    *p = cursor;
    return 1;
}

void *SetCapture(void *hwnd)
{
    intptr_t previous = capture;
    capture = (intptr_t)hwnd;
    log_line("SetCapture hwnd=0x%lx", (long)capture);
    return (void *)previous;
}

int32_t ReleaseCapture(void)
{
    log_line("ReleaseCapture hwnd=0x%lx", (long)capture);
    capture = 0;
    return 1;
}

int32_t InvalidateRect(void *hwnd, RECT *r, int32_t erase)
{
    log_line("InvalidateRect hwnd=0x%lx", (long)(intptr_t)hwnd);
    return 1;
}

int32_t UpdateWindow(void *hwnd)
{
    log_line("UpdateWindow hwnd=0x%lx", (long)(intptr_t)hwnd);
    return 1;
}

int32_t RedrawWindow(void *hwnd, RECT *r, void *region, uint32_t flags)
{
    log_line("RedrawWindow hwnd=0x%lx flags=0x%x", (long)(intptr_t)hwnd, flags);
    return 1;
}

/* ---- user32: window queries ---- */

int32_t GetWindowTextW(void *hwnd, uint16_t *text, int32_t max)
{
    Win *w = find(hwnd);
    if (!w) {
        if (max > 0)
            text[0] = 0;
        return 0;
    }
    return to_utf16(w->text, text, max);
}

int32_t SetWindowTextW(void *hwnd, const uint16_t *text)
{
    Win *w = find(hwnd);
    if (!w)
        return 0;
    to_utf8(text, w->text, sizeof w->text);
    log_line("SetWindowText hwnd=0x%lx id=%d text=\"%s\"", (long)w->hwnd, w->id, w->text);
    return 1;
}

int32_t GetWindowLongW(void *hwnd, int32_t index)
{
    Win *w = find(hwnd);
    if (!w)
        return 0;
    switch (index) {
    case -16: /* GWL_STYLE */
        return (int32_t)w->style;
    case -20: /* GWL_EXSTYLE */
        return (int32_t)w->exstyle;
    case -12: /* GWL_ID */
        return w->id;
    }
    return 0;
}

/* The target application changing a window's style; returns the one it had. */
int32_t SetWindowLongW(void *hwnd, int32_t index, int32_t value)
{
    Win *w = find(hwnd);
    int32_t old = GetWindowLongW(hwnd, index);
    if (!w)
        return 0;
    if (index == -16) /* GWL_STYLE */
        w->style = (uint32_t)value;
    else if (index == -20) /* GWL_EXSTYLE */
        w->exstyle = (uint32_t)value;
    log_line("SetWindowLong hwnd=0x%lx id=%d index=%d value=0x%x", (long)w->hwnd, w->id, index, (uint32_t)value);
    return old;
}

int32_t GetClientRect(void *hwnd, RECT *r)
{
    Win *w = find(hwnd);
    if (!w)
        return 0;
    r->left = r->top = 0;
    r->right = w->rc.right - w->rc.left;
    r->bottom = w->rc.bottom - w->rc.top;
    return 1;
}

int32_t ClientToScreen(void *hwnd, POINT *p)
{
    Win *w = find(hwnd);
    if (!w)
        return 0;
    p->x += w->rc.left;
    p->y += w->rc.top;
    return 1;
}

int32_t GetDlgCtrlID(void *hwnd)
{
    Win *w = find(hwnd);
    return w ? w->id : 0;
}

int32_t GetWindowRect(void *hwnd, RECT *r)
{
    Win *w = find(hwnd);
    if (!w)
        return 0;
    *r = w->rc;
    return 1;
}

uint32_t GetWindowThreadProcessId(void *hwnd, uint32_t *pid)
{
    Win *w = find(hwnd);
    if (pid)
        *pid = w ? w->pid : 0;
    return w ? w->pid : 0; /* one thread a process, numbered as the process */
}

/* Whether a name matches (NULL matches all); class names are compared without case. */
static int matches(const uint16_t *wanted, const char *have, int ignore_case)
{
    char name[256];
    if (!wanted)
        return 1;
    to_utf8(wanted, name, sizeof name);
    return ignore_case ? !strcasecmp(name, have) : !strcmp(name, have);
}

/* The next window after child_after under parent (0: the top windows) of that class and text. */
void *FindWindowExW(void *parent, void *child_after, const uint16_t *cls, const uint16_t *text)
{
    Win *w;
    int past = child_after == NULL;
    if (!loaded)
        load_desktop();
    for (w = windows; w; w = w->next) {
        if (!past) {
            past = w->hwnd == (intptr_t)child_after;
            continue;
        }
        if (w->parent == (intptr_t)parent && w->cls[0] && !w->gone && matches(cls, w->cls, 1) && matches(text, w->text, 0))
            return (void *)w->hwnd;
    }
    return NULL;
}

void *FindWindowW(const uint16_t *cls, const uint16_t *text)
{
    void *found = FindWindowExW(NULL, NULL, cls, text);
    log_line("FindWindow result=0x%lx", (long)(intptr_t)found);
    return found;
}

void *GetParent(void *hwnd)
{
    Win *w = find(hwnd);
    return w ? (void *)w->parent : NULL;
}

/* Only GW_OWNER (4) is asked for. */
void *GetWindow(void *hwnd, uint32_t cmd)
{
    Win *w = find(hwnd);
    return w && cmd == 4 ? (void *)w->owner : NULL;
}

int32_t IsWindowEnabled(void *hwnd)
{
    Win *w = find(hwnd);
    return w && !(w->style & WS_DISABLED);
}

int32_t IsWindowVisible(void *hwnd)
{
    Win *w = find(hwnd);
    return w && (w->style & WS_VISIBLE) != 0;
}

static intptr_t foreground;
int32_t OffsetRect(RECT *r, int32_t dx, int32_t dy);

int32_t SetForegroundWindow(void *hwnd)
{
    Win *w = find(hwnd);
    if (!w)
        return 0;
    foreground = w->hwnd;
    log_line("SetForegroundWindow hwnd=0x%lx text=\"%s\"", (long)w->hwnd, w->text);
    return 1;
}

int32_t SetWindowPos(void *hwnd, void *after, int32_t x, int32_t y, int32_t cx, int32_t cy, uint32_t flags)
{
    Win *w = find(hwnd);
    if (!w)
        return 0;
    if (!(flags & 0x2)) /* SWP_NOMOVE */
        OffsetRect(&w->rc, x - w->rc.left, y - w->rc.top);
    if (!(flags & 0x1)) { /* SWP_NOSIZE */
        w->rc.right = w->rc.left + cx;
        w->rc.bottom = w->rc.top + cy;
    }
    log_line("SetWindowPos hwnd=0x%lx rect=%d,%d,%d,%d", (long)w->hwnd, w->rc.left, w->rc.top, w->rc.right, w->rc.bottom);
    return 1;
}

/* ---- user32: input, written to the log with the window under the cursor ---- */

void *WindowFromPoint(POINT p);

int32_t SetCursorPos(int32_t x, int32_t y)
{
    Win *w;
    cursor.x = x;
    cursor.y = y;
    w = find(WindowFromPoint(cursor));
    log_line("SetCursorPos at=%d,%d hwnd=0x%lx id=%d", x, y, w ? (long)w->hwnd : 0L, w ? w->id : 0);
    return 1;
}

static intptr_t focus;

void *SetFocus(void *hwnd)
{
    intptr_t previous = focus;
    Win *w = find(hwnd);
    if (!w)
        return NULL;
    focus = w->hwnd;
    log_line("SetFocus hwnd=0x%lx id=%d", (long)w->hwnd, w->id);
    return (void *)previous;
}

int32_t AttachThreadInput(uint32_t thread, uint32_t to_thread, int32_t attach)
{
    log_line("AttachThreadInput thread=%u to=%u attach=%d", thread, to_thread, attach);
    return 1;
}

int32_t RegisterHotKey(void *hwnd, int32_t id, uint32_t modifiers, uint32_t key)
{
    log_line("RegisterHotKey id=%d modifiers=0x%x key=0x%x", id, modifiers, key);
    return 1;
}

int32_t UnregisterHotKey(void *hwnd, int32_t id)
{
    log_line("UnregisterHotKey id=%d", id);
    return 1;
}

void mouse_event(uint32_t flags, int32_t dx, int32_t dy, int32_t data, void *extra)
{
    Win *w = find(WindowFromPoint(cursor));
    log_line("mouse_event flags=0x%x at=%d,%d hwnd=0x%lx id=%d", flags, cursor.x, cursor.y,
             w ? (long)w->hwnd : 0L, w ? w->id : 0);
}

void keybd_event(uint8_t key, uint8_t scan, uint32_t flags, void *extra)
{
    key_down[key] = !(flags & 0x2); /* KEYEVENTF_KEYUP */
    log_line("keybd_event key=0x%x %s foreground=0x%lx focus=0x%lx", key, flags & 0x2 ? "up" : "down", (long)foreground, (long)focus);
}

/* The deepest window of the table whose rectangle holds the point. */
void *WindowFromPoint(POINT p)
{
    Win *w, *best = NULL;
    if (!loaded)
        load_desktop();
    for (w = windows; w; w = w->next) {
        if (w->gone || p.x < w->rc.left || p.x >= w->rc.right || p.y < w->rc.top || p.y >= w->rc.bottom)
            continue;
        if (!best || w->parent == best->hwnd)
            best = w;
    }
    return best ? (void *)best->hwnd : NULL;
}

int32_t OffsetRect(RECT *r, int32_t dx, int32_t dy)
{
    r->left += dx;
    r->right += dx;
    r->top += dy;
    r->bottom += dy;
    return 1;
}

/* ---- gdi32: device contexts are records of the window they draw on ---- */

typedef struct { intptr_t hwnd; void *selected; } DC;

static DC *new_dc(void *hwnd)
{
    DC *dc = calloc(1, sizeof(DC));
    dc->hwnd = (intptr_t)hwnd;
    return dc;
}

void *GetDC(void *hwnd) { return new_dc(hwnd); }
void *GetWindowDC(void *hwnd) { return new_dc(hwnd); }
void *CreateCompatibleDC(void *dc) { return new_dc(dc ? (void *)((DC *)dc)->hwnd : NULL); }

int32_t ReleaseDC(void *hwnd, void *dc)
{
    free(dc);
    return 1;
}

int32_t DeleteDC(void *dc)
{
    free(dc);
    return 1;
}

int32_t GetDeviceCaps(void *dc, int32_t index)
{
    if (!loaded)
        load_desktop();
    return index == 88 || index == 90 ? screen_dpi : 0;
}

void *CreateCompatibleBitmap(void *dc, int32_t width, int32_t height)
{
    int32_t *bitmap = calloc(2, sizeof(int32_t));
    bitmap[0] = width;
    bitmap[1] = height;
    return bitmap;
}

void *SelectObject(void *dc, void *object)
{
    void *previous;
    if (!dc)
        return NULL;
    previous = ((DC *)dc)->selected;
    ((DC *)dc)->selected = object;
    return previous;
}

int32_t DeleteObject(void *object)
{
    free(object);
    return 1;
}

int32_t InvertRect(void *dc, RECT *r)
{
    log_line("InvertRect hwnd=0x%lx rect=%d,%d,%d,%d", dc ? (long)((DC *)dc)->hwnd : 0L,
             r->left, r->top, r->right, r->bottom);
    return 1;
}

/* ---- shell32: application bars, kept in registration order ---- */

typedef struct {
    uint32_t size, hwnd, callback, edge;
    RECT rc;
    int32_t param;
} APPBARDATA32;

#define MAX_BARS 8
static struct { uint32_t hwnd; RECT rc; } bars[MAX_BARS];
static int bar_count;

static int bar_index(uint32_t hwnd)
{
    int i;
    for (i = 0; i < bar_count; i++)
        if (bars[i].hwnd == hwnd)
            return i;
    return -1;
}

uint32_t SHAppBarMessage(uint32_t msg, APPBARDATA32 *data)
{
    int i = bar_index(data->hwnd), j;
    uint32_t result = 1;
    switch (msg) {
    case 0: /* ABM_NEW */
        if (i >= 0 || bar_count == MAX_BARS)
            result = 0;
        else
            bars[bar_count++].hwnd = data->hwnd;
        break;
    case 1: /* ABM_REMOVE */
        if (i >= 0) {
            for (j = i; j < bar_count - 1; j++)
                bars[j] = bars[j + 1];
            bar_count--;
        }
        break;
    case 2: /* ABM_QUERYPOS: a top bar goes below the bars registered before it */
        for (j = 0; j < bar_count && j != i; j++)
            if (bars[j].rc.bottom > data->rc.top) {
                data->rc.bottom += bars[j].rc.bottom - data->rc.top;
                data->rc.top = bars[j].rc.bottom;
            }
        break;
    case 3: /* ABM_SETPOS */
        if (i < 0)
            result = 0;
        else
            bars[i].rc = data->rc;
        break;
    }
    log_line("SHAppBarMessage msg=%u hwnd=0x%x edge=%u rect=%d,%d,%d,%d result=%u", msg, data->hwnd,
             data->edge, data->rc.left, data->rc.top, data->rc.right, data->rc.bottom, result);
    return result;
}

/* ---- kernel32 ---- */

uint32_t GetCurrentProcessId(void)
{
    return (uint32_t)getpid();
}

uint32_t GetCurrentThreadId(void)
{
    return (uint32_t)getpid();
}

/* FORMAT_MESSAGE_ALLOCATE_BUFFER: the text is allocated with malloc, which FreeHGlobal frees. */
uint32_t FormatMessageW(uint32_t flags, void *source, uint32_t id, uint32_t language, void *buffer,
                        uint32_t size, void *args)
{
    char text[64];
    int n = snprintf(text, sizeof text, "System error %u.", id), i;
    uint16_t *wide = malloc((n + 1) * sizeof(uint16_t));
    for (i = 0; i <= n; i++)
        wide[i] = (uint16_t)(unsigned char)text[i];
    *(uint16_t **)buffer = wide;
    return (uint32_t)n;
}

/* ---- UxTheme: the stand-in desktop draws no visual styles ---- */

int32_t IsAppThemed(void) { return 0; }
int32_t IsThemeActive(void) { return 0; }
