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
        ushort* bstr);

    /// <summary>
    /// Copies length bytes unconverted and appends a terminator. The result is freed with
    /// SysFreeString.
    /// </summary>
    [DllImport("Oleaut32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort* SysAllocStringByteLen(
        sbyte* source,
        uint length);

    [DllImport("Oleaut32.dll")]
    [SuppressUnmanagedCodeSecurity]
    public static unsafe extern int VariantCopy(VariantStruct *destination, VariantStruct *source);

    #endregion
}

#endregion

// Stop disabling warnings.
#pragma warning restore 1591
