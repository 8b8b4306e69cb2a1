/*
 * Holds a speaker's rated power and impedance as editable values (both 0 at start) and owns a list
 * of child RatedPowerTaps blocks. Both values and the taps are exposed through two parallel
 * interface contracts that read the same state. Each child lives in two places at once: the
 * private observable list and the block's child blocks. Adding, removing and SetStatus keep these
 * two in step. FillStatusFromConfig writes a configuration into a status registry using the same
 * "tapses.N" keys that SetStatus later turns back into child blocks.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Audio.Entities.RoutingLayout.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    public class RatedPower : BlockBase, IHaveRatedPowerInfo, DalroVio.Audio.Windows.Interfaces.IHaveRatedPowerInfo
    {
        public const string POWER_NAME = "power";
        public const string IMPEDANCE_NAME = "impedance";

        public const string TAPSES_START_KEY = "tapses";
        public const string TAPSES_KEY_FORMAT = TAPSES_START_KEY + ".{0}";

        /// <summary>
        /// Kept private so callers can only change the taps through AddTaps and RemoveTaps, while
        /// Tapses gives them a read-only live view.
        /// </summary>
        private readonly ObservableCollection<RatedPowerTaps> m_tapses;

        double IHaveRatedPowerInfo.Power => Power.EditableState;

        double IHaveRatedPowerInfo.Impedance => Impedance.EditableState;

        IReadOnlyList<IHaveRatedPowerTapsInfo> IHaveRatedPowerInfo.Tapses => Tapses;

        // The same values for the routing layout's copy of the contract (042).
        double DalroVio.Audio.Windows.Interfaces.IHaveRatedPowerInfo.Power => Power.EditableState;

        double DalroVio.Audio.Windows.Interfaces.IHaveRatedPowerInfo.Impedance => Impedance.EditableState;

        IReadOnlyList<DalroVio.Audio.Windows.Interfaces.IHaveRatedPowerTapsInfo> DalroVio.Audio.Windows.Interfaces.IHaveRatedPowerInfo.Tapses => Tapses;

        public EditableComponent<double> Power { get; private set; }
        public EditableComponent<double> Impedance { get; private set; }

        public ReadOnlyObservableCollection<RatedPowerTaps> Tapses { get; private set; }

        #region Ctor

        public RatedPower(string blockId, IComponentContainer parent)
            : base(blockId, parent)
        {
            m_tapses = new ObservableCollection<RatedPowerTaps>();
            Tapses = m_tapses.AsReadOnlyObservable();

            //create power component
            var power = new EditableComponent<double>(this, new StateDetails<double>(0));
            power.Name = POWER_NAME;
            Power = power;
            AddComponent(Power);

            //create impedance component
            var impedance = new EditableComponent<double>(this, new StateDetails<double>(0));
            impedance.Name = IMPEDANCE_NAME;
            Impedance = impedance;
            AddComponent(Impedance);
        }

        #endregion

        public void AddTaps(string blockId)
        {
            // A duplicate id is ignored, so adding the same taps twice leaves one child.
            if (m_tapses.Any(x => x.Id == blockId )) return;
            
            var tapses = new RatedPowerTaps(blockId, this);
            // The child is initialized before it is registered, so it joins the list and the child
            // blocks fully built.
            tapses.Initialize();

            m_tapses.Add(tapses);
            AddBlock(tapses);
        }

        public static void FillStatusFromConfig(BaseStatus status, RatedPowerConfiguration config)
        {
            //set rated power impedance values
            status.Registry[POWER_NAME] = config.Power;
            status.Registry[IMPEDANCE_NAME] = config.Impedance;

            //make sure that the state doesn't contains rates tapses
            var key = status.Registry.Keys.Where(x => x.StartsWith(TAPSES_START_KEY)).ToList();
            foreach(var item in key)
            {
                status.Registry.Remove(item);
            }

            //then set rated power tapes status
            for (int i = 0; i < config.Tapses.Count; i++)
            {
                var taps = config.Tapses[i];
                var tapsKey = string.Format(TAPSES_KEY_FORMAT, i);
                var tapsBaseStatus = RatedPowerTaps.GetDefaultStatus(tapsKey, null);
                tapsBaseStatus.Registry["voltage"] = taps.Voltage;
                tapsBaseStatus.Registry["taps"] = taps.Taps;

                status.Registry[tapsKey] = tapsBaseStatus;
            }
        }

        public bool RemoveTaps(string blockId)
        {
            var toRemove = Tapses.FirstOrDefault(x => x.Id == blockId);
            // An unknown id yields null, which the overload turns into false.
            return RemoveTaps(toRemove);
        }

        

        public bool RemoveTaps(RatedPowerTaps toRemove)
        {
            if (toRemove == null) return false;

            var removedFromTapses = m_tapses.Remove(toRemove);
            var removedFromBlocks = RemoveBlock(toRemove);
            // The taps is disposed even if one of the removals failed. The result is true only
            // when it was found in both the list and the child blocks.
            toRemove.Dispose();
            return removedFromTapses && removedFromBlocks;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Set)
        {
            //remove rated power taps blocks
            foreach( var t in m_tapses.ToList())
            {
                RemoveTaps(t);
            }

            //populate again according to status
            var key = status.Registry.Keys.Where(k => k.StartsWith(TAPSES_START_KEY));

            foreach( var k in key)
            {
                AddTaps(k);
            }

            // The base status runs last, once a child block exists for every tapses key.
            base.SetStatus(status, operation);
        }
    }
}
