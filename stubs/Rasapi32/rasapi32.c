/* Stand-in for Windows' rasapi32.dll (Remote Access Service), for the calls that 048 Ras makes: Mono
 * loads it in its place through the <dllmap> of Ras.dll.config. It dials as RAS does, without a line:
 * RasDial returns a handle at once and reports the dial's states to the caller's RasDialFunc1 from its
 * own thread (port opened, device connected, authenticated, RASCS_Connected); the link then has the
 * address 127.0.0.1 (RasGetProjectionInfo), a status, statistics (its duration) and is listed by
 * RasEnumConnections until it is hung up. The phonebook entries (RasSet/GetEntryProperties) are kept in
 * memory. Each dial, connection and hang-up is a line in Ras.output in the folder named by
 * KIOSK_DEVICES (default: this library's own folder, bin/). Strings are single-byte (Mono marshals
 * CharSet.Auto as ANSI here). */
#include "../DeviceFiles/devicefiles.h"
#include <limits.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87
#define ERROR_BUFFER_TOO_SMALL 603
#define ERROR_CANNOT_FIND_PHONEBOOK_ENTRY 623
#define ERROR_INVALID_SIZE 632
#define RASP_PppIp 0x8021

enum { OpenPort = 0, PortOpened, ConnectDevice, DeviceConnected, AllDevicesConnected, Authenticate, AuthNotify,
       AuthAck = 12, Authenticated = 14, Connected = 0x2000 };

typedef struct { unsigned char a, b, c, d; } RASIPADDR;
typedef struct { uint32_t Data1; uint16_t Data2, Data3; uint8_t Data4[8]; } GUID;

typedef struct {
    int dwSize;
    char szEntryName[257], szPhoneNumber[129], szCallbackNumber[129], szUserName[257], szPassword[257], szDomain[16];
    int dwSubEntry;
    void *dwCallbackId;
} RASDIALPARAMS;

typedef struct {
    int dwSize;
    void *hrasconn;
    char szEntryName[257], szDeviceType[17], szDeviceName[129], szPhonebook[260];
    int dwSubEntry;
    GUID guidEntry;
} RASCONN;

typedef struct {
    int dwSize, rasconnstate;
    unsigned dwError;
    char szDeviceType[17], szDeviceName[129], szPhoneNumber[129];
} RASCONNSTATUS;

typedef struct {
    int dwSize;
    unsigned dwError;
    char szIpAddress[16], szServerIpAddress[16];
    unsigned dwOptions, dwServerOptions;
} RASPPPIP;

typedef struct { int dwSize; unsigned dwCounters[13], dwConnectDuration; } RAS_STATS;

typedef struct {
    uint32_t dwSize, dwfOptions, dwCountryID, dwCountryCode;
    char szAreaCode[11], szLocalPhoneNumber[129];
    uint32_t dwAlternateOffset;
    RASIPADDR ipaddr, ipaddrDns, ipaddrDnsAlt, ipaddrWins, ipaddrWinsAlt;
    uint32_t dwFrameSize, dwfNetProtocols, dwFramingProtocol;
    char szScript[260], szAutodialDll[260], szAutodialFunc[260], szDeviceType[17], szDeviceName[129],
         szX25PadType[33], szX25Address[201], szX25Facilities[201], szX25UserData[201];
    uint32_t dwChannels, dwReserved1, dwReserved2, dwSubEntries, dwDialMode, dwDialExtraPercent,
             dwDialExtraSampleSeconds, dwHangUpExtraPercent, dwHangUpExtraSampleSeconds, dwIdleDisconnectSeconds,
             dwType, dwEncryptionType, dwCustomAuthKey;
    GUID guidId;
    char szCustomDialDll[260];
    uint32_t dwVpnStrategy, dwfOptions2, dwfOptions3;
    char szDnsSuffix[256];
    uint32_t dwTcpWindowSize;
    char szPrerequisitePbk[260], szPrerequisiteEntry[257];
    uint32_t dwRedialCount, dwRedialPause;
} RASENTRY;

