/* Stand-in for the Windows kernel32 and user32 functions that the libraries call, built into
 * libkernel32.so and libuser32.so beside each assembly (Mono loads lib<name>.so from there).
 * kernel32: the private-profile (INI file) functions on real files, and LoadLibrary and
 * GetProcAddress through dlopen and dlsym. user32: a plain stand-in with no window manager
 * behind it; its functions return values that let their callers go on. */
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

typedef struct { char **line; int n; } ini_t;

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s)) s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

static void load(const char *path, ini_t *ini)
{
    char buf[4096];
    FILE *f = fopen(path, "r");
    ini->line = NULL;
    ini->n = 0;
    if (!f) return;
    while (fgets(buf, sizeof buf, f)) {
        buf[strcspn(buf, "\r\n")] = 0;
        ini->line = realloc(ini->line, (ini->n + 1) * sizeof(char *));
        ini->line[ini->n++] = strdup(buf);
    }
    fclose(f);
}

static void release(ini_t *ini)
{
    int i;
    for (i = 0; i < ini->n; i++) free(ini->line[i]);
    free(ini->line);
}

/* The name of a "[section]" line into out; 0 when the line is no section header. */
static int section_name(const char *line, char *out, size_t size)
{
    char tmp[4096], *s, *e;
    snprintf(tmp, sizeof tmp, "%s", line);
    s = trim(tmp);
    if (*s != '[' || !(e = strchr(s, ']'))) return 0;
    *e = 0;
    snprintf(out, size, "%s", trim(s + 1));
    return 1;
}

/* The key of a "key=value" line into out and a pointer to its value; NULL for other lines. */
static const char *key_value(const char *line, char *out, size_t size)
{
    const char *eq = strchr(line, '=');
    char tmp[4096], *s;
    if (!eq) return NULL;
    snprintf(tmp, sizeof tmp, "%.*s", (int)(eq - line), line);
    s = trim(tmp);
    if (*s == ';' || *s == '[') return NULL;
    snprintf(out, size, "%s", s);
    return eq + 1;
}

/* The line index of the section's header, or -1; *end gets the index past its last line. */
static int find_section(ini_t *ini, const char *section, int *end)
{
    char name[4096];
    int i, start = -1;
    for (i = 0; i < ini->n; i++) {
        if (!section_name(ini->line[i], name, sizeof name)) continue;
        if (start >= 0) break;
        if (strcasecmp(name, section) == 0) start = i;
    }
    *end = i;
    return start;
}

static int find_key(ini_t *ini, int start, int end, const char *key, const char **value)
{
    char name[4096];
    int i;
    for (i = start + 1; i < end; i++) {
        const char *v = key_value(ini->line[i], name, sizeof name);
        if (v && strcasecmp(name, key) == 0) {
            if (value) *value = v;
            return i;
        }
    }
    return -1;
}

/* Copies the string into the buffer, cut to fit; returns the characters copied. */
static unsigned copy_cut(char *buffer, unsigned size, const char *s)
{
    unsigned len = strlen(s);
    if (size == 0) return 0;
    if (len > size - 1) len = size - 1;
    memcpy(buffer, s, len);
    buffer[len] = 0;
    return len;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *buffer, int size, const char *path)
{
    ini_t ini;
    const char *value = NULL;
    char tmp[4096];
    int end, start, copied;
    load(path, &ini);
    start = find_section(&ini, section, &end);
    if (start >= 0 && find_key(&ini, start, end, key, &value) >= 0) {
        snprintf(tmp, sizeof tmp, "%s", value);
        copied = copy_cut(buffer, size, trim(tmp));
    } else {
        copied = copy_cut(buffer, size, def ? def : "");
    }
    release(&ini);
    return copied;
}

static void insert(ini_t *ini, int at, char *line)
{
    ini->line = realloc(ini->line, (ini->n + 1) * sizeof(char *));
    memmove(ini->line + at + 1, ini->line + at, (ini->n - at) * sizeof(char *));
    ini->line[at] = line;
    ini->n++;
}

