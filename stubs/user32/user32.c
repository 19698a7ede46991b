/*
 * Stand-in for Windows' user32.dll under Mono: only MessageBox, which BridgeHelper calls to show
 * warnings and errors. There is no window here, so it prints the caption and the text to standard
 * error and answers IDOK (1). The build of 001 compiles it into libuser32.so; IXROREN.dll.config
 * maps user32.dll to it.
 */
#include <stdio.h>

int MessageBox(void *hWnd, const char *text, const char *caption, int options)
{
    (void)hWnd;
    (void)options;
    fprintf(stderr, "[%s] %s\n", caption ? caption : "", text ? text : "");
    fflush(stderr);
    return 1;
}
