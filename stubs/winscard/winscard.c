/*
 * Stand-in for the PC/SC service (winscard) with a reader attached, for running the program
 * and its tests without a real reader. It is not the real service: it plays readers named
 * "Stand-in Reader <n>", each with its own reader settings kept for the life of the process,
 * and an optional card on each of them.
 * Build: gcc -shared -fPIC -o stubs/winscard/libwinscard.so stubs/winscard/winscard.c
 * Settings (read on every call, from the environment):
 *   WINSCARD_STUB_READERS   number of readers (default 1, 0 for none, at most 8)
 *   WINSCARD_STUB_FIRMWARE  firmware version text (default "Stand-in V1600")
 *   WINSCARD_STUB_CARD      UID of the card on the readers in hex (default 04A1B2C3; empty or not hex: no card)
 * Exports the calls with the Windows ABI: 32-bit DWORD and LONG, pointer-size handles.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef int32_t LONG;
typedef uint32_t DWORD;
typedef intptr_t SCARDHANDLE;

#define SCARD_S_SUCCESS              0
#define SCARD_E_INVALID_HANDLE       ((LONG)0x80100003)
#define SCARD_E_INVALID_PARAMETER    ((LONG)0x80100004)
#define SCARD_E_INSUFFICIENT_BUFFER  ((LONG)0x80100008)
#define SCARD_E_UNKNOWN_READER       ((LONG)0x80100009)
#define SCARD_E_TIMEOUT              ((LONG)0x8010000A)
#define SCARD_E_PROTO_MISMATCH       ((LONG)0x8010000F)
#define SCARD_E_INVALID_VALUE        ((LONG)0x80100011)
#define SCARD_E_UNSUPPORTED_FEATURE  ((LONG)0x80100022)
#define SCARD_E_NO_READERS_AVAILABLE ((LONG)0x8010002E)
#define SCARD_W_REMOVED_CARD         ((LONG)0x80100069)

#define SCARD_SHARE_EXCLUSIVE 1
#define SCARD_SHARE_SHARED    2
#define SCARD_SHARE_DIRECT    3
#define SCARD_PROTOCOL_T0     1
#define SCARD_PROTOCOL_T1     2
#define SCARD_STATE_CHANGED   0x02
#define SCARD_STATE_EMPTY     0x10
#define SCARD_STATE_PRESENT   0x20
#define SCARD_POWERED         4
#define SCARD_SPECIFIC        6
/* SCARD_CTL_CODE(code): FILE_DEVICE_SMARTCARD (0x31) in the upper 16 bits, code shifted left by 2 */
#define SCARD_CTL_CODE(code)  ((DWORD)((0x31 << 16) | ((code) << 2)))

#define MAX_READERS 8
#define READER_NAME "Stand-in Reader %d"
#define MAX_SETTING 16

typedef struct { DWORD dwProtocol; DWORD cbPciLength; } SCARD_IO_REQUEST;
typedef struct {
    const char *szReader;
    void *pvUserData;
    DWORD dwCurrentState;
    DWORD dwEventState;
    DWORD cbAtr;
    unsigned char rgbAtr[36];
} SCARD_READERSTATE;

/* One setting of a reader: the data stored under an escape command code. */
typedef struct { unsigned char code, length, data[MAX_SETTING]; } setting;

/* Factory settings: format 0x20 order 0, between and end 0x2C with no start character,
   layout 0, buzzer/LED 0xFB, PPS (0x24) empty. */
static const setting factory[] = {
    { 0x40, 2, { 0x20, 0x00 } }, { 0x41, 2, { 0x2C, 0x2C } }, { 0x42, 1, { 0x00 } },
    { 0x21, 1, { 0xFB } }, { 0x24, 0, { 0 } },
};
#define SETTINGS (sizeof factory / sizeof factory[0])

static setting readers[MAX_READERS][SETTINGS];
static int settings_ready;

/* Contexts and card handles share one table; a handle is its index plus one. */
typedef struct { char kind; int reader; DWORD protocol; } handle; /* kind: 0 closed, 'x' context, 'c' card */
static handle *handles;
static size_t handle_count;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static const unsigned char atr[] = { 0x3B, 0x80, 0x80, 0x01, 0x01 };

static int reader_count(void)
{
    const char *s = getenv("WINSCARD_STUB_READERS");
    int n = s && *s ? atoi(s) : 1;
    return n < 0 ? 0 : n > MAX_READERS ? MAX_READERS : n;
}

