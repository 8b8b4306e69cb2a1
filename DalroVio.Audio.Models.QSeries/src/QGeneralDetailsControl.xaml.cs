/*
 * General tab of a Q amplifier that keeps both channels of each module at the same output
 * attenuation. When one channel's editable attenuation state changes, the handler copies it to the
 * other channel of the same module. A per-module flag stops that copy from echoing back. Handlers
 * for modules 0 and 1 are removed when the control unloads.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.DSeries;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Extensions;
using DalroVio.Generic;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.QSeries
{
    /// <summary>
    /// Logica di interazione per QGeneralDetailsControl.xaml
    /// </summary>
    public partial class QGeneralDetailsControl : UserControl
    {
        #region Members
        /// <summary>
        /// One flag per module, the first for module 0 and the second for module 1; each is false
        /// only while a copy into that module runs.
        /// </summary>
        bool m_PropagateOutputAttenuationChange1 = true;
        bool m_PropagateOutputAttenuationChange2 = true;
        #endregion

        public QGeneralDetailsControl()
        {
            InitializeComponent();

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        void OnUnloaded(object sender, RoutedEventArgs e)
        {
            DetachEvents(0);
            DetachEvents(1);
        }
        void OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Expects the data context to be an Amplifier whose module at this index has at least two
        /// DChannel channels; otherwise indexing or the cast throws. A non-Amplifier context does
        /// nothing.
        /// </summary>
        private void AttachEvents(int module)
        {
            Amplifier amp = DataContext as Amplifier;

            if (amp != null)
            {
                DChannel ch1 = (DChannel)amp.Modules[module].Channels[0];
                DChannel ch2 = (DChannel)amp.Modules[module].Channels[1];

                ch1.OutputAttenuation.PropertyChanged += OnOutputAttenuationPropertyChanged;
                ch2.OutputAttenuation.PropertyChanged += OnOutputAttenuationPropertyChanged;
            }
        }
        /// <summary>
        /// Reads the data context at call time, so handlers are removed from whatever amplifier is
        /// set when the control unloads.
        /// </summary>
        private void DetachEvents(int module)
        {
            Amplifier amp = DataContext as Amplifier;

            if (amp != null)
            {
                DChannel ch1 = (DChannel)amp.Modules[module].Channels[0];
                DChannel ch2 = (DChannel)amp.Modules[module].Channels[1];

                ch1.OutputAttenuation.PropertyChanged -= OnOutputAttenuationPropertyChanged;
                ch2.OutputAttenuation.PropertyChanged -= OnOutputAttenuationPropertyChanged;
            }
        }

        /// <summary>
        /// A new output attenuation on one channel of a module is copied to the other channel of
        /// the same module; the module's flag keeps the copy from bouncing back.
        /// </summary>
        private void OnOutputAttenuationPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Amplifier amp = DataContext as Amplifier;

            // Only EditableState changes are copied; other notifications from the attenuation
            // component are ignored.
            if (e.PropertyName != "EditableState" || amp == null)
            {
                return;
            }

            // Looks for the module that owns the sender, searching only modules 0 and 1, the two a
            // QAmplifier is built with.
            for (int module = 0; module < 2; module++)
            {
                DChannel ch1 = (DChannel)amp.Modules[module].Channels[0];
                DChannel ch2 = (DChannel)amp.Modules[module].Channels[1];

                if (!ReferenceEquals(sender, ch1.OutputAttenuation) && !ReferenceEquals(sender, ch2.OutputAttenuation))
                {
                    continue;
                }
                // A false flag means this event came from our own copy into that module, so
                // returning here stops the echo.
                if (!(module == 0 ? m_PropagateOutputAttenuationChange1 : m_PropagateOutputAttenuationChange2))
                {
                    return;
                }

                // Example: a new value on module 1's first channel makes ch1 the source and ch2
                // the target; setting ch2 raises this handler again, which then stops at the flag
                // check.
                DChannel source = ReferenceEquals(sender, ch1.OutputAttenuation) ? ch1 : ch2;
                DChannel target = ReferenceEquals(source, ch1) ? ch2 : ch1;

                // The flag is restored in finally so that a failing set cannot leave propagation
                // off for that module.
                SetPropagate(module, false);
                try
                {
                    target.OutputAttenuation.SafeSetEditableState(source.OutputAttenuation.BaseEditableState);
                }
                finally
                {
                    SetPropagate(module, true);
                }
                // The sender belongs to one module only, so the search ends at the first match.
                return;
            }
        }

        private void SetPropagate(int module, bool value)
        {
            if (module == 0)
            {
                m_PropagateOutputAttenuationChange1 = value;
            }
            else
            {
                m_PropagateOutputAttenuationChange2 = value;
            }
        }
    }
}
