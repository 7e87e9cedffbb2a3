// The native types that NativeMethods names. Most are only pointed at and stay opaque;
// NativeRect is the Win32 RECT, read field by field.

internal struct NativeRect { public int Left, Top, Right, Bottom; }
internal struct WindowHandle { }
internal struct DeviceContext { }
internal struct BitmapHandle { }
internal struct IconHandle { }
internal struct ModuleHandle { }
internal struct ItemIdList { }
internal struct ShellMalloc { }
internal struct ShFileInfo { }
internal struct SizeNative { }
internal struct PointBuffer { }
internal struct OsVersionInfo { }
internal struct VariantStruct { }
