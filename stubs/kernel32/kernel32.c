/*
 * Stand-in for the kernel32.dll functions the project calls through P/Invoke, for Linux/Mono:
 * the private-profile (INI file) calls, the long/short path-name calls and MoveFileEx.
 * Strings arrive as UTF-16 (CharSet.Unicode); both the plain and the W-suffixed names are exported.
 */
#include <ctype.h>
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <dirent.h>
#include <libgen.h>
#include <unistd.h>

typedef uint16_t wchar16;

static char *to_utf8(const wchar16 *s)
{
    if (!s) return NULL;
    size_t n = 0;
    while (s[n]) n++;
    char *out = malloc(n * 4 + 1), *p = out;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n) { c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00); }
        if (c < 0x80) *p++ = (char)c;
        else if (c < 0x800) { *p++ = 0xC0 | (c >> 6); *p++ = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { *p++ = 0xE0 | (c >> 12); *p++ = 0x80 | ((c >> 6) & 0x3F); *p++ = 0x80 | (c & 0x3F); }
        else { *p++ = 0xF0 | (c >> 18); *p++ = 0x80 | ((c >> 12) & 0x3F); *p++ = 0x80 | ((c >> 6) & 0x3F); *p++ = 0x80 | (c & 0x3F); }
    }
    *p = 0;
    for (char *q = out; *q; q++) if (*q == '\\') *q = '/';
    return out;
}

/* Copies UTF-8 text into a UTF-16 buffer of size units; returns the units written (no terminator). */
static uint32_t from_utf8(const char *s, wchar16 *buf, uint32_t size)
{
    uint32_t n = 0;
    if (!buf || size == 0) return 0;
    while (*s && n + 1 < size) {
        uint32_t c = (unsigned char)*s++;
        if (c >= 0xF0) { c = ((c & 7) << 18) | ((s[0] & 0x3F) << 12) | ((s[1] & 0x3F) << 6) | (s[2] & 0x3F); s += 3; }
        else if (c >= 0xE0) { c = ((c & 15) << 12) | ((s[0] & 0x3F) << 6) | (s[1] & 0x3F); s += 2; }
        else if (c >= 0xC0) { c = ((c & 31) << 6) | (s[0] & 0x3F); s += 1; }
        if (c >= 0x10000) {
            if (n + 2 >= size) break;
            c -= 0x10000; buf[n++] = 0xD800 + (c >> 10); buf[n++] = 0xDC00 + (c & 0x3FF);
        } else buf[n++] = (wchar16)c;
    }
    buf[n] = 0;
    return n;
}