typedef void (*RasDialFunc1)(void *hrasconn, unsigned msg, int state, unsigned error, unsigned extendedError);

#define MAX_LINKS 64
#define MAX_ENTRIES 32

typedef struct {
    intptr_t handle;            /* 0: free slot */
    int live, state;
    time_t connected;
    char phonebook[260], entry[257], deviceType[17], deviceName[129], phoneNumber[129];
    RasDialFunc1 notify;
} Link;

typedef struct { char phonebook[260], name[257]; RASENTRY entry; } Entry;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Link links[MAX_LINKS];
static Entry entries[MAX_ENTRIES];
static intptr_t lastHandle = 0x100;

static void copy(char *to, const char *from, size_t size)
{
    snprintf(to, size, "%s", from ? from : "");
}

static void output(const char *format, const char *a, const char *b, const char *c)
{
    FILE *out = DeviceOutput("Ras");

    if (out == NULL)
        return;
    fprintf(out, format, a, b, c);
    fputc('\n', out);
    fclose(out);
}

static Link *find_link(void *handle)
{
    for (int i = 0; i < MAX_LINKS; i++)
        if (links[i].handle != 0 && links[i].handle == (intptr_t)handle)
            return &links[i];
    return NULL;
}

static Entry *find_entry(const char *phonebook, const char *name, int create)
{
    for (int i = 0; i < MAX_ENTRIES; i++)
        if (entries[i].name[0] != '\0' && strcmp(entries[i].name, name) == 0 && strcmp(entries[i].phonebook, phonebook ? phonebook : "") == 0)
            return &entries[i];
    if (create)
        for (int i = 0; i < MAX_ENTRIES; i++)
            if (entries[i].name[0] == '\0') {
                copy(entries[i].phonebook, phonebook, sizeof entries[i].phonebook);
                copy(entries[i].name, name, sizeof entries[i].name);
                return &entries[i];
            }
    return NULL;
}

/* The dial's progress, reported to the caller's notifier as RAS does; stops when the link is hung up. */
static void *dial(void *arg)
{
    static const int states[] = { OpenPort, PortOpened, ConnectDevice, DeviceConnected, AllDevicesConnected,
                                  Authenticate, AuthNotify, AuthAck, Authenticated, Connected };
    intptr_t handle = (intptr_t)arg;

    for (size_t i = 0; i < sizeof states / sizeof states[0]; i++) {
        RasDialFunc1 notify;
        usleep(100 * 1000);
        pthread_mutex_lock(&lock);
        Link *link = find_link((void *)handle);
        if (link == NULL || !link->live) {
            pthread_mutex_unlock(&lock);
            return NULL;
        }
        link->state = states[i];
        notify = link->notify;
        if (states[i] == Connected) {
            link->connected = time(NULL);
            output("connected %s address %s%s", link->entry, "127.0.0.1", "");
        }
        pthread_mutex_unlock(&lock);
        notify((void *)handle, 0, states[i], 0, 0);
    }
    return NULL;
}

