using System.Runtime.InteropServices;

// Disable warnings for missing /// comments for public methods.
#pragma warning disable 1591

#region Interop class

internal partial class NativeMethods
{
    /// <summary>
    /// Both imports use the default bool marshalling, which reads the native 4-byte BOOL result.
    /// </summary>
    [DllImport("UxTheme.dll")]
    public static extern bool IsAppThemed();
    
    [DllImport("UxTheme.dll")]
    public static extern bool IsThemeActive();
}

#endregion

// Stop disabling warnings.
#pragma warning restore 1591
