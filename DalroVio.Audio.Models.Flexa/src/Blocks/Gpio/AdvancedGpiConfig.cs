/*
 * Keeps two views of the same GPI routing in step: a set of integer components, one per function,
 * each holding the GPI index that drives it, and a GpiMode flag set held on each Gpi. The
 * constructor builds the components: per-GPI 4221 slots, per-input-channel source-selection
 * force/polarity/priority, per-output-channel VCA/mute/mute-polarity, and single standby and
 * VCA-master entries. Each component sends a SetIntValue command addressed by block path plus its
 * id when set, and reports changes through TriggersGpisUpdate_PropertyChanged. EvaluateGpiMode
 * turns component states into flags for one GPI, and InnerUpdateConfigFromGpis rebuilds the
 * component states from all GPI flags.
 */
namespace DalroVio.Audio.Models.Flexa.Blocks.Gpio {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DalroVio.Audio.Common.Components;
    using DalroVio.Audio.Components.Details;
    using DalroVio.Entities;
    using DalroVio.Entities.Components;
    using DalroVio.Entities.Components.Base;
    using DalroVio.Entities.Components.Generic;
    using DalroVio.Entities.Extensions;
    using DalroVio.Extensions;
    using Common.Commands;

    /// <summary>
    /// GPI configuration with options for
    /// - GPIO-activated VCA or MUTE channels
    /// - GPIO-activated 4221 resets
    /// - GPIO-activated audio source selection and polarity
    /// </summary>
    public class AdvancedGpiConfig : GpiConfigBase {

        /// <summary>
        /// Restriction ids handed to RestrictedIntComponent: mute polarities use the mute one,
        /// while the source-selection force, polarity and priority components all share the
        /// source-selection one.
        /// </summary>
        public const string MUTE_POLARITY_GPI_RESTRICTION_ID = "mute_polarity_gpi";
        public const string SOURCE_SELECTION_GPI_RESTRICTION_ID = "source_selection_gpi";

        // placeholder state for all gpi modes. Using a subset of GpiMode to mimic the calculations performed in Flexa.
        // The target state is supposed to be a mutually exclusive one, i.e. a bitwise masked set, on the GpiMode enumerator
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails> {
            {
                Gpi.StateDetails.Mode,
                new StateDetails<GpiMode> (GpiMode.None)
            }
        };

        /// <summary>
        /// Position i here is the flag for the component at list position i, so
        /// InnerUpdateConfigFromGpis can look up m_mutes[i] directly, e.g. Mute3 at position 2 maps
        /// to m_mutes[2].
        /// </summary>
        public static readonly GpiMode[] MuteModes = {
            GpiMode.Mute1,
            GpiMode.Mute2,
            GpiMode.Mute3,
            GpiMode.Mute4,
            GpiMode.Mute5,
            GpiMode.Mute6,
            GpiMode.Mute7,
            GpiMode.Mute8
        };

        /// <summary>
        /// Same position-to-list mapping as MuteModes, used against m_ssForces, m_ssForcePolarities
        /// and m_ssForcePriorities.
        /// </summary>
        public static readonly GpiMode[] SsForceModes = {
            GpiMode.SsForce1,
            GpiMode.SsForce2,
            GpiMode.SsForce3,
            GpiMode.SsForce4,
            GpiMode.SsForce5,
            GpiMode.SsForce6,
            GpiMode.SsForce7,
            GpiMode.SsForce8
        };

        /// <summary>
        /// Same position-to-list mapping as MuteModes, used against m_vcas.
        /// </summary>
        public static readonly GpiMode[] VcaModes = {
            GpiMode.Vca1,
            GpiMode.Vca2,
            GpiMode.Vca3,
            GpiMode.Vca4,
            GpiMode.Vca5,
            GpiMode.Vca6,
            GpiMode.Vca7,
            GpiMode.Vca8
        };

