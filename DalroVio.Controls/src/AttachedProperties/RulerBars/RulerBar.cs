/*
 * Derives a ruler's TickFrequency from an attached TicksCount. The span Maximum − Minimum is cut
 * into TicksCount parts, and each part is split again by MajorTicksPass. While TicksCount is
 * positive, value-change handlers on Minimum, Maximum and MajorTicksPass recompute the frequency,
 * and a private per-ruler flag stops these subscriptions from being added twice or removed when
 * absent. Unloaded drops the subscriptions and Loaded restores them, so they follow the ruler's
 * presence in the tree. A TicksCount of zero or less turns the feature off and leaves
 * TickFrequency at its last value.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace DalroVio.Controls.AttachedProperties.RulerBars
{
   /// <summary>
   /// Can be used to automatically set the <see cref="TickBar.TickFrequency"/> on a TickBar based on the <see cref="TickBar.Minimum"/> and <see cref="TickBar.Maximum"/> values.
   /// </summary>
   public static class RulerBar
   {
      /// <summary>
      /// The default of -1 means the feature is off; only values above zero compute anything.
      /// </summary>
      public static readonly DependencyProperty TicksCountProperty = DependencyProperty.RegisterAttached("TicksCount",
                                                                                                         typeof(int),
                                                                                                         typeof(RulerBar),
                                                                                                         new PropertyMetadata(-1, onTicksCountChanged));
      /// <summary>
      /// These descriptors are static and shared by all rulers, and each AddValueChanged call is
      /// keyed by the ruler instance it is given.
      /// </summary>
      private static readonly DependencyPropertyDescriptor m_majorTickPassDescriptor = DependencyPropertyDescriptor.FromProperty(DalroVio.Controls.RulerBar.MajorTicksPassProperty,
                                                                                                                                  typeof(DalroVio.Controls.RulerBar));
      private static readonly DependencyPropertyDescriptor m_maximumDescriptor = DependencyPropertyDescriptor.FromProperty(TickBar.MaximumProperty,
                                                                                                                            typeof(DalroVio.Controls.RulerBar));
      private static readonly DependencyPropertyDescriptor m_minimumDescriptor = DependencyPropertyDescriptor.FromProperty(TickBar.MinimumProperty,
                                                                                                                            typeof(DalroVio.Controls.RulerBar));
      /// <summary>
      /// Per-ruler flag that keeps the add and remove calls paired. It is private, so only this
      /// class changes it.
      /// </summary>
      private static readonly DependencyProperty TicksCountAttachedProperty = DependencyProperty.RegisterAttached("TicksCountAttached",
                                                                                                                  typeof(bool),
                                                                                                                  typeof(RulerBar),
                                                                                                                  new PropertyMetadata(false));

      private static void onPropertyChanged(Object sender, EventArgs e)
      {
         DalroVio.Controls.RulerBar ruler = (DalroVio.Controls.RulerBar)sender;

         // This is reached only through the descriptor subscriptions, which exist only while
         // TicksCount is positive, so the divisor in calculate is non-zero here.
         calculate(ruler, GetTicksCount(ruler));
      }
      private static void onLoaded(object sender, RoutedEventArgs e)
      {
         DalroVio.Controls.RulerBar ruler = (DalroVio.Controls.RulerBar)sender;
         int ticks = GetTicksCount(ruler);

         // Re-attaches after an earlier unload; the flag check skips a ruler that
         // onTicksCountChanged already subscribed before its first load.
         if (ticks > 0 && !getTicksCountAttached(ruler))
         {
            setTicksCountAttached(ruler, true);
            m_minimumDescriptor.AddValueChanged(ruler, onPropertyChanged);
            m_maximumDescriptor.AddValueChanged(ruler, onPropertyChanged);
            m_majorTickPassDescriptor.AddValueChanged(ruler, onPropertyChanged);
            // Recomputes here because Minimum or Maximum may have changed while no handler was
            // listening.
            calculate(ruler, ticks);
         }
      }
      private static void onUnloaded(object sender, RoutedEventArgs e)
      {
         DalroVio.Controls.RulerBar ruler = (DalroVio.Controls.RulerBar)sender;

         // Unsubscribes only when the flag says handlers are attached, so a repeated Unloaded does
         // nothing.
         if (getTicksCountAttached(ruler))
         {
            m_minimumDescriptor.RemoveValueChanged(ruler, onPropertyChanged);
            m_maximumDescriptor.RemoveValueChanged(ruler, onPropertyChanged);
            m_majorTickPassDescriptor.RemoveValueChanged(ruler, onPropertyChanged);
            setTicksCountAttached(ruler, false);
         }
      }
      private static void calculate(DalroVio.Controls.RulerBar ruler, int ticks)
      {
         // Example: Minimum 0, Maximum 100 and ticks 10 give a part of 10; MajorTicksPass 5 then
         // gives TickFrequency 2.
         double max = (ruler.Maximum - ruler.Minimum) / ticks;

         // A MajorTicksPass of zero or below is treated as 1, so the frequency equals the part
         // size instead of dividing by zero or flipping sign.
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
         DalroVio.Controls.RulerBar ruler = (DalroVio.Controls.RulerBar)d;

         // Subscribes only on the step from off (zero or less) to on; a change between two
         // positive counts just recomputes below.
         if (ticksOld <= 0 && ticksNew > 0 && !getTicksCountAttached(ruler))
         {
            setTicksCountAttached(ruler, true);
            m_minimumDescriptor.AddValueChanged(ruler, onPropertyChanged);
            m_maximumDescriptor.AddValueChanged(ruler, onPropertyChanged);
            m_majorTickPassDescriptor.AddValueChanged(ruler, onPropertyChanged);
            // Removing before adding keeps exactly one Loaded and one Unloaded handler even if the
            // feature is turned on repeatedly; these two stay subscribed after it is turned off.
            ruler.Loaded -= onLoaded;
            ruler.Loaded += onLoaded;
            ruler.Unloaded -= onUnloaded;
            ruler.Unloaded += onUnloaded;
         }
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
            // Any positive count, whether newly enabled or changed, recomputes immediately.
            calculate(ruler, ticksNew);
         }
      }
      private static void setTicksCountAttached(DependencyObject element, bool value)
      {
         element.SetValue(TicksCountAttachedProperty, value);
      }

      public static int GetTicksCount(DalroVio.Controls.RulerBar element)
      {
         return (int)element.GetValue(TicksCountProperty);
      }
      [AttachedPropertyBrowsableForType(typeof(DalroVio.Controls.RulerBar))]
      public static void SetTicksCount(DalroVio.Controls.RulerBar element, int value)
      {
         element.SetValue(TicksCountProperty, value);
      }
   }
}
