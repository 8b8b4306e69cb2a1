/*
 * Builds a plugin object inside the AppDomain this instancer lives in, using the assembly path and
 * names held by a token proxy. It derives from MarshalByRefObject, so code in another domain can
 * call it across the boundary, and its constructor is private. CreatePluginInstance loads the
 * assembly file, then constructs the type with the host as its only argument.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace DalroVio.Plugins
{
   /// <summary>
   /// Class in charge of creating the plugin instance
   /// </summary>
   internal class _PluginInstancer : MarshalByRefObject
   {
      #region Private Members

      private readonly IPluginHost m_host;

      private readonly _PluginTokenProxy m_proxy;

      #endregion

      #region Constructor

      /// <summary>
      /// Initializes the instancer 
      /// </summary>
      private _PluginInstancer(IPluginHost host, _PluginTokenProxy proxy)
      {
         m_host = host;
         m_proxy = proxy;
      }

      #endregion

      #region Public Methods

      public Plugin CreatePluginInstance()
      {
         AppDomain domain = AppDomain.CurrentDomain;
         // Loading from the file first lets the by-name lookup below find an assembly outside the
         // domain's usual probing paths.
         Assembly.LoadFrom(m_proxy.AssemblyFile);
         // NonPublic binding lets the plugin's host-taking constructor be non-public; false keeps
         // type-name matching case-sensitive.
         return (Plugin)domain.CreateInstanceAndUnwrap(m_proxy.AssemblyFullName,
                                                       m_proxy.TypeFullName,
                                                       false,
                                                       BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.CreateInstance,
                                                       null,
                                                       new object[]{ m_host },
                                                       CultureInfo.CurrentCulture,
                                                       null);
      }

      #endregion
   }
}
