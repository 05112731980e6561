/* Stand-in for the proprietary optimisation engine nxcapi.dll, written for running the
 * project on Linux. It exports the C API declared in NativeMethods.cs: every setting is
 * simply kept in the handle, and only JPEG files are really optimised (re-encoded with
 * libjpeg, optionally scaled down). Every function returns an NXErr code (0 = ok). */
#define _POSIX_C_SOURCE 200809L
#include <stdio.h>
#include <errno.h>
#include <setjmp.h>
#include <unistd.h>
#include <sys/stat.h>
#include <jpeglib.h>
#include "nxpath.h"

enum { ERR_OK = 0, ERR_ALREADY_INIT = 1, ERR_NOT_INIT = 2, ERR_BAD_HANDLE = 4, ERR_NO_MEMORY = 5,
       ERR_PARAM = 6, ERR_MORE_DATA = 20 };
enum { ST_OK = 2001, ST_ERROR = 2002, ST_UNSUPPORTED = 2003, ST_CANNOT_REDUCE = 2007,
       ST_INVALID_FORMAT = 2010, ST_JPEG_TOO_SMALL = 2011, ST_NOT_FOUND = 2024,
       ST_CANNOT_CREATE_OUTPUT = 2029, ST_CANCELLED = 2032, ST_CANNOT_REPLACE = 2036 };
enum { FT_NOT_SUPPORTED = 0, FT_JPEG = 7 };

typedef void (*progress_cb)(unsigned total, unsigned done, void *data);
typedef int (*cancel_cb)(void *data);

/* Every int/bool setting with its default. */
#define INT_PROPS(X) \
    X(BlockOnBusy, 0) X(MSOfficeOnly, 0) \
    X(AllowCroppingPowerPoint, 0) X(AllowCroppingWord, 0) X(AllowCroppingExcel, 0) \
    X(AllowResizingPowerPoint, 0) X(AllowResizingWord, 0) X(AllowResizingExcel, 0) \
    X(DotsPerInchWord, 150) X(DotsPerInchExcel, 150) X(DotsPerInchPDF, 150) \
    X(AllowRemoveHiddenContentPowerPoint, 0) X(AllowRemoveHiddenContentWord, 0) \
    X(AllowRemoveHiddenContentExcel, 0) X(AllowRemoveHiddenContentPDF, 0) \
    X(AllowJPEGConversionPowerPoint, 0) X(AllowJPEGConversionWord, 0) \
    X(AllowJPEGConversionExcel, 0) X(AllowJPEGConversionPDF, 0) \
    X(JPEGQualityPowerPoint, 75) X(JPEGQualityWord, 75) X(JPEGQualityExcel, 75) \
    X(JPEGQualityPDF, 75) X(JPEGQualityJPEG, 75) \
    X(TargetScreenHeightPowerPoint, 0) X(TargetScreenWidthPowerPoint, 0) \
    X(AllowResizingJPEG, 1) X(MinPixelSizeJPEG, 0) X(AllowRemoveMetadataJPEG, 1) \
    X(LongestDimensionJPEG, 0) X(AllowResizingPDF, 0) X(AllowASCIIToBinaryPDF, 0) \
    X(SubsetEmbeddedFontsPDF, 0) X(MinReduction, 0) X(AllowPowerPointSlideMasters, 0) \
    X(AllowQuantizationPowerPoint, 0) X(AllowQuantizationWord, 0) X(AllowQuantizationExcel, 0) \
    X(AllowCleanExcessCellFormattingExcel, 0) X(AllowRemove2007CompatibilityWord, 0) \
    X(AllowRemoveEmbeddedChartDataPowerPoint, 0) X(AllowRemoveEmbeddedChartDataWord, 0)

typedef struct {
#define FIELD(name, def) int name;
    INT_PROPS(FIELD)
#undef FIELD
    int lastFileType;
    uint16_t *archiveFilter;  /* UTF-16, never NULL */
} NXOpt;

static int initialized;

