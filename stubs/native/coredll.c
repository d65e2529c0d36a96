/* Stand-in for coredll.dll, the Windows CE core: the NDIS device (adapter rebinds are logged) and the
   window functions the program calls; the device has no other top-level window. */
#include <stdio.h>
#include <string.h>
#include <stdint.h>

#define NDIS_HANDLE ((intptr_t)0x4E44)
#define IOCTL_NDIS_REBIND_ADAPTER 0x17002E

intptr_t CreateFile(const char *name, unsigned access, unsigned share, int security, unsigned disposition,
                    unsigned flags, int template_file)
{
    if (strcmp(name, "NDS0:") == 0)
        return NDIS_HANDLE;
    fprintf(stderr, "[coredll] CreateFile %s: no such device\n", name);
    return -1;
}

int DeviceIoControl(intptr_t device, unsigned code, const unsigned char *in, int in_size, unsigned char *out,
                    int out_size, unsigned *returned, void *overlapped)
{
    char adapter[64];
    int i;
    if (device != NDIS_HANDLE || code != IOCTL_NDIS_REBIND_ADAPTER)
        return 0;
    for (i = 0; i < (int)sizeof adapter - 1 && 2 * i + 1 < in_size && in[2 * i] != 0; i++)
        adapter[i] = (char)in[2 * i];    /* UTF-16 adapter name */
    adapter[i] = '\0';
    fprintf(stderr, "[coredll] NDIS rebind adapter %s\n", adapter);
    return 1;
}

int CloseHandle(intptr_t handle)
{
    return 1;
}

unsigned GetLastError(void)
{
    return 0;
}

intptr_t FindWindow(const void *class_name, const void *window_name)
{
    return 0;
}

intptr_t GetForegroundWindow(void)
{
    return 0;
}

int SetForegroundWindow(intptr_t window)
{
    fprintf(stderr, "[coredll] SetForegroundWindow %ld\n", (long)window);
    return 1;
}

int EnableWindow(intptr_t window, int enable)
{
    fprintf(stderr, "[coredll] EnableWindow %s\n", enable ? "enabled" : "disabled");
    return 1;
}
