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
    /// Every import here carries SuppressUnmanagedCodeSecurity, which skips the runtime's per-call
    /// security stack walk. The class is internal, so these entry points stay out of other
    /// assemblies' reach.
    /// </summary>
    [DllImport("Kernel32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int FreeLibrary(ModuleHandle *p0);

    /// <summary>
    /// The W entry point takes a null-terminated UTF-16 path, hence the ushort pointer.
    /// </summary>
    [DllImport("Kernel32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern ModuleHandle *LoadLibraryW(ushort *p0);

    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int GetDlgCtrlID(WindowHandle *p0);

    [DllImport("Gdi32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int DeleteObject( void* p0);

    /// <summary>
    /// p2 is a count of UTF-16 characters, not bytes, and the string need not be null-terminated.
    /// </summary>
    [DllImport("Gdi32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int GetTextExtentPoint32W(
        DeviceContext *p0,
        ushort *p1,
        int p2,
        SizeNative *p3);

    [DllImport("Gdi32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int TextOutW(
        DeviceContext *p0,
        int p1,
        int p2,
        ushort *p3,
        int p4);

    /// <summary>
    /// Returns the object that was selected before, which is what a caller must select back to
    /// restore the context.
    /// </summary>
    [DllImport("Gdi32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern void *SelectObject(DeviceContext *p0, void *p1);

    [DllImport("Gdi32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern uint SetTextColor(DeviceContext *p0, uint p1);

    [DllImport("Gdi32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int SetBkMode(DeviceContext *p0, int p1);

    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int SendMessageW(WindowHandle *p0, uint p1, uint p2, int p3);

    [DllImport("Shell32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int SHGetMalloc(ShellMalloc **p0);

    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int DestroyIcon(IconHandle *p0);

    /// <summary>
    /// p3 must be the byte size of ShFileInfo, or the call cannot fill the structure.
    /// </summary>
    [DllImport("Shell32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern uint SHGetFileInfoW(
        ushort *p0,
        uint p1,
        ShFileInfo *p2,
        uint p3,
        uint p4);

    [DllImport("Shell32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int SHGetFolderLocation(
        WindowHandle *p0,
        int p1,
        void *p2,
        uint p3,
        ItemIdList **p4);

    /// <summary>
    /// ReleaseDC pairs only with GetDC, and DeleteDC only with CreateCompatibleDC. Mixing the two
    /// pairs leaks or corrupts the context.
    /// </summary>
    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int ReleaseDC(WindowHandle *p0, DeviceContext *p1);

    [DllImport("Gdi32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int DeleteDC(DeviceContext *p0);

    [DllImport("Gdi32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern BitmapHandle *CreateCompatibleBitmap(DeviceContext *p0, int p1, int p2);

    [DllImport("Gdi32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern DeviceContext *CreateCompatibleDC(DeviceContext *p0);

    [DllImport("Gdi32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int GetDeviceCaps(DeviceContext *p0, int p1);

    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern DeviceContext *GetDC(WindowHandle *p0);

    /// <summary>
    /// p3 counts points in the buffer, so a rectangle passed as two corners counts as 2.
    /// </summary>
    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int MapWindowPoints(
        WindowHandle *p0,
        WindowHandle *p1,
        PointBuffer *p2,
        uint p3);

    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern WindowHandle *GetAncestor(WindowHandle *p0, uint p1);

    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int GetWindowRect(WindowHandle *p0, NativeRect *p1);

    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int GetWindowLongW(WindowHandle *p0, int p1);

    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int GetClientRect(WindowHandle *p0, NativeRect *p1);

    [DllImport("User32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int SetRect(
        NativeRect *p0,
        int p1,
        int p2,
        int p3,
        int p4);

    /// <summary>
    /// The size field inside OsVersionInfo must be set before the call, or it fails.
    /// </summary>
    [DllImport("Kernel32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int GetVersionExW(
        OsVersionInfo *p0);

    [DllImport("Kernel32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int InterlockedExchange(int *p0, int p1);

    #endregion

    #region Native locale interrop

    [DllImport("Kernel32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetACP();

    /// <summary>
    /// p3 is the buffer length in characters. Passing 0 returns the needed length instead of
    /// writing.
    /// </summary>
    [DllImport("Kernel32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int GetLocaleInfoA(
        uint p0,
        uint p1,
        sbyte *p2,
        int p3);

    [DllImport("Kernel32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetThreadLocale();

    #endregion
}

#endregion

// Stop disabling warnings.
#pragma warning restore 1591