        /// <summary>
        /// One entry per GPI; its state is the GPI index it serves, and a negative state marks it
        /// as free for InnerUpdateConfigFromGpis to hand out.
        /// </summary>
        private readonly List<IntComponent> m_f4221s;
        /// <summary>
        /// Polarity and priority lists run parallel to their mute or force lists: entry i belongs
        /// to the function at position i.
        /// </summary>
        private readonly List<RestrictedIntComponent> m_mutePolarities;
        private readonly List<IntComponent> m_mutes;
        private readonly List<RestrictedIntComponent> m_ssForcePolarities;
        private readonly List<RestrictedIntComponent> m_ssForcePriorities;
        private readonly List<RestrictedIntComponent> m_ssForces;
        private readonly List<IntComponent> m_vcas;

        public IReadOnlyList<IntComponent> F4221s => m_f4221s;
        public IReadOnlyList<RestrictedIntComponent> MutePolarities => m_mutePolarities;
        public IReadOnlyList<IntComponent> Mutes => m_mutes;
        public IntComponent Standby { get; }
        public IReadOnlyList<RestrictedIntComponent> SsForcePolarities => m_ssForcePolarities;
        public IReadOnlyList<RestrictedIntComponent> SsForcePriorities => m_ssForcePriorities;
        public IReadOnlyList<RestrictedIntComponent> SsForces => m_ssForces;
        public IntComponent VcaMaster { get; }
        public IReadOnlyList<IntComponent> Vcas => m_vcas;

