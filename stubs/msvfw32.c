/* Stand-in for the two DrawDib calls of Video for Windows (msvfw32.dll) that the module makes:
 * DrawDibDraw and DrawDibClose. DrawDibOpen is not in the module: whoever plays it makes the
 * DrawDib handle as a zeroed heap block whose first 4-byte word is 1 while the handle is open,
 * and passes the block's address. The DC's bitmap is chosen by SelectObject, which is not in the
 * module either, so a draw has nowhere to put its pixels: DrawDibDraw accepts it. */
#include <stdint.h>
#include <stddef.h>

/* TRUE for an open handle, a DC and a source DIB header; FALSE otherwise. */
int DrawDibDraw(int32_t *hdd, void *hdc, int xDst, int yDst, int dxDst, int dyDst, const void *lpbi,
                const void *lpBits, int xSrc, int ySrc, int dxSrc, int dySrc, unsigned wFlags)
{
    return hdd != NULL && *hdd != 0 && hdc != NULL && lpbi != NULL;
}

/* Closes the handle: TRUE, or FALSE for a null or already closed handle. */
int DrawDibClose(int32_t *hdd)
{
    if (hdd == NULL || *hdd == 0)
        return 0;
    *hdd = 0;
    return 1;
}
