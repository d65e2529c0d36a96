/* Stand-in for jeppsip.dll, the "Horizon Keyboard" soft input panel of the device.
   Registering it adds its name to the device's list of input panels (\StandIn\inputpanels). */
#include <stdio.h>
#include <string.h>

#define INPUT_PANELS "/StandIn/inputpanels"
#define PANEL_NAME "Horizon Keyboard"

int DllRegisterServer(void)
{
    char line[256];
    FILE *f = fopen(INPUT_PANELS, "a+");
    if (f == NULL) {
        fprintf(stderr, "[jeppsip] DllRegisterServer: cannot open " INPUT_PANELS "\n");
        return 1;
    }
    rewind(f);
    while (fgets(line, sizeof line, f) != NULL) {
        line[strcspn(line, "\r\n")] = '\0';
        if (strcmp(line, PANEL_NAME) == 0) {
            fclose(f);
            fprintf(stderr, "[jeppsip] DllRegisterServer: " PANEL_NAME " already registered\n");
            return 0;
        }
    }
    fprintf(f, PANEL_NAME "\n");
    fclose(f);
    fprintf(stderr, "[jeppsip] DllRegisterServer: " PANEL_NAME " registered\n");
    return 0;
}
