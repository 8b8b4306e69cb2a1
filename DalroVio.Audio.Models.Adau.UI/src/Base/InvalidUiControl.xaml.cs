/*
 * Lets the user replace the preset of the module held in the DataContext. A click takes the entry
 * chosen in cmbPresets. When the module's current slot is locked, it first checks the typed
 * password against the device. It then imports the entry through the device as the module's
 * current preset.
 */
#region USING_DIRECTIVES

using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.Adau.Localization;
using DalroVio.Globalization;
using DalroVio.Audio.Common.Localization;

#endregion // USING_DIRECTIVES

namespace DalroVio.Audio.Models.Adau.UI.Base
{
    /// <summary>
    /// Interaction logic for InvalidUiControl.xaml
    /// </summary>
    public partial class InvalidUiControl
    {
        #region INSTANCE_CONSTRUCTORS

        /// <inheritdoc cref="InvalidUiControl" />
        public InvalidUiControl()
        {
            InitializeComponent();
        }

        #endregion INSTANCE_CONSTRUCTORS

        #region INSTANCE_METHODS

        /// <summary> Called when btnReplacePreset clicked </summary>
        /// <param name="sender"> The object source from this call originates. </param>
        /// <param name="e"> Data Associated with event. </param>
        private void btnReplacePreset_Click(object sender, RoutedEventArgs e)
        {
            var module = DataContext as AdauBasedModule;
            if (cmbPresets.SelectedItem is PresetEntry entry)
            {
                bool loadPreset = true;

                // A locked slot needs a password the device accepts; on failure an error box is
                // shown and nothing is imported. An unlocked slot skips the check.
                if (module.CurrentSlotIsLocked && !module.Device.CheckLockingPassword(txtPassword.Password))
                {
                    MessageBox.Show(LocalizationManager.GetResource<string>(TextKeysAdau.PresetUnlockingPasswordIsWrong), LocalizationManager.GetResource<string>(AudioCommonTextKeys.Error), MessageBoxButton.OK, MessageBoxImage.Error);
                    loadPreset = false;
                }

                if (loadPreset)
                {
                    // The selected entry itself is changed to target the current preset of this
                    // module before import, and the typed password is passed along with it.
                    entry.Id = Constants.CURRENT_PRESET;
                    entry.ModuleId = (uint)module.Index;
                    module.Device.PresetImport(entry, txtPassword.Password);
                }
            }
        }

        #endregion INSTANCE_METHODS
    }
}
