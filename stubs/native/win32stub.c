/* Stand-in for the few Windows DLL functions (kernel32.dll, shlwapi.dll, mpr.dll) that the
 * C# code calls, written for running the project on Linux under Mono. Paths arrive as UTF-16
 * Windows paths. Win32 error codes are reported through errno, which Mono keeps as the last
 * Win32 error (SetLastError = true), so errno is always set as the very last step. */
#define _DEFAULT_SOURCE
#include <stdio.h>
#include <errno.h>
#include <dirent.h>
#include <fnmatch.h>
#include <unistd.h>
#include <sys/stat.h>
#include "nxpath.h"

#define ATTR_READONLY 0x1
#define ATTR_HIDDEN 0x2
#define ATTR_DIRECTORY 0x10
#define ATTR_NORMAL 0x80
#define ATTR_REPARSE_POINT 0x400
#define REPARSE_TAG_SYMLINK 0xA000000CU
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_PATH_NOT_FOUND 3
#define ERROR_ACCESS_DENIED 5
#define ERROR_INVALID_HANDLE 6
#define ERROR_NO_MORE_FILES 18
#define ERROR_GEN_FAILURE 31
#define ERROR_NOT_CONNECTED 2250
#define INVALID_HANDLE_VALUE ((intptr_t)-1)

typedef struct { uint32_t low, high; } FILETIME;

typedef struct {
    uint32_t dwFileAttributes;
    FILETIME ftCreationTime, ftLastAccessTime, ftLastWriteTime;
    uint32_t nFileSizeHigh, nFileSizeLow, dwReserved0, dwReserved1;
    uint16_t cFileName[260];
    uint16_t cAlternateFileName[14];
} WIN32_FIND_DATAW;

typedef struct {
    DIR *dir;       /* NULL when a single plain name was looked up */
    char *folder;
    char *pattern;
} FindHandle;

/* UTF-8 -> UTF-16 into a buffer of max units (terminator included); bad bytes -> U+FFFD. */
static void utf8_to_u16(uint16_t *o, size_t max, const char *s)
{
    const unsigned char *p = (const unsigned char *)s;
    size_t n = 0;
    while (*p && n + 1 < max) {
        uint32_t c = *p++;
        int more = 0;
        if (c >= 0xC0 && c < 0xF8) { more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : 1; c &= 0x3F >> more; }
        else if (c >= 0x80) c = 0xFFFD;
        for (; more > 0; more--) {
            if ((*p & 0xC0) != 0x80) { c = 0xFFFD; break; }
            c = c << 6 | (*p++ & 0x3F);
        }
        if (c > 0x10FFFF) c = 0xFFFD;
        if (c >= 0x10000) {
            if (n + 2 >= max) break;
            o[n++] = 0xD800 + ((c - 0x10000) >> 10);
            o[n++] = 0xDC00 + ((c - 0x10000) & 0x3FF);
        } else {
            o[n++] = c;
        }
    }
    o[n] = 0;
}

/* Attributes of path (links followed for size/dir but flagged); 0 or an errno value. */
static int get_info(const char *path, struct stat *st, uint32_t *attr, int *is_link)
{
    struct stat ls;
    const char *base = strrchr(path, '/');
    base = base ? base + 1 : path;
    if (lstat(path, &ls) != 0) return errno;
    *is_link = S_ISLNK(ls.st_mode);
    if (!*is_link || stat(path, st) != 0) *st = ls;
    *attr = S_ISDIR(st->st_mode) ? ATTR_DIRECTORY : 0;
    if (!(st->st_mode & S_IWUSR) || access(path, W_OK) != 0) *attr |= ATTR_READONLY;
    if (base[0] == '.' && strcmp(base, ".") != 0 && strcmp(base, "..") != 0) *attr |= ATTR_HIDDEN;
    if (*is_link) *attr |= ATTR_REPARSE_POINT;
    if (!*attr) *attr = ATTR_NORMAL;
    return 0;
}

/* errno -> Win32 error; ENOENT is 2 when the parent folder exists, else 3. */
static int win_error(int e, const char *path)
{
    struct stat st;
    char *parent, *slash;
    int code = ERROR_PATH_NOT_FOUND;
    if (e == EACCES || e == EPERM) return ERROR_ACCESS_DENIED;
    if (e != ENOENT && e != ENOTDIR) return ERROR_GEN_FAILURE;
    if (e == ENOENT && (parent = strdup(path))) {
        slash = strrchr(parent, '/');
        if (!slash) strcpy(parent, ".");
        else slash[slash == parent] = 0;  /* "/x" keeps "/" */
        if (stat(parent, &st) == 0 && S_ISDIR(st.st_mode)) code = ERROR_FILE_NOT_FOUND;
        free(parent);
    }
    return code;
}

