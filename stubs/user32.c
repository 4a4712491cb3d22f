/* Stand-in for the one Windows user-interface call (user32.dll) that the module makes:
 * MessageBoxW. There is no one to click, so the box is written to standard error as
 * "caption: text" in UTF-8 and answered with its default button. */
#include <stdint.h>
#include <stdio.h>

#define MB_TYPEMASK 0x0F
#define MB_DEFMASK 0x0F00

/* The buttons of each box type MB_OK .. MB_CANCELTRYCONTINUE, by their IDs: IDOK 1, IDCANCEL 2,
 * IDABORT 3, IDRETRY 4, IDIGNORE 5, IDYES 6, IDNO 7, IDTRYAGAIN 10, IDCONTINUE 11. */
static const int buttons[7][3] = {
    { 1 }, { 1, 2 }, { 3, 4, 5 }, { 6, 7, 2 }, { 6, 7 }, { 4, 2 }, { 2, 10, 11 },
};

/* Writes a NUL-terminated UTF-16 string as UTF-8; a lone surrogate becomes U+FFFD. */
static void put_utf16(const uint16_t *s)
{
    for (; *s; s++) {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*++s - 0xDC00);
        else if (c >= 0xD800 && c < 0xE000)
            c = 0xFFFD;
        if (c < 0x80) {
            fputc((int)c, stderr);
        } else if (c < 0x800) {
            fputc(0xC0 | c >> 6, stderr);
            fputc(0x80 | (c & 0x3F), stderr);
        } else if (c < 0x10000) {
            fputc(0xE0 | c >> 12, stderr);
            fputc(0x80 | (c >> 6 & 0x3F), stderr);
            fputc(0x80 | (c & 0x3F), stderr);
        } else {
            fputc(0xF0 | c >> 18, stderr);
            fputc(0x80 | (c >> 12 & 0x3F), stderr);
            fputc(0x80 | (c >> 6 & 0x3F), stderr);
            fputc(0x80 | (c & 0x3F), stderr);
        }
    }
}

/* The ID of the default button (MB_DEFBUTTON1..4; one beyond the box's buttons means the first),
 * or 0, showing nothing, for an unknown box type. A null caption is "Error", as on Windows. */
int MessageBoxW(void *hWnd, const uint16_t *lpText, const uint16_t *lpCaption, unsigned uType)
{
    static const uint16_t error[] = { 'E', 'r', 'r', 'o', 'r', 0 }, empty[] = { 0 };
    unsigned type = uType & MB_TYPEMASK, def = (uType & MB_DEFMASK) >> 8;

    if (type >= 7)
        return 0;
    put_utf16(lpCaption != NULL ? lpCaption : error);
    fputs(": ", stderr);
    put_utf16(lpText != NULL ? lpText : empty);
    fputc('\n', stderr);
    return def < 3 && buttons[type][def] != 0 ? buttons[type][def] : buttons[type][0];
}
