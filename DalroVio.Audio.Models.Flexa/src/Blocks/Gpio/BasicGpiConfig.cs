using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.Flexa.Blocks.Gpio
{
    /// <summary>
    /// Concrete GPI configuration that keeps one int component, "mode.{i}", per GPI. A value of 0
    /// maps to GpiMode.None and any other value maps to HandledBy4221. Changing a mode component
    /// goes through TriggersGpisUpdate_PropertyChanged, which schedules the base's
    /// UpdateGpisFromConfig. That call then asks EvaluateGpiMode for each GPI. In the other
    /// direction, a GPI mode change reaches InnerUpdateConfigFromGpis, which writes 1 or 0 back
    /// into the matching component. The static register overrides the details for
    /// Gpi.StateDetails.Mode, limiting it to the range from None to HandledBy4221.
    /// </summary>
    public class BasicGpiConfig : GpiConfigBase
    {
        #region Fields
        private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister;

        private readonly List<IntComponent> m_modes;
        #endregion

        #region Constructors
        static BasicGpiConfig()
        {
            m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>
            { 
                { Gpi.StateDetails.Mode, new EnumerableStateDetails<GpiMode>(GpiMode.None, GpiMode.None, GpiMode.HandledBy4221) },
            };
        }

        public BasicGpiConfig(string blockId, IComponentContainer parent, int numberOfGpi)
            : base(blockId, parent, numberOfGpi)
        {
            var modes = new List<IntComponent>();
            for (var i = 0; i < numberOfGpi; i++)
            {
                var id = $"mode.{i}";
                // Each mode component gets its own fresh StateDetails<int>.
                var mode = new IntComponent(this, new StateDetails<int>(), value => InvokeCommand(new SetIntValue(value, $"{GetBlockPath()}.{id}")), IsNotInitializing, id)
                {
                    GlobalIndex = i
                };
                // This subscription is undone in DisposeComponents. Without that, the handler
                // would keep the block referenced after disposal.
                mode.PropertyChanged += TriggersGpisUpdate_PropertyChanged;
                AddComponent(mode);
                modes.Add(mode);
            }
            m_modes = modes;
        }
        #endregion

        #region Overriden Methods
        protected override void DisposeComponents()
        {
            foreach (var m_mode in m_modes)
            {
                m_mode.PropertyChanged -= TriggersGpisUpdate_PropertyChanged;
            }
            base.DisposeComponents();
        }

        protected override GpiMode EvaluateGpiMode(Gpi gpi)
        {
            // The component is matched by GlobalIndex, not by list position. A GPI with no
            // matching component gets None.
            var component = m_modes.FirstOrDefault(x => x.GlobalIndex == gpi.GlobalIndex);
            if (component != null)
            {
                var editableState = component.EditableState;
                // Example: 0 gives None, while 1, 5 or -1 all give HandledBy4221.
                switch (editableState)
                {
                    case 0:
                        return GpiMode.None;
                    default:
                        return GpiMode.HandledBy4221;
                }
            }
            return GpiMode.None;
        }

        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> stateDetails;

            if (m_StateDetailsRegister.ContainsKey(objectId))
            {
                stateDetails = m_StateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                stateDetails = base.GetStateDetailsInternal<T>(objectId);
            }

            return stateDetails;
        }

        protected override void InnerUpdateConfigFromGpis()
        {
            foreach (var mode in m_modes)
            {
                var gpi = Gpis
                    .FirstOrDefault(x => x.GlobalIndex == mode.GlobalIndex);
                if (gpi != null)
                {
                    // The comparison is exact equality, so any GPI mode other than HandledBy4221
                    // writes 0. Writing here raises the component's PropertyChanged, which
                    // schedules UpdateGpisFromConfig.
                    mode.EditableState = (gpi.Mode.EditableState == GpiMode.HandledBy4221) ? 1 : 0;
                }
                else
                {
                    // A mode component with no GPI of the same GlobalIndex is reset to 0.
                    mode.EditableState = 0;
                }
            }
        }
        #endregion
    }
}
