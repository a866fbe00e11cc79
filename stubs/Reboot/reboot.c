/* Stand-in for the advapi32.dll and user32.dll calls of the service's WindowsController (privilege of
 * shutting down, ExitWindowsEx): nothing is shut down here; the request is written as a line to the
 * device output file Reboot.output in the folder named by KIOSK_DEVICES (default: this library's
 * own folder, bin/). Mapped in by the <dllmap> lines of QuavovelService.exe.config. */
#include "../DeviceFiles/devicefiles.h"

#define SE_PRIVILEGE_ENABLED 0x2
#define SE_SHUTDOWN_PRIVILEGE 19
#define EWX_FORCE 0x4

typedef struct { int LowPart; int HighPart; } LUID;
typedef struct { int PrivilegeCount; LUID Luid; int Attributes; } TOKEN_PRIVILEGES;

static int shutdown_enabled = 0;

int OpenProcessToken(void *process, int access, void **token)
{
    *token = process;
    return 1;
}

int LookupPrivilegeValue(const char *system, const char *name, LUID *luid)
{
    if (name == NULL || strcmp(name, "SeShutdownPrivilege") != 0)
        return 0;
    luid->LowPart = SE_SHUTDOWN_PRIVILEGE;
    luid->HighPart = 0;
    return 1;
}

int AdjustTokenPrivileges(void *token, int disableAll, TOKEN_PRIVILEGES *state, int length, void *previous, void *returnLength)
{
    if (disableAll)
        shutdown_enabled = 0;
    else if (state->PrivilegeCount == 1 && state->Luid.LowPart == SE_SHUTDOWN_PRIVILEGE)
        shutdown_enabled = (state->Attributes & SE_PRIVILEGE_ENABLED) != 0;
    return 1;
}

int ExitWindowsEx(int flags, int reason)
{
    const char *what;
    FILE *output;

    if (!shutdown_enabled)
        return 0;
    switch (flags & ~EWX_FORCE) {
    case 0: what = "logoff"; break;
    case 1: what = "shutdown"; break;
    case 2: what = "reboot"; break;
    case 8: what = "poweroff"; break;
    default: what = "unknown"; break;
    }
    output = DeviceOutput("Reboot");
    if (output == NULL)
        return 0;
    fprintf(output, "ExitWindowsEx %s%s\n", what, (flags & EWX_FORCE) ? " force" : "");
    fclose(output);
    return 1;
}
