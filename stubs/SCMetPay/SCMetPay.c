/*
 * Stand-in for SCMetPay.dll, the native library of the smart card payment reader that 046 SolneFen
 * P/Invokes (Mono loads this libSCMetPay.so in its place through the <dllmap> in SolneFen.dll.config).
 * It is not the reader's library: it plays the reader from the device files.
 *
 * What a person does at the reader: lines appended to $KIOSK_DEVICES/CardReader.input
 *   insert <card id> <pin> [<balance>]   a card goes in; the balance is kept per card id (0 for a new card)
 *   pin <digits>                         the PIN typed on the reader's keypad
 *   cancel                               the cancel key during PIN entry
 *   remove                               the card is pulled out
 * What the reader did: lines appended to $KIOSK_DEVICES/CardReader.output
 *   inserted <id> / removed <id> / pin ok <id> / pin wrong <id> / pin cancelled <id> / pin stopped
 *   debited <id> <amount> balance <balance> / refused <id> <amount> balance <balance> /
 *   credited <id> <amount> balance <balance> / ejected <id>
 * KIOSK_DEVICES defaults to the folder of this library (the programs' folder). Only lines appended
 * after the reader was first opened count.
 */
#include "../DeviceFiles/devicefiles.h"
#include <pthread.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

/* Return codes: 0 is success; 20, 21, 37, 88 and bit 0x1000 are those the adapter knows. */
#define SCMP_OK 0
#define SCMP_NO_CARD 2
#define SCMP_NO_PURSE 3
#define SCMP_NOT_AUTHORIZED 4
#define SCMP_NO_DEBIT 5
#define SCMP_WRONG_PIN 21
#define SCMP_INSUFFICIENT_FUNDS 51
#define SCMP_PIN_CANCELLED 88

#define MAX_CARDS 64
#define ID_LEN 64

typedef struct { int dwSize; unsigned char CurrencyCode[3]; signed char nExponent; } SCMP_PURSEINFO;

static struct { char id[ID_LEN]; unsigned long balance; } cards[MAX_CARDS];
static int cardCount;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static char folder[4096];
static long offset = -1;
static char partial[1024];
static int card = -1;            /* index in cards of the card in the reader, -1 when none */
static char pin[32];             /* the PIN of the card in the reader */
static char typed[ID_LEN];         /* a PIN typed and not yet checked */
static int cancelled, stopped, authorized;
static unsigned long prepared;
static int hasPrepared;
static unsigned long credit;
static int hasCredit;

static void Output(const char *format, ...)
{
    va_list args;
    FILE *f = DeviceOutput("CardReader");
    if (!f) return;
    va_start(args, format);
    vfprintf(f, format, args);
    va_end(args);
    fputc('\n', f);
    fclose(f);
}

static int Card(const char *id)
{
    for (int i = 0; i < cardCount; i++)
        if (strcmp(cards[i].id, id) == 0) return i;
    if (cardCount == MAX_CARDS) return -1;
    snprintf(cards[cardCount].id, ID_LEN, "%s", id);
    cards[cardCount].balance = 0;
    return cardCount++;
}

static void CardOut(void)
{
    card = -1; typed[0] = 0; authorized = 0; hasPrepared = 0;
}

static void Line(char *line)
{
    char word[16], id[ID_LEN], digits[32];
    unsigned long balance;
    if (strncmp(line, "\xEF\xBB\xBF", 3) == 0) line += 3;   /* a UTF-8 byte order mark opening the file */
    int n = sscanf(line, "%15s %63s %31s %lu", word, id, digits, &balance);
    if (n >= 3 && strcmp(word, "insert") == 0) {
        int i = Card(id);
        if (i < 0) return;
        if (n == 4) cards[i].balance = balance;
        CardOut();
        card = i;
        snprintf(pin, sizeof pin, "%s", digits);
        Output("inserted %s", id);
    } else if (n >= 2 && strcmp(word, "pin") == 0 && card >= 0) {
        snprintf(typed, sizeof typed, "%s", id);
    } else if (n >= 1 && strcmp(word, "cancel") == 0 && card >= 0) {
        cancelled = 1;
    } else if (n >= 1 && strcmp(word, "remove") == 0 && card >= 0) {
        Output("removed %s", cards[card].id);
        CardOut();
    }
}

/* Takes the lines appended to CardReader.input since the last call; called with the lock held. */
static void ReadInput(void)
{
    char file[4200], buffer[4096];
    snprintf(file, sizeof file, "%s/CardReader.input", folder);
    FILE *f = fopen(file, "r");
    if (!f) return;
    fseek(f, 0, SEEK_END);
    long end = ftell(f);
    if (end < offset) offset = 0;
    fseek(f, offset, SEEK_SET);
    size_t read;
    while ((read = fread(buffer, 1, sizeof buffer - 1, f)) > 0) {
        buffer[read] = 0;
        offset += (long)read;
        for (char *p = buffer; *p; p++) {
            size_t len = strlen(partial);
            if (*p == '\n') { partial[len && partial[len - 1] == '\r' ? len - 1 : len] = 0; Line(partial); partial[0] = 0; }
            else if (len < sizeof partial - 1) { partial[len] = *p; partial[len + 1] = 0; }
        }
    }
    fclose(f);
}

