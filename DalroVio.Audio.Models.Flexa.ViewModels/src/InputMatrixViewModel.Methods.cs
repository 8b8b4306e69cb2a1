/*
 * Handles the user actions of the input matrix view: switching between Simple and Advanced matrix
 * mode, applying routing presets after a Yes/No prompt, tracking the hovered cell, and yielding
 * the level meters to show. Each action works through InputMatrixModel and through the
 * SelectedMatrixMode property declared elsewhere in the class. That property's setter also writes
 * the model's AdvancedModeEnable.EditableState, so mode changes reach the model through that one
 * property.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Flexa.ViewModels.Enums;
using DalroVio.Images;
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Audio.Models.Flexa.Helpers;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    using System.Collections.Generic;
    using Common.Windows;
    using Common.Windows.ViewModels;
    using Globalization;
    using Microsoft.Win32;
    using Blocks;
    using Localization;
    using MVVM;
    using MVVM.Windows;
    using MVVM.Windows.Interfaces;
    using MVVM.Windows.MessageBoxes;
    using Wrapper.Audinate;
    using System.Windows;

    public partial class InputMatrixViewModel
    {
        #region Public Methods

        /// <summary>
        /// Sets the matrix mode.
        /// </summary>
        /// <param name="mode">The mode.</param>
        public void SetMatrixMode( MatrixMode mode )
        {
            // Picking the mode that is already selected does nothing, so no prompt appears and no
            // parameters are reset.
            if ( mode == SelectedMatrixMode )
            {
                return;
            }

            // Only the switch to Simple can discard settings, so only that switch may ask the user
            // first. When every link already holds a value Simple mode supports, the mode changes
            // without a prompt.
            if ( MatrixMode.Simple == mode )
            {
                //Check for advanced values and show message asking for confirmation
                if ( hasValuesNotSupportedBySimpleMode() )
                {
                    string Title = LocalizationManager.GetResource( TextKeysFlexa.SwitchMatrixToSimple_MessageBox_Title );
                    string Message = LocalizationManager.GetResource(
                        TextKeysFlexa.SwitchMatrixToSimple_MessageBox_Message );
                    string SubMessage = LocalizationManager.GetResource(
                        TextKeysFlexa.SwitchMatrixToSimple_MessageBox_SubMessage );
                    Brush imageSource = ImagesLibrary.MessageBoxMatrix;
                    string ConfirmButtonText = LocalizationManager.GetResource( TextKeysFlexa.SwitchMatrixToSimple_MessageBox_Confirm );
                    string GoBackButtonText = LocalizationManager.GetResource( TextKeysFlexa.GoBack );

                    var result = IoC.Get<IWindowManagerEx>().ShowImageMessageBox( Message, Title,
                        SubMessage, imageBrush: imageSource, confirmButton: ConfirmButtonText,
                        cancelButton: GoBackButtonText );

                    // The switch goes ahead only if the dialog was not canceled and its Result is
                    // exactly "Confirmed". The ordinal compare means case matters. Any other
                    // outcome leaves both the mode and the links untouched.
                    if ( result.Canceled ||
                         string.CompareOrdinal( result.Result, "Confirmed" ) != 0 )
                    {
                        return;
                    }

                    //Identity reset - will reset all to simple mode but won't change SelectedMatrixMode
                    SetIdentity(showConfirmationMessageBox: false);
                }

                // Assigning the property also sets AdvancedModeEnable.EditableState to false,
                // which stops the user editing values Simple mode cannot show.
                SelectedMatrixMode = MatrixMode.Simple;

                return;
            }

            // Before switching to Advanced, the model's advanced parameters are reset. The setter
            // then sets EditableState to true.
            InputMatrixModel.ResetAdvancedParameters();

            SelectedMatrixMode = MatrixMode.Advanced;
        }
    
        public void BoxChannelMouseEnter(SignalLinkViewModel signalLink)
        {
            // The row is the output ID and the column is the input ID of the hovered link, so the
            // view can highlight that cell's row and column.
            SelectedChannelRow = signalLink.Model.Output.ID;
            SelectedChannelColumn = signalLink.Model.Input.ID;
        }

        public void BoxChannelMouseLeave(SignalLinkViewModel signalLink )
        {            
            // -1 is the same "nothing hovered" value the backing fields start with.
            this.SelectedChannelRow = -1;
            this.SelectedChannelColumn = -1;       
        }

        /// <summary>
        /// This is a lazy iterator that walks the Peak meters and the Speakers in step by index. It
        /// yields a meter only for a speaker with at least one visible way: speakers with 2, 0 and
        /// 3 visible ways yield the first and third meters. Each read of VMeterPeak runs it again.
        /// </summary>
        public IEnumerable<MeterViewModel> GetVMeterPeak()
        {
            var root = this.RootEntity;
            int idx = 0;
            foreach ( var meter in InputMatrixModel.Peak )
            {
                if ( root.InternalRouting.Speakers[ idx ].Ways != null && root.InternalRouting.Speakers[ idx ].Ways.Count( x => x.State.IsVisible ) > 0 )
                {
                    yield return meter.GetViewModel< MeterViewModel >(); 
                }

                idx++;
            }
        }

        /// <summary>
        /// Unlike the peak list, this takes a prefix: the first AvailableOutputs RMS meters in
        /// order, with no per-speaker check. With AvailableOutputs at 2 and four meters, meters 0
        /// and 1 are yielded.
        /// </summary>
        public IEnumerable<MeterViewModel> GetVMeterRms()
        {
            int idx = 0;
            foreach ( var meter in InputMatrixModel.Rms )
            {
                if ( idx >= AvailableOutputs )
                {
                    break;
                }

                yield return meter.GetViewModel< MeterViewModel >();
                idx++;
            }
        }

        public void SetFirstToAll()
        {
            // Each preset method asks the same Yes/No warning question with No as the default.
            // Only an explicit No cancels; any other result applies the preset.
            var result = IoC.Get<ShowAdvancedMessageBox>().Invoke(
                LocalizationManager.GetResource( AudioCommonTextKeys.ApplyMatrix ),
                LocalizationManager.GetResource( AudioCommonTextKeys.ApplyMatrixTitle ),
                AdvancedMessageBoxButton.YesNo, MessageBoxImage.Warning, AdvancedMessageBoxResult.No );

            if ( result == AdvancedMessageBoxResult.No )
            {
                return;
            }

            // The preset itself is applied entirely by the model's SetPreset; this method only
            // gates it behind the prompt.
            InputMatrixModel.SetPreset( Blocks.InputMatrix.MatrixPresetEnum.FirstToAll );
        }

        /// <summary>
        /// SetMatrixMode passes false after running its own confirmation, so the user is not asked
        /// twice.
        /// </summary>
        public void SetIdentity(bool showConfirmationMessageBox = true)
        {
            if (showConfirmationMessageBox)
            {
                var result = IoC.Get<ShowAdvancedMessageBox>().Invoke(
                    LocalizationManager.GetResource( AudioCommonTextKeys.ApplyMatrix ),
                    LocalizationManager.GetResource( AudioCommonTextKeys.ApplyMatrixTitle ),
                    AdvancedMessageBoxButton.YesNo, MessageBoxImage.Warning, AdvancedMessageBoxResult.No );

                if ( result == AdvancedMessageBoxResult.No )
                {
                    return;
                }
            }

            InputMatrixModel.SetPreset( Blocks.InputMatrix.MatrixPresetEnum.Identity );
        }

        public void SetMute()
        {
            var result = IoC.Get<ShowAdvancedMessageBox>().Invoke(
                LocalizationManager.GetResource( AudioCommonTextKeys.ApplyMatrix ),
                LocalizationManager.GetResource( AudioCommonTextKeys.ApplyMatrixTitle ),
                AdvancedMessageBoxButton.YesNo, MessageBoxImage.Warning, AdvancedMessageBoxResult.No );

            if ( result == AdvancedMessageBoxResult.No )
            {
                return;
            }

            // This applies the Empty preset to the matrix.
            InputMatrixModel.SetPreset( Blocks.InputMatrix.MatrixPresetEnum.Empty );
        }

        public void SetSecondToAll()
        {
            var result = IoC.Get<ShowAdvancedMessageBox>().Invoke(
                LocalizationManager.GetResource( AudioCommonTextKeys.ApplyMatrix ),
                LocalizationManager.GetResource( AudioCommonTextKeys.ApplyMatrixTitle ),
                AdvancedMessageBoxButton.YesNo, MessageBoxImage.Warning, AdvancedMessageBoxResult.No );

            if ( result == AdvancedMessageBoxResult.No )
            {
                return;
            }

            // Applies the SecondToAll preset once the prompt has not been answered No.
            InputMatrixModel.SetPreset( Blocks.InputMatrix.MatrixPresetEnum.SecondToAll );
        }

        public void SetFirstAndSecondToAll()
        {
            var result = IoC.Get<ShowAdvancedMessageBox>().Invoke(
                LocalizationManager.GetResource( AudioCommonTextKeys.ApplyMatrix ),
                LocalizationManager.GetResource( AudioCommonTextKeys.ApplyMatrixTitle ),
                AdvancedMessageBoxButton.YesNo, MessageBoxImage.Warning, AdvancedMessageBoxResult.No );

            if ( result == AdvancedMessageBoxResult.No )
            {
                return;
            }

            // Applies the FirstAndSecondToAll preset once the prompt has not been answered No.
            InputMatrixModel.SetPreset( Blocks.InputMatrix.MatrixPresetEnum.FirstAndSecondToAll );
        }
        #endregion
    }
}