static int find_reader(const char *name)
{
    int i;
    char buf[32];
    for (i = 0; name && i < reader_count(); i++) {
        snprintf(buf, sizeof buf, READER_NAME, i);
        if (strcmp(buf, name) == 0) return i;
    }
    return -1;
}

static int hex_digit(char c)
{
    if (c >= '0' && c <= '9') return c - '0';
    c |= 0x20;
    return c >= 'a' && c <= 'f' ? c - 'a' + 10 : -1;
}

/* The UID of the card on the readers, up to 10 bytes; its length, 0 when there is no card. */
static int card_uid(unsigned char *uid)
{
    const char *s = getenv("WINSCARD_STUB_CARD");
    int n = 0;
    if (!s) s = "04A1B2C3";
    while (n < 10 && hex_digit(s[2 * n]) >= 0 && hex_digit(s[2 * n + 1]) >= 0) {
        uid[n] = (unsigned char)(hex_digit(s[2 * n]) << 4 | hex_digit(s[2 * n + 1]));
        n++;
    }
    return n;
}

static handle *find(SCARDHANDLE h, char kind)
{
    if (h < 1 || (size_t)h > handle_count || handles[h - 1].kind != kind) return NULL;
    return &handles[h - 1];
}

static LONG open_handle(char kind, int reader, DWORD protocol, SCARDHANDLE *out)
{
    LONG rv = SCARD_E_INVALID_PARAMETER;
    handle *grown;
    pthread_mutex_lock(&lock);
    if ((grown = realloc(handles, (handle_count + 1) * sizeof *handles))) {
        handles = grown;
        handles[handle_count].kind = kind;
        handles[handle_count].reader = reader;
        handles[handle_count].protocol = protocol;
        *out = (SCARDHANDLE)++handle_count;
        rv = SCARD_S_SUCCESS;
    }
    pthread_mutex_unlock(&lock);
    return rv;
}

LONG SCardEstablishContext(DWORD dwScope, int32_t pvReserved1, int32_t pvReserved2, SCARDHANDLE *phContext)
{
    if (dwScope > 2 || !phContext) return SCARD_E_INVALID_VALUE;
    return open_handle('x', -1, 0, phContext);
}

static LONG close_handle(SCARDHANDLE h, char kind)
{
    LONG rv = SCARD_E_INVALID_HANDLE;
    handle *e;
    pthread_mutex_lock(&lock);
    if ((e = find(h, kind))) { e->kind = 0; rv = SCARD_S_SUCCESS; }
    pthread_mutex_unlock(&lock);
    return rv;
}

/* Copies the entry of an open handle of that kind, or answers SCARD_E_INVALID_HANDLE. */
static LONG lookup(SCARDHANDLE h, char kind, handle *out)
{
    handle *e;
    pthread_mutex_lock(&lock);
    if ((e = find(h, kind))) *out = *e;
    pthread_mutex_unlock(&lock);
    return e ? SCARD_S_SUCCESS : SCARD_E_INVALID_HANDLE;
}

LONG SCardReleaseContext(SCARDHANDLE hContext)
{
    return close_handle(hContext, 'x');
}

LONG SCardListReaders(SCARDHANDLE hContext, const char *mszGroups, char *mszReaders, DWORD *pcchReaders)
{
    char list[MAX_READERS * 32 + 1];
    DWORD length = 0;
    int i, n = reader_count();
    handle context;
    if (lookup(hContext, 'x', &context) != SCARD_S_SUCCESS) return SCARD_E_INVALID_HANDLE;
    if (!pcchReaders) return SCARD_E_INVALID_PARAMETER;
    if (n == 0) return SCARD_E_NO_READERS_AVAILABLE;
    for (i = 0; i < n; i++) length += (DWORD)sprintf(list + length, READER_NAME, i) + 1;
    list[length++] = '\0';
    if (mszReaders && *pcchReaders < length) { *pcchReaders = length; return SCARD_E_INSUFFICIENT_BUFFER; }
    if (mszReaders) memcpy(mszReaders, list, length);
    *pcchReaders = length;
    return SCARD_S_SUCCESS;
}

