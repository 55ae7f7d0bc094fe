/* Stand-in for kernel32.dll: the calls Mono does not map itself. A token here is a uid, so
 * closing it frees nothing. */
#include <stdint.h>

int CloseHandle(intptr_t handle)
{
    (void)handle;
    return 1;
}
