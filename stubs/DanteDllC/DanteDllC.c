/*
 * Stand-in for the native Dante library DanteDllC.dll that src/DanteDll imports.
 * It holds every function that a DanteDll method calls, over an in-memory Dante network.
 *
 * The network is read at Network_Create from the file named by the environment variable
 * DANTE_STUB_NETWORK, one device a line (blank lines and lines starting with '#' are skipped):
 *
 *     name ip rx:ch1,ch2,... tx:ch1,ch2,...
 *
 * The rx: and tx: parts are optional; channel ids count from 1 in the order given. Device_GetIp
 * returns the address as inet_addr gives it (network byte order). Strings are ANSI char*, every
 * C# bool crosses as a 4-byte int. Build: cc -shared -fPIC -o libDanteDllC.so DanteDllC.c
 * (Windows, MinGW-w64: gcc -shared -o DanteDllC.dll DanteDllC.c -lws2_32)
 */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <pthread.h>
#ifdef _WIN32
#include <winsock2.h>
#else
#include <arpa/inet.h>
#endif

#define NAME_LEN 64
#define MAX_FLOWS 8

typedef struct
{
    char *src;
    int srcChId;
    int srcFlowId;
    int slotId;
    char *subSrc;
    char *subSrcChName;
    char *dst;
    int dstChId;
    int dstFlowId;
    int sampleRate;
    int encoding;
} ConnectC;

typedef struct
{
    int id;
    char defaultName[NAME_LEN];
    char name[NAME_LEN];
    char label[NAME_LEN];
    int mute;
    int enable;
    int refLevel;
} Channel;

typedef struct
{
    int id;
    int slots;
    int latencyUs;
    int fpp;
} TxFlow;

typedef struct Network Network;

typedef struct
{
    Network *net;
    char name[NAME_LEN];
    char defaultName[NAME_LEN];
    char types[NAME_LEN];
    unsigned int ip;
    int rxCount;
    int txCount;
    Channel *rx;
    Channel *tx;
    TxFlow flows[MAX_FLOWS];
    int flowCount;
    int performance;
    int latencyUs;
    int fpp;
    int aes67Prefix;
    int loopback;
    int lockdown;
    int configStored;
    int rxFlowErrors;
} Device;

struct Network
{
    int handleNum;
    int requestLimit;
    Device *devices;
    int deviceCount;
    ConnectC *connects;
    int connectCount;
    int changed;
    int connectsChanged;
    pthread_mutex_t lock;
};

static void say(const char *fmt, ...)
{
    va_list ap;
    va_start(ap, fmt);
    vprintf(fmt, ap);
    va_end(ap);
    printf("\n");
    fflush(stdout);
}

static void copy(char *dst, const char *src)
{
    snprintf(dst, NAME_LEN, "%s", src ? src : "");
}

static char *dupstr(const char *s)
{
    return s ? strdup(s) : NULL;
}

/* Splits "a,b,c" into channels with ids 1..n. */
static Channel *read_channels(char *list, int *count)
{
    int n = 1;
    for (char *p = list; *p; ++p) if (*p == ',') ++n;
    Channel *chs = calloc(n, sizeof(Channel));
    int i = 0;
    for (char *tok = strtok(list, ","); tok; tok = strtok(NULL, ","))
    {
        chs[i].id = i + 1;
        copy(chs[i].defaultName, tok);
        copy(chs[i].name, tok);
        chs[i].enable = 1;
        ++i;
    }
    *count = i;
    return chs;
}

