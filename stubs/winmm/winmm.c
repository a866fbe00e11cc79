/*
 * Stand-in for winmm.dll's PlaySound, which PinicolaGui's Sound class calls (mapped by a <dllmap> in
 * PinicolaGui.exe.config). There is no sound device here: each sound asked for is recorded as a line
 * "play <file>" appended to Sound.output in the folder named by KIOSK_DEVICES (default: the folder of
 * this library, which is the program's folder).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static void output_file(char *path, size_t size)
{
    const char *folder = getenv("KIOSK_DEVICES");
    char self[4096] = ".";
    Dl_info info;

    if (folder == NULL || *folder == '\0')
    {
        if (dladdr((void *)output_file, &info) && info.dli_fname != NULL)
            snprintf(self, sizeof self, "%s", info.dli_fname);
        folder = dirname(self);
    }
    snprintf(path, size, "%s/Sound.output", folder);
}

int PlaySound(const char *sound, int module, int flags)
{
    char path[4200];
    FILE *output;

    output_file(path, sizeof path);
    output = fopen(path, "a");
    if (output == NULL)
        return 0;
    fprintf(output, "play %s\n", sound != NULL ? sound : "");
    fclose(output);
    return 1;
}
