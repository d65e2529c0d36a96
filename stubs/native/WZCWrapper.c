/* Stand-in for WZCWrapper.dll, the device's Wi-Fi (Wireless Zero Config) adapter.
   The networks in range are the lines of the air file (\StandIn\air). Connecting to one of them
   with the right authentication, encryption and key associates the adapter and puts the network's
   address on lo (the program runs in a network namespace of its own); an ad hoc network not in the
   air is created with a link-local address. Events are queued and handed newest first.
   Strings are UTF-16 buffers that the caller allocates. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <ctype.h>

#define AIR "/StandIn/air"
#define MAX_NETWORKS 64
#define SSID_SIZE 33        /* WiFiSet.etMaxLenghtSSID: 32 characters and the NUL */
#define STATUS_SIZE 80
#define MAX_EVENTS 64

enum { ASSOCIATING = 1, FAILED_ASSOCIATION, SUCCESSFUL_ASSOCIATION, CLOSE_EAPOL_SESSION, AUTHENTICATING,
       AUTHENTICATED, CANCEL_AUTH, FAILED_AUTH_NO_RETRY, FAILED_AUTH_WILL_RETRY, PREFERED_LIST_EXHAUSTED,
       REAUTHENTICATING, VISIBLE_NETWORK, ASSOCIATED_REQUIRES_8021X, CONFIGURED };
static const char *status_names[] = { "DISABLED", "ASSOCIATING", "FAILED_ASSOCIATION", "SUCCESSFUL_ASSOCIATION",
    "CLOSE_EAPOL_SESSION", "AUTHENTICATING", "AUTHENTICATED", "CANCEL_AUTH", "FAILED_AUTH_NO_RETRY",
    "FAILED_AUTH_WILL_RETRY", "PREFERED_LIST_EXHAUSTED", "REAUTHENTICATING", "VISIBLE_NETWORK",
    "ASSOCIATED_REQUIRES_8021X", "CONFIGURED" };

struct network {
    char ssid[SSID_SIZE];
    int rssi, auth, encryption, infrastructure;
    char key[128];
    char address[64];
};

struct event {
    int status;
    char ssid[SSID_SIZE];
};

static struct network air[MAX_NETWORKS];
static int in_air;
static struct network found[MAX_NETWORKS];      /* the networks of the last scan */
static int found_count;
static struct event events[MAX_EVENTS];
static int event_count;
static int enabled = 1;
static int scanned_since_enabled = 1;
static char associated[SSID_SIZE];
static char address[64];

static void from_utf16(char *out, int size, const uint16_t *in)
{
    int i;
    for (i = 0; i < size - 1 && in[i] != 0; i++)
        out[i] = in[i] < 128 ? (char)in[i] : '?';
    out[i] = '\0';
}

static void to_utf16(uint16_t *out, int size, const char *in)
{
    int i;
    for (i = 0; i < size - 1 && in[i] != '\0'; i++)
        out[i] = (unsigned char)in[i];
    out[i] = 0;
}

static int read_air(void)
{
    char line[512];
    FILE *f = fopen(AIR, "r");
    if (f == NULL)
        return 0;
    in_air = 0;
    while (in_air < MAX_NETWORKS && fgets(line, sizeof line, f) != NULL) {
        struct network *n = &air[in_air];
        char *fields[7];
        int count = 0;
        char *p = line;
        line[strcspn(line, "\r\n")] = '\0';
        if (line[0] == '#' || line[0] == '\0')
            continue;
        while (count < 7) {
            fields[count++] = p;
            p = strchr(p, ',');
            if (p == NULL)
                break;
            *p++ = '\0';
        }
        if (count < 7)
            continue;
        snprintf(n->ssid, sizeof n->ssid, "%s", fields[0]);
        n->rssi = atoi(fields[1]);
        n->auth = atoi(fields[2]);
        n->encryption = atoi(fields[3]);
        n->infrastructure = atoi(fields[4]);
        snprintf(n->key, sizeof n->key, "%s", fields[5]);
        snprintf(n->address, sizeof n->address, "%s", fields[6]);
        in_air++;
    }
    fclose(f);
    return 1;
}

static void queue(int status, const char *ssid)
{
    if (event_count < MAX_EVENTS) {
        events[event_count].status = status;
        snprintf(events[event_count].ssid, SSID_SIZE, "%s", ssid);
        event_count++;
    }
    fprintf(stderr, "[WZCWrapper] event %s %s\n", status_names[status], ssid);
}

static void set_address(const char *new_address)
{
    char command[128];
    if (address[0] != '\0') {
        snprintf(command, sizeof command, "ip addr del %s/24 dev lo", address);
        if (system(command) != 0)
            fprintf(stderr, "[WZCWrapper] could not remove %s\n", address);
    }
    snprintf(address, sizeof address, "%s", new_address);
    if (address[0] != '\0') {
        snprintf(command, sizeof command, "ip addr add %s/24 dev lo", address);
        if (system(command) != 0)
            fprintf(stderr, "[WZCWrapper] could not add %s\n", address);
    }
}

static void disassociate(void)
{
    if (associated[0] != '\0')
        fprintf(stderr, "[WZCWrapper] disassociated from %s\n", associated);
    associated[0] = '\0';
    set_address("");
}

