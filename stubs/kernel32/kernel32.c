/* kernel32 的替身（Mono 下由 dllmap 指向）：IniConfig 调用的 GetPrivateProfileString / WritePrivateProfileString，按 Windows 语义读写 INI 文件。 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* 程序按 Windows 写法拼路径（Data\Config.ini），'\' 视为目录分隔符 */
static FILE *open_ini(const char *path, const char *mode)
{
    char p[4096];
    size_t i = 0;
    for (; path[i] && i + 1 < sizeof p; i++) p[i] = path[i] == '\\' ? '/' : path[i];
    p[i] = 0;
    return fopen(p, mode);
}

static char *read_all(const char *path, size_t *len)
{
    FILE *f = open_ini(path, "rb");
    *len = 0;
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *b = malloc(n + 1);
    *len = fread(b, 1, n, f);
    b[*len] = 0;
    fclose(f);
    return b;
}

static void trim(const char **s, const char **e)
{
    while (*s < *e && isspace((unsigned char)**s)) (*s)++;
    while (*e > *s && isspace((unsigned char)(*e)[-1])) (*e)--;
}

static int same(const char *s, const char *e, const char *name)
{
    size_t n = strlen(name);
    return (size_t)(e - s) == n && strncasecmp(s, name, n) == 0;
}

/* 找节中的键（节名、键名不分大小写）：找到时 line..line_end 为该行；sec_end 为节内最后一条非空行之后（无此节时为 NULL） */
static int find(const char *b, size_t len, const char *section, const char *key,
                const char **line, const char **line_end, const char **sec_end)
{
    const char *p = b, *end = b + len;
    int in = 0, seen = 0;
    *sec_end = NULL;
    while (p < end) {
        const char *nl = memchr(p, '\n', end - p), *next = nl ? nl + 1 : end;
        const char *s = p, *e = nl ? nl : end;
        trim(&s, &e);
        if (s < e && *s == '[') {
            const char *ns = s + 1, *ne = memchr(ns, ']', e - ns);
            if (!ne) ne = e;
            trim(&ns, &ne);
            in = !seen && same(ns, ne, section);
            if (in) seen = 1, *sec_end = next;
        } else if (in && s < e && *s != ';') {
            *sec_end = next;
            const char *ks = s, *ke = memchr(s, '=', e - s);
            if (ke) {
                trim(&ks, &ke);
                if (same(ks, ke, key)) { *line = p; *line_end = next; return 1; }
            }
        }
        p = next;
    }
    return 0;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *buf, int size, const char *path)
{
    size_t len;
    char *b = read_all(path, &len);
    const char *v = def ? def : "", *ve = v + strlen(v), *l, *le, *se;
    if (b && section && key && find(b, len, section, key, &l, &le, &se)) {
        v = (const char *)memchr(l, '=', le - l) + 1;
        ve = le;
        trim(&v, &ve);
        if (ve - v >= 2 && (*v == '"' || *v == '\'') && ve[-1] == *v) v++, ve--;
    }
    int n = 0;
    if (size > 0) {
        n = ve - v < size - 1 ? (int)(ve - v) : size - 1;
        memcpy(buf, v, n);
        buf[n] = 0;
    }
    free(b);
    return n;
}

long WritePrivateProfileString(const char *section, const char *key, const char *val, const char *path)
{
    if (!section || !key || !val) return 0;
    size_t len;
    char *b = read_all(path, &len);
    const char *e = b ? b + len : NULL, *l, *le, *se = NULL;
    int found = b && find(b, len, section, key, &l, &le, &se);
    FILE *f = open_ini(path, "wb");
    if (!f) { free(b); return 0; }
    if (found) {
        fwrite(b, 1, l - b, f);
        fprintf(f, "%s=%s\r\n", key, val);
        fwrite(le, 1, e - le, f);
    } else if (se) {
        fwrite(b, 1, se - b, f);
        if (se[-1] != '\n') fputs("\r\n", f);
        fprintf(f, "%s=%s\r\n", key, val);
        fwrite(se, 1, e - se, f);
    } else {
        if (len) fwrite(b, 1, len, f);
        if (len && b[len - 1] != '\n') fputs("\r\n", f);
        fprintf(f, "[%s]\r\n%s=%s\r\n", section, key, val);
    }
    int ok = fclose(f) == 0;
    free(b);
    return ok;
}
