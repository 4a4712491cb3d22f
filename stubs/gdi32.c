/* Stand-in for the three calls of Windows GDI (gdi32.dll) that the module makes:
 * CreateCompatibleDC, DeleteDC and DeleteObject. A GDI object here is a heap block whose first
 * 4-byte word is 1 while the object exists, and its handle is the block's address.
 * CreateCompatibleDC makes such a block for a new memory DC. The bitmap that DeleteObject gets
 * comes from CreateDIBSection, which the module does not call: whoever plays that call makes the
 * bitmap by the same rule (a zeroed block, first word 1); its pixel memory stays theirs.
 * SelectObject is not in the module either: whoever plays it stores the selected DIB section's
 * pixel pointer in the DC block's second word, where DrawDibDraw (msvfw32.c) draws. */
#include <stdint.h>
#include <stdlib.h>

/* A memory DC: open, and no bitmap selected yet. */
void *CreateCompatibleDC(void *hdc)
{
    void **dc = calloc(2, sizeof(void *));
    if (dc != NULL)
        *(int32_t *)dc = 1;
    return dc;
}

/* Deletes the object: TRUE, or FALSE for a null or already deleted handle. */
int DeleteObject(int32_t *ho)
{
    if (ho == NULL || *ho == 0)
        return 0;
    *ho = 0;
    return 1;
}

/* Deletes a memory DC by the same rule. */
int DeleteDC(int32_t *hdc)
{
    return DeleteObject(hdc);
}
