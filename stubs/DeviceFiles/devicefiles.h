/*
 * Stand-in support, the native side of DeviceFiles.cs: the folder of the device files, named by the
 * environment variable KIOSK_DEVICES (default: the folder of the library that includes this file, which
 * is the programs' folder), and a device's output file opened for a line to be appended.
 */
#ifndef DEVICEFILES_H
#define DEVICEFILES_H

#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static void DeviceFolder(char *path, size_t size)
{
    const char *env = getenv("KIOSK_DEVICES");
    Dl_info info;
    char *slash;

    if (env != NULL && *env != '\0') {
        snprintf(path, size, "%s", env);
        return;
    }
    snprintf(path, size, ".");
    if (dladdr((void *)DeviceFolder, &info) && info.dli_fname != NULL) {
        snprintf(path, size, "%s", info.dli_fname);
        slash = strrchr(path, '/');
        if (slash != NULL)
            *slash = '\0';
        else
            snprintf(path, size, ".");
    }
}

/* "<folder>/<device>.output" opened to append, or NULL. */
static FILE *DeviceOutput(const char *device)
{
    char folder[4096], file[4200];

    DeviceFolder(folder, sizeof folder);
    snprintf(file, sizeof file, "%s/%s.output", folder, device);
    return fopen(file, "a");
}

#endif