static void read_network(Network *net)
{
    const char *path = getenv("DANTE_STUB_NETWORK");
    FILE *f = path ? fopen(path, "r") : NULL;
    if (!f)
    {
        fprintf(stderr, "DanteDllC: cannot read DANTE_STUB_NETWORK '%s'\n", path ? path : "");
        return;
    }
    char line[1024];
    while (fgets(line, sizeof line, f))
    {
        char name[NAME_LEN], ip[NAME_LEN], part[2][512] = { "", "" };
        int n = sscanf(line, "%63s %63s %511s %511s", name, ip, part[0], part[1]);
        if (n < 2 || name[0] == '#') continue;
        net->devices = realloc(net->devices, (net->deviceCount + 1) * sizeof(Device));
        Device *d = &net->devices[net->deviceCount++];
        memset(d, 0, sizeof *d);
        copy(d->name, name);
        copy(d->defaultName, name);
        d->ip = inet_addr(ip);
        for (int i = 0; i < n - 2; ++i)
        {
            if (strncmp(part[i], "rx:", 3) == 0) d->rx = read_channels(part[i] + 3, &d->rxCount);
            else if (strncmp(part[i], "tx:", 3) == 0) d->tx = read_channels(part[i] + 3, &d->txCount);
        }
        snprintf(d->types, NAME_LEN, "%s%s%s", d->rxCount ? "RX" : "", d->rxCount && d->txCount ? "," : "", d->txCount ? "TX" : "");
    }
    fclose(f);
    for (int i = 0; i < net->deviceCount; ++i) net->devices[i].net = net;
}

static Device *find(Network *net, const char *name)
{
    for (int i = 0; name && i < net->deviceCount; ++i)
        if (strcmp(net->devices[i].name, name) == 0) return &net->devices[i];
    for (int i = 0; name && i < net->deviceCount; ++i)
        if (strcmp(net->devices[i].defaultName, name) == 0) return &net->devices[i];
    say("device '%s' not found", name ? name : "");
    return NULL;
}

static Channel *channel(Device *d, int isRx, int id)
{
    int count = isRx ? d->rxCount : d->txCount;
    if (id < 1 || id > count)
    {
        say("%s: %s channel %d must be in 1-%d", d->name, isRx ? "rx" : "tx", id, count);
        return NULL;
    }
    return isRx ? &d->rx[id - 1] : &d->tx[id - 1];
}

/* ---- Network ---- */

void *Network_Create(int handleNum, int requestLimit, int reconfirmTimeOutSec, int updateRoundTimeOutSec, int openTimeOutSec, int updateTimeOutSec)
{
    (void)reconfirmTimeOutSec; (void)updateRoundTimeOutSec; (void)openTimeOutSec; (void)updateTimeOutSec;
    Network *net = calloc(1, sizeof(Network));
    net->handleNum = handleNum;
    net->requestLimit = requestLimit;
    pthread_mutex_init(&net->lock, NULL);
    read_network(net);
    net->changed = 1;
    net->connectsChanged = 1;
    return net;
}

static void free_connect(ConnectC *c)
{
    free(c->src);
    free(c->subSrc);
    free(c->subSrcChName);
    free(c->dst);
}

void Network_Destory(Network *net)
{
    if (!net) return;
    for (int i = 0; i < net->deviceCount; ++i)
    {
        free(net->devices[i].rx);
        free(net->devices[i].tx);
    }
    for (int i = 0; i < net->connectCount; ++i) free_connect(&net->connects[i]);
    free(net->devices);
    free(net->connects);
    pthread_mutex_destroy(&net->lock);
    free(net);
}

int Network_GetNetworkChanged(Network *net)
{
    int c = net->changed;
    net->changed = 0;
    return c;
}

void Network_DevicesLock(Network *net) { pthread_mutex_lock(&net->lock); }
void Network_DevicesUnlock(Network *net) { pthread_mutex_unlock(&net->lock); }
int Network_GetDeviceCount(Network *net) { return net->deviceCount; }

void *Network_GetDeviceByIndex(Network *net, int index)
{
    return index >= 0 && index < net->deviceCount ? &net->devices[index] : NULL;
}

static void print_connect(const ConnectC *c)
{
    say("%s/%d=>%s/%d (%s/%s)", c->src ? c->src : "-", c->srcChId, c->dst, c->dstChId, c->subSrc, c->subSrcChName);
}

