/*
 * Stand-in for usbdll.dll, the power meter's USB driver library, which is a device's and can't
 * be had here. It is not the real driver: it simulates one instrument on the bus, keeps the
 * state that the application's commands set, and answers its queries from that state.
 * Built as libusbdll.so, where Mono's DllImport("usbdll.dll") finds it. Settings, from the
 * environment at each call that needs them:
 *   USBDLL_ATTACHED  "0" when no instrument is attached (default: attached)
 *   USBDLL_IDN       the *IDN? reply (default: a Pelrevan dual-channel model)
 *   USBDLL_POWER_A   power in W on channel 1's detector; above 1E10 means no detector
 *   USBDLL_POWER_B   the same for channel 2
 */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

#define DEVICE_ID 1

typedef struct {
    int lambda, range, autorange, amp, units, mode, run, filt;
    double power;
} Channel;

static Channel ch[2];
static int chan, brightness, screen, ready;
static char error[64], reply[512];
static size_t reply_len, reply_pos;

static const char *setting(const char *name, const char *fallback)
{
    const char *value = getenv(name);
    return (value && *value) ? value : fallback;
}

static int attached(void)
{
    return strcmp(setting("USBDLL_ATTACHED", "1"), "0") != 0;
}

static const char *idn(void)
{
    return setting("USBDLL_IDN", "PELREVAN 2936-R 1.0.2 06/15/2026 12345");
}

static double detector(int n)
{
    return atof(setting(n ? "USBDLL_POWER_B" : "USBDLL_POWER_A", n ? "5.5E-6" : "1.25E-3"));
}

int newp_usb_init_product(int productId)
{
    (void)productId;
    if (!attached())
        return -1;
    /* Each USB init finds the instrument in its power-on state. */
    for (int n = 0; n < 2; n++) {
        ch[n] = (Channel){ .lambda = 1550, .autorange = 1, .units = 2, .run = 1 };
        ch[n].power = detector(n);
    }
    chan = 0;
    brightness = 5;
    screen = 0;
    error[0] = '\0';
    ready = 1;
    return 0;
}

int GetInstrumentList(int *ids, int *models, int *serials, int *count)
{
    const char *model = strchr(idn(), ' ');
    const char *serial = strrchr(idn(), ' ');
    ids[0] = DEVICE_ID;
    models[0] = model ? atoi(model + 1) : 0;
    serials[0] = serial ? atoi(serial + 1) : 0;
    *count = 1;
    return 0;
}

/* Appends one reply, joined to the ones before it by ','. */
static void answer(const char *fmt, ...)
{
    va_list args;
    if (reply_len && reply_len < sizeof reply)
        reply[reply_len++] = ',';
    va_start(args, fmt);
    int n = vsnprintf(reply + reply_len, sizeof reply - reply_len, fmt, args);
    va_end(args);
    if (n > 0)
        reply_len += (size_t)n;
    if (reply_len > sizeof reply - 3)
        reply_len = sizeof reply - 3;
}

/* Sets *target from the argument when it is a whole number within min..max; else an error. */
static void set_int(int *target, const char *arg, int min, int max)
{
    char *end;
    long value = strtol(arg, &end, 10);
    if (!*arg || *end || value < min || value > max)
        strcpy(error, "Parameter out of range");
    else
        *target = (int)value;
}