static struct network *in_range(const char *ssid)
{
    int i;
    for (i = 0; i < in_air; i++)
        if (strcmp(air[i].ssid, ssid) == 0)
            return &air[i];
    return NULL;
}

/* A key may come as "N/key", the WEP key index first, or as "auto" (provided automatically). */
static int key_matches(const struct network *n, const char *key)
{
    const char *k = key;
    if (n->encryption == 0 || strcmp(key, "auto") == 0)
        return 1;
    while (isdigit((unsigned char)*k))
        k++;
    if (k != key && *k == '/')
        key = k + 1;
    return strcmp(key, n->key) == 0;
}

int InitZeroConfig(void)
{
    int ok = read_air();
    fprintf(stderr, "[WZCWrapper] InitZeroConfig: %s\n", ok ? "adapter ready" : "no adapter (" AIR " missing)");
    return ok;
}

void FinalizeZeroConfig(void)
{
    fprintf(stderr, "[WZCWrapper] FinalizeZeroConfig\n");
}

int RefreshNetworks(void)
{
    found_count = 0;
    if (enabled && scanned_since_enabled && read_air()) {
        memcpy(found, air, sizeof air);
        found_count = in_air;
    }
    scanned_since_enabled = 1;
    fprintf(stderr, "[WZCWrapper] RefreshNetworks: %d in range\n", found_count);
    return found_count;
}

int GetNetworkSSID(int idx, uint16_t *ssid)
{
    if (idx < 0 || idx >= found_count)
        return 0;
    to_utf16(ssid, SSID_SIZE, found[idx].ssid);
    return 1;
}

int GetNetworkRSSI(int idx)
{
    return (idx >= 0 && idx < found_count) ? found[idx].rssi : -1000;
}

int GetNetworkAuthentication(int idx)
{
    return (idx >= 0 && idx < found_count) ? found[idx].auth : -1;
}

int GetNetworkEncryption(int idx)
{
    return (idx >= 0 && idx < found_count) ? found[idx].encryption : -1;
}

int GetNetworkInfrastructureMode(int idx)
{
    return (idx >= 0 && idx < found_count) ? found[idx].infrastructure : -1;
}

int GetPreferredNetworkSSID(int size, uint16_t *ssid)
{
    to_utf16(ssid, size, associated);
    return 1;
}

int BeginReadEvents(void)
{
    return event_count;
}

int GetEvent(uint16_t *status, uint16_t *ssid)
{
    struct event *e;
    if (event_count == 0)
        return 0;
    e = &events[--event_count];
    to_utf16(status, STATUS_SIZE, status_names[e->status]);
    to_utf16(ssid, SSID_SIZE, e->ssid);
    return e->status;
}

void EndReadEvents(void)
{
    event_count = 0;
}

void DisconnectAll(void)
{
    fprintf(stderr, "[WZCWrapper] DisconnectAll\n");
    disassociate();
}

void DoEnableDisableWzcSvc(int enable)
{
    fprintf(stderr, "[WZCWrapper] Wi-Fi service %s\n", enable ? "enabled" : "disabled");
    if (enable) {
        enabled = 1;
        scanned_since_enabled = 0;
        read_air();
        if (in_air > 0)
            queue(VISIBLE_NETWORK, "");
    } else {
        enabled = 0;
        disassociate();
        queue(PREFERED_LIST_EXHAUSTED, "");
    }
}

int IsEnabled(void)
{
    return enabled;
}

void DoConnect(const uint16_t *ssid16, int adhoc, int auth, int encryption, const uint16_t *key16)
{
    char ssid[SSID_SIZE], key[128], link_local[64];
    struct network *n;
    unsigned hash = 0;
    int i;

    from_utf16(ssid, sizeof ssid, ssid16);
    from_utf16(key, sizeof key, key16);
    fprintf(stderr, "[WZCWrapper] DoConnect %s adhoc=%d authentication=%d encryption=%d\n", ssid, adhoc, auth, encryption);
    if (!enabled) {
        fprintf(stderr, "[WZCWrapper] DoConnect ignored: the service is disabled\n");
        return;
    }
    disassociate();
    queue(ASSOCIATING, ssid);
    read_air();
    n = in_range(ssid);
    if (n == NULL && !adhoc) {
        queue(FAILED_ASSOCIATION, ssid);
        return;
    }
    if (n != NULL && (n->auth != auth || n->encryption != encryption || !key_matches(n, key))) {
        queue(FAILED_AUTH_NO_RETRY, ssid);
        return;
    }
    if (n == NULL) {
        for (i = 0; ssid[i] != '\0'; i++)
            hash = hash * 31 + (unsigned char)ssid[i];
        snprintf(link_local, sizeof link_local, "169.254.%u.%u", 1 + hash % 254, 1 + (hash / 254) % 254);
        fprintf(stderr, "[WZCWrapper] ad hoc network %s created\n", ssid);
    }
    snprintf(associated, sizeof associated, "%s", ssid);
    set_address(n != NULL ? n->address : link_local);
    fprintf(stderr, "[WZCWrapper] associated with %s, address %s\n", ssid, address);
    queue(SUCCESSFUL_ASSOCIATION, ssid);
    queue(AUTHENTICATED, ssid);
    queue(CONFIGURED, ssid);
}
