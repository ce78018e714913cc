/* Stand-in for Windows' user32.dll (the three calls the add-in and the Revit stand-in make); not the real library.
   Built by Libraries.csproj with gcc into libuser32.so, which Mono loads for DllImport("user32.dll"). */

#define VK_ESCAPE 0x1B
#define KEYEVENTF_KEYUP 2

/* Set when an Esc key-down is sent with keybd_event, cleared when GetAsyncKeyState reports it. */
static volatile int s_escPressed = 0;

/* No window receives messages here: the message is dropped. */
int SendMessageA(void *hwnd, int msg, void *wParam, void *lParam)
{
    (void)hwnd; (void)msg; (void)wParam; (void)lParam;
    return 0;
}

/* Records an Esc press (key-down only); other keys are ignored. */
void keybd_event(unsigned char vk, unsigned char scan, int flags, int extra)
{
    (void)scan; (void)extra;
    if (vk == VK_ESCAPE && (flags & KEYEVENTF_KEYUP) == 0) {
        __atomic_store_n(&s_escPressed, 1, __ATOMIC_SEQ_CST);
    }
}

/* For Esc: 1 (pressed since the last call) when a press was recorded, clearing it; else 0. Other keys: 0. */
short GetAsyncKeyState(int vk)
{
    if (vk == VK_ESCAPE && __atomic_exchange_n(&s_escPressed, 0, __ATOMIC_SEQ_CST) != 0) {
        return 1;
    }
    return 0;
}