static void run_part(char *part)
{
    while (isspace((unsigned char)*part))
        part++;
    if (strncasecmp(part, "PM:", 3) == 0)
        part += 3;
    char *arg = strchr(part, ' ');
    if (arg)
        *arg++ = '\0';
    else
        arg = "";
    size_t len = strlen(part);
    int query = len && part[len - 1] == '?';
    if (query)
        part[len - 1] = '\0';

    Channel *c = &ch[chan];
    int *value = NULL, max = 0;
    if (!strcasecmp(part, "*IDN") && query) {
        answer("%s", idn());
        return;
    } else if (!strcasecmp(part, "P") && query) {
        /* A running channel reads its detector anew, within 1%; a held one repeats itself. */
        double seen = detector(chan);
        if (c->run)
            c->power = seen > 1E10 ? seen : seen * (1 + ((rand() % 201) - 100) / 10000.0);
        answer("%.4E", c->power);
        return;
    } else if (!strcasecmp(part, "ERRSTR") && query) {
        answer("%s", error[0] ? error : "0");
        error[0] = '\0';
        return;
    } else if (!strcasecmp(part, "CHAN") && !query) {
        /* The 1830C form "1,n" names the channel last. */
        char *last = strrchr(arg, ',');
        int n = 0;
        set_int(&n, last ? last + 1 : arg, 1, 2);
        if (n)
            chan = n - 1;
        return;
    } else if (!strcasecmp(part, "BEEP") || !strcasecmp(part, "LOCAL")) {
        return;
    } else if (!strcasecmp(part, "STOP") && !query) {
        c->run = 0;
        return;
    } else if (!strcasecmp(part, "RUN") && !*arg && !query) {
        c->run = 1;
        return;
    } else if (!strcasecmp(part, "BRIGHT")) {
        /* The 0..100 scale of the 1830C form, over the same 0..7 setting. */
        int percent = (brightness * 100 + 3) / 7;
        if (query) {
            answer("%d", percent);
        } else {
            set_int(&percent, arg, 0, 100);
            brightness = (percent * 7 + 50) / 100;
        }
        return;
    }
    else if (!strcasecmp(part, "LAMBDA")) { value = &c->lambda; max = 99999; }
    else if (!strcasecmp(part, "RANGE")) { value = &c->range; max = 7; }
    else if (!strcasecmp(part, "AUTO")) { value = &c->autorange; max = 1; }
    else if (!strcasecmp(part, "AMP:MODE")) { value = &c->amp; max = 1; }
    else if (!strcasecmp(part, "UNITS")) { value = &c->units; max = 6; }
    else if (!strcasecmp(part, "MODE")) { value = &c->mode; max = 8; }
    else if (!strcasecmp(part, "RUN")) { value = &c->run; max = 1; }
    else if (!strcasecmp(part, "FILT")) { value = &c->filt; max = 3; }
    else if (!strcasecmp(part, "DISP:BRIGHT")) { value = &brightness; max = 7; }
    else if (!strcasecmp(part, "DISP:SCR")) { value = &screen; max = 999; }

    if (!value) {
        snprintf(error, sizeof error, "Undefined command %s", part);
    } else if (query) {
        answer("%d", *value);
    } else {
        set_int(value, arg, 0, max);
        /* A fixed range ends auto-ranging, as on the instrument's front panel. */
        if (value == &c->range && !error[0])
            c->autorange = 0;
    }
}

int newp_usb_send_ascii(int id, const char *command, int length)
{
    char copy[512];
    if (!ready || !attached() || id != DEVICE_ID || length < 0 || length >= (int)sizeof copy)
        return -1;
    memcpy(copy, command, (size_t)length);
    copy[length] = '\0';

    reply_len = reply_pos = 0;
    for (char *part = strtok(copy, ";"); part; part = strtok(NULL, ";"))
        run_part(part);
    if (reply_len)
        reply_len += (size_t)sprintf(reply + reply_len, "\r\n");
    return 0;
}

int newp_usb_get_ascii(int id, char *buffer, int length, unsigned int *bytes_read)
{
    size_t n = reply_len - reply_pos;
    if (!ready || !attached() || id != DEVICE_ID || length <= 0)
        return -1;
    if (n > (size_t)length - 1)
        n = (size_t)length - 1;
    memcpy(buffer, reply + reply_pos, n);
    buffer[n] = '\0';
    reply_pos += n;
    *bytes_read = (unsigned int)n;
    return 0;
}
