/*
 * Groups attached properties about element size. MaxWidth and MinWidth only store a double per
 * element and have no callback. When Observable is set true, the element's SizeChanged is
 * subscribed and ActualWidth and ActualHeight are copied into ObservableActualWidth and
 * ObservableActualHeight, right away and after every resize; setting it false unsubscribes.
 */
using System.Windows;

namespace DalroVio.Controls.AttachedProperties.UIElement
{
   /// <summary>
   /// This class provides a set of custom attached properties associated with the 'size' of the 
   /// element, such as maximum and minimum widths.  
   /// </summary>
   public class Size
   {
      public static readonly DependencyProperty MaxWidthProperty =
          DependencyProperty.RegisterAttached("MaxWidth", typeof(double),
              typeof(Size), new PropertyMetadata(double.MaxValue));

      public static void SetMaxWidth(DependencyObject element, double value)
      {
         element.SetValue(MaxWidthProperty, value);
      }

      public static double GetMaxWidth(DependencyObject element)
      {
         return (double)element.GetValue(MaxWidthProperty);
      }

      public static readonly DependencyProperty MinWidthProperty =
          DependencyProperty.RegisterAttached("MinWidth", typeof(double),
              typeof(Size), new PropertyMetadata(double.MinValue));

      public static void SetMinWidth(DependencyObject element, double value)
      {
         element.SetValue(MinWidthProperty, value);
      }

      public static double GetMinWidth(DependencyObject element)
      {
         return (double)element.GetValue(MinWidthProperty);
      }

      #region observable
      /// <summary>
      /// No default is given, so it starts false, and no SizeChanged handler is attached until it
      /// is set true.
      /// </summary>
      public static readonly DependencyProperty ObservableProperty = DependencyProperty.RegisterAttached(
          "Observable", typeof(bool), typeof(Size), new FrameworkPropertyMetadata(onObservableChanged));

      public static bool GetObservable(FrameworkElement frameworkElement)
      {
         return (bool)frameworkElement.GetValue(ObservableProperty);
      }

      public static void SetObservable(FrameworkElement frameworkElement, bool observe)
      {
         frameworkElement.SetValue(ObservableProperty, observe);
      }

      /// <summary>
      /// Written by this class through SetCurrentValue, and holds 0 until Observable is turned on.
      /// </summary>
      public static readonly DependencyProperty ObservableActualWidthProperty = DependencyProperty.RegisterAttached(
          "ObservableActualWidth", typeof(double), typeof(Size));

      public static double GetObservableActualWidth(FrameworkElement frameworkElement)
      {
         return (double)frameworkElement.GetValue(ObservableActualWidthProperty);
      }

      public static void SetObservableActualWidth(FrameworkElement frameworkElement, double observedWidth)
      {
         frameworkElement.SetValue(ObservableActualWidthProperty, observedWidth);
      }

      public static readonly DependencyProperty ObservableActualHeightProperty = DependencyProperty.RegisterAttached(
          "ObservableActualHeight", typeof(double), typeof(Size));

      public static double GetObservableActualHeight(FrameworkElement frameworkElement)
      {
         return (double)frameworkElement.GetValue(ObservableActualHeightProperty);
      }

      public static void SetObservableActualHeight(FrameworkElement frameworkElement, double observedHeight)
      {
         frameworkElement.SetValue(ObservableActualHeightProperty, observedHeight);
      }

      private static void onObservableChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
      {
         FrameworkElement frameworkElement = (FrameworkElement)dependencyObject;

         // The callback fires only on an actual change, so setting true twice does not subscribe
         // twice.
         if ((bool)e.NewValue)
         {
            frameworkElement.SizeChanged += onFrameworkElementSizeChanged;
            // Copies the size at once, since SizeChanged will not fire until the next resize.
            updateObservedSizesForFrameworkElement(frameworkElement);
         }
         else
         {
            frameworkElement.SizeChanged -= onFrameworkElementSizeChanged;
         }
      }

      private static void onFrameworkElementSizeChanged(object sender, SizeChangedEventArgs e)
      {
         updateObservedSizesForFrameworkElement((FrameworkElement)sender);
      }

      private static void updateObservedSizesForFrameworkElement(FrameworkElement frameworkElement)
      {
         // SetCurrentValue changes the value without replacing a binding set on these properties,
         // so a binding that reads them keeps working.
         frameworkElement.SetCurrentValue(ObservableActualWidthProperty, frameworkElement.ActualWidth);
         frameworkElement.SetCurrentValue(ObservableActualHeightProperty, frameworkElement.ActualHeight);
      }
      #endregion
   }
}
