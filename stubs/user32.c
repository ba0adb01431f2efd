/* Stand-in for user32, the Windows host's window messages, built into libuser32.so for Mono.
   RegisterWindowMessageW gives the same id for the same string, in 0xC000-0xFFFF;
   PostMessageW has nobody to deliver to and succeeds. */
#include <stdint.h>

uint32_t RegisterWindowMessageW(const uint16_t *name)
{
    uint32_t hash = 2166136261u;
    while (*name)
        hash = (hash ^ *name++) * 16777619u;
    return 0xC000 + hash % 0x4000;
}

int PostMessageW(void *hwnd, uint32_t msg, uint32_t wParam, uint32_t lParam)
{
    return 1;
}