unsigned RasDial(void *extensions, const char *phonebook, RASDIALPARAMS *params, unsigned notifierType, RasDialFunc1 notifier, void **handle)
{
    pthread_t thread;
    Link *link = NULL;
    Entry *entry;
    intptr_t dialled;

    if (params == NULL || params->dwSize != (int)sizeof(RASDIALPARAMS))
        return ERROR_INVALID_SIZE;
    if (notifierType != 1 || notifier == NULL || handle == NULL)
        return ERROR_INVALID_PARAMETER;
    pthread_mutex_lock(&lock);
    if ((entry = find_entry(phonebook, params->szEntryName, 0)) == NULL) {
        pthread_mutex_unlock(&lock);
        return ERROR_CANNOT_FIND_PHONEBOOK_ENTRY;
    }
    for (int i = 0; i < MAX_LINKS && link == NULL; i++)
        if (links[i].handle == 0 || !links[i].live)
            link = &links[i];
    if (link == NULL) {
        pthread_mutex_unlock(&lock);
        return ERROR_INVALID_PARAMETER;
    }
    memset(link, 0, sizeof *link);
    link->handle = ++lastHandle;
    link->live = 1;
    link->notify = notifier;
    copy(link->phonebook, phonebook, sizeof link->phonebook);
    copy(link->entry, params->szEntryName, sizeof link->entry);
    copy(link->deviceType, entry->entry.szDeviceType, sizeof link->deviceType);
    copy(link->deviceName, entry->entry.szDeviceName, sizeof link->deviceName);
    copy(link->phoneNumber, params->szPhoneNumber[0] ? params->szPhoneNumber : entry->entry.szLocalPhoneNumber, sizeof link->phoneNumber);
    *handle = (void *)(dialled = link->handle);
    output("dial %s number %s user %s", link->entry, link->phoneNumber, params->szUserName);
    pthread_mutex_unlock(&lock);
    pthread_create(&thread, NULL, dial, (void *)dialled);
    pthread_detach(thread);
    return 0;
}

unsigned RasHangUp(void *handle)
{
    pthread_mutex_lock(&lock);
    Link *link = find_link(handle);
    if (link == NULL || !link->live) {
        pthread_mutex_unlock(&lock);
        return ERROR_INVALID_HANDLE;
    }
    link->live = 0;
    output("hangup %s%s%s", link->entry, "", "");
    pthread_mutex_unlock(&lock);
    return 0;
}

unsigned RasGetConnectStatus(void *handle, RASCONNSTATUS *status)
{
    unsigned result = 0;
    pthread_mutex_lock(&lock);
    Link *link = find_link(handle);
    if (link == NULL || !link->live)
        result = ERROR_INVALID_HANDLE;
    else if (status == NULL || status->dwSize != (int)sizeof(RASCONNSTATUS))
        result = ERROR_INVALID_SIZE;
    else {
        status->rasconnstate = link->state;
        status->dwError = 0;
        copy(status->szDeviceType, link->deviceType, sizeof status->szDeviceType);
        copy(status->szDeviceName, link->deviceName, sizeof status->szDeviceName);
        copy(status->szPhoneNumber, link->phoneNumber, sizeof status->szPhoneNumber);
    }
    pthread_mutex_unlock(&lock);
    return result;
}

