/*
 * Declares the native entry points the components call: Win32 windowing, shell app-bar, GDI, OLE
 * storage and automation, C runtime memory and functions exported by CComponents.dll. It adds
 * small pointer helpers built on them. Many helpers copy or forward a value from a source pointer
 * into a target and return the target, so calls can be chained. Native failures become exceptions
 * through ThrowOnHResult, which picks between a memory throw routine and an OLE throw routine. The
 * variant helper instead stores a failing HRESULT in its target.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class NativeMethods
{
    /// <summary>
    /// ExactSpelling binds each name exactly as written, so the W-suffixed names select the UTF-16
    /// functions; the text here must be a null-terminated UTF-16 string.
    /// </summary>
    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint RegisterWindowMessageW(ushort* text);

    /// <summary>
    /// The shell reads the bar-data block on each call and, for a position query, writes an
    /// adjusted rectangle back into it.
    /// </summary>
    [DllImport("shell32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint SHAppBarMessage(uint message, AppBarData* appBarData);

    /// <summary>
    /// Bound to the C runtime's malloc with the cdecl convention that runtime uses; it returns null
    /// when the request cannot be met, and its blocks must go back through FreeMemory.
    /// </summary>
    [DllImport("msvcrt.dll", EntryPoint = "malloc", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* AllocateMemory(uint size);

    /// <summary>
    /// The C runtime's free; a null block is ignored, so clearing a pointer after freeing makes a
    /// repeated release harmless.
    /// </summary>
    [DllImport("msvcrt.dll", EntryPoint = "free", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void FreeMemory(void* block);

    /// <summary>
    /// What value points to, and whether it is read or written, depends on action.
    /// </summary>
    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int SystemParametersInfoW(uint action, uint param, void* value, uint winIni);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int SetWindowPlacement(WindowHandle* hWnd, WindowPlacement* placement);

    /// <summary>
    /// GetWindowPlacement and SetWindowPlacement share the WindowPlacement layout, whose length
    /// field must be filled in before either call.
    /// </summary>
    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int GetWindowPlacement(WindowHandle* hWnd, WindowPlacement* placement);

    /// <summary>
    /// flags decide which of the position, size and z-order arguments the call ignores.
    /// </summary>
    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int SetWindowPos(WindowHandle* hWnd, WindowHandle* hWndInsertAfter, int x, int y, int width, int height, uint flags);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int IsWindowVisible(WindowHandle* hWnd);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int SendMessageW(WindowHandle* hWnd, uint msg, uint wParam, int lParam);

    /// <summary>
    /// A negative result means the high bit is set, which marks the key as down at the moment of
    /// the call.
    /// </summary>
    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern short GetAsyncKeyState(int key);

    [DllImport("gdi32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int DeleteObject(void* gdiObject);

    /// <summary>
    /// The object is written through oleObject into a storage made by StgCreateDocfileOnILockBytes,
    /// which sits on a lock-bytes object from CreateILockBytesOnHGlobal, so the three calls run in
    /// the reverse of their order here.
    /// </summary>
    [DllImport("ole32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int OleCreateStaticFromData(OleDataSource* dataSource, FormatEtc* interfaceId, uint renderOption, OleFormatInfo* formatInfo, OleAdviseSink* clientSite, StorageObject* storage, void* *oleObject);

    [DllImport("ole32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int StgCreateDocfileOnILockBytes(LockBytesObject* lockBytes, uint mode, uint reserved, StorageObject* *storage);

    /// <summary>
    /// A nonzero deleteOnRelease hands the global memory to the lock-bytes object, to be freed when
    /// that object is released.
    /// </summary>
    [DllImport("ole32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int CreateILockBytesOnHGlobal(void* hGlobal, int deleteOnRelease, LockBytesObject* *lockBytes);

    [DllImport("CComponents.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern ComObject* QueryInterfaceFactory(ComSignature* signature, void* source);

    [DllImport("CComponents.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void CopyFormat(ComInterfacePointer* target, ushort format, ClipboardTarget* clipboardTarget, OleFormatInfo* formatInfo);

    [DllImport("CComponents.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern ComInterfacePointer* GetInterfaceHandle(ComInterfacePointer* source);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int GetVersionExW(OsVersionInfo* versionInfo);

    /// <summary>
    /// Exchanges a 32-bit value atomically and returns the old one; SwapPointer is built on it.
    /// </summary>
    [DllImport("kernel32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int InterlockedExchange(int* target, int value);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetACP();

    /// <summary>
    /// Writes ANSI text into buffer, at most bufferLength bytes including the terminator, and
    /// returns the count written, or 0 on failure.
    /// </summary>
    [DllImport("kernel32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int GetLocaleInfoA(uint locale, uint infoType, sbyte* buffer, int bufferLength);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetThreadLocale();

    [DllImport("CComponents.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern ATL.ObjectLock* CreateObjectLock(ATL.ObjectLock* target);

    [DllImport("CComponents.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void AfxThrowOleException(int hresult);

    [DllImport("CComponents.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void AfxThrowMemoryException();

    /// <summary>
    /// Both functions count bytes, not characters, so a string of 4 UTF-16 characters reports 8.
    /// </summary>
    [DllImport("oleaut32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint SysStringByteLen(ushort* bstr);

    [DllImport("oleaut32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern ushort* SysAllocStringByteLen(sbyte* source, uint length);

    [DllImport("oleaut32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int VariantCopy(ComVariant* destination, ComVariant* source);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetCurrentProcessId();

    /// <summary>
    /// Mouse input goes to the captured window until ReleaseCapture is called.
    /// </summary>
    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern WindowHandle* SetCapture(WindowHandle* hWnd);

    /// <summary>
    /// inputSize must be the size of one InputEvent; the result is how many events were inserted.
    /// </summary>
    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint SendInput(uint inputCount, InputEvent* inputs, int inputSize);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int ReleaseCapture();

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int GetWindowRect(WindowHandle* hWnd, ScreenRect* rect);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetWindowThreadProcessId(WindowHandle* hWnd, uint* processId);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern WindowHandle* WindowFromPoint(ScreenPoint point);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int GetCursorPos(ScreenPoint* point);

    /// <summary>
    /// A device context from GetWindowDC has to be handed back with ReleaseDC for the same window.
    /// </summary>
    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int ReleaseDC(WindowHandle* hWnd, DeviceContext* hdc);

    /// <summary>
    /// Inverting the same rectangle twice restores the original pixels, so an outline drawn this
    /// way is erased by drawing it again.
    /// </summary>
    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int InvertRect(DeviceContext* hdc, ScreenRect* rect);

    [DllImport("gdi32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int ExcludeClipRect(DeviceContext* hdc, int left, int top, int right, int bottom);

    [DllImport("gdi32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* GetStockObject(int index);

    [DllImport("gdi32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* SelectObject(DeviceContext* hdc, void* gdiObject);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int OffsetRect(ScreenRect* rect, int dx, int dy);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int IsRectEmpty(ScreenRect* rect);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern DeviceContext* GetWindowDC(WindowHandle* hWnd);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int RedrawWindow(WindowHandle* hWnd, ScreenRect* updateRect, UpdateRegion* updateRegion, uint flags);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int UpdateWindow(WindowHandle* hWnd);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int InvalidateRect(WindowHandle* hWnd, ScreenRect* rect, int erase);

    public static unsafe void ReleaseBlock(void* block)
    {
        FreeMemory(block);
    }

    public static unsafe void* AllocateBlock(uint size)
    {
        return AllocateMemory(size);
    }

    /// <summary>
    /// The slot and the new value pass through the 32-bit InterlockedExchange, so both the stored
    /// and the returned pointer carry only 32 bits and match a full pointer only in a 32-bit
    /// process.
    /// </summary>
    public static unsafe void* SwapPointer(void* *target, void* value)
    {
        int previous = InterlockedExchange((int*)target, (int)value);
        return (void*)previous;
    }

    public static uint GetDefaultFlag()
    {
        return 3;
    }

    /// <summary>
    /// Only this one HRESULT takes the memory-exception path. Any other value, including a success
    /// code, goes to AfxThrowOleException, because the value is never tested for failure.
    /// </summary>
    public static void ThrowOnHResult(int hresult)
    {
        if (hresult == -2147024882)
        {
            AfxThrowMemoryException();
        }
        else
        {
            AfxThrowOleException(hresult);
        }
    }

    /// <summary>
    /// All 8 bytes are copied in one long assignment.
    /// </summary>
    public static unsafe ATL.LongPair* CopyPair(ATL.LongPair* target, ATL.LongPair* source)
    {
        *(long*)target = *(long*)source;
        return target;
    }

    /// <summary>
    /// The lock is created in place 20 bytes into target, and target is returned.
    /// </summary>
    public static unsafe ComRectangle* InitObjectLock(ComRectangle* target, ComRectangle* arSrc)
    {
        CreateObjectLock((ATL.ObjectLock*)((nint)target + 20));
        return target;
    }

    public static unsafe DeviceContextBase* AssignDeviceContext(DeviceContextBase* target, DeviceContextBase* dcSrc)
    {
        return target;
    }

    /// <summary>
    /// The first int of lp is passed to SetIntValue on the target.
    /// </summary>
    public static unsafe ATL.IntWrapper* AssignIntWrapper(ATL.IntWrapper* target, ATL.IntWrapper* lp)
    {
        SetIntValue((ATL.IntSetterTarget*)target, *(int*)lp);
        return target;
    }

    /// <summary>
    /// The first int of lp is used as the address of the object to assign, so that pointer also
    /// passes through 32 bits.
    /// </summary>
    public static unsafe ATL.ControlHolder* AssignControl(ATL.ControlHolder* target, ATL.ControlHolder* lp)
    {
        AssignControlPointer((ATL.ControlBase*)target, (ComObject*)*(int*)lp);
        return target;
    }

    public static unsafe void ReleaseControl(ATL.ControlBase* target)
    {
        ReleaseControlSetter((ATL.ControlSetter*)target);
    }

    /// <summary>
    /// The copied value is checked against its source. For example, a source of 5 that copies as 0
    /// takes the memory-exception path, while a source of 0 that copies as 0 does not throw.
    /// </summary>
    public static unsafe ATL.BoolHolder* AssignBool(ATL.BoolHolder* target, ATL.BoolHolder* src)
    {
        *(int*)target = CopyHandleValue(src);
        if (!IsHandleNull(src) && *(int*)target == 0)
        {
            ThrowOnHResult(-2147024882);
        }
        return target;
    }

    /// <summary>
    /// A holder counts as null when its first int is 0.
    /// </summary>
    public static unsafe bool IsHandleNull(ATL.BoolHolder* target)
    {
        return *(int*)target == 0;
    }

    /// <summary>
    /// The type field is set to 0 before the copy, since VariantCopy first clears whatever the
    /// destination's type field says it holds.
    /// </summary>
    public static unsafe ATL.VariantHolder* AssignVariant(ATL.VariantHolder* target, ATL.VariantHolder* varSrc)
    {
        *(short*)target = 0;
        SetVariantResult(target, (ComVariant*)varSrc);
        return target;
    }

    public static unsafe int CopyVariant(ATL.VariantHolder* target, ComVariant* source)
    {
        return VariantCopy((ComVariant*)target, source);
    }

    /// <summary>
    /// A failing copy, one with a negative HRESULT, is not thrown. Instead the target gets type
    /// code 10 in its first short and the HRESULT 8 bytes in; for example, -2147024882 is stored
    /// there as is.
    /// </summary>
    public static unsafe void SetVariantResult(ATL.VariantHolder* target, ComVariant* source)
    {
        int hresult = CopyVariant(target, source);
        if (hresult < 0)
        {
            *(short*)target = 10;
            *(int*)((nint)target + 8) = hresult;
        }
    }

    public static unsafe FlagObject* AssignFlag(FlagObject* target, FlagObject* source)
    {
        CopyFlag((FlagObjectData*)target, (FlagObjectData*)source);
        return target;
    }

    /// <summary>
    /// Views target as a setter for SetControlPointer; ReleaseControl reaches the same setter view
    /// through ReleaseControlSetter.
    /// </summary>
    public static unsafe ATL.ControlBase* AssignControlPointer(ATL.ControlBase* target, ComObject* lp)
    {
        SetControlPointer((ATL.ControlSetter*)target, lp);
        return target;
    }

    /// <summary>
    /// The int is copied before AddFlagReference runs, so the reference is taken on the value now
    /// held by target.
    /// </summary>
    public static unsafe FlagObjectData* CopyFlag(FlagObjectData* target, FlagObjectData* source)
    {
        *(int*)target = *(int*)source;
        AddFlagReference(target);
        return target;
    }

    public static unsafe void ReleaseFlag(FlagObjectData* target)
    {
        ReleaseFlagReference(target);
    }
}
