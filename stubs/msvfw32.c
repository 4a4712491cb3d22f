/* Stand-in for the two DrawDib calls of Video for Windows (msvfw32.dll) that the module makes:
 * DrawDibDraw and DrawDibClose. DrawDibOpen is not in the module: whoever plays it makes the
 * DrawDib handle as a zeroed heap block whose first 4-byte word is 1 while the handle is open,
 * and passes the block's address. SelectObject is not in the module either: whoever plays it
 * stores the selected DIB section's pixel pointer in the DC block's second word (see gdi32.c).
 * The section is taken to be xDst + dxDst pixels wide, 24 bits a pixel, rows bottom-up and
 * padded to 4 bytes; y is counted from the bottom row, in the source as in the section. */
#include "bitmapinfoheader.h"
#include <stddef.h>

#define STRIDE(width, bits) (((width) * (bits) / 8 + 3) & ~3)

/* Stretches the source rectangle of the packed DIB (8-bit through its colour table, or 24-bit)
 * onto dxDst x dyDst pixels at (xDst, yDst) of the DC's bitmap, nearest pixel, bytes B, G, R.
 * TRUE when drawn; FALSE for a closed handle, a DC without a bitmap or another pixel format. */
int DrawDibDraw(int32_t *hdd, void **hdc, int xDst, int yDst, int dxDst, int dyDst,
                const BitmapInfoHeader *lpbi, const uint8_t *lpBits, int xSrc, int ySrc, int dxSrc,
                int dySrc, unsigned wFlags)
{
    const uint8_t *table, *source;
    uint8_t *target;
    int x, y, bits;

    if (hdd == NULL || *hdd == 0 || hdc == NULL || hdc[1] == NULL || lpbi == NULL || lpBits == NULL)
        return 0;
    bits = lpbi->biBitCount;
    if (bits != 8 && bits != 24)
        return 0;
    table = (const uint8_t *)lpbi + lpbi->biSize;
    for (y = 0; y < dyDst; y++) {
        source = lpBits + (size_t)(ySrc + y * dySrc / dyDst) * STRIDE(lpbi->biWidth, bits);
        target = (uint8_t *)hdc[1] + (size_t)(yDst + y) * STRIDE(xDst + dxDst, 24) + 3 * xDst;
        for (x = 0; x < dxDst; x++, target += 3) {
            int column = xSrc + x * dxSrc / dxDst;
            const uint8_t *bgr = bits == 8 ? table + 4 * source[column] : source + 3 * column;
            target[0] = bgr[0];
            target[1] = bgr[1];
            target[2] = bgr[2];
        }
    }
    return 1;
}

/* Closes the handle: TRUE, or FALSE for a null or already closed handle. */
int DrawDibClose(int32_t *hdd)
{
    if (hdd == NULL || *hdd == 0)
        return 0;
    *hdd = 0;
    return 1;
}
