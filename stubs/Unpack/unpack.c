/*
 * Replacement of the native Unpack.dll that EcoSearch.cs calls (it can't be had here):
 * inflates the zlib stream in src into the caller's buffer, handing the work to zlib.
 *   int Unpack(unsigned char *src, int srcSize, unsigned char **dest, int *destSize, int dw)
 * *dest is the caller's buffer of *destSize bytes; *destSize becomes the bytes written.
 * Returns 1 on success, 0 otherwise. dw is not used.
 */
#include <zlib.h>

int Unpack(unsigned char *src, int srcSize, unsigned char **dest, int *destSize, int dw)
{
    uLongf len = (uLongf)*destSize;
    (void)dw;
    if (src == 0 || dest == 0 || *dest == 0 || srcSize < 0 || *destSize < 0)
        return 0;
    if (uncompress(*dest, &len, src, (uLong)srcSize) != Z_OK)
        return 0;
    *destSize = (int)len;
    return 1;
}
