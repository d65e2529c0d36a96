/* Stand-in for drvint.dll, the device's platform driver: the platform information (its device id is
   \StandIn\deviceid) and the power requests, which are only logged. */
#include <stdio.h>
#include <string.h>

#define DEVICE_ID "/StandIn/deviceid"
#define DEVICE_ID_OFFSET 30     /* of DeviceID in the marshalled PLATFORMINFO */
#define DEVICE_ID_SIZE 17

int GetPlatformInfo(unsigned char *info, int size)
{
    char id[DEVICE_ID_SIZE] = "";
    FILE *f = fopen(DEVICE_ID, "r");
    if (f == NULL || size < DEVICE_ID_OFFSET + DEVICE_ID_SIZE) {
        fprintf(stderr, "[drvint] GetPlatformInfo: no device id\n");
        if (f != NULL)
            fclose(f);
        return 0;
    }
    if (fgets(id, sizeof id, f) != NULL)
        id[strcspn(id, "\r\n")] = '\0';
    fclose(f);
    memset(info, 0, size);
    memcpy(info + DEVICE_ID_OFFSET, id, strlen(id));
    return 1;
}

int PowerReboot(void)
{
    fprintf(stderr, "[drvint] PowerReboot: the device restarts\n");
    return 1;
}

int PowerShutdown(void)
{
    fprintf(stderr, "[drvint] PowerShutdown: the device shuts down\n");
    return 1;
}
