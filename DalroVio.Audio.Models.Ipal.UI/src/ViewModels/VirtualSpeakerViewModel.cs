/*
 * Adds edit and undo to the virtual speaker view model. Entering edit mode snapshots the current
 * values of thirteen parameter fields, and Undo writes that snapshot back and applies it. Ok ends
 * the edit by dropping the snapshot.
 */
using DalroVio.Audio.Common.Windows.ViewModels;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Ipal.UI.ViewModels
{
   public class VirtualSpeakerViewModel : BaseSpeakerViewModel<IPAL.Speaker.VirtualSpeaker>
   {
      #region Fields
      private bool m_isInEdit;
      private bool m_undoButtonPressed;
      /// <summary>
      /// Maps each parameter field's view model to its value at the time edit mode started.
      /// </summary>
      readonly Dictionary<DoubleComponentWithApplyViewModel, double> m_undo;
      #endregion

      public bool IsInEdit
      {
         get { return m_isInEdit; }
         set
         {
            if (value == m_isInEdit) return;
            m_isInEdit = value;
            OnPropertyChanged(nameof(this.IsInEdit));

            // The snapshot is taken only on the false-to-true change; leaving edit mode keeps the
            // old snapshot.
            if (this.IsInEdit)
               StoreParameters();
         }
      }
      /// <summary>
      /// Any assignment runs Undo between two notifications and then stores the opposite value. For
      /// example, assigning true leaves the flag false, so a toggle button bound to it springs
      /// back.
      /// </summary>
      public bool UndoButtonPressed
      {
         get { return m_undoButtonPressed; }
         set
         {
            m_undoButtonPressed = value;
            OnPropertyChanged(nameof(this.UndoButtonPressed));
            Undo();
            m_undoButtonPressed = !value;
            OnPropertyChanged(nameof(this.UndoButtonPressed));
         }
      }
      protected override bool CheckSafeModeOnApply
      {
         get { return true; }
      }

      public VirtualSpeakerViewModel()
      {
         m_undo = new Dictionary<DoubleComponentWithApplyViewModel, double>();
         m_undoButtonPressed = false;
         m_isInEdit = false; 
      }

      /// <summary>
      /// Clear comes first because Dictionary.Add throws on a duplicate key. That also means each
      /// of the thirteen fields must be a distinct view model instance.
      /// </summary>
      public void StoreParameters()
      {
         m_undo.Clear(); 
         m_undo.Add(this.ElectricalCMES, this.ElectricalCMES.Value);
         m_undo.Add(this.ElectricalLCES, this.ElectricalLCES.Value);
         m_undo.Add(this.ElectricalRe, this.ElectricalRe.Value);
         m_undo.Add(this.ElectroMechanicalBL, this.ElectroMechanicalBL.Value);
         m_undo.Add(this.ElectroMechanicalCMS, this.ElectroMechanicalCMS.Value);
         m_undo.Add(this.ElectroMechanicalMMS, this.ElectroMechanicalMMS.Value);
         m_undo.Add(this.ElectroMechanicalRMS, this.ElectroMechanicalRMS.Value);
         m_undo.Add(this.Re, this.Re.Value);
         m_undo.Add(this.RefEff, this.RefEff.Value);
         m_undo.Add(this.RoMedium, this.RoMedium.Value);
         m_undo.Add(this.Sd, this.Sd.Value);
         m_undo.Add(this.SoundSpeed, this.SoundSpeed.Value);
         m_undo.Add(this.SPL, this.SPL.Value);
      }

      /// <summary>
      /// With an empty snapshot, before any edit or after Ok, no values change but Apply still
      /// runs.
      /// </summary>
      public void Undo()
      {
         foreach (var item in m_undo)
            item.Key.Value = item.Value;
         Apply();
      }

      /// <summary>
      /// The snapshot is dropped before edit mode ends; setting IsInEdit to false takes no new
      /// snapshot.
      /// </summary>
      public void Ok()
      {
         m_undo.Clear();
         IsInEdit = false;
      }

      protected override void DisposeReferences()
      {
         // Releases the view model keys held by the snapshot before the base class drops its
         // references.
         m_undo.Clear();
         base.DisposeReferences();
      }
   }
}
