/* Stand-in for Windows' user32.dll, which Mono on Linux lacks; it provides the four
 * functions SYSALIN.Controls.Grid.Util.WinAPI imports with DllImport("user32").
 * There are no Win32 windows here: GetParent has no parent to give, and a gesture
 * "handle" is simply the address of a GESTUREINFO that the sender of WM_GESTURE
 * placed in lParam. Build: gcc -shared -fPIC -o libuser32.so user32.c */
#include <stdint.h>
#include <string.h>

typedef struct {
    short x, y;
} POINTS;

typedef struct {             /* Win32 GESTUREINFO, x64 layout (56 bytes) */
    uint32_t cbSize;
    uint32_t dwFlags;
    uint32_t dwID;
    void *hwndTarget;
    POINTS ptsLocation;
    uint32_t dwInstanceID;
    uint32_t dwSequenceID;
    uint64_t ullArguments;
    uint32_t cbExtraArgs;
} GESTUREINFO;

void *GetParent(void *hWnd)
{
    (void)hWnd;
    return 0;
}

int SetGestureConfig(void *hWnd, int dwReserved, int cIDs, void *pGestureConfig, int cbSize)
{
    (void)hWnd; (void)dwReserved; (void)cIDs; (void)pGestureConfig; (void)cbSize;
    return 1;
}

int GetGestureInfo(void *hGestureInfo, GESTUREINFO *pGestureInfo)
{
    uint32_t size;
    if (hGestureInfo == 0 || pGestureInfo == 0)
        return 0;
    size = pGestureInfo->cbSize;    /* the caller says how much it wants */
    if (size > sizeof(GESTUREINFO))
        size = sizeof(GESTUREINFO);
    memcpy(pGestureInfo, hGestureInfo, size);
    return 1;
}

int CloseGestureInfoHandle(void *hGestureInfo)
{
    (void)hGestureInfo;
    return 1;
}
