/* Stand-in for the four AVIFile calls of Video for Windows (avifil32.dll) that the module makes:
 * AVIStreamGetFrame, AVIStreamGetFrameClose, AVIStreamRelease and AVIFileExit.
 *
 * Handles: the calls that open a stream and its frame getter (AVIFileInit, AVIStreamOpenFromFile,
 * AVIStreamGetFrameOpen) are not in the module. Whoever plays them makes each object as a zeroed
 * heap block of two 4-byte words, the first its reference count (1), and passes the block's
 * address as the PAVISTREAM or PGETFRAME. A frame getter keeps its frame buffer in the second
 * word: made by its first AVIStreamGetFrame, freed when its count drops to 0.
 *
 * Frames: every stream here has 8-bit frames of 64 x 48 pixels, bottom-up, with a 256-level grey
 * colour table. The pixel in column x, row y of frame n is (x + y + n) mod 256. */
#include "bitmapinfoheader.h"
#include <stdlib.h>
#include <string.h>

#define WIDTH 64
#define HEIGHT 48
#define COLOURS 256
#define S_OK 0
#define E_HANDLE ((int32_t)0x80070006)

typedef struct {
    int32_t refs;
    uint8_t *frame;
} AviObject;

/* Frame lPos as a packed DIB (header, colour table, pixels) that the getter owns and rewrites on
 * its next call; NULL for a null or released getter or a negative position. */
void *AVIStreamGetFrame(AviObject *pg, int32_t lPos)
{
    BitmapInfoHeader *h;
    uint8_t *table, *bits;
    int i, x, y;

    if (pg == NULL || pg->refs <= 0 || lPos < 0)
        return NULL;
    if (pg->frame == NULL && (pg->frame = malloc(sizeof *h + 4 * COLOURS + WIDTH * HEIGHT)) == NULL)
        return NULL;
    h = (BitmapInfoHeader *)pg->frame;
    memset(h, 0, sizeof *h);
    h->biSize = sizeof *h;
    h->biWidth = WIDTH;
    h->biHeight = HEIGHT;
    h->biPlanes = 1;
    h->biBitCount = 8;
    h->biSizeImage = WIDTH * HEIGHT;
    h->biClrUsed = COLOURS;
    table = pg->frame + sizeof *h;
    for (i = 0; i < COLOURS; i++) {
        table[4 * i] = table[4 * i + 1] = table[4 * i + 2] = (uint8_t)i;
        table[4 * i + 3] = 0;
    }
    bits = table + 4 * COLOURS;
    for (y = 0; y < HEIGHT; y++)
        for (x = 0; x < WIDTH; x++)
            bits[y * WIDTH + x] = (uint8_t)(x + y + lPos);
    return pg->frame;
}

/* Drops a reference to the getter; the last one frees its frame. */
int32_t AVIStreamGetFrameClose(AviObject *pg)
{
    if (pg == NULL || pg->refs <= 0)
        return E_HANDLE;
    if (--pg->refs == 0) {
        free(pg->frame);
        pg->frame = NULL;
    }
    return S_OK;
}

/* Drops a reference to the stream and returns the references left. */
uint32_t AVIStreamRelease(AviObject *pavi)
{
    if (pavi == NULL || pavi->refs <= 0)
        return 0;
    return --pavi->refs;
}

/* Each object gave back what the stand-in allocated for it when released, and AVIFileInit is
 * not in the module, so the library holds nothing more to release. */
void AVIFileExit(void)
{
}
