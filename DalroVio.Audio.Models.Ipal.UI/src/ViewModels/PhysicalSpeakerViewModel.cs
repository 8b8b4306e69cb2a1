/*
 * Adds a total inductance field to the shared speaker view model and includes it in the apply
 * check, in Apply and in Reset.
 */
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Ipal.IPAL.Speaker;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;

namespace DalroVio.Audio.Models.Ipal.UI.ViewModels
{
   public class PhysicalSpeakerViewModel : BaseSpeakerViewModel<PhysicalSpeaker>
   {
      /// <summary>
      /// Fetched through GetViewModel on each read instead of being held in a field.
      /// </summary>
      public DoubleComponentWithApplyViewModel TotalInductance { get
         {
            return Model.TotalInductance.GetViewModel<DoubleComponentWithApplyViewModel>(); 
         }
      }

      public override bool ShouldApply()
      {
         return base.ShouldApply() || TotalInductance.ShouldApply(); 
      }

      public override void Apply()
      {
         base.Apply();
         TotalInductance.Apply(); 
      }

      public override void Reset()
      {
         base.Reset();

         // Copies the model's current EditableState back into the field, discarding an unapplied
         // edit.
         TotalInductance.Value = Model.TotalInductance.EditableState; 
      }

      protected override void DisposeComponents()
      {
         base.DisposeComponents();
      }
   }
}
