/*
 * Keeps a flat list of every channel from every module of a DSP4 DataContext and announces it
 * again when a channel's visibility reports an EditableState change. On a DataContext change, the
 * visibility handlers are detached from the old DSP4's channels, a new Channels collection is
 * built while handlers are attached, and PropertyChanged is raised. Notifications from other
 * threads are queued to the dispatcher at background priority. If the new context is not a DSP4,
 * Channels keeps its previous value.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Threading;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.DSP4.UI
{
   /// <summary>
   /// Interaction logic for OutputEqualizersControl.xaml
   /// </summary>
   public partial class OutputEqualizersControl : INotifyPropertyChanged
   {
      public event PropertyChangedEventHandler PropertyChanged;
      public SimpleObservableCollection<DSP4Channel> Channels { get; private set; }

      public OutputEqualizersControl()
      {
         InitializeComponent();
         this.DataContextChanged += OnOutputEqualizersControlDataContextChanged;
      }

      private void OnOutputEqualizersControlDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
      {
         // The type test already rejects null, so the null check adds nothing.
         if ((e.OldValue != null) && (e.OldValue is DSP4))
         {
            foreach (DSP4Module module in ((DSP4)e.OldValue).Modules)
            {
               foreach (DSP4Channel channel in module.Channels)
               {
                  // Detaching stops the old model's channels from calling back into this control.
                  channel.ChannelVisibility.PropertyChanged -= OnChannelVisibilityPropertyChanged;

               }
            }
         }

         if ((e.NewValue != null) && (e.NewValue is DSP4))
         {
            // A new instance is created so bindings receive a fresh reference rather than a
            // cleared list.
            Channels = new SimpleObservableCollection<DSP4Channel>();
            foreach (DSP4Module module in ((DSP4)e.NewValue).Modules)
            {
               foreach (DSP4Channel channel in module.Channels)
               {
                  channel.ChannelVisibility.PropertyChanged += OnChannelVisibilityPropertyChanged;

                  Channels.Add(channel);
               }
            }

            this.OnPropertyChanged("Channels");
         }
      }

      private void OnChannelVisibilityPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         // Changes to any other property are ignored.
         if (e.PropertyName.Equals("EditableState"))
         {
            //After we change the visiblity value we must ensure the channels list is correctly updated, by raising again the property changed event
            if (Dispatcher.Thread == Thread.CurrentThread)
            {
               RefreshChannels();
            }
            else
            {
               // BeginInvoke only queues the refresh and returns at once, so the refresh runs
               // later on the UI thread.
               Dispatcher.BeginInvoke(new Action(RefreshChannels), DispatcherPriority.Background);
            }
         }
      }

      #region Private

      private void RefreshChannels()
      {
         // The DataContext is checked again because a queued refresh may run after it has changed.
         if ((this.DataContext != null) && (this.DataContext is DSP4))
         {
            // The same collection is announced again so that bindings re-read it.
            this.OnPropertyChanged("Channels");
         }
      }

      protected void OnPropertyChanged(string propertyName)
      {
         // Copying the handler to a local first means an unsubscribe between the check and the
         // call cannot leave it null.
         var handler = this.PropertyChanged;
         if (handler != null)
         {
            handler(this, new PropertyChangedEventArgs(propertyName));
         }
      }

      #endregion


   }
}