void Network_PrintConnects(Network *net)
{
    for (int i = 0; i < net->connectCount; ++i) print_connect(&net->connects[i]);
}

int Network_RetrieveConnects(Network *net)
{
    int c = net->connectsChanged;
    net->connectsChanged = 0;
    return c;
}

int Network_GetConnectCount(Network *net) { return net->connectCount; }

void *Network_GetConnect(Network *net, int index)
{
    return index >= 0 && index < net->connectCount ? &net->connects[index] : NULL;
}

/* Subscribes rx channel `channel` of devName to txChannel@txDevice; a null txDevice removes it. */
void Network_Subscribe(Network *net, const char *devName, int channel_, const char *txDevice, const char *txChannel)
{
    Device *d = find(net, devName);
    if (!d || !channel(d, 1, channel_)) return;
    for (int i = 0; i < net->connectCount; ++i)
    {
        if (strcmp(net->connects[i].dst, d->name) == 0 && net->connects[i].dstChId == channel_)
        {
            free_connect(&net->connects[i]);
            net->connects[i] = net->connects[--net->connectCount];
            break;
        }
    }
    if (txDevice)
    {
        net->connects = realloc(net->connects, (net->connectCount + 1) * sizeof(ConnectC));
        ConnectC *c = &net->connects[net->connectCount++];
        memset(c, 0, sizeof *c);
        c->subSrc = dupstr(txDevice);
        c->subSrcChName = dupstr(txChannel);
        c->dst = dupstr(d->name);
        c->dstChId = channel_;
        for (int i = 0; i < net->deviceCount; ++i)
        {
            Device *t = &net->devices[i];
            if (strcmp(t->name, txDevice) != 0) continue;
            for (int ch = 0; txChannel && ch < t->txCount; ++ch)
            {
                if (strcmp(t->tx[ch].name, txChannel) == 0 || strcmp(t->tx[ch].label, txChannel) == 0)
                {
                    c->src = dupstr(t->name);
                    c->srcChId = t->tx[ch].id;
                }
            }
        }
    }
    net->connectsChanged = 1;
    net->changed = 1;
}

static void print_device(Device *d)
{
    struct in_addr a;
    a.s_addr = d->ip;
    say("name=%s defaultName=%s types=%s ip=%s rx=%d tx=%d", d->name, d->defaultName, d->types, inet_ntoa(a), d->rxCount, d->txCount);
}

void Network_PrintDevices(Network *net)
{
    for (int i = 0; i < net->deviceCount; ++i) print_device(&net->devices[i]);
}

void Network_PrintOpens(Network *net)
{
    say("handles=%d requestLimit=%d", net->handleNum, net->requestLimit);
    for (int i = 0; i < net->deviceCount; ++i) say("open %s", net->devices[i].name);
}

void Network_PrintDevice(Network *net, const char *devName)
{
    Device *d = find(net, devName);
    if (!d) return;
    print_device(d);
    say("  performance=%d latency_us=%d fpp=%d aes67Prefix=%d loopback=%d lockdown=%d configStored=%d",
        d->performance, d->latencyUs, d->fpp, d->aes67Prefix, d->loopback, d->lockdown, d->configStored);
}

void Network_PrintNames(Network *net, const char *devName)
{
    Device *d = find(net, devName);
    if (d) say("name=%s defaultName=%s", d->name, d->defaultName);
}

void *Network_GetName(Network *net, const char *devName)
{
    Device *d = find(net, devName);
    return d ? d->name : NULL;
}

void Network_PrintRxChs(Network *net, const char *devName)
{
    Device *d = find(net, devName);
    for (int i = 0; d && i < d->rxCount; ++i)
        say("Rx id=%d name=%s mute=%d", d->rx[i].id, d->rx[i].name, d->rx[i].mute);
}

