/*
 * Lets a bound boolean move keyboard focus: setting IsFocused to true on a UIElement calls Focus
 * on it.
 */
using System.Windows;

namespace DalroVio.Controls.AttachedProperties.UIElement
{
   public static class FocusExtension
   {
      public static bool GetIsFocused(DependencyObject obj)
      {
         return (bool)obj.GetValue(IsFocusedProperty);
      }
      public static void SetIsFocused(DependencyObject obj, bool value)
      {
         obj.SetValue(IsFocusedProperty, value);
      }
      private static void OnIsFocusedPropertyChanged(DependencyObject d,
                                                     DependencyPropertyChangedEventArgs e)
      {
         var uie = (System.Windows.UIElement)d;
         // The callback runs only when the value changes, so an element already marked true is not
         // refocused until the value goes to false and back to true.
         if ((bool)e.NewValue)
         {
            uie.Focus(); // Don't care about false values.
         }
      }
      public static readonly DependencyProperty IsFocusedProperty =
         DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(FocusExtension),
                                             new UIPropertyMetadata(false,
                                                                    OnIsFocusedPropertyChanged));
   }
}