static char *trim(char *s)
{
    while (isspace((unsigned char)*s)) s++;
    char *e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

/* Reads the whole file as lines; returns the count (0 when missing). */
static int read_lines(const char *file, char ***lines)
{
    FILE *f = fopen(file, "r");
    int n = 0, cap = 16;
    char buf[4096];
    *lines = malloc(cap * sizeof(char *));
    if (!f) return 0;
    while (fgets(buf, sizeof buf, f)) {
        buf[strcspn(buf, "\r\n")] = 0;
        if (n == cap) { cap *= 2; *lines = realloc(*lines, cap * sizeof(char *)); }
        (*lines)[n++] = strdup(buf);
    }
    fclose(f);
    return n;
}

static int is_section(const char *line, const char *section)
{
    char *copy = strdup(line), *t = trim(copy);
    int match = 0;
    size_t len = strlen(t);
    if (len >= 2 && t[0] == '[' && t[len - 1] == ']') {
        t[len - 1] = 0;
        match = section ? strcasecmp(trim(t + 1), section) == 0 : 1;
    }
    free(copy);
    return match;
}

/* The value of key in line ("key = value"), or NULL. */
static char *key_value(const char *line, const char *key)
{
    const char *eq = strchr(line, '=');
    if (!eq) return NULL;
    char *name = strndup(line, eq - line);
    int match = strcasecmp(trim(name), key) == 0;
    free(name);
    if (!match) return NULL;
    char *v = strdup(eq + 1), *t = trim(v);
    size_t len = strlen(t);
    if (len >= 2 && ((t[0] == '"' && t[len - 1] == '"') || (t[0] == '\'' && t[len - 1] == '\''))) { t[len - 1] = 0; t++; }
    char *r = strdup(t);
    free(v);
    return r;
}

static int get_profile_string(const wchar16 *wsection, const wchar16 *wkey, const wchar16 *wdef, wchar16 *ret, int size, const wchar16 *wfile)
{
    char *section = to_utf8(wsection), *key = to_utf8(wkey), *file = to_utf8(wfile);
    char *def = wdef ? to_utf8(wdef) : strdup("");
    char **lines;
    int n = file ? read_lines(file, &lines) : 0, in = 0;
    char *found = NULL;
    for (int i = 0; i < n && !found; i++) {
        if (is_section(lines[i], NULL)) in = is_section(lines[i], section);
        else if (in && key) found = key_value(lines[i], key);
    }
    int written = (int)from_utf8(found ? found : trim(def), ret, (uint32_t)size);
    for (int i = 0; i < n; i++) free(lines[i]);
    free(lines); free(found); free(section); free(key); free(file); free(def);
    return written;
}

/* Sets key in section (a NULL value deletes the key, a NULL key the whole section). */
static int write_profile_string(const wchar16 *wsection, const wchar16 *wkey, const wchar16 *wval, const wchar16 *wfile)
{
    char *section = to_utf8(wsection), *key = to_utf8(wkey), *val = to_utf8(wval), *file = to_utf8(wfile);
    char **lines;
    int n = read_lines(file, &lines), in = 0, sec = -1, last = -1, at = -1;
    for (int i = 0; i < n; i++) {
        if (is_section(lines[i], NULL)) { in = is_section(lines[i], section); if (in && sec < 0) { sec = i; last = i; } continue; }
        if (in && key && at < 0) { char *v = key_value(lines[i], key); if (v) { at = i; free(v); } }
        if (in && strlen(trim(lines[i])) > 0) last = i;
    }
    FILE *f = fopen(file, "w");
    int ok = f != NULL;
    if (f) {
        in = 0;
        for (int i = 0; i < n; i++) {
            if (is_section(lines[i], NULL)) in = is_section(lines[i], section);
            if (!key && in) continue;
            if (i == at) { if (val) fprintf(f, "%s=%s\n", key, val); continue; }
            fprintf(f, "%s\n", lines[i]);
            if (i == last && at < 0 && key && val) fprintf(f, "%s=%s\n", key, val);
        }
        if (sec < 0 && key && val) fprintf(f, "[%s]\n%s=%s\n", section, key, val);
        fclose(f);
    }
    for (int i = 0; i < n; i++) free(lines[i]);
    free(lines); free(section); free(key); free(val); free(file);
    return ok;
}

int GetPrivateProfileStringW(const wchar16 *s, const wchar16 *k, const wchar16 *d, wchar16 *r, int n, const wchar16 *f) { return get_profile_string(s, k, d, r, n, f); }
int GetPrivateProfileString(const wchar16 *s, const wchar16 *k, const wchar16 *d, wchar16 *r, int n, const wchar16 *f) { return get_profile_string(s, k, d, r, n, f); }
int WritePrivateProfileStringW(const wchar16 *s, const wchar16 *k, const wchar16 *v, const wchar16 *f) { return write_profile_string(s, k, v, f); }
int WritePrivateProfileString(const wchar16 *s, const wchar16 *k, const wchar16 *v, const wchar16 *f) { return write_profile_string(s, k, v, f); }

/*
 * Long name of a path: each component is matched, case-insensitively, against its folder's
 * entries; a Windows 8.3 alias "NAME~N.EXT" matches the N-th entry (in name order) whose name
 * starts with NAME and whose extension starts with EXT. Returns 0 when the path does not exist.
 */
static int cmp_str(const void *a, const void *b) { return strcmp(*(char *const *)a, *(char *const *)b); }

static int match_short(const char *alias, const char *name, int *ordinal)
{
    const char *tilde = strchr(alias, '~');
    if (!tilde) return 0;
    const char *dot = strchr(tilde, '.');
    int num = atoi(tilde + 1);
    size_t baseLen = tilde - alias;
    const char *ndot = strrchr(name, '.');
    if (strncasecmp(alias, name, baseLen) != 0) return 0;
    if (dot) { if (!ndot || strncasecmp(dot + 1, ndot + 1, strlen(dot + 1)) != 0) return 0; }
    return ++*ordinal == num;
}

static uint32_t long_path(const wchar16 *wshort, wchar16 *buf, uint32_t size)
{
    char *path = to_utf8(wshort);
    struct stat st;
    if (!path) return 0;
    char result[4096] = "";
    char *save, *copy = strdup(path);
    int absolute = path[0] == '/';
    strcpy(result, absolute ? "/" : "");
    for (char *part = strtok_r(copy, "/", &save); part; part = strtok_r(NULL, "/", &save)) {
        const char *dirPath = result[0] ? result : ".";
        char *found = NULL;
        DIR *d = opendir(dirPath);
        if (d) {
            char *names[1024]; int count = 0;
            struct dirent *e;
            while ((e = readdir(d)) && count < 1024) if (strcmp(e->d_name, ".") && strcmp(e->d_name, "..")) names[count++] = strdup(e->d_name);
            closedir(d);
            qsort(names, count, sizeof(char *), cmp_str);
            for (int i = 0; i < count && !found; i++) if (strcmp(names[i], part) == 0) found = names[i];
            for (int i = 0; i < count && !found; i++) if (strcasecmp(names[i], part) == 0) found = names[i];
            int ordinal = 0;
            for (int i = 0; i < count && !found; i++) if (match_short(part, names[i], &ordinal)) found = names[i];
            const char *name = found ? found : part;
            if (result[0] && result[strlen(result) - 1] != '/') strcat(result, "/");
            strncat(result, name, sizeof result - strlen(result) - 1);
            for (int i = 0; i < count; i++) free(names[i]);
        } else {
            if (result[0] && result[strlen(result) - 1] != '/') strcat(result, "/");
            strncat(result, part, sizeof result - strlen(result) - 1);
        }
    }
    free(copy);
    free(path);
    if (stat(result, &st) != 0) return 0;
    uint32_t need = 0;
    { wchar16 tmp[4096]; need = from_utf8(result, tmp, 4096); }
    if (need + 1 > size) return need + 1;
    return from_utf8(result, buf, size);
}

uint32_t GetLongPathNameW(const wchar16 *s, wchar16 *b, uint32_t n) { return long_path(s, b, n); }
uint32_t GetLongPathName(const wchar16 *s, wchar16 *b, uint32_t n) { return long_path(s, b, n); }

/* Linux has no 8.3 aliases: the short name of an existing path is the path itself. */
static uint32_t short_path(const wchar16 *wlong, wchar16 *buf, uint32_t size)
{
    char *path = to_utf8(wlong);
    struct stat st;
    uint32_t r = 0;
    if (path && stat(path, &st) == 0) r = from_utf8(path, buf, size);
    free(path);
    return r;
}

uint32_t GetShortPathNameW(const wchar16 *s, wchar16 *b, uint32_t n) { return short_path(s, b, n); }
uint32_t GetShortPathName(const wchar16 *s, wchar16 *b, uint32_t n) { return short_path(s, b, n); }

#define MOVEFILE_REPLACE_EXISTING 0x1
#define MOVEFILE_COPY_ALLOWED 0x2

static int move_file(const wchar16 *wsrc, const wchar16 *wdst, uint32_t flags)
{
    char *src = to_utf8(wsrc), *dst = to_utf8(wdst);
    struct stat st;
    int ok = 0;
    if (!(flags & MOVEFILE_REPLACE_EXISTING) && stat(dst, &st) == 0 && strcasecmp(src, dst) != 0) errno = EEXIST;
    else if (rename(src, dst) == 0) ok = 1;
    else if (errno == EXDEV && (flags & MOVEFILE_COPY_ALLOWED)) {
        FILE *in = fopen(src, "rb"), *out = in ? fopen(dst, "wb") : NULL;
        if (in && out) {
            char buf[65536]; size_t n;
            while ((n = fread(buf, 1, sizeof buf, in)) > 0) fwrite(buf, 1, n, out);
            ok = 1;
        }
        if (in) fclose(in);
        if (out) fclose(out);
        if (ok) unlink(src);
    }
    free(src); free(dst);
    return ok;
}

int MoveFileExW(const wchar16 *s, const wchar16 *d, uint32_t f) { return move_file(s, d, f); }
int MoveFileEx(const wchar16 *s, const wchar16 *d, uint32_t f) { return move_file(s, d, f); }