void Network_PrintTxChs(Network *net, const char *devName)
{
    Device *d = find(net, devName);
    for (int i = 0; d && i < d->txCount; ++i)
        say("Tx id=%d name=%s label=%s mute=%d enable=%d refLevel=%d", d->tx[i].id, d->tx[i].name, d->tx[i].label, d->tx[i].mute, d->tx[i].enable, d->tx[i].refLevel);
}

void Network_PrintTxFlows(Network *net, const char *devName)
{
    Device *d = find(net, devName);
    for (int i = 0; d && i < d->flowCount; ++i)
        say("tx flow id=%d slots=%d latency_us=%d fpp=%d", d->flows[i].id, d->flows[i].slots, d->flows[i].latencyUs, d->flows[i].fpp);
}

void Network_PrintRxFlows(Network *net, const char *devName)
{
    Device *d = find(net, devName);
    for (int i = 0; d && i < net->connectCount; ++i)
        if (strcmp(net->connects[i].dst, d->name) == 0) print_connect(&net->connects[i]);
}

void Network_PrintRxFlowErrors(Network *net, const char *devName, int channel_)
{
    Device *d = find(net, devName);
    if (d) say("%s rx channel %d: errors=%d", d->name, channel_, d->rxFlowErrors);
}

void Network_UpdateRxFlowErrors(Network *net, const char *devName, int field_type, int clear)
{
    Device *d = find(net, devName);
    if (!d) return;
    if (clear) d->rxFlowErrors = 0;
    say("%s rx flow errors field %d: errors=%d", d->name, field_type, d->rxFlowErrors);
}

void Network_QueryCapabilities(Network *net, const char *devName)
{
    Device *d = find(net, devName);
    if (d) say("%s capabilities: types=%s rx=%d tx=%d flows=%d", d->name, d->types, d->rxCount, d->txCount, MAX_FLOWS);
}

void Network_Ping(Network *net, const char *devName)
{
    Device *d = find(net, devName);
    struct in_addr a;
    if (!d) return;
    a.s_addr = d->ip;
    say("ping %s (%s): ok", d->name, inet_ntoa(a));
}

void Network_Update(Network *net, const char *devName, int component)
{
    Device *d = find(net, devName);
    if (!d) return;
    say("%s component %d updated", d->name, component);
    net->changed = 1;
}

void Network_Stale(Network *net, const char *devName, int component, int channel_)
{
    Device *d = find(net, devName);
    if (!d) return;
    say("%s component %d channel %d stale", d->name, component, channel_);
    net->changed = 1;
}

void Network_StoreConfig(Network *net, const char *devName)
{
    Device *d = find(net, devName);
    if (d) d->configStored = 1;
}

void Device_Rename(Device *d, const char *name);

/* Puts the device back as the network file gave it. */
void Network_ClearConfig(Network *net, const char *devName)
{
    Device *d = find(net, devName);
    if (!d) return;
    Device_Rename(d, NULL);
    for (int i = 0; i < d->rxCount + d->txCount; ++i)
    {
        Channel *ch = i < d->rxCount ? &d->rx[i] : &d->tx[i - d->rxCount];
        copy(ch->name, ch->defaultName);
        ch->label[0] = 0;
        ch->mute = 0;
        ch->enable = 1;
        ch->refLevel = 0;
    }
    d->flowCount = 0;
    d->performance = d->latencyUs = d->fpp = 0;
    d->aes67Prefix = d->loopback = d->lockdown = 0;
    d->configStored = 0;
    net->changed = 1;
}

void Network_SetAes67Prefix(Network *net, const char *devName, int aes67_prefix)
{
    Device *d = find(net, devName);
    if (d) d->aes67Prefix = aes67_prefix;
}

void Network_SetPerformance(Network *net, const char *devName, int performance, int latency_us, int fpp)
{
    Device *d = find(net, devName);
    if (!d) return;
    d->performance = performance;
    d->latencyUs = latency_us;
    d->fpp = fpp;
}

void Network_SetLoopback(Network *net, const char *devName, int on)
{
    Device *d = find(net, devName);
    if (d) d->loopback = on;
}

