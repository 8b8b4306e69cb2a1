/*
 * Loads the shared style and logo resources once, in the static constructor, into a cache keyed by
 * resource name. Each static property reads its entry by key, and a key missing from the XAML
 * throws KeyNotFoundException on read.
 */
using System.Collections.Generic;
using DalroVio.Windows.Extensions;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DalroVio.MVVM.Windows;
using DalroVio.Audio.Models.Ipal.UI.Converters;

namespace DalroVio.Audio.Models.Ipal.UI.Resources
{
   public partial class Resources
   {
      #region Fields
      private static readonly Dictionary<string, object> m_cachedResources;
      #endregion

      #region Constructors
      static Resources()
      {
         // The private instance only runs InitializeComponent; its loaded entries become the cache
         // that every property below reads.
         m_cachedResources = new Resources().ToDictionary(true);
      }

      private Resources()
      {
         this.InitializeComponent();
      }
      #endregion

      #region IconsIPAL

      public static object STYLE_TabItem { get { return m_cachedResources["STYLE_TabItem"]; } }
      public static object DPC_Logo { get { return m_cachedResources["DPC_Logo"]; } }

      #endregion
   }
}
