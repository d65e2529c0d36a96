/* Stand-in for DevMan.dll, the device manager of the plotter's shell: it tells its client whether a
   mouse is plugged, once when started and then on each change. Here a mouse is plugged while the file
   \StandIn\mouse exists (create it to plug one, remove it to unplug it). */
#include <stdio.h>
#include <unistd.h>
#include <pthread.h>

#define MOUSE "/StandIn/mouse"

typedef void (*notification)(int plugged);

static notification callback;
static pthread_t watcher;
static volatile int running;

static void notify(int plugged)
{
    fprintf(stderr, "[DevMan] %s\n", plugged ? "mouse plugged" : "no mouse");
    if (callback != NULL) {
        callback(plugged);
        fprintf(stderr, "[DevMan] notified\n");
    }
}

static void *watch(void *unused)
{
    int plugged = access(MOUSE, F_OK) == 0;
    notify(plugged);
    while (running) {
        int now = access(MOUSE, F_OK) == 0;
        if (now != plugged) {
            plugged = now;
            notify(plugged);
        }
        usleep(200000);
    }
    return NULL;
}

int DMCreate(void)
{
    return 1;
}

void DMAddNotification(int handle, notification cb)
{
    callback = cb;
}

int DMStart(int handle)
{
    running = 1;
    if (pthread_create(&watcher, NULL, watch, NULL) != 0) {
        running = 0;
        return 0;
    }
    fprintf(stderr, "[DevMan] started\n");
    return 1;
}

void DMStop(int handle)
{
    if (running) {
        running = 0;
        pthread_join(watcher, NULL);
        fprintf(stderr, "[DevMan] stopped\n");
    }
}