LONG SCardConnect(SCARDHANDLE hContext, const char *szReader, DWORD dwShareMode, DWORD dwPreferredProtocols,
                  SCARDHANDLE *phCard, DWORD *pdwActiveProtocol)
{
    unsigned char uid[10];
    DWORD protocol = 0;
    int reader;
    handle context;
    LONG rv = lookup(hContext, 'x', &context);
    if (rv != SCARD_S_SUCCESS) return rv;
    if ((reader = find_reader(szReader)) < 0) return SCARD_E_UNKNOWN_READER;
    if (!phCard || !pdwActiveProtocol) return SCARD_E_INVALID_PARAMETER;
    if (dwShareMode == SCARD_SHARE_SHARED || dwShareMode == SCARD_SHARE_EXCLUSIVE) {
        if (!(dwPreferredProtocols & (SCARD_PROTOCOL_T0 | SCARD_PROTOCOL_T1))) return SCARD_E_INVALID_VALUE;
        if (!card_uid(uid)) return SCARD_W_REMOVED_CARD;
        protocol = (dwPreferredProtocols & SCARD_PROTOCOL_T1) ? SCARD_PROTOCOL_T1 : SCARD_PROTOCOL_T0;
    } else if (dwShareMode != SCARD_SHARE_DIRECT) {
        return SCARD_E_INVALID_VALUE;
    }
    rv = open_handle('c', reader, protocol, phCard);
    if (rv == SCARD_S_SUCCESS) *pdwActiveProtocol = protocol;
    return rv;
}

LONG SCardDisconnect(SCARDHANDLE hCard, DWORD dwDisposition)
{
    if (dwDisposition > 3) return SCARD_E_INVALID_VALUE;
    return close_handle(hCard, 'c');
}

LONG SCardTransmit(SCARDHANDLE hCard, const SCARD_IO_REQUEST *pioSendPci, const unsigned char *pbSendBuffer,
                   DWORD cbSendLength, SCARD_IO_REQUEST *pioRecvPci, unsigned char *pbRecvBuffer, DWORD *pcbRecvLength)
{
    unsigned char reply[12];
    handle h;
    DWORD length;
    int n;
    LONG rv = lookup(hCard, 'c', &h);
    if (rv != SCARD_S_SUCCESS) return rv;
    if (!pioSendPci || !pbSendBuffer || !pcbRecvLength) return SCARD_E_INVALID_PARAMETER;
    if (!h.protocol || pioSendPci->dwProtocol != h.protocol) return SCARD_E_PROTO_MISMATCH;
    if (!(n = card_uid(reply))) return SCARD_W_REMOVED_CARD;
    /* The reader's get-UID command FF CA 00 00 answers the UID; any other command is refused
       with "function not supported". */
    if (cbSendLength >= 4 && memcmp(pbSendBuffer, "\xFF\xCA\x00\x00", 4) == 0) {
        reply[n] = 0x90; reply[n + 1] = 0x00; length = (DWORD)n + 2;
    } else {
        reply[0] = 0x6A; reply[1] = 0x81; length = 2;
    }
    if (!pbRecvBuffer || *pcbRecvLength < length) { *pcbRecvLength = length; return SCARD_E_INSUFFICIENT_BUFFER; }
    memcpy(pbRecvBuffer, reply, length);
    *pcbRecvLength = length;
    return SCARD_S_SUCCESS;
}

/* Escape command E0 00 00 <code> <n> <data>: n > 0 stores the data for that code, n = 0 reads
   it. The reply is E1 00 00 00 <count> <data>. Code 0x18 reads the firmware version text. */