static void Begin(void) { pthread_mutex_lock(&lock); if (offset >= 0) ReadInput(); }
static int End(int code) { pthread_mutex_unlock(&lock); return code; }

int SCMPInit(void)
{
    char path[4096];
    pthread_mutex_lock(&lock);
    DeviceFolder(path, sizeof path);
    if (offset < 0 || strcmp(path, folder) != 0) {
        /* Opened first (or in another device folder): what was written before does not count. */
        char file[4200];
        snprintf(folder, sizeof folder, "%s", path);
        snprintf(file, sizeof file, "%s/CardReader.input", folder);
        FILE *f = fopen(file, "r");
        offset = 0;
        if (f) { fseek(f, 0, SEEK_END); offset = ftell(f); fclose(f); }
        partial[0] = 0;
        CardOut();
    }
    ReadInput();
    return End(SCMP_OK);
}

int SCMPClose(void) { Begin(); return End(SCMP_OK); }

int SCMPCheckCard(void *reserved) { Begin(); return End(card >= 0 ? SCMP_OK : SCMP_NO_CARD); }

int SCMPSelectPurse(unsigned char purseNumber, SCMP_PURSEINFO *info)
{
    Begin();
    if (card < 0) return End(SCMP_NO_CARD);
    if (purseNumber != 1) return End(SCMP_NO_PURSE);
    memcpy(info->CurrencyCode, "810", 3);
    info->nExponent = 0;
    return End(SCMP_OK);
}

int SCMPTakeHW(void) { Begin(); stopped = 0; cancelled = 0; return End(card >= 0 ? SCMP_OK : SCMP_NO_CARD); }

int SCMPReleaseHW(void) { Begin(); return End(SCMP_OK); }

/* Waits for the PIN on the keypad, the cancel key, the card's removal or SCMPStopEnteringPIN. */
int SCMPCheckPIN(void)
{
    for (;;) {
        Begin();
        if (card < 0) return End(SCMP_NO_CARD);
        if (cancelled || stopped) {
            cancelled = stopped = 0;
            Output("pin cancelled %s", cards[card].id);
            return End(SCMP_PIN_CANCELLED);
        }
        if (typed[0]) {
            authorized = strcmp(typed, pin) == 0;
            typed[0] = 0;
            Output("pin %s %s", authorized ? "ok" : "wrong", cards[card].id);
            return End(authorized ? SCMP_OK : SCMP_WRONG_PIN);
        }
        End(0);
        usleep(100000);
    }
}

int SCMPStopEnteringPIN(void)
{
    Begin();
    stopped = 1;
    Output("pin stopped");
    return End(SCMP_PIN_CANCELLED);
}

int SCMPPrepareDebit(unsigned int amount)
{
    Begin();
    if (card < 0) return End(SCMP_NO_CARD);
    if (!authorized) return End(SCMP_NOT_AUTHORIZED);
    if (amount > cards[card].balance) {
        Output("refused %s %u balance %lu", cards[card].id, amount, cards[card].balance);
        return End(SCMP_INSUFFICIENT_FUNDS);
    }
    prepared = amount;
    hasPrepared = 1;
    return End(SCMP_OK);
}

int SCMPCompleteDebit(void)
{
    Begin();
    if (card < 0) return End(SCMP_NO_CARD);
    if (!hasPrepared) return End(SCMP_NO_DEBIT);
    cards[card].balance -= prepared;
    hasPrepared = 0;
    Output("debited %s %lu balance %lu", cards[card].id, prepared, cards[card].balance);
    return End(SCMP_OK);
}

/* A top-up of the purse, prepared and completed as a debit is. */
int SCMPPrepareCredit(unsigned int amount)
{
    Begin();
    if (card < 0) return End(SCMP_NO_CARD);
    if (!authorized) return End(SCMP_NOT_AUTHORIZED);
    credit = amount;
    hasCredit = 1;
    return End(SCMP_OK);
}

int SCMPCompleteCredit(void)
{
    Begin();
    if (card < 0) return End(SCMP_NO_CARD);
    if (!hasCredit) return End(SCMP_NO_DEBIT);
    cards[card].balance += credit;
    hasCredit = 0;
    Output("credited %s %lu balance %lu", cards[card].id, credit, cards[card].balance);
    return End(SCMP_OK);
}

int SCMPEjectCard(unsigned int reserved)
{
    Begin();
    if (card >= 0) {
        Output("ejected %s", cards[card].id);
        CardOut();
    }
    return End(SCMP_OK);
}

/* The balance of the card in the reader, in the purse's units. */
int SCMPGetBalance(unsigned int *balance)
{
    Begin();
    if (card < 0) return End(SCMP_NO_CARD);
    *balance = (unsigned int)cards[card].balance;
    return End(SCMP_OK);
}
