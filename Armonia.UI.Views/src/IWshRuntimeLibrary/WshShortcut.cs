/*
 * Declares COM interop views of the Windows Script Host shell and shortcut objects, matched to COM
 * interfaces by GUID and type identity. A caller gets a shortcut object from CreateShortcut, casts
 * it to IWshShortcut, and reads or sets TargetPath.
 */
namespace IWshRuntimeLibrary
{
  [System.Runtime.InteropServices.ComImport]
  [System.Runtime.InteropServices.Guid("F935DC21-1CF0-11D0-ADB9-00C04FD58A0B")]
  [System.Runtime.InteropServices.TypeIdentifier]
  public interface IWshShell
  {
    /// <summary>
    /// Returned as a late-bound IDispatch object, so callers cast it to IWshShortcut for typed
    /// access.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
    [System.Runtime.InteropServices.DispId(1002)]
    object CreateShortcut([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr), System.Runtime.InteropServices.In] string PathLink);
  }

  [System.Runtime.InteropServices.TypeIdentifier]
  [System.Reflection.DefaultMember("FullName")]
  [System.Runtime.InteropServices.ComImport]
  [System.Runtime.InteropServices.Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
  public interface IWshShortcut
  {
    string TargetPath
    {
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
      [System.Runtime.InteropServices.DispId(1005)]
      get;
      // Getter and setter share DispId 1005, so both address one COM property, passed as BSTR
      // strings.
      [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr), System.Runtime.InteropServices.In]
      [System.Runtime.InteropServices.DispId(1005)]
      set;
    }
  }
}