void Network_SetLockdown(Network *net, const char *devName, int lockdown)
{
    Device *d = find(net, devName);
    if (d) d->lockdown = lockdown;
}

void Network_AddTxFlow(Network *net, const char *devName, int flow_id, int num_slots, int latency_us, int fpp)
{
    Device *d = find(net, devName);
    if (!d) return;
    if (d->flowCount == MAX_FLOWS)
    {
        say("%s: no room for tx flow %d", d->name, flow_id);
        return;
    }
    TxFlow f = { flow_id, num_slots, latency_us, fpp };
    d->flows[d->flowCount++] = f;
}

static int flow_index(Device *d, int id)
{
    for (int i = 0; i < d->flowCount; ++i)
        if (d->flows[i].id == id) return i;
    say("%s: tx flow %d not found", d->name, id);
    return -1;
}

void Network_DelTxFlow(Network *net, const char *devName, int id)
{
    Device *d = find(net, devName);
    int i = d ? flow_index(d, id) : -1;
    if (i >= 0) d->flows[i] = d->flows[--d->flowCount];
}

/* Replaces the flow with one of the device's current performance settings. */
void Network_ReplaceTxFlow(Network *net, const char *devName, int id)
{
    Device *d = find(net, devName);
    int i = d ? flow_index(d, id) : -1;
    if (i < 0) return;
    d->flows[i].latencyUs = d->latencyUs;
    d->flows[i].fpp = d->fpp;
}

/* Each tx channel carries one label; its label id is the channel id. */
void Network_AddTxChLabel(Network *net, const char *devName, int channel_, const char *name)
{
    Device *d = find(net, devName);
    Channel *ch = d ? channel(d, 0, channel_) : NULL;
    if (!ch) return;
    copy(ch->label, name);
    net->changed = 1;
}

void Network_DelTxChLabel(Network *net, const char *devName, int channel_, const char *name)
{
    Device *d = find(net, devName);
    Channel *ch = d ? channel(d, 0, channel_) : NULL;
    if (!ch || !name || strcmp(ch->label, name) != 0) return;
    ch->label[0] = 0;
    net->changed = 1;
}

void Network_DelTxLabel(Network *net, const char *devName, int label_id)
{
    Device *d = find(net, devName);
    Channel *ch = d ? channel(d, 0, label_id) : NULL;
    if (!ch) return;
    ch->label[0] = 0;
    net->changed = 1;
}

void Network_PrintTxLabel(Network *net, const char *devName, int id, int detail)
{
    Device *d = find(net, devName);
    Channel *ch = d ? channel(d, 0, id) : NULL;
    if (!ch) return;
    if (detail) say("label id=%d name=%s channel=%d/%s", id, ch->label, ch->id, ch->name);
    else say("label id=%d name=%s", id, ch->label);
}

/* channel 0 prints the labels of every tx channel. */
void Network_PrintTxChLabels(Network *net, const char *devName, int channel_)
{
    Device *d = find(net, devName);
    if (!d) return;
    for (int i = 0; i < d->txCount; ++i)
        if (channel_ == 0 || channel_ == d->tx[i].id) Network_PrintTxLabel(net, devName, d->tx[i].id, 0);
}

/* ---- Device ---- */

void *Device_GetName(Device *d) { return d->name; }
void *Device_GetDefaultName(Device *d) { return d->defaultName; }
void *Device_GetTypesStr(Device *d) { return d->types; }
unsigned int Device_GetIp(Device *d) { return d->ip; }
int Device_GetChCount(Device *d, int isRx) { return isRx ? d->rxCount : d->txCount; }

/* name and label are caller buffers of 100 chars (StringBuilder(100)); index counts from 0. */
void Device_GetCh(Device *d, int isRx, int index, int *id, char *name, char *label, int *mute, int *enable, int *refLevel)
{
    Channel *ch = channel(d, isRx, index + 1);
    if (!ch) return;
    *id = ch->id;
    snprintf(name, 100, "%s", ch->name);
    snprintf(label, 100, "%s", ch->label);
    *mute = ch->mute;
    *enable = ch->enable;
    *refLevel = ch->refLevel;
}

