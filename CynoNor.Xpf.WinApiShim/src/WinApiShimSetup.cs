/*
 * Redirects the P/Invoke calls of chosen assemblies to the native shim library. AddLibrary
 * registers Resolver as an assembly's DllImport resolver, either when called directly or from
 * AutoEnable's load hook. Resolver forwards each lookup to s_Resolver, a chain that AddPlugin
 * builds and that ends in FinalResolver. Plugins may be added before or after assemblies are
 * registered, because the chain is read at every lookup. The static constructor runs
 * EmulatedApi.Init before any member is used.
 */
using Atlantis;
using CynoNor.Xpf.WinApiShim.API;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CynoNor.Xpf.WinApiShim;

public static class WinApiShimSetup
{
    static WinApiShimSetup()
    {
        EmulatedApi.Init();
    }

    internal static IntPtr ResolveWinApiShim()
    {
        return NativeLibrary.Load("CynoNor.Xpf.WinApiShim.Native", typeof(WinApiShimSetup).Assembly, DllImportSearchPath.ApplicationDirectory);
    }

    public static void AddPlugin(ApiShimPlugin plugin)
    {
        var prevResolver = s_Resolver;
        // Each plugin wraps the chain built so far, so the newest runs first: after AddPlugin(A)
        // then AddPlugin(B), a lookup goes to B, then to A if B calls next, then to FinalResolver.
        s_Resolver = (pluginName, assembly, searchPath) => plugin(pluginName, assembly, searchPath, prevResolver);
    }

    public static void AddLibrary(Assembly asm)
    {
        XpfLicensing.VerifyXpfApiShimLicense();
        // The runtime rejects a second resolver for the same assembly, so repeats return early;
        // the set is only updated once registration succeeds.
        if (s_processedAssemblies.Contains(asm))
        {
            return;
        }
        NativeLibrary.SetDllImportResolver(asm, Resolver);

        s_processedAssemblies.Add(asm);
    }

    public static void AutoEnable(Func<Assembly, bool>? filter = null)
    {
        // Subscribing before the scan below means an assembly loaded in between may reach
        // handleAssemblyLoad twice, which the set in AddLibrary absorbs.
        AppDomain.CurrentDomain.AssemblyLoad += HandleAssemblyLoad;
        void handleAssemblyLoad(Assembly asm)
        {
            string name = asm.GetName().Name;
            if (name == null)
            {
                return;
            }
            // Assemblies for which filter returns true are skipped; a null filter skips none.
            if (filter?.Invoke(asm) ?? false)
            {
                return;
            }
            if (name == "Atlantis" || name.StartsWith("CynoNor.Xpf.Atlantis") || name.StartsWith("Avalonia") || name.StartsWith("Skia") || name.StartsWith("HarfBuzz") || name.StartsWith("System") || name.StartsWith("Microsoft") || name.StartsWith("mscorlib") || name.StartsWith("netstandard") || name.StartsWith("Snoop"))
            {
                return;
            }
            AtlantisLog.TryGet(Avalonia.Logging.LogEventLevel.Information)?.WriteLine("Enabling api shim for " + asm.FullName);
            try
            {
                AddLibrary(asm);
            }
            catch
            {
                AtlantisLog.TryGet(Avalonia.Logging.LogEventLevel.Information)?.WriteLine("Unable to set resolver for " + asm.FullName);
            }
        }
        void HandleAssemblyLoad(object? s, AssemblyLoadEventArgs e)
        {
            handleAssemblyLoad(e.LoadedAssembly);
        }
        // Assemblies already loaded never raise AssemblyLoad, so they are handled here.
        foreach (var existingAssembly in AppDomain.CurrentDomain.GetAssemblies().ToList())
        {
            handleAssemblyLoad(existingAssembly);
        }
    }

    private static HashSet<Assembly> s_processedAssemblies = new();

    private static Func<string, Assembly, DllImportSearchPath?, IntPtr> s_Resolver = FinalResolver;

    private static IntPtr FinalResolver(string libraryName,
        Assembly assembly, DllImportSearchPath? searchPath)
    {
        try
        {
            // libraryName is ignored, so every import from a registered assembly loads the same
            // native shim; in the browser the search path is dropped.
            if (OperatingSystem.IsBrowser()) 
                searchPath = null;
            return NativeLibrary.Load(
                 "CynoNor.Xpf.WinApiShim.Native"
                , typeof(WinApiShimSetup).Assembly, searchPath);
        }
        catch (Exception E)
        {
            AtlantisLog.TryGet(Avalonia.Logging.LogEventLevel.Error)?.WriteLine(
                "Error loading CynoNor.Xpf.WinApiShim.Native: "
                + E 
                + ", SearchPath: " + searchPath);
            // Rethrowing after logging lets the runtime report the failed import.
            throw;
        }
    }

    private static IntPtr Resolver(string libraryName,
        Assembly assembly, DllImportSearchPath? searchPath)
    {
        // Reading s_Resolver on every call lets plugins added after registration take effect.
        return s_Resolver(libraryName, assembly, searchPath);
    }

    public delegate IntPtr ApiShimPlugin(string libraryName, Assembly assembly, DllImportSearchPath? searchPath, Func<string, Assembly, DllImportSearchPath?, IntPtr> next);
}