unsigned RasGetProjectionInfo(void *handle, int projection, RASPPPIP *info, unsigned *size)
{
    unsigned result = 0;
    pthread_mutex_lock(&lock);
    Link *link = find_link(handle);
    if (link == NULL || !link->live)
        result = ERROR_INVALID_HANDLE;
    else if (projection != RASP_PppIp || info == NULL || size == NULL)
        result = ERROR_INVALID_PARAMETER;
    else if (*size < sizeof(RASPPPIP) || info->dwSize != (int)sizeof(RASPPPIP)) {
        *size = sizeof(RASPPPIP);
        result = ERROR_BUFFER_TOO_SMALL;
    } else {
        info->dwError = 0;
        copy(info->szIpAddress, "127.0.0.1", sizeof info->szIpAddress);
        copy(info->szServerIpAddress, "127.0.0.1", sizeof info->szServerIpAddress);
        info->dwOptions = info->dwServerOptions = 0;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

unsigned RasGetConnectionStatistics(void *handle, RAS_STATS *stats)
{
    unsigned result = 0;
    pthread_mutex_lock(&lock);
    Link *link = find_link(handle);
    if (link == NULL || !link->live)
        result = ERROR_INVALID_HANDLE;
    else if (stats == NULL || stats->dwSize != (int)sizeof(RAS_STATS))
        result = ERROR_INVALID_SIZE;
    else {
        memset(stats->dwCounters, 0, sizeof stats->dwCounters);
        stats->dwConnectDuration = link->state == Connected ? (unsigned)(time(NULL) - link->connected) * 1000 : 0;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

unsigned RasEnumConnections(RASCONN *connections, int *size, int *count)
{
    int n = 0, i, j;
    unsigned result = 0;

    if (size == NULL || count == NULL || (connections != NULL && connections[0].dwSize != (int)sizeof(RASCONN)))
        return ERROR_INVALID_SIZE;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_LINKS; i++)
        n += links[i].handle != 0 && links[i].live;
    if (connections == NULL || *size < n * (int)sizeof(RASCONN)) {
        *size = n * (int)sizeof(RASCONN);
        result = ERROR_BUFFER_TOO_SMALL;
    } else
        for (i = 0, j = 0; i < MAX_LINKS; i++)
            if (links[i].handle != 0 && links[i].live) {
                RASCONN *c = &connections[j++];
                memset(c, 0, sizeof *c);
                c->dwSize = sizeof *c;
                c->hrasconn = (void *)links[i].handle;
                copy(c->szEntryName, links[i].entry, sizeof c->szEntryName);
                copy(c->szDeviceType, links[i].deviceType, sizeof c->szDeviceType);
                copy(c->szDeviceName, links[i].deviceName, sizeof c->szDeviceName);
                copy(c->szPhonebook, links[i].phonebook, sizeof c->szPhonebook);
            }
    *count = n;
    pthread_mutex_unlock(&lock);
    return result;
}

unsigned RasSetEntryProperties(const char *phonebook, const char *name, RASENTRY *entry, int size, void *deviceInfo, int deviceInfoSize)
{
    unsigned result = 0;
    if (name == NULL || *name == '\0' || entry == NULL)
        return ERROR_INVALID_PARAMETER;
    if (size != (int)sizeof(RASENTRY) || entry->dwSize != sizeof(RASENTRY))
        return ERROR_INVALID_SIZE;
    pthread_mutex_lock(&lock);
    Entry *stored = find_entry(phonebook, name, 1);
    if (stored == NULL)
        result = ERROR_INVALID_PARAMETER;
    else
        stored->entry = *entry;
    pthread_mutex_unlock(&lock);
    return result;
}

unsigned RasGetEntryProperties(const char *phonebook, const char *name, RASENTRY *entry, int *size, void *deviceInfo, int *deviceInfoSize)
{
    unsigned result = 0;
    if (size == NULL || name == NULL)
        return ERROR_INVALID_PARAMETER;
    if (entry == NULL || *size < (int)sizeof(RASENTRY)) {
        *size = sizeof(RASENTRY);
        return ERROR_BUFFER_TOO_SMALL;
    }
    pthread_mutex_lock(&lock);
    Entry *stored = find_entry(phonebook, name, 0);
    if (stored == NULL)
        result = ERROR_CANNOT_FIND_PHONEBOOK_ENTRY;
    else
        *entry = stored->entry;
    pthread_mutex_unlock(&lock);
    return result;
}

unsigned RasGetErrorString(unsigned error, char *text, int size)
{
    static const struct { unsigned code; const char *text; } messages[] = {
        { ERROR_INVALID_HANDLE, "The handle is invalid." },
        { ERROR_INVALID_PARAMETER, "The parameter is incorrect." },
        { ERROR_BUFFER_TOO_SMALL, "The buffer is too small." },
        { ERROR_CANNOT_FIND_PHONEBOOK_ENTRY, "The remote access connection entry could not be found in the phonebook." },
        { ERROR_INVALID_SIZE, "The structure size is incorrect." },
    };
    if (text == NULL || size <= 0)
        return ERROR_INVALID_PARAMETER;
    for (size_t i = 0; i < sizeof messages / sizeof messages[0]; i++)
        if (messages[i].code == error) {
            copy(text, messages[i].text, (size_t)size);
            return 0;
        }
    return ERROR_INVALID_PARAMETER;
}
