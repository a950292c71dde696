/*
 * Stand-in for the Windows API calls the program makes (kernel32 INI files, user32 system menu),
 * for running under Mono on Linux. Each assembly's .config maps kernel32.dll and user32.dll here.
 * The INI functions read and write real INI files: sections "[name]", lines "key=value";
 * backslashes in the file name are taken as '/'.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define MAX_LINES 4096
#define LINE_LEN 2048

static void unix_path(const char *in, char *out, size_t n)
{
    size_t i;
    for (i = 0; in[i] && i + 1 < n; i++)
        out[i] = in[i] == '\\' ? '/' : in[i];
    out[i] = 0;
}

static void trim(char *s)
{
    char *p = s;
    size_t n;
    while (*p == ' ' || *p == '\t') p++;
    memmove(s, p, strlen(p) + 1);
    n = strlen(s);
    while (n && (s[n - 1] == '\n' || s[n - 1] == '\r' || s[n - 1] == ' ' || s[n - 1] == '\t')) s[--n] = 0;
}

/* Reads the file into lines; returns the count (0 when the file is missing). */
static int read_lines(const char *file, char lines[][LINE_LEN])
{
    char path[1024];
    FILE *f;
    int n = 0;
    unix_path(file, path, sizeof path);
    f = fopen(path, "r");
    if (!f) return 0;
    while (n < MAX_LINES && fgets(lines[n], LINE_LEN, f)) { trim(lines[n]); n++; }
    fclose(f);
    return n;
}

static int is_section(const char *line, const char *name)
{
    size_t len = strlen(name);
    return line[0] == '[' && strncasecmp(line + 1, name, len) == 0 && line[len + 1] == ']';
}

static int key_matches(const char *line, const char *key)
{
    size_t len = strlen(key);
    return line[0] != '[' && strncasecmp(line, key, len) == 0 && (line[len] == '=' || line[len] == ' ');
}

int GetPrivateProfileStringA(const char *app, const char *key, const char *def,
                             char *ret, int size, const char *file)
{
    static char lines[MAX_LINES][LINE_LEN];
    int n = read_lines(file, lines), i, in = 0;
    const char *value = def ? def : "";
    for (i = 0; i < n && app && key; i++) {
        if (lines[i][0] == '[') { in = is_section(lines[i], app); continue; }
        if (in && key_matches(lines[i], key)) {
            char *v = strchr(lines[i], '=') + 1;
            trim(v);
            value = v;
            break;
        }
    }
    if (size <= 0) return 0;
    strncpy(ret, value, size - 1);
    ret[size - 1] = 0;
    return (int)strlen(ret);
}

/* key == NULL deletes the section; value == NULL deletes the key. Creates the file. */
int WritePrivateProfileStringA(const char *app, const char *key, const char *value, const char *file)
{
    static char lines[MAX_LINES][LINE_LEN];
    char path[1024];
    int n = read_lines(file, lines), i, in = 0, done = 0;
    FILE *f;
    unix_path(file, path, sizeof path);
    f = fopen(path, "w");
    if (!f) return 0;
    for (i = 0; i < n; i++) {
        if (lines[i][0] == '[') {
            if (in && !done && key && value) { fprintf(f, "%s=%s\n", key, value); done = 1; }
            in = app && is_section(lines[i], app);
            if (in && !key) continue;
        } else if (in) {
            if (!key) continue;
            if (key_matches(lines[i], key)) {
                if (value && !done) fprintf(f, "%s=%s\n", key, value);
                done = 1;
                continue;
            }
        }
        if (lines[i][0]) fprintf(f, "%s\n", lines[i]);
    }
    if (!done && app && key && value) {
        if (!in) fprintf(f, "[%s]\n", app);
        fprintf(f, "%s=%s\n", key, value);
    }
    fclose(f);
    return 1;
}

/* There is no window menu under Mono: the close button stays as it is. */
void *GetSystemMenu(void *hwnd, int revert) { (void)hwnd; (void)revert; return NULL; }
int EnableMenuItem(void *menu, unsigned int id, unsigned int enable) { (void)menu; (void)id; (void)enable; return -1; }
