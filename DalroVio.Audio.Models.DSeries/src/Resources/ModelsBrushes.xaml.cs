/*
 * Loads the ModelsBrushes resources once and exposes BRUSH_DSeries as a static property.
 */
using DalroVio.Windows.Extensions;
using System.Collections.Generic;
using System.Windows;

namespace DalroVio.Audio.Models.DSeries.Resources
{
   public partial class ModelsBrushes
   {
      private static readonly Dictionary<string, object> m_cachedResources;

      public static object BRUSH_DSeries => m_cachedResources[nameof(BRUSH_DSeries)];

      static ModelsBrushes()
      {
         // Runs once on first use of the type; a missing key makes the property throw
         // KeyNotFoundException.
         m_cachedResources = new ModelsBrushes().ToDictionary(true);
      }

      private ModelsBrushes()
      {
         InitializeComponent();
      }
   }
}