int NXOptInitializeInternal(int productVersion, int maxOptimizers)
{
    (void)productVersion; (void)maxOptimizers;
    if (initialized) return ERR_ALREADY_INIT;
    initialized = 1;
    return ERR_OK;
}

int NXOptTerminate(void)
{
    if (!initialized) return ERR_NOT_INIT;
    initialized = 0;
    return ERR_OK;
}

int NXOptCreate(void **handle)
{
    NXOpt *h;
    if (!handle) return ERR_PARAM;
    if (!initialized) return ERR_NOT_INIT;
    if (!(h = calloc(1, sizeof *h)) || !(h->archiveFilter = calloc(1, sizeof(uint16_t)))) {
        free(h);
        return ERR_NO_MEMORY;
    }
#define DEFAULT(name, def) h->name = def;
    INT_PROPS(DEFAULT)
#undef DEFAULT
    *handle = h;
    return ERR_OK;
}

/* Works also after NXOptTerminate; a NULL *handle is left alone. */
int NXOptRelease(void **handle)
{
    NXOpt *h;
    if (!handle) return ERR_BAD_HANDLE;
    if ((h = *handle)) {
        free(h->archiveFilter);
        free(h);
    }
    *handle = NULL;
    return ERR_OK;
}

#define ACCESSORS(name, def) \
    int NXOptSet##name(NXOpt *h, int value) \
    { if (!h) return ERR_BAD_HANDLE; h->name = value; return ERR_OK; } \
    int NXOptGet##name(NXOpt *h, int *value) \
    { if (!h) return ERR_BAD_HANDLE; if (!value) return ERR_PARAM; *value = h->name; return ERR_OK; }
INT_PROPS(ACCESSORS)
#undef ACCESSORS

static int get_int(NXOpt *h, int *out, int value)
{
    if (!h) return ERR_BAD_HANDLE;
    if (!out) return ERR_PARAM;
    *out = value;
    return ERR_OK;
}

int NXOptGetLastFileType(NXOpt *h, int *type) { return get_int(h, type, h ? h->lastFileType : 0); }
int NXOptGetLastFileHadHiddenContent(NXOpt *h, int *v) { return get_int(h, v, 0); }
int NXOptGetLastFileHiddenContentRemoved(NXOpt *h, int *v) { return get_int(h, v, 0); }

/* Buffer-size handshake: needed = length + 1 UTF-16 units. */
static int get_string(NXOpt *h, const uint16_t *s, uint16_t *buffer, int *bufferSize)
{
    int needed;
    if (!h) return ERR_BAD_HANDLE;
    if (!bufferSize) return ERR_PARAM;
    needed = (int)u16len(s) + 1;
    if (!buffer || *bufferSize < needed) {
        *bufferSize = needed;
        return ERR_MORE_DATA;
    }
    memcpy(buffer, s, needed * sizeof(uint16_t));
    return ERR_OK;
}

int NXOptGetSupportedExtensions(NXOpt *h, uint16_t *buffer, int *bufferSize)
{
    static const uint16_t extensions[] = u".jpg;.jpeg";
    return get_string(h, extensions, buffer, bufferSize);
}

int NXOptGetArchiveEntryExtensionFilter(NXOpt *h, uint16_t *buffer, int *bufferSize)
{
    return get_string(h, h ? h->archiveFilter : NULL, buffer, bufferSize);
}

int NXOptSetArchiveEntryExtensionFilter(NXOpt *h, const uint16_t *filter)
{
    static const uint16_t empty[1];
    size_t size;
    uint16_t *copy;
    if (!h) return ERR_BAD_HANDLE;
    if (!filter) filter = empty;
    size = (u16len(filter) + 1) * sizeof(uint16_t);
    if (!(copy = malloc(size))) return ERR_NO_MEMORY;
    memcpy(copy, filter, size);
    free(h->archiveFilter);
    h->archiveFilter = copy;
    return ERR_OK;
}

/* ---- JPEG optimisation ---- */

struct error_mgr {
    struct jpeg_error_mgr pub;
    jmp_buf jump;
    int in_decoder;
};

