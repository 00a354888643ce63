/*
 * Replacement of the two kernel32 INI calls that IniFile.cs declares (ANSI strings), which
 * can't be had off Windows. Section and key names match without regard to case, as on Windows;
 * the Windows path's backslashes are read as slashes.
 *   GetPrivateProfileString: the trimmed value of key in [section], else the default; at most
 *   size - 1 characters; returns the length copied.
 *   WritePrivateProfileString: replaces or adds key=value, adding the section or the file when
 *   absent; a NULL value removes the key. Returns 1 on success, 0 otherwise.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define LINE_MAX_LEN 4096

static char *unix_path(const char *path)
{
    char *p = strdup(path), *c;
    for (c = p; *c; c++)
        if (*c == '\\') *c = '/';
    return p;
}

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s)) s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

/* The section name of a "[name]" line, or NULL. */
static char *section_of(char *line)
{
    char *s = trim(line), *e;
    if (*s != '[' || (e = strchr(s, ']')) == NULL) return NULL;
    *e = 0;
    return trim(s + 1);
}

/* The value of a "key=value" line whose key matches, or NULL. */
static char *value_of(char *line, const char *key)
{
    char *eq = strchr(line, '=');
    if (eq == NULL) return NULL;
    *eq = 0;
    if (strcasecmp(trim(line), key) != 0) return NULL;
    return trim(eq + 1);
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *out, int size, const char *file)
{
    char line[LINE_MAX_LEN], *path, *s, *v;
    const char *found = def ? def : "";
    char value[LINE_MAX_LEN];
    int in = 0;
    FILE *f;

    if (size <= 0) return 0;
    path = unix_path(file);
    f = fopen(path, "r");
    free(path);
    if (f != NULL) {
        while (fgets(line, sizeof line, f)) {
            if ((s = section_of(strcpy(value, line))) != NULL) { in = strcasecmp(s, section) == 0; continue; }
            if (in && (v = value_of(line, key)) != NULL) { strcpy(value, v); found = value; break; }
        }
        fclose(f);
    }
    strncpy(out, found, size - 1);
    out[size - 1] = 0;
    return (int)strlen(out);
}

int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    char **lines = NULL, line[LINE_MAX_LEN], copy[LINE_MAX_LEN], *path, *s;
    int n = 0, i, in = 0, sec = -1, end = -1, hit = -1;
    FILE *f;

    path = unix_path(file);
    if ((f = fopen(path, "r")) != NULL) {
        while (fgets(line, sizeof line, f)) {
            lines = realloc(lines, sizeof(char *) * (n + 1));
            lines[n] = strdup(line);
            if ((s = section_of(strcpy(copy, line))) != NULL) {
                in = strcasecmp(s, section) == 0;
                if (in) sec = n;
            } else if (in) {
                if (hit == -1 && value_of(strcpy(copy, line), key) != NULL) hit = n;
                if (*trim(strcpy(copy, line))) end = n;
            }
            n++;
        }
        fclose(f);
    }
    if ((f = fopen(path, "w")) == NULL) { free(path); return 0; }
    free(path);
    for (i = 0; i < n; i++) {
        if (i == hit) {
            if (value) fprintf(f, "%s=%s\n", key, value);
        } else {
            fputs(lines[i], f);
            if (lines[i][strlen(lines[i]) - 1] != '\n') fputc('\n', f);
        }
        if (hit == -1 && value && sec != -1 && i == (end == -1 ? sec : end))
            fprintf(f, "%s=%s\n", key, value);
        free(lines[i]);
    }
    free(lines);
    if (sec == -1 && value) fprintf(f, "[%s]\n%s=%s\n", section, key, value);
    fclose(f);
    return 1;
}
