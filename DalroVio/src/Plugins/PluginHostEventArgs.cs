using System;

namespace DalroVio.Plugins
{
   /// <summary>
   /// Base class for all plugin host events args
   /// </summary>
   public abstract class PluginHostEventArgs : EventArgs
   {
      /// <summary>
      /// Null when the event is not tied to a single plugin.
      /// </summary>
      public PluginToken Token { get; set; }

      protected PluginHostEventArgs(PluginToken token = null)
      {
         Token = token;
      }
   }

   /// <summary>
   /// Raised once for the host as a whole, so it never carries a token.
   /// </summary>
   public class PluginHostPluginsAutomationsReadyEventArgs : PluginHostEventArgs
   {
      public PluginHostPluginsAutomationsReadyEventArgs()
         : base(null)
      {
      }
   }
}