static void on_jpeg_error(j_common_ptr cinfo)
{
    struct error_mgr *e = (struct error_mgr *)cinfo->err;
    e->in_decoder = cinfo->is_decompressor;
    longjmp(e->jump, 1);
}

static void on_jpeg_message(j_common_ptr cinfo) { (void)cinfo; }

/* Decodes fin and writes the re-encoded (maybe scaled) image to fout; returns an NXStatus. */
static int transcode(NXOpt *h, FILE *fin, FILE *fout, progress_cb progress, cancel_cb cancel, void *data)
{
    struct jpeg_decompress_struct d;
    struct jpeg_compress_struct c;
    struct error_mgr err;
    volatile int status = ST_OK;
    JDIMENSION w, ht, tw, th, longest, limit, x, y, sy;
    JSAMPARRAY src, dst;
    int n;

    memset(&d, 0, sizeof d);
    memset(&c, 0, sizeof c);
    d.err = c.err = jpeg_std_error(&err.pub);
    err.pub.error_exit = on_jpeg_error;
    err.pub.output_message = on_jpeg_message;
    if (setjmp(err.jump)) {
        status = err.in_decoder ? ST_INVALID_FORMAT : ST_CANNOT_CREATE_OUTPUT;
        goto done;
    }
    jpeg_create_decompress(&d);
    jpeg_create_compress(&c);
    jpeg_stdio_src(&d, fin);
    jpeg_read_header(&d, TRUE);

    w = d.image_width;
    ht = d.image_height;
    if ((long)w * (long)ht < h->MinPixelSizeJPEG) {
        status = ST_JPEG_TOO_SMALL;
        goto done;
    }
    tw = w;
    th = ht;
    longest = w > ht ? w : ht;
    if (h->AllowResizingJPEG && h->LongestDimensionJPEG > 0 && longest > (JDIMENSION)h->LongestDimensionJPEG) {
        limit = h->LongestDimensionJPEG;
        tw = (JDIMENSION)(((unsigned long long)w * limit + longest / 2) / longest);
        th = (JDIMENSION)(((unsigned long long)ht * limit + longest / 2) / longest);
        if (tw < 1) tw = 1;
        if (th < 1) th = 1;
        /* Let libjpeg get near the target (never below it); nearest-neighbour does the rest. */
        d.scale_num = 1;
        d.scale_denom = 1;
        while (d.scale_denom < 8 && longest / (d.scale_denom * 2) >= limit)
            d.scale_denom *= 2;
    }
    jpeg_start_decompress(&d);
    if (tw > d.output_width) tw = d.output_width;
    if (th > d.output_height) th = d.output_height;
    n = d.output_components;

    c.image_width = tw;
    c.image_height = th;
    c.input_components = n;
    c.in_color_space = d.out_color_space;
    jpeg_set_defaults(&c);
    jpeg_set_quality(&c, h->JPEGQualityJPEG, TRUE);
    jpeg_stdio_dest(&c, fout);
    jpeg_start_compress(&c, TRUE);

    src = (*d.mem->alloc_sarray)((j_common_ptr)&d, JPOOL_IMAGE, d.output_width * n, 1);
    dst = (*d.mem->alloc_sarray)((j_common_ptr)&d, JPOOL_IMAGE, tw * n, 1);
    for (y = 0; y < th; y++) {
        sy = (JDIMENSION)((unsigned long long)y * d.output_height / th);
        while (d.output_scanline <= sy)
            jpeg_read_scanlines(&d, src, 1);
        if (tw != d.output_width)
            for (x = 0; x < tw; x++)
                memcpy(dst[0] + x * n, src[0] + (JDIMENSION)((unsigned long long)x * d.output_width / tw) * n, n);
        jpeg_write_scanlines(&c, tw != d.output_width ? dst : src, 1);
        if ((y + 1) % 64 == 0 || y + 1 == th) {
            if (progress) progress(th, y + 1, data);
            if (y + 1 < th && cancel && cancel(data)) {
                status = ST_CANCELLED;
                goto done;
            }
        }
    }
    jpeg_finish_compress(&c);
done:
    jpeg_destroy_compress(&c);
    jpeg_destroy_decompress(&d);
    return status;
}

