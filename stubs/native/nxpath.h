/* Shared helpers for the stand-ins of nxcapi.dll and of the Windows DLLs, written for
 * running the project on Linux: turns UTF-16 Windows paths into UTF-8 Linux paths. */
#ifndef NXPATH_H
#define NXPATH_H
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

static size_t u16len(const uint16_t *s)
{
    size_t n = 0;
    while (s[n]) n++;
    return n;
}

/* UTF-16 -> UTF-8 (malloc'ed); unpaired surrogates become U+FFFD. */
static char *u16_to_utf8(const uint16_t *s)
{
    size_t i, n = u16len(s);
    unsigned char *o = malloc(n * 3 + 1), *p = o;
    if (!o) return NULL;
    for (i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        else if (c >= 0xD800 && c < 0xE000)
            c = 0xFFFD;
        if (c < 0x80) *p++ = c;
        else if (c < 0x800) { *p++ = 0xC0 | c >> 6; *p++ = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { *p++ = 0xE0 | c >> 12; *p++ = 0x80 | (c >> 6 & 0x3F); *p++ = 0x80 | (c & 0x3F); }
        else { *p++ = 0xF0 | c >> 18; *p++ = 0x80 | (c >> 12 & 0x3F); *p++ = 0x80 | (c >> 6 & 0x3F); *p++ = 0x80 | (c & 0x3F); }
    }
    *p = 0;
    return (char *)o;
}

/* Windows path -> Linux path: "\\?\" is dropped, "\\?\UNC\srv" becomes "\\srv"
 * (the plain UNC form), then every '\' becomes '/'. NULL on NULL input or no memory. */
static char *win_path(const uint16_t *s)
{
    char *p = s ? u16_to_utf8(s) : NULL, *q;
    if (!p) return NULL;
    if (strncmp(p, "\\\\?\\UNC\\", 8) == 0) memmove(p + 2, p + 8, strlen(p + 8) + 1);
    else if (strncmp(p, "\\\\?\\", 4) == 0) memmove(p, p + 4, strlen(p + 4) + 1);
    for (q = p; *q; q++)
        if (*q == '\\') *q = '/';
    return p;
}
#endif
