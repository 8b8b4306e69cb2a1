/*
 * Computes a VoltageMeter's TickFrequency from an attached TicksCount, for a control whose Minimum
 * and Maximum come from RangeBase. The range Maximum − Minimum is divided by TicksCount and then
 * by MajorTicksPass, clamped to at least 1. A positive TicksCount subscribes value-change handlers
 * on those three properties so the frequency tracks them. A private boolean attached flag on each
 * meter records whether the handlers are in place; Unloaded removes them and Loaded adds them
 * back. A zero or negative count removes the handlers and stops updates.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace DalroVio.Controls.AttachedProperties.VoltageMeter
{
   /// <summary>
   /// Can be used to automatically set the <see cref="DalroVio.Controls.VoltageMeter.TickFrequency"/> on a VoltageMeter based on the <see cref="RangeBase.Minimum"/> and <see cref="RangeBase.Maximum"/> values.
   /// </summary>
   public static class VoltageMeter
   {
      /// <summary>
      /// Defaults to -1, which leaves the feature off until a positive count is set.
      /// </summary>
      public static readonly DependencyProperty TicksCountProperty = DependencyProperty.RegisterAttached("TicksCount",
                                                                                                         typeof(int),
                                                                                                         typeof(VoltageMeter),
                                                                                                         new PropertyMetadata(-1, onTicksCountChanged));
      private static readonly DependencyPropertyDescriptor m_majorTickPassDescriptor = DependencyPropertyDescriptor.FromProperty(DalroVio.Controls.VoltageMeter.MajorTicksPassProperty,
                                                                                                                                  typeof(DalroVio.Controls.VoltageMeter));
      private static readonly DependencyPropertyDescriptor m_maximumDescriptor = DependencyPropertyDescriptor.FromProperty(RangeBase.MaximumProperty,
                                                                                                                            typeof(DalroVio.Controls.VoltageMeter));
      private static readonly DependencyPropertyDescriptor m_minimumDescriptor = DependencyPropertyDescriptor.FromProperty(RangeBase.MinimumProperty,
                                                                                                                            typeof(DalroVio.Controls.VoltageMeter));
      /// <summary>
      /// Per-meter bool that pairs AddValueChanged with RemoveValueChanged; it is private, so only
      /// this class sets it.
      /// </summary>
      private static readonly DependencyProperty TicksCountAttachedProperty = DependencyProperty.RegisterAttached("TicksCountAttached",
                                                                                                                  typeof(bool),
                                                                                                                  typeof(VoltageMeter),
                                                                                                                  new PropertyMetadata(false));

      private static void onPropertyChanged(Object sender, EventArgs e)
      {
         DalroVio.Controls.VoltageMeter vMeter = (DalroVio.Controls.VoltageMeter)sender;

         // Runs only while the subscriptions exist, which needs a positive TicksCount, so the
         // division in calculate has a non-zero count.
         calculate(vMeter, GetTicksCount(vMeter));
      }
      private static void onLoaded(object sender, RoutedEventArgs e)
      {
         DalroVio.Controls.VoltageMeter ruler = (DalroVio.Controls.VoltageMeter)sender;
         int ticks = GetTicksCount(ruler);

         // Skips a meter whose handlers are already attached, such as one whose count was set
         // before its first load.
         if (ticks > 0 && !getTicksCountAttached(ruler))
         {
            setTicksCountAttached(ruler, true);
            m_minimumDescriptor.AddValueChanged(ruler, onPropertyChanged);
            m_maximumDescriptor.AddValueChanged(ruler, onPropertyChanged);
            m_majorTickPassDescriptor.AddValueChanged(ruler, onPropertyChanged);
            calculate(ruler, ticks);
         }
      }
      private static void onUnloaded(object sender, RoutedEventArgs e)
      {
         DalroVio.Controls.VoltageMeter ruler = (DalroVio.Controls.VoltageMeter)sender;

         // The flag prevents removing handlers that were never added, for example when the count
         // was never positive.
         if (getTicksCountAttached(ruler))
         {
            m_minimumDescriptor.RemoveValueChanged(ruler, onPropertyChanged);
            m_maximumDescriptor.RemoveValueChanged(ruler, onPropertyChanged);
            m_majorTickPassDescriptor.RemoveValueChanged(ruler, onPropertyChanged);
            setTicksCountAttached(ruler, false);
         }
      }
      private static void calculate(DalroVio.Controls.VoltageMeter ruler, int ticks)
      {
         // Example: Minimum -10, Maximum 30 and ticks 4 give a part of 10; with MajorTicksPass 2,
         // TickFrequency becomes 5.
         double max = (ruler.Maximum - ruler.Minimum) / ticks;

         // Math.Max clamps MajorTicksPass to at least 1, so a value of 0 gives TickFrequency equal
         // to the part size.
         ruler.TickFrequency = max / Math.Max(ruler.MajorTicksPass, 1);
      }
      private static bool getTicksCountAttached(DependencyObject element)
      {
         return (bool)element.GetValue(TicksCountAttachedProperty);
      }
      private static void onTicksCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
         int ticksOld = (int)e.OldValue;
         int ticksNew = (int)e.NewValue;
         DalroVio.Controls.VoltageMeter ruler = (DalroVio.Controls.VoltageMeter)d;

         // Subscribing needs all three conditions: the count was off, it is now positive, and no
         // handlers are attached yet.
         if (ticksOld <= 0 && ticksNew > 0 && !getTicksCountAttached(ruler))
         {
            setTicksCountAttached(ruler, true);
            m_minimumDescriptor.AddValueChanged(ruler, onPropertyChanged);
            m_maximumDescriptor.AddValueChanged(ruler, onPropertyChanged);
            m_majorTickPassDescriptor.AddValueChanged(ruler, onPropertyChanged);
            // Each -= before += keeps one handler per event even after several off-to-on switches;
            // these handlers are not removed when the count drops.
            ruler.Loaded -= onLoaded;
            ruler.Loaded += onLoaded;
            ruler.Unloaded -= onUnloaded;
            ruler.Unloaded += onUnloaded;
         }
         // Zero or a negative count turns updates off but keeps the current TickFrequency; it is
         // not reset.
         if (ticksNew <= 0)
         {
            if (getTicksCountAttached(ruler))
            {
               m_minimumDescriptor.RemoveValueChanged(ruler, onPropertyChanged);
               m_maximumDescriptor.RemoveValueChanged(ruler, onPropertyChanged);
               m_majorTickPassDescriptor.RemoveValueChanged(ruler, onPropertyChanged);
               setTicksCountAttached(ruler, false);
            }
         }
         else
         {
            // Every positive new value recalculates, including a change from one positive count to
            // another.
            calculate(ruler, ticksNew);
         }
      }
      private static void setTicksCountAttached(DependencyObject element, bool value)
      {
         element.SetValue(TicksCountAttachedProperty, value);
      }

      public static int GetTicksCount(DalroVio.Controls.VoltageMeter element)
      {
         return (int)element.GetValue(TicksCountProperty);
      }
      [AttachedPropertyBrowsableForType(typeof(DalroVio.Controls.VoltageMeter))]
      public static void SetTicksCount(DalroVio.Controls.VoltageMeter element, int value)
      {
         element.SetValue(TicksCountProperty, value);
      }
   }
}
