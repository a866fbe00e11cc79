/*
 * Stand-in for winmm.dll's PlaySound, which PinicolaGui's Sound class calls (mapped by a <dllmap> in
 * PinicolaGui.exe.config). There is no sound device here: each sound asked for is recorded as a line
 * "play <file>" appended to Sound.output in the folder named by KIOSK_DEVICES (default: the folder of
 * this library, which is the program's folder).
 */
#include "../DeviceFiles/devicefiles.h"

int PlaySound(const char *sound, int module, int flags)
{
    FILE *output = DeviceOutput("Sound");

    if (output == NULL)
        return 0;
    fprintf(output, "play %s\n", sound != NULL ? sound : "");
    fclose(output);
    return 1;
}
