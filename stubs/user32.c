/* Stand-in for ShowWindow from Windows' user32.dll, built as libuser32.so for Mono off Windows.
   There is no console window to hide here: it changes nothing and answers that the window was not visible. */
int ShowWindow(void *window, int command)
{
    (void)window;
    (void)command;
    return 0;
}
