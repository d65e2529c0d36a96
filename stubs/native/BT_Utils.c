/* Stand-in for BT_Utils.dll, the device's Bluetooth service: started or stopped (stopped at start). */
#include <stdio.h>

static int started;

void BT_ServiceStatusUpdate(void)
{
    fprintf(stderr, "[BT_Utils] Bluetooth service %s\n", started ? "started" : "stopped");
}

int BT_ServiceIsStarted(void)
{
    return started;
}

void BT_ServiceStart(void)
{
    started = 1;
    fprintf(stderr, "[BT_Utils] Bluetooth service started\n");
}

void BT_ServiceStop(void)
{
    started = 0;
    fprintf(stderr, "[BT_Utils] Bluetooth service stopped\n");
}
