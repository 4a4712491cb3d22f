/* Stand-in for the C runtime extras of msvcrt.dll that glibc lacks: memmove_s,
 * _invalid_parameter_noinfo, _encode_pointer and _cexit. The rest of msvcrt.dll (malloc, free,
 * rand, abort, and libm's atan2, atan, fabs) is mapped straight to glibc by Raldedex.dll.config. */
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

void _invalid_parameter_noinfo(void);

/* Moves count bytes like memmove, after the checks of the secure CRT: a null buffer or a count
 * larger than the destination is an invalid parameter. */
int memmove_s(void *dest, size_t destSize, const void *src, size_t count)
{
    if (count == 0)
        return 0;
    if (dest == NULL || src == NULL || count > destSize) {
        _invalid_parameter_noinfo();
        return EINVAL;
    }
    memmove(dest, src, count);
    return 0;
}

/* The default invalid-parameter handler: report and end the process with
 * STATUS_INVALID_CRUNTIME_PARAMETER. */
void _invalid_parameter_noinfo(void)
{
    fputs("Invalid parameter passed to C runtime function.\n", stderr);
    _exit(0xC0000417 & 0xFF);
}

/* No pointer obfuscation: the exit lists store what they are given. */
void *_encode_pointer(void *ptr)
{
    return ptr;
}

/* Runs the C-level clean-up without ending the process: here, flushing the streams. */
void _cexit(void)
{
    fflush(NULL);
}
