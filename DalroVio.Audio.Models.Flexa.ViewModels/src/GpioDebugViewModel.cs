/*
 * Holds a Flexa model with the first AdvancedGpiConfig and AdvancedGpoConfig children found under
 * it, for GPIO debugging, and reads both once at construction.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Windows;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Models.Flexa.Blocks.Gpio;
using DalroVio.Collections;
using DalroVio.Entities;
using DalroVio.MVVM;
using DalroVio.MVVM.Interfaces;
using System.Linq;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    public class GpioDebugViewModel
    {
        public Flexa Model { get; }

        public AdvancedGpiConfig AdvGpiConfig { get; }

        public AdvancedGpoConfig AdvGpoConfig { get; }

        /// <summary>
        /// Either config is null if the model has no child of that type, and children added later
        /// are not picked up.
        /// </summary>
        public GpioDebugViewModel(Flexa flexa)
        {
            this.Model = flexa;

            this.AdvGpiConfig = flexa.FindChildren<AdvancedGpiConfig>().FirstOrDefault();
            this.AdvGpoConfig = flexa.FindChildren<AdvancedGpoConfig>().FirstOrDefault();
        }
    }
}