static void remove_lines(ini_t *ini, int from, int to)
{
    int i;
    for (i = from; i < to; i++) free(ini->line[i]);
    memmove(ini->line + from, ini->line + to, (ini->n - to) * sizeof(char *));
    ini->n -= to - from;
}

/* Writes the key's value where it stands, or adds the key and its section; a NULL value
 * deletes the key, a NULL key the whole section. */
long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *path)
{
    ini_t ini;
    FILE *f;
    char *line, name[4096];
    int i, end, start, at;
    load(path, &ini);
    start = find_section(&ini, section, &end);
    if (!key) {
        if (start >= 0) remove_lines(&ini, start, end);
    } else if (!value) {
        if (start >= 0 && (at = find_key(&ini, start, end, key, NULL)) >= 0) remove_lines(&ini, at, at + 1);
    } else {
        if (start < 0) {
            line = malloc(strlen(section) + 3);
            sprintf(line, "[%s]", section);
            insert(&ini, ini.n, line);
            start = ini.n - 1;
            end = ini.n;
        }
        if ((at = find_key(&ini, start, end, key, NULL)) >= 0) {
            key_value(ini.line[at], name, sizeof name);
            line = malloc(strlen(name) + strlen(value) + 2);
            sprintf(line, "%s=%s", name, value);
            free(ini.line[at]);
            ini.line[at] = line;
        } else {
            line = malloc(strlen(key) + strlen(value) + 2);
            sprintf(line, "%s=%s", key, value);
            for (at = end; at > start + 1 && *trim(ini.line[at - 1]) == 0; at--) ;
            insert(&ini, at, line);
        }
    }
    f = fopen(path, "w");
    if (f) {
        for (i = 0; i < ini.n; i++) fprintf(f, "%s\n", ini.line[i]);
        fclose(f);
    }
    release(&ini);
    return f != NULL;
}

/* Appends one NUL-ended string to a double-NUL-ended list; 0 when it no longer fits. */
static int append(char *buffer, unsigned size, unsigned *pos, const char *s)
{
    unsigned len = strlen(s);
    if (*pos + len + 2 > size) return 0;
    memcpy(buffer + *pos, s, len + 1);
    *pos += len + 1;
    buffer[*pos] = 0;
    return 1;
}

/* Windows returns the length without the last NUL, or size - 2 when the list was cut. */
static unsigned finish(char *buffer, unsigned size, unsigned pos, int complete)
{
    if (size < 2) return 0;
    if (complete) {
        buffer[pos] = 0;
        return pos;
    }
    buffer[size - 2] = 0;
    buffer[size - 1] = 0;
    return size - 2;
}

unsigned GetPrivateProfileSectionNames(char *buffer, unsigned size, const char *path)
{
    ini_t ini;
    char name[4096];
    unsigned pos = 0;
    int i, complete = 1;
    load(path, &ini);
    for (i = 0; i < ini.n && complete; i++)
        if (section_name(ini.line[i], name, sizeof name))
            complete = append(buffer, size, &pos, name);
    release(&ini);
    return finish(buffer, size, pos, complete);
}

unsigned GetPrivateProfileSection(const char *section, char *buffer, unsigned size, const char *path)
{
    ini_t ini;
    char name[4096], tmp[8192];
    unsigned pos = 0;
    int i, end, start, complete = 1;
    load(path, &ini);
    start = find_section(&ini, section, &end);
    for (i = start + 1; start >= 0 && i < end && complete; i++) {
        const char *value = key_value(ini.line[i], name, sizeof name);
        if (!value) continue;
        snprintf(tmp, sizeof tmp, "%s=%s", name, value);
        complete = append(buffer, size, &pos, trim(tmp));
    }
    release(&ini);
    return finish(buffer, size, pos, complete);
}

void *LoadLibrary(const char *name)
{
    return dlopen(name, RTLD_NOW);
}

void *GetProcAddress(void *module, const char *name)
{
    return dlsym(module, name);
}

/* user32 */
void *GetSystemMenu(void *window, int revert)
{
    return window;
}

int EnableMenuItem(void *menu, unsigned item, unsigned enable)
{
    return 0;
}

void *SendMessage(void *window, unsigned msg, int wparam, unsigned lparam)
{
    return NULL;
}
