/*
 * Declares two string attached properties, SecondaryText and UnitMeasureText, that any
 * DependencyObject can carry. Both default to null and have no change callback, so setting them
 * does nothing in this class beyond storing the value.
 */
using System.Windows;

namespace DalroVio.Controls.AttachedProperties.TextBlock
{
   public class DinamicTextBlock
   {
      /// <summary>
      /// The public constructor is empty, and all members are static, so no instance is needed to
      /// use the properties.
      /// </summary>
      public DinamicTextBlock()
      {

      }

      public static readonly DependencyProperty SecondaryTextProperty =
         DependencyProperty.RegisterAttached("SecondaryText",
                                             typeof(string),
                                             typeof(DinamicTextBlock),
                                             new PropertyMetadata(null));

      public static void SetSecondaryText(DependencyObject element, string value)
      {
         element.SetValue(SecondaryTextProperty, value);
      }

      public static string GetSecondaryText(DependencyObject element)
      {
         return (string)element.GetValue(SecondaryTextProperty);
      }

      public static readonly DependencyProperty UnitMeasureTextProperty =
         DependencyProperty.RegisterAttached("UnitMeasureText",
                                             typeof(string),
                                             typeof(DinamicTextBlock),
                                             new PropertyMetadata(null));

      public static void SetUnitMeasureText(DependencyObject element, string value)
      {
         element.SetValue(UnitMeasureTextProperty, value);
      }

      public static string GetUnitMeasureText(DependencyObject element)
      {
         return (string)element.GetValue(UnitMeasureTextProperty);
      }
   }
}
