/* The Windows BITMAPINFOHEADER that starts a packed DIB, shared by the video stand-ins
 * (avifil32.c makes frames with it, msvfw32.c draws them). */
#include <stdint.h>

typedef struct {
    uint32_t biSize;
    int32_t biWidth, biHeight;
    uint16_t biPlanes, biBitCount;
    uint32_t biCompression, biSizeImage;
    int32_t biXPelsPerMeter, biYPelsPerMeter;
    uint32_t biClrUsed, biClrImportant;
} BitmapInfoHeader;