static void rename_in(char **field, const char *from, const char *to)
{
    if (*field && strcmp(*field, from) == 0)
    {
        free(*field);
        *field = dupstr(to);
    }
}

/* A null name gives the device back its default name; its connects, as receiver and as sender, take the new name. */
void Device_Rename(Device *d, const char *name)
{
    char old[NAME_LEN];
    copy(old, d->name);
    copy(d->name, name ? name : d->defaultName);
    for (int i = 0; i < d->net->connectCount; ++i)
    {
        ConnectC *c = &d->net->connects[i];
        rename_in(&c->dst, old, d->name);
        rename_in(&c->src, old, d->name);
        rename_in(&c->subSrc, old, d->name);
    }
    d->net->changed = 1;
    d->net->connectsChanged = 1;
}

void Device_SetRxChMuted(Device *d, int channel_, int mute)
{
    Channel *ch = channel(d, 1, channel_);
    if (ch) { ch->mute = mute; d->net->changed = 1; }
}

void Device_SetTxChMuted(Device *d, int channel_, int mute)
{
    Channel *ch = channel(d, 0, channel_);
    if (ch) { ch->mute = mute; d->net->changed = 1; }
}

/* A null name clears the rx channel's name back to the one the network file gave. */
void Device_SetRxChName(Device *d, int channel_, const char *name)
{
    Channel *ch = channel(d, 1, channel_);
    if (ch) { copy(ch->name, name ? name : ch->defaultName); d->net->changed = 1; }
}

void Device_SetTxChLabel(Device *d, int channel_, const char *name)
{
    Channel *ch = channel(d, 0, channel_);
    if (ch) { copy(ch->label, name); d->net->changed = 1; }
}

void Device_SetTxChEnabled(Device *d, int channel_, int enable)
{
    Channel *ch = channel(d, 0, channel_);
    if (ch) { ch->enable = enable; d->net->changed = 1; }
}

void Device_SetTxChRefLevel(Device *d, int channel_, int refLevel)
{
    Channel *ch = channel(d, 0, channel_);
    if (ch) { ch->refLevel = refLevel; d->net->changed = 1; }
}

void Device_ClearTxChRefLevel(Device *d, int channel_)
{
    Device_SetTxChRefLevel(d, channel_, 0);
}

/* By-name forms of the channel setters. */
void Network_Rename(Network *net, const char *devName, const char *new_name)
{
    Device *d = find(net, devName);
    if (d) Device_Rename(d, new_name);
}

void Network_SetRxChMuted(Network *net, const char *devName, int channel_, int mute)
{
    Device *d = find(net, devName);
    if (d) Device_SetRxChMuted(d, channel_, mute);
}

void Network_SetTxChMuted(Network *net, const char *devName, int channel_, int mute)
{
    Device *d = find(net, devName);
    if (d) Device_SetTxChMuted(d, channel_, mute);
}

void Network_SetRxChName(Network *net, const char *devName, int channel_, const char *name)
{
    Device *d = find(net, devName);
    if (d) Device_SetRxChName(d, channel_, name);
}

void Network_SetTxChEnabled(Network *net, const char *devName, int channel_, int enable)
{
    Device *d = find(net, devName);
    if (d) Device_SetTxChEnabled(d, channel_, enable);
}

void Network_SetTxChRefLevel(Network *net, const char *devName, int channel_, int dbu)
{
    Device *d = find(net, devName);
    if (d) Device_SetTxChRefLevel(d, channel_, dbu);
}

void Network_ClearTxChRefLevel(Network *net, const char *devName, int channel_)
{
    Device *d = find(net, devName);
    if (d) Device_ClearTxChRefLevel(d, channel_);
}
