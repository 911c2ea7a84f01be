/* Stand-in for the CAD's native exports (AutoCAD's accore.dll and acad.exe, the IxdeRoVVS wrapper
   modules): a command line that prints what is posted, an environment store and a system-variable
   store, held in memory. Mono's dllmap in iutility.dll.config binds the imports here.
   Unicode text arrives as 2-byte UTF-16 units, Ansi text as char. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define RTNORM 5100
#define RTERROR (-5001)
#define SLOTS 256
#define TEXT 512

typedef struct { char name[TEXT]; char value[TEXT]; } entry;

static entry env[SLOTS], vars[SLOTS];
static char current_text_style[TEXT] = "Standard";

/* UTF-16 to UTF-8, for the characters of the Basic Multilingual Plane. */
static void from_utf16(const uint16_t *in, char *out, size_t size)
{
    size_t n = 0;
    for (; in && *in && n + 4 < size; in++) {
        uint16_t c = *in;
        if (c < 0x80) out[n++] = (char)c;
        else if (c < 0x800) { out[n++] = (char)(0xC0 | (c >> 6)); out[n++] = (char)(0x80 | (c & 0x3F)); }
        else { out[n++] = (char)(0xE0 | (c >> 12)); out[n++] = (char)(0x80 | ((c >> 6) & 0x3F)); out[n++] = (char)(0x80 | (c & 0x3F)); }
    }
    out[n] = 0;
}

static void to_utf16(const char *in, uint16_t *out)
{
    const unsigned char *s = (const unsigned char *)in;
    while (*s) {
        if (*s < 0x80) *out++ = *s++;
        else if ((*s & 0xE0) == 0xC0) { *out++ = (uint16_t)(((s[0] & 0x1F) << 6) | (s[1] & 0x3F)); s += 2; }
        else { *out++ = (uint16_t)(((s[0] & 0x0F) << 12) | ((s[1] & 0x3F) << 6) | (s[2] & 0x3F)); s += 3; }
    }
    *out = 0;
}

static entry *find(entry *store, const char *name, int create)
{
    for (int i = 0; i < SLOTS; i++)
        if (store[i].name[0] && strcmp(store[i].name, name) == 0) return &store[i];
    if (!create) return NULL;
    for (int i = 0; i < SLOTS; i++)
        if (!store[i].name[0]) { snprintf(store[i].name, TEXT, "%s", name); return &store[i]; }
    return NULL;
}

static int command_line(const char *command)
{
    printf("Command: %s\n", command);
    fflush(stdout);
    return RTNORM;
}

int acedPostCommand(const uint16_t *expr)
{
    char command[TEXT];
    from_utf16(expr, command, sizeof command);
    return command_line(command);
}

int VVSSendCommand(void) { return command_line("VVSSendCommand"); }
int VVSSendCommand2(void) { return command_line("VVSSendCommand2"); }
int VVSPostCommand(const char *cmd) { return command_line(cmd); }

int acedSetEnv(const uint16_t *sym, const uint16_t *val)
{
    char name[TEXT];
    from_utf16(sym, name, sizeof name);
    entry *e = find(env, name, 1);
    if (!e) return RTERROR;
    from_utf16(val, e->value, TEXT);
    return RTNORM;
}

int acedGetEnv(const uint16_t *sym, uint16_t *var)
{
    char name[TEXT];
    from_utf16(sym, name, sizeof name);
    entry *e = find(env, name, 0);
    if (!e) return RTERROR;
    to_utf16(e->value, var);
    return RTNORM;
}

int SetVar(const char *var, double val)
{
    entry *e = find(vars, var, 1);
    if (!e) return RTERROR;
    snprintf(e->value, TEXT, "%.15g", val);
    return RTNORM;
}

int GetVar(const char *sym, char *var)
{
    entry *e = find(vars, sym, 0);
    if (!e) return RTERROR;
    strcpy(var, e->value);
    return RTNORM;
}

void SetTextStyle(const char *sym, char *var)
{
    snprintf(current_text_style, TEXT, "%s", sym);
    strcpy(var, current_text_style);
}
