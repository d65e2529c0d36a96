/* Stand-in for ws2.dll, the device's sockets: sethostname takes a name of 1 to 15 characters
   (a CE computer name) and logs it. */
#include <stdio.h>
#include <string.h>

int sethostname(const char *name, int length)
{
    size_t characters = strnlen(name, length);
    if (characters < 1 || characters > 15) {
        fprintf(stderr, "[ws2] sethostname %.*s: refused (1 to 15 characters)\n", length, name);
        return -1;
    }
    fprintf(stderr, "[ws2] sethostname %s\n", name);
    return 0;
}