        /// <summary>
        /// Creates every component and wires each to a command and to the GPI-update handler; base
        /// construction must already have produced the Gpis collection, because GPIs 6 and 7 are
        /// looked up at the end.
        /// </summary>
        public AdvancedGpiConfig(string blockId, IComponentContainer parent, int numberOfGpi)
            : base(blockId, parent, numberOfGpi)
        {

            // Assignment components range from -1 to 7: -1 compares equal to no GPI index, and 0
            // to 7 match a Gpi.GlobalIndex.
            RangedStateDetails<int> disabledGpiStateDetails =
                new RangedStateDetails<int>(-1, -1, 7);
            // Polarity is a 0/1 value; only 1 adds a polarity flag in EvaluateGpiMode.
            RangedStateDetails<int> positiveGpiStateDetails = new RangedStateDetails<int> (0, 0, 1);
            // Priority ranges over 0 to 3; EvaluateGpiMode turns 0, 1 and 2 into priority flags,
            // and 3 adds none.
            RangedStateDetails<int> priorityGpiStateDetails = new RangedStateDetails<int> (3, 0, 3);

            List<IntComponent> f4221List = new List<IntComponent>();

            // One 4221 slot per GPI, so every GPI can be served at once when all are flagged
            // HandledBy4221.
            for (int i = 0; i < numberOfGpi; i++)
            {
                string componentId = "f4221." + i;
                // The lambda captures this iteration's componentId, so each component addresses
                // its own path, e.g. "<block path>.f4221.2" for i = 2.
                IntComponent f4221 = new IntComponent(
                    this,
                    disabledGpiStateDetails,
                    value => InvokeCommand(new SetIntValue(value, GetBlockPath() + "." + componentId)),
                    IsNotInitializing,
                    componentId
                ) {
                    // GlobalIndex records the list position; EvaluateGpiMode switches on it to
                    // choose which numbered flag to set.
                    GlobalIndex = i
                };
                // Any change to this assignment runs the shared handler, so the GPI modes can be
                // brought back in line with the components.
                f4221.PropertyChanged += TriggersGpisUpdate_PropertyChanged;
                AddComponent(f4221);
                f4221List.Add(f4221);
            }

            this.m_f4221s = f4221List;

            List<IntComponent> vcaList = new List<IntComponent>();
            List<IntComponent> muteList = new List<IntComponent>();
            List<RestrictedIntComponent> mutePolarityList = new List<RestrictedIntComponent>();
            List<RestrictedIntComponent> ssForceList = new List<RestrictedIntComponent>();
            List<RestrictedIntComponent> ssPriorityList = new List<RestrictedIntComponent>();
            List<RestrictedIntComponent> ssPolarityList = new List<RestrictedIntComponent>();

            // Channel-based components exist only under a Flexa root; otherwise these lists stay
            // empty and the loops over them in EvaluateGpiMode add nothing.
            Flexa flexaRoot = RootEntity as Flexa;
            if (flexaRoot != null)
            {
                // Source-selection force, polarity and priority are created together per input
                // channel, so index i refers to the same channel in all three lists.
                for (int i = 0; i < flexaRoot.NumberOfInputChannels; i++)
                {
                    string ssForceId = "ssforce." + i;
                    RestrictedIntComponent ssForce = new RestrictedIntComponent(
                        this,
                        disabledGpiStateDetails,
                        SOURCE_SELECTION_GPI_RESTRICTION_ID,
                        value => InvokeCommand(new SetIntValue(value, GetBlockPath() + "." + ssForceId)),
                        IsNotInitializing,
                        ssForceId
                    ) { GlobalIndex = i };
                    ssForce.PropertyChanged += TriggersGpisUpdate_PropertyChanged;
                    AddComponent(ssForce);
                    ssForceList.Add(ssForce);

                    string ssForcePolarityId = "ssforcepolarity." + i;
                    RestrictedIntComponent ssPolarity = new RestrictedIntComponent(
                        this,
                        positiveGpiStateDetails,
                        SOURCE_SELECTION_GPI_RESTRICTION_ID,
                        value => InvokeCommand(new SetIntValue(value, GetBlockPath() + "." + ssForcePolarityId)),
                        IsNotInitializing,
                        ssForcePolarityId
                    ) { GlobalIndex = i };
                    ssPolarity.PropertyChanged += TriggersGpisUpdate_PropertyChanged;
                    AddComponent(ssPolarity);
                    ssPolarityList.Add(ssPolarity);

                    string ssPriorityId = "ssforcepriority." + i;
                    RestrictedIntComponent ssPriority = new RestrictedIntComponent(
                        this,
                        priorityGpiStateDetails,
                        SOURCE_SELECTION_GPI_RESTRICTION_ID,
                        value => InvokeCommand(new SetIntValue(value, GetBlockPath() + "." + ssPriorityId)),
                        IsNotInitializing,
                        ssPriorityId
                    ) { GlobalIndex = i };
                    ssPriority.PropertyChanged += TriggersGpisUpdate_PropertyChanged;
                    AddComponent(ssPriority);
                    ssPriorityList.Add(ssPriority);
                }

                // VCA, mute and mute polarity are created together per output channel, keeping
                // index i aligned across the three lists.
                for (int i = 0; i < flexaRoot.NumberOfOutputChannels; i++)
                {
                    string vcaId = "vca." + i;
                    IntComponent vca = new IntComponent(
                        this,
                        disabledGpiStateDetails,
                        value => InvokeCommand(new SetIntValue(value, GetBlockPath() + "." + vcaId)),
                        IsNotInitializing,
                        vcaId
                    ) { GlobalIndex = i };
                    vca.PropertyChanged += TriggersGpisUpdate_PropertyChanged;
                    AddComponent(vca);
                    vcaList.Add(vca);

                    string muteId = "mute." + i;
                    IntComponent mute = new IntComponent(
                        this,
                        disabledGpiStateDetails,
                        value => InvokeCommand(new SetIntValue(value, GetBlockPath() + "." + muteId)),
                        IsNotInitializing,
                        muteId
                    ) { GlobalIndex = i };
                    mute.PropertyChanged += TriggersGpisUpdate_PropertyChanged;
                    AddComponent(mute);
                    muteList.Add(mute);

                    string mpId = "mutepolarity." + i;
                    RestrictedIntComponent mute_pol = new RestrictedIntComponent(
                        this,
                        positiveGpiStateDetails,
                        MUTE_POLARITY_GPI_RESTRICTION_ID,
                        value => InvokeCommand(new SetIntValue(value, GetBlockPath() + "." + mpId)),
                        IsNotInitializing,
                        mpId
                    ) { GlobalIndex = i };
                    mute_pol.PropertyChanged += TriggersGpisUpdate_PropertyChanged;
                    AddComponent(mute_pol);
                    mutePolarityList.Add(mute_pol);
                }
            }

            m_vcas = vcaList;
            m_mutes = muteList;
            m_mutePolarities = mutePolarityList;
            m_ssForces = ssForceList;
            m_ssForcePriorities = ssPriorityList;
            m_ssForcePolarities = ssPolarityList;

            // Standby is built with 7 as its first range value, matching GPI 7, which is then made
            // non-assignable.
            Standby = new IntComponent(
                this,
                new RangedStateDetails<int>(7, -1, 7),
                value => InvokeCommand(new SetIntValue(value, GetBlockPath() + ".standby")),
                IsNotInitializing,
                "standby"
            );
            Standby.PropertyChanged += TriggersGpisUpdate_PropertyChanged;
            // Gpis.First throws InvalidOperationException when no GPI has GlobalIndex 7, so this
            // constructor needs at least that GPI.
            Gpis.First(x => x.GlobalIndex == 7).IsAssignable = false;

            // VCA master is built with 6 as its first range value, the GPI reserved on the last
            // line of the constructor.
            VcaMaster = new IntComponent (
                this,
                new RangedStateDetails<int> (
                    6,
                    -1,
                    7
                ),
                value => InvokeCommand (new SetIntValue (value, GetBlockPath () + ".vcamaster")),
                IsNotInitializing,
                "vcamaster"
            );
            VcaMaster.PropertyChanged += TriggersGpisUpdate_PropertyChanged;
            AddComponent (VcaMaster);
            // As with standby, this requires a GPI with GlobalIndex 6 to exist, or First throws.
            Gpis.First (x => x.GlobalIndex == 6).IsAssignable = false;
        }

