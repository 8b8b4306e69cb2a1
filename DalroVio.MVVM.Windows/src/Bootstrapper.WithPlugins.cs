/*
 * Adds plugin support to the bootstrapper. Once the host exists, the plugins configuration path is
 * built from the application info. Plugins start after the base startup, and on exit they are shut
 * down only if they were started and not already shut down. Whenever a plugin activates, its
 * assembly and any matching Views or ViewModels companion assembly are merged with the MVVM-marked
 * assemblies of the app domain. Each new one is added to both the Caliburn assembly source and the
 * service provider catalog, so the plugin's views and view models can be located and composed. The
 * nested splash-screen variant shows a splash screen and then the root model as one window
 * sequence.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using Caliburn.Micro;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Plugins;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;

namespace DalroVio.MVVM.Windows
{
    public abstract partial class Bootstrapper<TRootModel, THost>
    {
        public abstract class WithPlugins : Bootstrapper<TRootModel, THost>
        {
            /// <summary>
            /// Stays empty until AfterHostInit builds it from AppInfo; PluginManager.Startup and
            /// Shutdown both receive this same path.
            /// </summary>
            private string m_pluginsConfigurationFilePath = string.Empty;

            #region Startup & Shutdown
            /// <summary>
            /// Subscribing in the constructor puts the handler in place before OnStartingUp calls
            /// PluginManager.Startup.
            /// </summary>
            protected WithPlugins() => PluginManager.PluginActivating += OnPluginActivating;

            protected override void OnExit(object sender, EventArgs e)
            {
                try
                {
                    // The guard skips plugin shutdown when startup never reached
                    // PluginManager.Startup, for example a refused duplicate instance, and when
                    // plugins were already shut down.
                    if (PluginManager.HasBeenStarted && !PluginManager.HasBeenShutdown)
                    {
                        LogManager.WriteInformation("Exit: shutting the plugins down");
                        // Flushing makes sure the message is written out before plugin shutdown
                        // begins.
                        LogManager.WriterManager.Flush();
                        
                        PluginManager.Shutdown(m_pluginsConfigurationFilePath);
                    }
                }
                catch (Exception ex)
                {
                    // The error is logged and swallowed so base.OnExit still runs, and that call
                    // passes the exit code to the host.
                    ex.LogAsError("Error while shutting the plugins down");
                }

                base.OnExit(sender, e);
            }

            private void OnPluginActivating(object sender, PluginActivatingEventArgs e)
            {
                // Plugin assemblies can only be added to the container once Configure has created
                // the service provider.
                if (ServiceProvider == null)
                {
                    throw new InvalidOperationException("ServiceProvider not initialized");
                }

                // Locking the shared assembly source keeps the contains-then-add step and the
                // catalog registration together, as initializeAssemblySource does under the same
                // lock.
                lock (AssemblySource.Instance)
                {
                    // Merge Mvvm-assemblies of both applications and (loaded) plugins
                    var t = GetAssembly();
                    // Also takes in MVVM-marked assemblies loaded since startup, not just the
                    // plugin's own.
                    var assemblies = t.Merge(getMvvmAssemblies());

                    foreach (var assembly in assemblies)
                    {
                        // Only assemblies not yet in the source are added, so repeated activations
                        // register each assembly in the catalog once.
                        if (!AssemblySource.Instance.Contains(assembly))
                        {
                            AssemblySource.Instance.Add(assembly);
                            ServiceProvider.AddAssemblyToCatalog(assembly);
                        }
                    }
                }

                // Lazily yields the plugin assembly by full name, then its companion by file-name
                // convention: for Foo.Bar.Views.dll it also loads Foo.Bar.ViewModels.dll if that
                // file exists, and the reverse for a .ViewModels file. Replace changes every
                // occurrence in the path, including directory names.
                IEnumerable<Assembly> GetAssembly()
                {
                    yield return Assembly.Load(e.Token.AssemblyFullName);

                    // If it's a  "WPF Controls Library" CompanyName.ApplicationName.Views type assembly
                    if (e.Token.AssemblyFile.Contains(".Views"))
                    {
                        //Then also get the ViewModels Assembly
                        string pluginToVMAssemblyFile = e.Token.AssemblyFile.Replace(".Views", ".ViewModels");
                        if (File.Exists(pluginToVMAssemblyFile))
                        {
                            yield return Assembly.LoadFrom(pluginToVMAssemblyFile);
                        }
                    }
                    // If it's a  "WPF User Control Library" (CompanyName.ApplicationName.ViewModels) Assembly
                    else if (e.Token.AssemblyFile.Contains(".ViewModels"))
                    {
                        //Then also try to get the Views Assembly
                        string pluginToVAssemblyFile = e.Token.AssemblyFile.Replace(".ViewModels", ".Views");
                        if (File.Exists(pluginToVAssemblyFile))
                        {
                            yield return Assembly.LoadFrom(pluginToVAssemblyFile);
                        }
                    }
                }
            }

            protected override void OnStartingUp(object sender, System.Windows.StartupEventArgs e)
            {
                // The base runs first, so the host is started with the command-line arguments
                // before plugins start.
                base.OnStartingUp(sender, e);
                PluginManager.Startup(m_pluginsConfigurationFilePath);
            }
            #endregion Startup & Shutdown

            protected override void AfterHostInit()
            {
                base.AfterHostInit();

                // Configure sets AppInfo before BeforeHostInit, so it is only null here if
                // InitializeAppInfo returned null.
                if (AppInfo == null)
                {
                    throw new InvalidOperationException("AppInfo not initialized");
                }

                // The file sits in the app data directory and is named after the application, e.g.
                // name Editor gives Editor.plugins.
                m_pluginsConfigurationFilePath = Path.Combine(AppInfo.AppDataDirectory, AppInfo.Name + ".plugins");
            }

            public abstract class WithSplashScreen<TSplashScreen> : WithPlugins
            {
                /// <summary>
                /// Does not call the base, so the default root-view display is replaced by the
                /// splash sequence.
                /// </summary>
                protected override void OnInnerStartup(object sender, System.Windows.StartupEventArgs e)
                {
                    displayRootView();
                }

                private void displayRootView()
                {
                    // Resolves the window manager, splash screen and root model from IoC, lets
                    // subclasses prepare both, then shows the splash screen before the root model.
                    var manager = IoC.Get<IWindowManagerEx>();
                    var splashScreen = IoC.Get<TSplashScreen>();
                    var rootModel = IoC.Get<TRootModel>();

                    PrepareSplashScreen(splashScreen);
                    PrepareRootModel(rootModel);

                    manager.ShowWindowSequence(new object[] { splashScreen, rootModel });
                }

                /// <summary>
                /// Hooks that run before the sequence is shown; both default to doing nothing.
                /// </summary>
                protected virtual void PrepareRootModel(TRootModel rootModel) {  }
                protected virtual void PrepareSplashScreen(TSplashScreen splashScreen) {  }
            }
        }
    }
}
