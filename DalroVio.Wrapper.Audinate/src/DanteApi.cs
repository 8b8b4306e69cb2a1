namespace DalroVio.Wrapper.Audinate;

using System;
using System.Runtime.InteropServices;
using Enums;
using Interop;
using Models.Internal;

/// <summary>
/// Wraps all functions and structures in the native Dante bridge library.
/// </summary>
internal static class DanteApi
{
    /// <summary>
    /// Callback to be called once a device has been added/removed.
    /// </summary>
    /// <param name="device">Added/removed device.</param>
    /// <param name="changeStatus">Change status.</param>
    /// <param name="manufacturerId">Manufacturer ID of the device.</param>
    public unsafe delegate void DeviceEventDelegate(in DanteDeviceStruct device, ChangeDeviceStatus changeStatus, string manufacturerId);

    /// <summary>
    /// Callback to be called once an AES67 flow has been added/removed.
    /// </summary>
    /// <param name="flow">Added/removed flow.</param>
    /// <param name="changeStatus">Change status.</param>
    public delegate void Aes67FlowEventDelegate(AES67FlowStruct flow, ChangeDeviceStatus changeStatus);

    /// <summary>Gets a value indicating whether the Dante Bridge native library was successfully loaded.</summary>
    public static bool IsLibraryLoaded { get; }

    /// <summary>Gets the exception that was thrown during the loading of the Dante Bridge native library.</summary>
    public static Exception LoadException { get; }

    /// <summary>
    /// Initializes the Dante Bridge.
    /// </summary>
    public static readonly Init Initialize;

    /// <summary>
    /// Tear down the Dante Bridge.
    /// </summary>
    public static readonly Shutdown Teardown;

    /// <summary>
    /// Configures the Dante Domain Manager (DDM) for device discovery.
    /// </summary>
    public static readonly SetDdmConfig ConfigureDdm;

    /// <summary>
    /// Starts discovery for Dante and AES67 devices.
    /// </summary>
    public static readonly DanteStartDiscovery StartDiscovery;

    /// <summary>
    /// Stops discovery for Dante and AES67 devices.
    /// Subsequent discovery events will always contain <see cref="ChangeDeviceStatus.DEVICE_REMOVED"/>.
    /// </summary>
    public static readonly DanteStopDiscovery StopDiscovery;

    /// <summary>
    /// Patch for a target Dante device.
    /// </summary>
    public static readonly LinkDanteDevice LinkDevice;

    /// <summary>
    /// Starts a logging file.
    /// </summary>
    public static readonly StartLogging StartLog;

    /// <summary>
    /// Stops a logging file.
    /// </summary>
    public static readonly StopLogging StopLog;

    /// <summary>
    /// The handle to the native library.
    /// </summary>
    private static readonly UnmanagedLibrary m_nativeLib;

    /// <summary>Initializes the <see cref="DanteApi" /> class by preparing the native library.</summary>
    static DanteApi()
    {
        // A failure in loading the library or resolving any export lands here, so the set of entry
        // points is either fully native or fully stubbed.
        try
        {
            // Searches the application directory, the assembly directory and the system
            // directories for the native library.
            m_nativeLib = Platform.LoadUnmanagedLibrary(
                "DalroVio.Wrapper.Audinate.Native",
                NativeLibrarySearch.ApplicationDirectory | NativeLibrarySearch.AssemblyDirectory | NativeLibrarySearch.SystemDirectories);
            Initialize = m_nativeLib.GetUnmanagedFunction<Init>("privomex_init");
            Teardown = m_nativeLib.GetUnmanagedFunction<Shutdown>("privomex_shutdown");
            ConfigureDdm = m_nativeLib.GetUnmanagedFunction<SetDdmConfig>("privomex_set_ddm_config");
            // Export names must match the native symbols exactly; their prefixes are not uniform.
            StartDiscovery = m_nativeLib.GetUnmanagedFunction<DanteStartDiscovery>("startDiscovery");
            StopDiscovery = m_nativeLib.GetUnmanagedFunction<DanteStopDiscovery>("stopDiscovery");
            LinkDevice = m_nativeLib.GetUnmanagedFunction<LinkDanteDevice>("link_dante_device");
            StartLog = m_nativeLib.GetUnmanagedFunction<StartLogging>("startLog");
            StopLog = m_nativeLib.GetUnmanagedFunction<StopLogging>("stopLog");
            // Set only after all eight exports resolved, so true means every delegate is native.
            IsLibraryLoaded = true;
        }
        catch (Exception ex)
        {
            // Every entry point is replaced, including any already resolved, so callers never get
            // a null delegate and the load cause travels as the inner exception.
            Initialize = () => throw new NotSupportedException("Native library could not be loaded", ex);
            Teardown = () => throw new NotSupportedException("Native library could not be loaded", ex);
            ConfigureDdm = (_, _, _, _, _) => throw new NotSupportedException("Native library could not be loaded", ex);
            StartDiscovery = (_, _, _, _) => throw new NotSupportedException("Native library could not be loaded", ex);
            StopDiscovery = () => throw new NotSupportedException("Native library could not be loaded", ex);
            LinkDevice = (_, _, _) => throw new NotSupportedException("Native library could not be loaded", ex);
            StartLog = (_, _, _) => throw new NotSupportedException("Native library could not be loaded", ex);
            StopLog = () => throw new NotSupportedException("Native library could not be loaded", ex);
            IsLibraryLoaded = false;
            LoadException = ex;
        }
    }

    /// <summary>
    /// Cdecl must match the native exports. The bool return is marshaled as one byte rather than a
    /// four-byte BOOL. The interface count must not exceed the array length. The callbacks are
    /// marshaled as function pointers, which stay valid only while the delegate instances are
    /// reachable, so hold them as long as events can arrive.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool DanteStartDiscovery(
        string[] networkInterfaceNames,
        int numberOfNetworkInterface,
        DeviceEventDelegate callbackDeviceEvent, /* DeviceEventDelegate */
        Aes67FlowEventDelegate callbackAes67FlowEvent); /* AES67FlowEventDelegate */

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void DanteStopDiscovery();

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int Init();

    /// <summary>
    /// The patch count is passed apart from the array and must not exceed its length.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool LinkDanteDevice(
        string deviceName,
        PatchingInfoStruct[] patchingInfo,
        uint numberOfPatching);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void SetDdmConfig(
        string host,
        ushort port,
        string username,
        string password,
        string domain);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void Shutdown();

    /// <summary>
    /// The quiet flag is marshaled as one byte.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int StartLogging(string filePath, int level, [MarshalAs(UnmanagedType.U1)] bool quiet);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void StopLogging();
}
