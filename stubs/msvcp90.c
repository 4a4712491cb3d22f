/* Stand-in for the members of the C++ library (msvcp90.dll) that the module imports, on the
 * VC++ 2008 layouts: std::string (28 bytes: the text at +4, inline up to 15 chars, else a heap
 * pointer there; size at +20, capacity at +24), _Lockit's per-kind locks, and the two stream
 * members the module calls (ifstream::close, ~stringstream) on streams that nothing opens. Strings allocate
 * through malloc/free, the heap of the module's operator new and delete. Raldedex.dll.config maps
 * the decorated export names to these functions. */
#include <pthread.h>
#include <stdlib.h>
#include <string.h>

#define SIZE(s) (*(unsigned *)((char *)(s) + 20))
#define CAP(s) (*(unsigned *)((char *)(s) + 24))
#define NPOS 0xFFFFFFFFu

static char *data(void *s)
{
    return CAP(s) < 16 ? (char *)s + 4 : *(char **)((char *)s + 4);
}

/* Gives s room for n chars and a NUL and sets its size; s holds no heap block yet. */
static char *reserve(void *s, unsigned n)
{
    SIZE(s) = n;
    if (n < 16) {
        CAP(s) = 15;
        return (char *)s + 4;
    }
    CAP(s) = n | 15;
    return *(char **)((char *)s + 4) = malloc(CAP(s) + 1);
}

/* ~basic_string: frees a heap block and leaves the string empty. */
void string_dtor(void *s)
{
    if (CAP(s) >= 16)
        free(*(char **)((char *)s + 4));
    CAP(s) = 15;
    SIZE(s) = 0;
    *((char *)s + 4) = 0;
}

/* basic_string(const basic_string&): constructs dst, raw memory, as a copy of src. */
void *string_copy(void *dst, void *src)
{
    unsigned n = SIZE(src);
    char *text = reserve(dst, n);
    memcpy(text, data(src), n);
    text[n] = 0;
    return dst;
}

unsigned string_size(void *s)
{
    return SIZE(s);
}

/* find(const basic_string&, size_type): the first index at or after off where pat starts. */
unsigned string_find(void *s, void *pat, unsigned off)
{
    unsigned n = SIZE(s), m = SIZE(pat);
    if (off > n || m > n - off)
        return NPOS;
    for (unsigned i = off; i + m <= n; i++)
        if (memcmp(data(s) + i, data(pat), m) == 0)
            return i;
    return NPOS;
}

/* operator<: compares the common length as unsigned chars, then the shorter is less. */
_Bool string_less(void *l, void *r)
{
    unsigned n = SIZE(l), m = SIZE(r);
    int c = memcmp(data(l), data(r), n < m ? n : m);
    return c < 0 || (c == 0 && n < m);
}

/* operator=(const char*): replaces the contents with the NUL-terminated text p. */
void *string_assign_cstr(void *s, const char *p)
{
    unsigned n = strlen(p);
    if (n <= CAP(s)) {
        memmove(data(s), p, n);
        data(s)[n] = 0;
        SIZE(s) = n;
        return s;
    }
    char *old = CAP(s) >= 16 ? data(s) : NULL;
    char *text = reserve(s, n);
    memcpy(text, p, n);
    text[n] = 0;
    free(old);
    return s;
}

const char *string_c_str(void *s)
{
    return data(s);
}

/* basic_ifstream::close. The module imports no member that opens a file or constructs a stream
 * (CloseLoader only closes the loader's reader), so no stream here ever has a file to close;
 * and it reads no stream state afterwards. So it closes nothing:
 * a no-op that leaves the object's bytes alone. */
void ifstream_close(void *stream)
{
    (void)stream;
}

/* ~basic_stringstream (non-deleting). No stringstream member that builds or fills one is
 * imported (FreeDetailBufferA/B only destroy one), so no buffer was ever allocated for it here:
 * there is nothing to free, and the destructor leaves the memory to its owner. */
void stringstream_dtor(void *stream)
{
    (void)stream;
}

/* _Lockit: eight global re-entrant locks, one per kind (0 is the locale's). */
static pthread_mutex_t locks[8];
static pthread_once_t locks_once = PTHREAD_ONCE_INIT;

static void init_locks(void)
{
    pthread_mutexattr_t a;
    pthread_mutexattr_init(&a);
    pthread_mutexattr_settype(&a, PTHREAD_MUTEX_RECURSIVE);
    for (int i = 0; i < 8; i++)
        pthread_mutex_init(&locks[i], &a);
}

void lockit_lock(int kind)
{
    pthread_once(&locks_once, init_locks);
    pthread_mutex_lock(&locks[kind & 7]);
}

void lockit_unlock(int kind)
{
    pthread_mutex_unlock(&locks[kind & 7]);
}