LONG SCardControl(SCARDHANDLE hCard, DWORD dwControlCode, const unsigned char *lpInBuffer, DWORD nInBufferSize,
                  unsigned char *lpOutBuffer, DWORD nOutBufferSize, DWORD *lpBytesReturned)
{
    unsigned char reply[5 + 255] = { 0xE1, 0x00, 0x00, 0x00 };
    const char *firmware = getenv("WINSCARD_STUB_FIRMWARE");
    setting *s = NULL;
    handle h;
    DWORD length;
    size_t i;
    LONG rv = lookup(hCard, 'c', &h);
    if (rv != SCARD_S_SUCCESS) return rv;
    if (dwControlCode != SCARD_CTL_CODE(3500) && dwControlCode != SCARD_CTL_CODE(2075)) return SCARD_E_UNSUPPORTED_FEATURE;
    if (!lpInBuffer || !lpBytesReturned || nInBufferSize < 5 || memcmp(lpInBuffer, "\xE0\x00\x00", 3) != 0
        || nInBufferSize != 5u + lpInBuffer[4]) return SCARD_E_INVALID_PARAMETER;
    if (lpInBuffer[3] == 0x18 && lpInBuffer[4] == 0) {
        if (!firmware) firmware = "Stand-in V1600";
        reply[4] = (unsigned char)(strlen(firmware) > 255 ? 255 : strlen(firmware));
        memcpy(reply + 5, firmware, reply[4]);
    } else {
        pthread_mutex_lock(&lock);
        if (!settings_ready) {
            for (i = 0; i < MAX_READERS; i++) memcpy(readers[i], factory, sizeof factory);
            settings_ready = 1;
        }
        for (i = 0; i < SETTINGS; i++)
            if (readers[h.reader][i].code == lpInBuffer[3]) s = &readers[h.reader][i];
        if (s && lpInBuffer[4] <= MAX_SETTING) {
            if (lpInBuffer[4] > 0) {
                s->length = lpInBuffer[4];
                memcpy(s->data, lpInBuffer + 5, s->length);
            }
            reply[4] = s->length;
            memcpy(reply + 5, s->data, s->length);
        } else {
            s = NULL;
        }
        pthread_mutex_unlock(&lock);
        if (!s) return SCARD_E_INVALID_PARAMETER;
    }
    length = 5u + reply[4];
    if (!lpOutBuffer || nOutBufferSize < length) return SCARD_E_INSUFFICIENT_BUFFER;
    memcpy(lpOutBuffer, reply, length);
    *lpBytesReturned = length;
    return SCARD_S_SUCCESS;
}

LONG SCardStatus(SCARDHANDLE hCard, char *mszReaderName, DWORD *pcchReaderLen, DWORD *pdwState,
                 DWORD *pdwProtocol, unsigned char *pbAtr, DWORD *pcbAtrLen)
{
    unsigned char uid[10];
    char name[32];
    DWORD length;
    handle h;
    LONG rv = lookup(hCard, 'c', &h);
    if (rv != SCARD_S_SUCCESS) return rv;
    if (!card_uid(uid)) return SCARD_W_REMOVED_CARD;
    length = (DWORD)snprintf(name, sizeof name, READER_NAME, h.reader) + 2;
    if (pcchReaderLen) {
        if (mszReaderName && *pcchReaderLen >= length) memcpy(mszReaderName, name, length - 1), mszReaderName[length - 1] = '\0';
        *pcchReaderLen = length;
    }
    if (pdwState) *pdwState = h.protocol ? SCARD_SPECIFIC : SCARD_POWERED;
    if (pdwProtocol) *pdwProtocol = h.protocol;
    if (pcbAtrLen) {
        if (pbAtr && *pcbAtrLen < sizeof atr) { *pcbAtrLen = sizeof atr; return SCARD_E_INSUFFICIENT_BUFFER; }
        if (pbAtr) memcpy(pbAtr, atr, sizeof atr);
        *pcbAtrLen = sizeof atr;
    }
    return SCARD_S_SUCCESS;
}

/* Answers at once: a state that differs from dwCurrentState is reported with SCARD_STATE_CHANGED;
   when no reader's state differs, the wait ends with SCARD_E_TIMEOUT, as nothing changes here. */
LONG SCardGetStatusChange(SCARDHANDLE hContext, DWORD dwTimeout, SCARD_READERSTATE *rgReaderStates, DWORD cReaders)
{
    unsigned char uid[10];
    DWORD i, state, changed = 0;
    handle context;
    if (lookup(hContext, 'x', &context) != SCARD_S_SUCCESS) return SCARD_E_INVALID_HANDLE;
    if (!rgReaderStates && cReaders) return SCARD_E_INVALID_PARAMETER;
    for (i = 0; i < cReaders; i++)
        if (find_reader(rgReaderStates[i].szReader) < 0) return SCARD_E_UNKNOWN_READER;
    state = card_uid(uid) ? SCARD_STATE_PRESENT : SCARD_STATE_EMPTY;
    for (i = 0; i < cReaders; i++) {
        rgReaderStates[i].dwEventState = state;
        if ((rgReaderStates[i].dwCurrentState & (SCARD_STATE_PRESENT | SCARD_STATE_EMPTY)) != state) {
            rgReaderStates[i].dwEventState |= SCARD_STATE_CHANGED;
            changed = 1;
        }
    }
    return changed ? SCARD_S_SUCCESS : SCARD_E_TIMEOUT;
}
