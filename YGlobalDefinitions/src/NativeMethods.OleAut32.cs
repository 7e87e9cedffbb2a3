using System.Runtime.InteropServices;
using System.Security;

// Disable warnings for missing /// comments for public methods.
#pragma warning disable 1591

#region Interop class

internal partial class NativeMethods
{
    #region Native interop

    /// <summary>
    /// Returns the length in bytes, not characters.
    /// </summary>
    [DllImport("Oleaut32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint SysStringByteLen(
        ushort* p0);

    /// <summary>
    /// Copies p1 bytes unconverted and appends a terminator. The result is freed with
    /// SysFreeString.
    /// </summary>
    [DllImport("Oleaut32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort* SysAllocStringByteLen(
        sbyte* p0,
        uint p1);

    [DllImport("Oleaut32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int VariantCopy(VariantStruct *p0, VariantStruct *p1);

    #endregion
}

#endregion

// Stop disabling warnings.
#pragma warning restore 1591