        /// <summary>
        /// Detaches the handler from the listed components before the base teardown runs, so their
        /// later property changes no longer reach this config.
        /// </summary>
        protected override void DisposeComponents()
        {
            foreach (IntComponent component in m_vcas.Merge(m_f4221s).Merge(m_mutes).Merge(Standby))
            {
                component.PropertyChanged -= TriggersGpisUpdate_PropertyChanged;
            }

            base.DisposeComponents();
        }

        /// <summary>
        /// Builds a GPI's flags by OR-ing in one flag for every component whose state equals this
        /// GPI's index, e.g. VCA at position 2 and mute at position 0 both set to 4 give Vca3 |
        /// Mute1 for GPI 4.
        /// </summary>
        protected override GpiMode EvaluateGpiMode(Gpi gpi)
        {
            GpiMode mode = GpiMode.None;

            // Several VCAs may point at the same GPI; each adds its own flag, so one GPI can carry
            // several functions.
            foreach (IntComponent vca in m_vcas)
            {
                if (vca.EditableState != gpi.GlobalIndex)
                {
                    continue;
                }

                // GlobalIndex values outside 0 to 7 match no case and add no flag.
                switch(vca.GlobalIndex)
                {
                    case 0:
                        mode = mode | GpiMode.Vca1;
                        break;

                    case 1:
                        mode = mode | GpiMode.Vca2;
                        break;

                    case 2:
                        mode = mode | GpiMode.Vca3;
                        break;

                    case 3:
                        mode = mode | GpiMode.Vca4;
                        break;

                    case 4:
                        mode = mode | GpiMode.Vca5;
                        break;

                    case 5:
                        mode = mode | GpiMode.Vca6;
                        break;

                    case 6:
                        mode = mode | GpiMode.Vca7;
                        break;

                    case 7:
                        mode = mode | GpiMode.Vca8;
                        break;


                }
            }

            // An index loop, not foreach, so the polarity at the same position can be read.
            for (int i = 0; i < m_mutes.Count; i++)
            {
                IntComponent mute = m_mutes[i];

                if (mute.EditableState != gpi.GlobalIndex)
                {
                    continue;
                }

                switch(mute.GlobalIndex)
                {
                    case 0:
                        mode = mode | GpiMode.Mute1;
                        break;

                    case 1:
                        mode = mode | GpiMode.Mute2;
                        break;

                    case 2:
                        mode = mode | GpiMode.Mute3;
                        break;

                    case 3:
                        mode = mode | GpiMode.Mute4;
                        break;

                    case 4:
                        mode = mode | GpiMode.Mute5;
                        break;

                    case 5:
                        mode = mode | GpiMode.Mute6;
                        break;

                    case 6:
                        mode = mode | GpiMode.Mute7;
                        break;

                    case 7:
                        mode = mode | GpiMode.Mute8;
                        break;
                }

                // ElementAtOrDefault gives null when the polarity list is shorter, so a missing
                // polarity adds nothing. MutePolarity is one flag per GPI: if mutes 0 and 1 share
                // GPI 3 and only mute 0 has polarity 1, the result is still Mute1 | Mute2 |
                // MutePolarity.
                RestrictedIntComponent polarity = m_mutePolarities.ElementAtOrDefault(i);
                if (polarity != null && polarity.EditableState == 1)
                {
                    mode = mode | GpiMode.MutePolarity;
                }
            }

            // Follows the mute pattern and also reads the channel's priority; like polarity, the
            // priority flag is shared by every force on this GPI.
            for (int i = 0; i < m_ssForces.Count; i++)
            {
                RestrictedIntComponent ssForce = m_ssForces[i];

                if (ssForce.EditableState != gpi.GlobalIndex)
                {
                    continue;
                }

                switch(ssForce.GlobalIndex)
                {
                    case 0:
                        mode = mode | GpiMode.SsForce1;
                        break;

                    case 1:
                        mode = mode | GpiMode.SsForce2;
                        break;

                    case 2:
                        mode = mode | GpiMode.SsForce3;
                        break;

                    case 3:
                        mode = mode | GpiMode.SsForce4;
                        break;

                    case 4:
                        mode = mode | GpiMode.SsForce5;
                        break;

                    case 5:
                        mode = mode | GpiMode.SsForce6;
                        break;

                    case 6:
                        mode = mode | GpiMode.SsForce7;
                        break;

                    case 7:
                        mode = mode | GpiMode.SsForce8;
                        break;
                }

                RestrictedIntComponent polarity = m_ssForcePolarities.ElementAtOrDefault(i);
                if (polarity != null && polarity.EditableState == 1)
                {
                    mode = mode | GpiMode.SsForcePolarity;
                }

                // The mapping is reversed: state 2 gives Priority1, 1 gives Priority2, 0 gives
                // Priority3. InnerUpdateConfigFromGpis undoes the same mapping.
                RestrictedIntComponent priority = m_ssForcePriorities.ElementAtOrDefault(i);
                if (priority != null)
                {
                    switch (priority.EditableState)
                    {
                        case 0:
                            mode = mode | GpiMode.SsForcePriority3;
                            break;

                        case 1:
                            mode = mode | GpiMode.SsForcePriority2;
                            break;

                        case 2:
                            mode = mode | GpiMode.SsForcePriority1;
                            break;

                        // State 3 and any other value leave the mode unchanged.
                        default:
                            mode = mode | GpiMode.None;
                            break;
                    }
                }
            }

            // A GPI counts as handled by a 4221 only when some slot points at it and the GPI is
            // also assigned.
            if (m_f4221s.Any(f4221 => f4221.EditableState == gpi.GlobalIndex) && gpi.IsAssigned)
            {
                mode = mode | GpiMode.HandledBy4221;
            }

            // Standby and VCA master are single components, so each contributes at most one flag
            // per GPI.
            mode = mode | (Standby.EditableState == gpi.GlobalIndex ? GpiMode.StandbyTrigger : GpiMode.None);
            mode = mode | (VcaMaster.EditableState == gpi.GlobalIndex ? GpiMode.VcaMaster : GpiMode.None);
            return mode;
        }

