using System.Runtime.InteropServices;

// The native types that NativeMethods names. Most are only pointed at and stay opaque; the
// ones the code reads get their Win32 layout.

/// <summary>The Win32 RECT.</summary>
internal struct ScreenRect { public int Left, Top, Right, Bottom; }

/// <summary>The Win32 POINT.</summary>
internal struct ScreenPoint { public int X, Y; }

/// <summary>
/// The APPBARDATA block in the layout AppBarForm reads: the window handle takes four bytes, so
/// the edge is at 12 and the rectangle at 16.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct AppBarData
{
    public int Size;
    public int Window;
    public int CallbackMessage;
    public int Edge;
    public ScreenRect Bounds;
    public int Param;
}

/// <summary>A reference-counted flag: the value and the count of its holders.</summary>
internal struct FlagObjectData { public int Value, References; }

public struct WindowHandle { }
internal struct DeviceContext { }
internal struct WindowPlacement { }
internal struct WindowPosition { }
internal struct UpdateRegion { }
internal struct InputEvent { }
internal struct OsVersionInfo { }
internal struct ComVariant { }
internal struct ComObject { }
internal struct ComSignature { }
internal struct ComInterfacePointer { }
internal struct ComRectangle { }
internal struct ClipboardTarget { }
internal struct OleDataSource { }
internal struct OleFormatInfo { }
internal struct OleAdviseSink { }
internal struct FormatEtc { }
internal struct StorageObject { }
internal struct LockBytesObject { }
internal struct DeviceContextBase { }
internal struct FlagObject { }

namespace ATL
{
    internal struct ObjectLock { }
    internal struct LongPair { }
    internal struct IntWrapper { }
    internal struct IntSetterTarget { }
    internal struct ControlHolder { }
    internal struct ControlBase { }
    internal struct ControlSetter { }
    internal struct BoolHolder { }
    internal struct VariantHolder { }
}
