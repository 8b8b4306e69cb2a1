/*
 * Builds a flat array of the channels a user may work with, keeping only channels that are active
 * and whose ChannelVisibility is Unlocked. It accepts three input shapes, tried in order: a single
 * channel, whose amplifier's modules are all scanned; an array of modules; or an observable
 * collection of channels. Null or any other type returns Binding.DoNothing. The shared instance
 * comes from Default.
 */
using DalroVio.Audio.Common.DSP4;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace DalroVio.Audio.Models.DSP4.UI.Converters
{
    internal class ChannelToChannelsListConverter : IValueConverter
    {
        public static ChannelToChannelsListConverter Default
        {
            get { return Instancer._Instance; }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One list serves all three branches. Each matching branch returns at once, so no
            // channel is added twice.
            var lista_canali = new List<DSP4Channel>();

            var channel = value as DSP4Channel;
            if (channel != null)
            {
                // A single channel stands for its whole amplifier, so the result holds channels
                // from every module, not just the channel's own module.
                var moduli = channel.Module.Amplifier.Modules;

                // If the amplifier has no module list, control falls to the type checks below. A
                // DSP4Channel matches none of them, so the result is DoNothing.
                if (moduli != null)
                {
                    foreach (var modulo in moduli)
                    {
                        lista_canali.AddRange(modulo.Channels.Where(
                            c => c.ChannelVisibility.EditableState == LockingType.Unlocked && c.IsItemActive));
                    }

                    // An array is returned even when it is empty, for example when every channel
                    // is locked or inactive.
                    return lista_canali.ToArray();
                }
            }

            var modules = value as DSP4Module[];
            if (modules != null)
            {
                foreach (var modulo in modules)
                {
                    lista_canali.AddRange(modulo.Channels.Where(
                        c => c.ChannelVisibility.EditableState == LockingType.Unlocked && c.IsItemActive));
                }

                return lista_canali.ToArray();
            }

            var channels = value as SimpleObservableCollection<DSP4Channel>;
            if (channels != null)
            {
                lista_canali.AddRange(channels.Where(c => c.ChannelVisibility.EditableState == LockingType.Unlocked && c.IsItemActive));

                return lista_canali.ToArray();
            }

            // Null or an unrecognised type keeps the target unchanged.
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a input equalizer array to a modue array");
        }

        #region INSTANCER

        private static class Instancer
        {
            internal static readonly ChannelToChannelsListConverter _Instance;

            static Instancer()
            {
                _Instance = new ChannelToChannelsListConverter();
            }
        }

        #endregion
    }
}
