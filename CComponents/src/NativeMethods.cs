using System;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class NativeMethods
{
    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint RegisterWindowMessageW(ushort* p0);

    [DllImport("shell32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint SHAppBarMessage(uint p0, AppBarData* p1);

    [DllImport("msvcrt.dll", EntryPoint = "malloc", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* AllocateMemory(uint p0);

    [DllImport("msvcrt.dll", EntryPoint = "free", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void FreeMemory(void* p0);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int SystemParametersInfoW(uint p0, uint p1, void* p2, uint p3);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int SetWindowPlacement(WindowHandle* p0, WindowPlacement* p1);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int GetWindowPlacement(WindowHandle* p0, WindowPlacement* p1);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int SetWindowPos(WindowHandle* p0, WindowHandle* p1, int p2, int p3, int p4, int p5, uint p6);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int IsWindowVisible(WindowHandle* p0);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int SendMessageW(WindowHandle* p0, uint p1, uint p2, int p3);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern short GetAsyncKeyState(int p0);

    [DllImport("gdi32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int DeleteObject(void* p0);

    [DllImport("ole32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int OleCreateStaticFromData(OleDataSource* p0, FormatEtc* p1, uint p2, OleFormatInfo* p3, OleAdviseSink* p4, StorageObject* p5, void* *p6);

    [DllImport("ole32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int StgCreateDocfileOnILockBytes(LockBytesObject* p0, uint p1, uint p2, StorageObject* *p3);

    [DllImport("ole32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int CreateILockBytesOnHGlobal(void* p0, int p1, LockBytesObject* *p2);

    [DllImport("CComponents.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern ComObject* QueryInterfaceFactory(ComSignature* p0, void* p1);

    [DllImport("CComponents.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void CopyFormat(ComInterfacePointer* p0, ushort p1, ClipboardTarget* p2, OleFormatInfo* p3);

    [DllImport("CComponents.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern ComInterfacePointer* GetInterfaceHandle(ComInterfacePointer* p0);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int GetVersionExW(OsVersionInfo* p0);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int InterlockedExchange(int* p0, int p1);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetACP();

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int GetLocaleInfoA(uint p0, uint p1, sbyte* p2, int p3);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetThreadLocale();

    [DllImport("CComponents.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern ATL.ObjectLock* CreateObjectLock(ATL.ObjectLock* p0);

    [DllImport("CComponents.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void AfxThrowOleException(int p0);

    [DllImport("CComponents.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void AfxThrowMemoryException();

    [DllImport("oleaut32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint SysStringByteLen(ushort* p0);

    [DllImport("oleaut32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern ushort* SysAllocStringByteLen(sbyte* p0, uint p1);

    [DllImport("oleaut32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int VariantCopy(ComVariant* p0, ComVariant* p1);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetCurrentProcessId();

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern WindowHandle* SetCapture(WindowHandle* p0);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint SendInput(uint p0, InputEvent* p1, int p2);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int ReleaseCapture();

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int GetWindowRect(WindowHandle* p0, ScreenRect* p1);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetWindowThreadProcessId(WindowHandle* p0, uint* p1);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern WindowHandle* WindowFromPoint(ScreenPoint p0);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int GetCursorPos(ScreenPoint* p0);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int ReleaseDC(WindowHandle* p0, DeviceContext* p1);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int InvertRect(DeviceContext* p0, ScreenRect* p1);

    [DllImport("gdi32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int ExcludeClipRect(DeviceContext* p0, int p1, int p2, int p3, int p4);

    [DllImport("gdi32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* GetStockObject(int p0);

    [DllImport("gdi32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* SelectObject(DeviceContext* p0, void* p1);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int OffsetRect(ScreenRect* p0, int p1, int p2);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int IsRectEmpty(ScreenRect* p0);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern DeviceContext* GetWindowDC(WindowHandle* p0);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int RedrawWindow(WindowHandle* p0, ScreenRect* p1, UpdateRegion* p2, uint p3);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int UpdateWindow(WindowHandle* p0);

    [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int InvalidateRect(WindowHandle* p0, ScreenRect* p1, int p2);

    public static unsafe void ReleaseBlock(void* block)
    {
        FreeMemory(block);
    }

    public static unsafe void* AllocateBlock(uint size)
    {
        return AllocateMemory(size);
    }

    public static unsafe void* SwapPointer(void* *target, void* value)
    {
        // The pointer is narrowed to 32 bits before the exchange, so this only round-trips
        // addresses in a 32-bit process; in a 64-bit process the upper half is lost.
        int previous = InterlockedExchange((int*)target, (int)value);
        return (void*)previous;
    }

    public static uint GetDefaultFlag()
    {
        return 3;
    }

    public static void ThrowOnHResult(int hresult)
    {
        // This value is E_OUTOFMEMORY, which is routed to the memory exception; every other
        // HRESULT, including success codes, becomes an OLE exception, so callers must only pass
        // failures.
        if (hresult == -2147024882)
        {
            AfxThrowMemoryException();
        }
        else
        {
            AfxThrowOleException(hresult);
        }
    }

    public static unsafe ATL.LongPair* CopyPair(ATL.LongPair* target, ATL.LongPair* source)
    {
        *(long*)target = *(long*)source;
        return target;
    }

    public static unsafe ComRectangle* InitObjectLock(ComRectangle* target, ComRectangle* arSrc)
    {
        // The lock is created in place 20 bytes into the target; the source argument is not read.
        CreateObjectLock((ATL.ObjectLock*)((nint)target + 20));
        return target;
    }

    public static unsafe DeviceContextBase* AssignDeviceContext(DeviceContextBase* target, DeviceContextBase* dcSrc)
    {
        // Returns the target unchanged; nothing is copied from the source.
        return target;
    }

    public static unsafe ATL.IntWrapper* AssignIntWrapper(ATL.IntWrapper* target, ATL.IntWrapper* lp)
    {
        SetIntValue((ATL.IntSetterTarget*)target, *(int*)lp);
        return target;
    }

    public static unsafe ATL.ControlHolder* AssignControl(ATL.ControlHolder* target, ATL.ControlHolder* lp)
    {
        // The source is read as a 32-bit value and reinterpreted as an object pointer, which
        // assumes 32-bit pointers.
        AssignControlPointer((ATL.ControlBase*)target, (ComObject*)*(int*)lp);
        return target;
    }

    public static unsafe void ReleaseControl(ATL.ControlBase* target)
    {
        ReleaseControlSetter((ATL.ControlSetter*)target);
    }

    public static unsafe ATL.BoolHolder* AssignBool(ATL.BoolHolder* target, ATL.BoolHolder* src)
    {
        *(int*)target = CopyHandleValue(src);
        // A zero result from a non-zero source means the copy failed, which is reported as out of
        // memory rather than left as a silent null.
        if (!IsHandleNull(src) && *(int*)target == 0)
        {
            ThrowOnHResult(-2147024882);
        }
        return target;
    }

    public static unsafe bool IsHandleNull(ATL.BoolHolder* target)
    {
        // Only the first four bytes are tested, matching the field written by the copy above.
        return *(int*)target == 0;
    }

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

    public static unsafe void SetVariantResult(ATL.VariantHolder* target, ComVariant* source)
    {
        // On failure the destination is turned into an error variant holding the HRESULT, instead
        // of being left half-written.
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

    public static unsafe ATL.ControlBase* AssignControlPointer(ATL.ControlBase* target, ComObject* lp)
    {
        SetControlPointer((ATL.ControlSetter*)target, lp);
        return target;
    }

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