static void filetime(FILETIME *ft, struct timespec ts)
{
    uint64_t t = ((uint64_t)ts.tv_sec + 11644473600ULL) * 10000000ULL + ts.tv_nsec / 100;
    ft->low = (uint32_t)t;
    ft->high = (uint32_t)(t >> 32);
}

static int fill(WIN32_FIND_DATAW *fd, const char *path, const char *name)
{
    struct stat st;
    uint32_t attr;
    int is_link, e = get_info(path, &st, &attr, &is_link);
    if (e) return e;
    memset(fd, 0, sizeof *fd);
    fd->dwFileAttributes = attr;
    filetime(&fd->ftCreationTime, st.st_ctim);
    filetime(&fd->ftLastAccessTime, st.st_atim);
    filetime(&fd->ftLastWriteTime, st.st_mtim);
    if (!S_ISDIR(st.st_mode)) {
        fd->nFileSizeHigh = (uint32_t)((uint64_t)st.st_size >> 32);
        fd->nFileSizeLow = (uint32_t)st.st_size;
    }
    if (is_link) fd->dwReserved0 = REPARSE_TAG_SYMLINK;
    utf8_to_u16(fd->cFileName, 260, name);
    return 0;
}

static void free_handle(FindHandle *h)
{
    if (h->dir) closedir(h->dir);
    free(h->folder);
    free(h->pattern);
    free(h);
}

int FindNextFileW(intptr_t handle, WIN32_FIND_DATAW *fd)
{
    FindHandle *h = (FindHandle *)handle;
    struct dirent *de;
    char *full;
    int e;
    if (!h || handle == INVALID_HANDLE_VALUE || !fd) {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    while (h->dir && (de = readdir(h->dir))) {
        if (fnmatch(h->pattern, de->d_name, FNM_NOESCAPE) != 0) continue;
        if (!(full = malloc(strlen(h->folder) + strlen(de->d_name) + 2))) break;
        sprintf(full, "%s/%s", h->folder, de->d_name);
        e = fill(fd, full, de->d_name);
        free(full);
        if (!e) return 1;
    }
    errno = ERROR_NO_MORE_FILES;
    return 0;
}

intptr_t FindFirstFileW(const uint16_t *fileName, WIN32_FIND_DATAW *fd)
{
    char *path = win_path(fileName), *slash;
    FindHandle *h = NULL;
    int code = ERROR_GEN_FAILURE, e;
    if (!path || !fd || !(h = calloc(1, sizeof *h))) goto fail;
    slash = strrchr(path, '/');
    h->folder = slash ? strndup(path, slash == path ? 1 : (size_t)(slash - path)) : strdup(".");
    h->pattern = strdup(slash ? slash + 1 : path);
    if (!h->folder || !h->pattern) goto fail;
    if (strcmp(h->pattern, "*.*") == 0) strcpy(h->pattern, "*");  /* Windows: all entries */
    if (!strpbrk(h->pattern, "*?")) {
        if ((e = fill(fd, path, h->pattern))) { code = win_error(e, path); goto fail; }
    } else if (!(h->dir = opendir(h->folder))) {
        e = errno;
        code = e == ENOENT ? ERROR_PATH_NOT_FOUND : win_error(e, h->folder);
        goto fail;
    } else if (!FindNextFileW((intptr_t)h, fd)) {
        code = ERROR_FILE_NOT_FOUND;
        goto fail;
    }
    free(path);
    return (intptr_t)h;
fail:
    if (h) free_handle(h);
    free(path);
    errno = code;
    return INVALID_HANDLE_VALUE;
}

int FindClose(intptr_t handle)
{
    if (!handle || handle == INVALID_HANDLE_VALUE) {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    free_handle((FindHandle *)handle);
    return 1;
}

uint32_t GetFileAttributesW(const uint16_t *fileName)
{
    char *path = win_path(fileName);
    struct stat st;
    uint32_t attr;
    int is_link, e, code;
    if (!path) {
        errno = ERROR_GEN_FAILURE;
        return 0xFFFFFFFFU;
    }
    e = get_info(path, &st, &attr, &is_link);
    code = e ? win_error(e, path) : 0;
    free(path);
    if (!e) return attr;
    errno = code;
    return 0xFFFFFFFFU;
}

/* shlwapi: Mono passes this one as UTF-8. A UNC path (two leading backslashes) is "network". */
int PathIsNetworkPath(const char *path)
{
    return path && path[0] == '\\' && path[1] == '\\';
}

/* mpr: there are no mapped network drives here. */
int WNetGetUniversalNameW(const uint16_t *localPath, int infoLevel, void *buffer, int *bufferSize)
{
    (void)localPath; (void)infoLevel; (void)buffer; (void)bufferSize;
    errno = ERROR_NOT_CONNECTED;
    return ERROR_NOT_CONNECTED;
}

int WNetGetUniversalName(const uint16_t *localPath, int infoLevel, void *buffer, int *bufferSize)
{
    return WNetGetUniversalNameW(localPath, infoLevel, buffer, bufferSize);
}
