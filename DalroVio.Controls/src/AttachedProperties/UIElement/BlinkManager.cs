using System;
using System.ComponentModel;
using System.Windows.Threading;

namespace DalroVio.Controls.AttachedProperties.UIElement
{
   /// <summary>
   /// Shared blink clock: <see cref="GlobalBlinkSynch"/> flips every <see cref="Interval"/>, so every
   /// element that blinks from the same manager lights up and goes dark at the same time.
   /// </summary>
   public class BlinkManager : INotifyPropertyChanged
   {
      private static readonly Lazy<BlinkManager> m_GlobalInstance = new Lazy<BlinkManager>(() => new BlinkManager());

      private DispatcherTimer m_Timer;
      private bool m_GlobalBlinkSynch = true;

      /// <summary>
      /// The manager used by every element that has none of its own.
      /// </summary>
      public static BlinkManager GlobalInstance
      {
         get { return m_GlobalInstance.Value; }
      }

      public BlinkManager()
      {
         Interval = TimeSpan.FromMilliseconds(500);
      }

      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// Half period of the blink.
      /// </summary>
      public TimeSpan Interval { get; set; }

      /// <summary>
      /// True in the lit half of the blink period.
      /// </summary>
      public bool GlobalBlinkSynch
      {
         get { return m_GlobalBlinkSynch; }
         private set
         {
            if (m_GlobalBlinkSynch == value) return;
            m_GlobalBlinkSynch = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(GlobalBlinkSynch)));
         }
      }

      /// <summary>
      /// Restarts the period in its lit half, so an element that starts blinking now is in step with
      /// the others. The clock runs on the dispatcher of the calling thread.
      /// </summary>
      public void RefreshSynch()
      {
         if (m_Timer == null)
         {
            m_Timer = new DispatcherTimer(DispatcherPriority.Render) { Interval = Interval };
            m_Timer.Tick += (sender, e) => GlobalBlinkSynch = !GlobalBlinkSynch;
         }

         m_Timer.Stop();
         m_Timer.Interval = Interval;
         GlobalBlinkSynch = true;
         m_Timer.Start();
      }
   }
}
