/*
 * Wraps a remoteable boolean component with a command; Value reads and writes its EditableState
 * directly.
 */
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.MVVM.Windows;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.Ipal.UI.ViewModels
{
   public class SafetyAttenuationViewModel : StandardComponentViewModel<RemoteableComponent.WithCommand<bool>>
   {
      #region Properties
      public bool Value
      {
         get
         {
            return Model.EditableState; 
         }

         set
         {
            Model.EditableState = value;
         }
      }
      /// <summary>
      /// Always reads false, and any assignment, true or false, flips EditableState, so it works as
      /// a toggle trigger.
      /// </summary>
      public bool IsChecked
      {
         get
         {
            return false; 
         }
     
         set
         {
            Model.EditableState = !Model.EditableState;  
         }
      } 
      #endregion
   }
}
