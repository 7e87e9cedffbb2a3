/*
 * Declares the Kernel32, User32, Gdi32 and Shell32 functions that the rest of the program calls,
 * as static extern members of the partial NativeMethods class. Handles travel as typed pointers
 * such as WindowHandle* and DeviceContext* rather than IntPtr, so every caller needs an unsafe
 * context and casts IntPtr.ToPointer(), as WindowHelper does. Resources come in acquire and
 * release pairs that callers must match: GetDC with ReleaseDC, CreateCompatibleDC with DeleteDC,
 * and LoadLibraryW with FreeLibrary. Strings are UTF-16 ushort* for the W functions and sbyte* for
 * GetLocaleInfoA.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

// Disable warnings for missing /// comments for public methods.
#pragma warning disable 1591

#region Interop class

internal partial class NativeMethods
{
    #region Native interop

    /// <summary>
    /// Returns nonzero on success. Pass only a handle that LoadLibraryW returned.
    /// </summary>
    [DllImport("Kernel32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int FreeLibrary(ModuleHandle *hModule);

    /// <summary>
    /// fileName must be a null-terminated UTF-16 path. The result is null when loading fails.
    /// </summary>
    [DllImport("Kernel32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern ModuleHandle *LoadLibraryW(ushort *fileName);

    /// <summary>
    /// WindowHelper.GetControlId wraps this call.
    /// </summary>
    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int GetDlgCtrlID(WindowHandle *hWnd);

    /// <summary>
    /// Frees GDI objects such as the bitmap that WindowHelper.CreateScreenCompatibleBitmap hands to
    /// its caller.
    /// </summary>
    [DllImport("Gdi32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int DeleteObject( void* gdiObject);

    /// <summary>
    /// length is a count of UTF-16 characters, not bytes, and the string need not be null-terminated.
    /// </summary>
    [DllImport("Gdi32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int GetTextExtentPoint32W(
        DeviceContext *hdc,
        ushort *text,
        int length,
        SizeNative *size);

    /// <summary>
    /// length counts UTF-16 characters, as in GetTextExtentPoint32W.
    /// </summary>
    [DllImport("Gdi32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int TextOutW(
        DeviceContext *hdc,
        int x,
        int y,
        ushort *text,
        int length);

    /// <summary>
    /// Returns the object that was selected into hdc before this call.
    /// </summary>
    [DllImport("Gdi32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern void *SelectObject(DeviceContext *hdc, void *gdiObject);

    [DllImport("Gdi32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern uint SetTextColor(DeviceContext *hdc, uint color);

    [DllImport("Gdi32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int SetBkMode(DeviceContext *hdc, int mode);

    /// <summary>
    /// WindowHelper uses this for WM_VSCROLL, and ButtonState.IsButtonChecked uses it to read a
    /// check state. What the returned int means depends on msg.
    /// </summary>
    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int SendMessageW(WindowHandle *hWnd, uint msg, uint wParam, int lParam);

    /// <summary>
    /// Writes an interface pointer through shellMalloc and returns an HRESULT, 0 on success.
    /// </summary>
    [DllImport("Shell32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int SHGetMalloc(ShellMalloc **shellMalloc);

    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int DestroyIcon(IconHandle *hIcon);

    /// <summary>
    /// fileInfoSize must be the byte size of ShFileInfo, or the call cannot fill the structure.
    /// </summary>
    [DllImport("Shell32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern uint SHGetFileInfoW(
        ushort *path,
        uint fileAttributes,
        ShFileInfo *fileInfo,
        uint fileInfoSize,
        uint flags);

    /// <summary>
    /// Returns an HRESULT. The ID list written to idList is allocated by the shell, and the caller
    /// must free it.
    /// </summary>
    [DllImport("Shell32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int SHGetFolderLocation(
        WindowHandle *hWndOwner,
        int folder,
        void *token,
        uint reserved,
        ItemIdList **idList);

    /// <summary>
    /// Releases a DC obtained from GetDC. Passing a null hWnd matches GetDC(null).
    /// </summary>
    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int ReleaseDC(WindowHandle *hWnd, DeviceContext *hdc);

    /// <summary>
    /// Deletes a DC made by CreateCompatibleDC. It must not be used on a DC from GetDC.
    /// </summary>
    [DllImport("Gdi32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int DeleteDC(DeviceContext *hdc);

    [DllImport("Gdi32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern BitmapHandle *CreateCompatibleBitmap(DeviceContext *hdc, int width, int height);

    [DllImport("Gdi32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern DeviceContext *CreateCompatibleDC(DeviceContext *hdc);

    /// <summary>
    /// WindowHelper passes LOGPIXELSX (88) and LOGPIXELSY (90) here to read the screen DPI.
    /// </summary>
    [DllImport("Gdi32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int GetDeviceCaps(DeviceContext *hdc, int index);

    /// <summary>
    /// A null hWnd gives the DC of the whole screen.
    /// </summary>
    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern DeviceContext *GetDC(WindowHandle *hWnd);

    /// <summary>
    /// pointCount counts points in the buffer, so a rectangle passed as two corners counts as 2.
    /// </summary>
    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int MapWindowPoints(
        WindowHandle *hWndFrom,
        WindowHandle *hWndTo,
        PointBuffer *points,
        uint pointCount);

    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern WindowHandle *GetAncestor(WindowHandle *hWnd, uint flags);

    /// <summary>
    /// Fills rect in screen coordinates. GetClientRect uses client coordinates instead.
    /// </summary>
    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int GetWindowRect(WindowHandle *hWnd, NativeRect *rect);

    /// <summary>
    /// The result is a signed int, so cast it to uint before masking it with
    /// WindowConstants.WindowStyles values.
    /// </summary>
    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int GetWindowLongW(WindowHandle *hWnd, int index);

    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int GetClientRect(WindowHandle *hWnd, NativeRect *rect);

    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int SetRect(
        NativeRect *rect,
        int left,
        int top,
        int right,
        int bottom);

    [DllImport("Kernel32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int GetVersionExW(
        OsVersionInfo *versionInfo);

    /// <summary>
    /// Atomically stores value at target and returns the value that was there before.
    /// </summary>
    [DllImport("Kernel32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int InterlockedExchange(int *target, int value);

    #endregion

    #region Native locale interrop

    /// <summary>
    /// Returns the system's ANSI code page identifier.
    /// </summary>
    [DllImport("Kernel32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetACP();

    /// <summary>
    /// bufferLength counts characters, not bytes. Passing 0 returns the needed length instead of
    /// writing.
    /// </summary>
    [DllImport("Kernel32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int GetLocaleInfoA(
        uint locale,
        uint infoType,
        sbyte *buffer,
        int bufferLength);

    /// <summary>
    /// Returns the calling thread's locale ID, which can be passed as the locale argument of
    /// GetLocaleInfoA.
    /// </summary>
    [DllImport("Kernel32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetThreadLocale();

    #endregion
}

#endregion

// Stop disabling warnings.
#pragma warning restore 1591