        /// <summary>
        /// Lookups for keys in the static register get the shared GpiMode details (starting at
        /// None); every other key falls through to the base class.
        /// </summary>
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId) {
            IStateDetails<T> returnValue;
            IStateDetails iStateDetails;
            if (m_stateDetailsRegister.TryGetValue (objectId, out iStateDetails)) {
                // The as cast yields null when T does not match GpiMode for the registered entry.
                returnValue = iStateDetails as IStateDetails<T>;
            } else {
                returnValue = base.GetStateDetailsInternal<T> (objectId);
            }
            return returnValue;
        }

        /// <summary>
        /// Reverse of EvaluateGpiMode: rebuilds every component's state from the GPI mode flags.
        /// </summary>
        protected override void InnerUpdateConfigFromGpis()
        {
            // Reset comes first, so a function whose flag was removed from every GPI loses its old
            // assignment instead of keeping it.
            foreach (IntComponent component in m_vcas.Merge(m_f4221s).Merge(m_mutes).Merge(m_mutePolarities).Merge(m_ssForces).Merge(m_ssForcePolarities).Merge(m_ssForcePriorities).Merge(Standby))
            {
                component.ResetEditableState();
            }

            // GPIs are visited in order, so if two GPIs carry the same function flag, the later
            // GPI's index wins.
            foreach (Gpi gpi in Gpis)
            {
                for (int i = 0; i < VcaModes.Length; i++)
                {
                    if (gpi.Mode.EditableState.HasFlag(VcaModes[i]))
                    {
                        m_vcas[i].EditableState = gpi.GlobalIndex;
                    }
                }

                for (int i = 0; i < MuteModes.Length; i++)
                {
                    if (gpi.Mode.EditableState.HasFlag(MuteModes[i]))
                    {
                        m_mutes[i].EditableState = gpi.GlobalIndex;
                        // Polarity is only ever raised to 1 here; a channel without the flag keeps
                        // whatever value the reset left.
                        if (gpi.Mode.EditableState.HasFlag(GpiMode.MutePolarity))
                        {
                            m_mutePolarities[i].EditableState = 1;
                        }
                    }
                }

                for (int i = 0; i < SsForceModes.Length; i++)
                {
                    if (gpi.Mode.EditableState.HasFlag(SsForceModes[i]))
                    {
                        m_ssForces[i].EditableState = gpi.GlobalIndex;
                        if (gpi.Mode.EditableState.HasFlag(GpiMode.SsForcePolarity))
                        {
                            m_ssForcePolarities[i].EditableState = 1;
                        }
                        // Checked from Priority1 down, so if several priority flags are set the
                        // highest wins; with none set, the priority keeps its reset value.
                        if (gpi.Mode.EditableState.HasFlag(GpiMode.SsForcePriority1))
                        {
                            m_ssForcePriorities[i].EditableState = 2;
                        }
                        else if (gpi.Mode.EditableState.HasFlag(GpiMode.SsForcePriority2))
                        {
                            m_ssForcePriorities[i].EditableState = 1;
                        }
                        else if (gpi.Mode.EditableState.HasFlag(GpiMode.SsForcePriority3))
                        {
                            m_ssForcePriorities[i].EditableState = 0;
                        }
                    }
                }

                // Each flagged GPI takes the first slot whose state is negative. Once all slots
                // are taken, further flagged GPIs are left without a slot.
                if (gpi.Mode.EditableState.HasFlag(GpiMode.HandledBy4221))
                {
                    IntComponent availableF4221 = m_f4221s.FirstOrDefault(x => x.EditableState < 0);
                    if (availableF4221 != null)
                    {
                        availableF4221.EditableState = gpi.GlobalIndex;
                    }
                }

                // Standby and VCA master take the index of the last GPI carrying their flag, as
                // the loop runs in order.
                if (gpi.Mode.EditableState.HasFlag(GpiMode.StandbyTrigger))
                {
                    Standby.EditableState = gpi.GlobalIndex;
                }

                if (gpi.Mode.EditableState.HasFlag(GpiMode.VcaMaster))
                {
                    VcaMaster.EditableState = gpi.GlobalIndex;
                }
            }
        }
    }
}
