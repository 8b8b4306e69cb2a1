/*
 * Loads the brush resource dictionary once, in the static constructor, into a cache keyed by
 * resource name. The static properties read that cache by key, so a property whose key is missing
 * from the XAML throws KeyNotFoundException when it is read.
 */
using DalroVio.Audio.Models.Ipal.UI.Converters;
using DalroVio.Windows.Extensions;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Ipal.UI.Resources
{
   public partial class ModelsBrushes
   {
      #region Fields
      private static readonly Dictionary<string, object> m_cachedResources;
      #endregion

      #region Resources

      public static object BRUSH_Sub18DoubleIPAL { get { return m_cachedResources["BRUSH_Sub18DoubleIPAL"]; } }
      public static object BRUSH_MDrive { get { return m_cachedResources["BRUSH_MDrive"]; } }
      #endregion

      #region Constructors
      static ModelsBrushes()
      {
         // A private instance exists only so InitializeComponent can load the XAML; ToDictionary
         // then builds the cache from it.
         m_cachedResources = new ModelsBrushes().ToDictionary(true);
      }

      private ModelsBrushes()
      {
         this.InitializeComponent();
      }
      #endregion
   }
}
