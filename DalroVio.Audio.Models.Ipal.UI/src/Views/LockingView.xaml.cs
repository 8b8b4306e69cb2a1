using System;
using System.Windows;
using Caliburn.Micro;
using DalroVio.Audio.Models.Ipal.UI.ViewModels;

namespace DalroVio.Audio.Models.Ipal.UI.Views
{
   /// <summary>
   ///    Locking view used to allow you to unlock the preset change
   /// </summary>
   public partial class LockingView : Window
   {
      /// <summary>
      /// Puts keyboard focus in the password box each time the window is activated, so the user can
      /// type straight away.
      /// </summary>
      protected override void OnActivated(EventArgs e)
      {
         base.OnActivated(e);
         // The discard marks that the result of Focus, which reports whether focus was taken, is
         // not needed.
         _ = PassBox.Focus();
      }

      /// <summary>
      /// Window used to enter the password that unlocks preset changes.
      /// </summary>
      public LockingView()
      {
         InitializeComponent();
      }
   }

}