/* Owner-write bit missing or no write access counts as read-only (like the Windows attribute). */
static int is_read_only(const char *path)
{
    struct stat st;
    return stat(path, &st) == 0 && (!(st.st_mode & S_IWUSR) || access(path, W_OK) != 0);
}

static int optimize_file(NXOpt *h, const char *in, const char *out,
                         progress_cb progress, cancel_cb cancel, void *data)
{
    unsigned char sig[3];
    struct stat before, after;
    FILE *fin, *fout;
    char *tmp;
    int status;

    h->lastFileType = FT_NOT_SUPPORTED;
    if (!(fin = fopen(in, "rb")))
        return errno == ENOENT || errno == ENOTDIR ? ST_NOT_FOUND : ST_ERROR;
    if (fread(sig, 1, 3, fin) != 3 || sig[0] != 0xFF || sig[1] != 0xD8 || sig[2] != 0xFF) {
        fclose(fin);
        return ST_UNSUPPORTED;
    }
    h->lastFileType = FT_JPEG;
    if (fstat(fileno(fin), &before) != 0 || fseek(fin, 0, SEEK_SET) != 0) {
        fclose(fin);
        return ST_ERROR;
    }
    if (cancel && cancel(data)) {
        fclose(fin);
        return ST_CANCELLED;
    }
    if (!(tmp = malloc(strlen(out) + 7))) {
        fclose(fin);
        return ST_ERROR;
    }
    sprintf(tmp, "%s.nxtmp", out);
    if (!(fout = fopen(tmp, "wb"))) {
        free(tmp);
        fclose(fin);
        return ST_CANNOT_CREATE_OUTPUT;
    }
    status = transcode(h, fin, fout, progress, cancel, data);
    fclose(fin);
    if (fclose(fout) != 0 && status == ST_OK) status = ST_CANNOT_CREATE_OUTPUT;
    if (status == ST_OK) {
        if (stat(tmp, &after) != 0)
            status = ST_CANNOT_CREATE_OUTPUT;
        else if ((long long)(before.st_size - after.st_size) * 100 <= (long long)h->MinReduction * before.st_size)
            status = ST_CANNOT_REDUCE;
        else if (is_read_only(out) || rename(tmp, out) != 0)
            status = ST_CANNOT_REPLACE;
    }
    if (status != ST_OK) remove(tmp);
    free(tmp);
    return status;
}

/* Common entry: out == NULL means replace the input file in place. */
static int optimize(NXOpt *h, const uint16_t *in, const uint16_t *out, int replace, int *status,
                    progress_cb progress, cancel_cb cancel, void *data)
{
    char *inPath, *outPath;
    int ok;
    if (!h) return ERR_BAD_HANDLE;
    if (!initialized) return ERR_NOT_INIT;
    if (!in || !status || (!replace && !out)) return ERR_PARAM;
    inPath = win_path(in);
    outPath = win_path(replace ? in : out);
    if ((ok = inPath && outPath))
        *status = optimize_file(h, inPath, outPath, progress, cancel, data);
    free(inPath);
    free(outPath);
    return ok ? ERR_OK : ERR_NO_MEMORY;
}

int NXOptOptimize(NXOpt *h, const uint16_t *in, const uint16_t *out, int *status)
{
    return optimize(h, in, out, 0, status, NULL, NULL, NULL);
}

int NXOptOptimizeEx(NXOpt *h, const uint16_t *in, const uint16_t *out, int *status,
                    progress_cb progress, cancel_cb cancel, void *data)
{
    return optimize(h, in, out, 0, status, progress, cancel, data);
}

int NXOptOptimizeAndReplace(NXOpt *h, const uint16_t *file, int *status)
{
    return optimize(h, file, NULL, 1, status, NULL, NULL, NULL);
}

int NXOptOptimizeAndReplaceEx(NXOpt *h, const uint16_t *file, int *status,
                              progress_cb progress, cancel_cb cancel, void *data)
{
    return optimize(h, file, NULL, 1, status, progress, cancel, data);
}
