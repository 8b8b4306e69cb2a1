/*
 * Holds an energy-save feature's settings as editable components and creates one status block per
 * module. Each setting takes its default and limits from the static register through
 * GetStateDetails, which falls back to the base class for ids not in the register. Editing a
 * setting invokes a command addressed by the block path plus the property name, and each component
 * also gets the IsNotInitializing predicate. EnergySaveEnable is built as a restricted component
 * with the "energysaveenable" key, while the other settings are plain.
 */
using DalroVio.Audio.Common; 
using DalroVio.Entities;
using System;
using System.Collections.Generic; 
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using DalroVio.Audio.Common.Commands;
using DalroVio.Entities.Components.Base;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Common.Equalizers.Filters.Components;
using DalroVio.Audio.Common.Equalizers.Commands;
using DalroVio.Audio.Common.Components; 
using DalroVio.Audio.Common.Equalizers;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    public class EnergySave : BlockBase  
    {
        public enum StateDetails
        {
            FilterFrequency,
            FilterEnable,
            ActivationThreshold,
            ActivationTime,
            EnergySaveEnable
        }

        /// <summary>
        /// Shared by all instances; in the numerical entries the first three values act as default,
        /// minimum and maximum, so FilterFrequency starts at 70 Hz within 20 to 1000 Hz and
        /// ActivationTime at 1800 s within 60 to 3600 s.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>
        {
            {
                StateDetails.FilterEnable,
                new BooleanStateDetails(false)
            },
            {
                StateDetails.EnergySaveEnable,
                new BooleanStateDetails(false)
            },
            {
                StateDetails.FilterFrequency, new NumericalChangeableStateDetails(70.0, 20.0, 1000.0, 1.0, 5.0, UnitMeasure.Hertz)
            },
            {
                StateDetails.ActivationThreshold, new NumericalChangeableStateDetails(0.07, 0.001, 1.0, 0.001, 0.1, UnitMeasure.Volt)
            },
            {
                StateDetails.ActivationTime, new NumericalChangeableStateDetails(1800.0, 60.0, 3600.0, 60.0, 120.0, UnitMeasure.Second)
            },
        };

        public Enable FilterEnable { get; private set; }
        public Frequency FilterFrequency { get; private set; }

        public Threshold ActivationTime { get; private set; }

        public Threshold ActivationThreshold { get; private set; }

        public List<EnergySaveModuleStatus> ModulesStatus { get; private set; }

        public Enable EnergySaveEnable { get; private set; }

        /// <summary>
        /// Constructor.
        /// Initializes the instance.
        /// </summary>
        public EnergySave(
            string blockId,
            int nModules,
            IComponentContainer parent) : this(
                blockId, nModules, null,
                parent)
        { }

        /// <summary>
        /// Constructor.
        /// Initializes the instance.
        /// </summary>
        public EnergySave(
            string blockId,
            int nModules,
            IEnumerable<IComponent>? components,
            IComponentContainer parent) : base(
                blockId,
                components,
                parent)
        {
            // The lambda reads FilterEnable.EditableState only when a change is sent, after this
            // assignment has finished, so the component can refer to itself; with a block path P
            // the command targets "P.FilterEnable".
            FilterEnable = new(
                this,
                GetStateDetails<bool>(StateDetails.FilterEnable),
                value => InvokeCommand(new SetEnable(
                    value,
                    GetBlockPath() + $".{nameof(FilterEnable)}",
                    FilterEnable.EditableState)),
                IsNotInitializing,
                nameof(FilterEnable));

            AddComponent(FilterEnable);

            FilterFrequency = new(
                this,
                GetStateDetails<double>(StateDetails.FilterFrequency),
                value => InvokeCommand(new SetFrequency(
                    value,
                    GetBlockPath() + $".{nameof(FilterFrequency)}")),
                IsNotInitializing,
                nameof(FilterFrequency));

            AddComponent(FilterFrequency);

            ActivationThreshold = new(
                this,
                GetStateDetails<double>(StateDetails.ActivationThreshold),
                value => InvokeCommand(new SetThreshold(
                    value,
                    GetBlockPath() + $".{nameof(ActivationThreshold)}")),
                IsNotInitializing,
                nameof(ActivationThreshold));

            AddComponent(ActivationThreshold);

            // ActivationTime sends the same SetThreshold command type as ActivationThreshold, so
            // only the ".ActivationTime" path suffix tells the device which value changed.
            ActivationTime = new(
                this,
                GetStateDetails<double>(StateDetails.ActivationTime),
                value => InvokeCommand(new SetThreshold(
                    value,
                    GetBlockPath() + $".{nameof(ActivationTime)}")),
                IsNotInitializing,
                nameof(ActivationTime));

            AddComponent(ActivationTime);

            // Same pattern as FilterEnable, except that the component is restricted under the
            // "energysaveenable" key and passes its own EditableState along with the new value.
            EnergySaveEnable = new RestrictedEnable(
                this,
                GetStateDetails<bool>(StateDetails.EnergySaveEnable),
                "energysaveenable",
                value => InvokeCommand(new SetEnable(
                    value,
                    GetBlockPath() + $".{nameof(EnergySaveEnable)}",
                    EnergySaveEnable.EditableState)),
                IsNotInitializing,
                nameof(EnergySaveEnable));

            AddComponent(EnergySaveEnable);

            // Module blocks get ids "Modules.0" up to "Modules.{n-1}" and a GlobalIndex equal to
            // their position; an nModules of zero or less leaves the list empty.
            ModulesStatus = new List<EnergySaveModuleStatus>();
            for (int i = 0; i < nModules; ++i)
            {
                var module = new EnergySaveModuleStatus("Modules." + i.ToString(), this);
                module.GlobalIndex = i;
                ModulesStatus.Add(module);
            }
        }

        protected override void InnerInitialize()
        {
            base.InnerInitialize();
        }

        protected override string GetContainerDescription()
        {
            return "EnergySave settings";
        }

        /// <summary>
        /// Looks the id up in the static register and casts to the requested type; asking for the
        /// wrong type, such as bool details for FilterFrequency, gives null rather than an
        /// exception.
        /// </summary>
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId) 
        {
            if (m_StateDetailsRegister.ContainsKey(objectId))
            {
                return m_StateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                return base.GetStateDetailsInternal<T>(objectId); 
            }
        }
    }
}
