using System;
using System.Windows;

namespace DalroVio.Controls.AttachedProperties.UIElement
{
   /// <summary>
   /// Attached property to make <see cref="System.Windows.UIElement"/>s blink.
   /// </summary>
   public static class Blinking
   {
      /// <summary>Identifies the <see cref="BlinkManagerProperty" /> dependency property.</summary>
      /// <remarks>If not set, will fall back to using an instance of <see cref="BlinkManager.GlobalInstance"/>.</remarks>
      public static readonly DependencyProperty BlinkManagerProperty = DependencyProperty.RegisterAttached("BlinkManager", typeof(BlinkManager), typeof(Blinking), new PropertyMetadata(BlinkManager.GlobalInstance));
      /// <summary>Identifies the <see cref="IsBlinkingProperty" /> dependency property.</summary>
      public static readonly DependencyProperty IsBlinkingProperty = DependencyProperty.RegisterAttached("IsBlinking", typeof(bool), typeof(Blinking), new PropertyMetadata(false, new PropertyChangedCallback(onIsBlinkingChanged)));

      /// <summary>
      /// Only changes to IsBlinking reach the manager; changing BlinkManager alone triggers no
      /// refresh. A manager explicitly set to null makes this a no-op.
      /// </summary>
      private static void onIsBlinkingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
         BlinkManager manager = GetBlinkManager(d);
         if (manager != null)
         {
            manager.RefreshSynch();
         }
      }

      /// <summary>
      /// Getter method for the <see cref="BlinkManagerProperty"/>.
      /// </summary>
      public static BlinkManager GetBlinkManager(DependencyObject element)
      {
         // The default metadata value is the shared global instance. Every element without its own
         // manager therefore reports that same object.
         return (BlinkManager)element.GetValue(BlinkManagerProperty);
      }
      /// <summary>
      /// Getter method for the <see cref="IsBlinkingProperty"/>.
      /// </summary>
      public static Boolean GetIsBlinking(DependencyObject element)
      {
         return (Boolean)element.GetValue(IsBlinkingProperty);
      }
      /// <summary>
      /// Setter method for the <see cref="BlinkManagerProperty"/>.
      /// </summary>
      public static void SetBlinkManager(DependencyObject element, BlinkManager value)
      {
         element.SetValue(BlinkManagerProperty, value);
      }
      /// <summary>
      /// Setter method for the <see cref="IsBlinkingProperty"/>.
      /// </summary>
      public static void SetIsBlinking(DependencyObject element, Boolean value)
      {
         element.SetValue(IsBlinkingProperty, value);
      }
   }
}
