/*
 * Describes one tapping entry of a rated-power block: a supply voltage (HighVoltage at start) and
 * a list of tap values (empty at start). Both are exposed through two parallel interface contracts
 * that read the same components. GetDefaultStatus gives the status of a freshly built instance.
 * RatedPower uses it as the template for each "tapses.N" entry.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Entities.RoutingLayout.Enums;
using DalroVio.Audio.Entities.RoutingLayout.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    public class RatedPowerTaps : BlockBase, IHaveRatedPowerTapsInfo, DalroVio.Audio.Windows.Interfaces.IHaveRatedPowerTapsInfo
    {

        public const string VOLTAGE_NAME = "voltage";
        public const string TAPS_NAME = "taps";

        RatedPowerTapsVoltage IHaveRatedPowerTapsInfo.Voltage => Voltage.EditableState;

        

        IReadOnlyList<double> IHaveRatedPowerTapsInfo.Taps => Taps.EditableState;

        // The same values for the routing layout's copy of the contract (042).
        RatedPowerTapsVoltage DalroVio.Audio.Windows.Interfaces.IHaveRatedPowerTapsInfo.Voltage => Voltage.EditableState;

        IReadOnlyList<double> DalroVio.Audio.Windows.Interfaces.IHaveRatedPowerTapsInfo.Taps => Taps.EditableState;

        public EditableComponent<RatedPowerTapsVoltage> Voltage { get; private set; }
        public EditableComponent<IReadOnlyList<double>> Taps { get; private set; }

        #region Ctor

        public RatedPowerTaps(string blockId, IComponentContainer parent)
            : base(blockId, parent)
        {
            //create voltage component
            var voltage = new EditableComponent<RatedPowerTapsVoltage>(this, new StateDetails<RatedPowerTapsVoltage>(RatedPowerTapsVoltage.HighVoltage));
            voltage.Name = VOLTAGE_NAME;
            Voltage = voltage;
            AddComponent(Voltage);

            //create taps component
            var impedance = new EditableComponent<IReadOnlyList<double>>(this, new StateDetails<IReadOnlyList<double>>(new List<double>()));
            impedance.Name = TAPS_NAME;
            Taps = impedance;
            AddComponent(Taps);
        }
     
        #endregion

        /// <summary>
        /// Builds a throwaway instance, initializes it, reads its status and disposes it, so the
        /// returned status holds only defaults. RatedPower calls this with a null parent.
        /// </summary>
        public static BaseStatus GetDefaultStatus(string blockId, IComponentContainer parent, StatusOperation operation = StatusOperation.Set)
        {
            RatedPowerTaps p = new RatedPowerTaps(blockId, parent);
            p.Initialize();
            var status = p.GetStatus(operation);
            p.Dispose();
            return status;
        }
    }
}
