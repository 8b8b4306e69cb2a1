/*
 * An abstract audio block with five remotely controllable settings: a low-pass slope choice, a
 * low-pass frequency, a high-pass frequency, an enable flag and a gain. The constructor builds
 * each component from a static register of state details and gives it a delegate that invokes a
 * command addressed by the block path. It then adds the components to the block and links the two
 * frequency components so that the low-pass stays at least MIN_RANGE_DIFF above the high-pass.
 * GenerateDictionary and ReadDictionary convert the settings to and from a string-keyed
 * dictionary. GetStateDetailsInternal serves the register's entries before falling back to the
 * base block.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using static DalroVio.Audio.Common.Equalizers.Filters.Helpers.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Generic;
using DalroVio.Generic;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Blocks.Harmonics
{
    public abstract class BaseHarmonicGenerator : BlockBase
    {
        /// <summary>
        /// Keys for this block's own entries in the register, which sit alongside the shared Gain
        /// and Enable keys from the common components.
        /// </summary>
        public enum StateDetailsEnum
        {
            LoPassSlope = 0,

            FrequencyLoPass = 1,

            FrequencyHighPass = 2
        }

        public RemoteableComponent.WithCommand<SourcePass> LoPassSlope { get; set; }

        public RemoteableComponent.WithCommand<double> FrequencyLoPass { get; set; }

        public RemoteableComponent.WithCommand<double> FrequencyHighPass { get; set; }

        public Enable Enable { get; set; }

        public Gain Gain { get; set; }

        /// <summary>
        /// Smallest gap in hertz the low-pass frequency must keep above the high-pass frequency.
        /// </summary>
        public const int MIN_RANGE_DIFF = 20;

        /// <summary>
        /// Shared by every instance. The high-pass entry opens with 20 and the low-pass entry with
        /// 40, so the starting pair is exactly MIN_RANGE_DIFF apart, and both frequency entries use
        /// FrequencyChanger.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>{{ Common.Components.StateDetailsEnum.Gain, new NumericalChangeableStateDetails(0, -48, 0, 0.1, 1, UnitMeasure.Decibel)}, { Common.Components.StateDetailsEnum.Enable, new BooleanStateDetails(false)}, { StateDetailsEnum.LoPassSlope, new EnumerableStateDetails<SourcePass>(SourcePass._12, new EnumerableValueCoercer<SourcePass>())}, { StateDetailsEnum.FrequencyHighPass, new NumericalChangeableStateDetails(20, 10, 60, 1, 5, FrequencyChanger, UnitMeasure.Hertz)}, { StateDetailsEnum.FrequencyLoPass, new NumericalChangeableStateDetails(40, 30, 80, 1, 5, FrequencyChanger, UnitMeasure.Hertz)}};

        protected BaseHarmonicGenerator(string blockId, IComponentContainer parent)
            : base(blockId, parent)
        {
            // Each command path is GetBlockPath() followed by the same name that is passed as the
            // component's last argument.
            LoPassSlope = new RemoteableComponent.WithCommand<SourcePass>(this, this.GetStateDetails<SourcePass>(StateDetailsEnum.LoPassSlope), delegate (SourcePass x)
            {
                this.InvokeCommand(new SetEnumValue(x, GetBlockPath() + ".LoPassSlope"));
            }, IsNotInitializing, "LoPassSlope");
            Enable = new Enable(this, this.GetStateDetails<bool>(Common.Components.StateDetailsEnum.Enable), delegate (bool value)
            {
                this.InvokeCommand(new SetEnable(value, GetBlockPath() + ".Enable"));
            }, IsNotInitializing, "Enable");
            Gain = new Gain(this, this.GetStateDetails<double>(Common.Components.StateDetailsEnum.Gain), delegate (double x)
            {
                this.InvokeCommand(new SetGain(x, GetBlockPath() + ".Gain"));
            }, IsNotInitializing, "Gain");
            FrequencyLoPass = new RemoteableComponent.WithCommand<double>(this, this.GetStateDetails<double>(StateDetailsEnum.FrequencyLoPass), delegate (double x)
            {
                this.InvokeCommand(new SetDoubleValue(x, GetBlockPath() + ".FrequencyLoPass"));
            }, IsNotInitializing, "FrequencyLoPass");
            FrequencyHighPass = new RemoteableComponent.WithCommand<double>(this, this.GetStateDetails<double>(StateDetailsEnum.FrequencyHighPass), delegate (double x)
            {
                this.InvokeCommand(new SetDoubleValue(x, GetBlockPath() + ".FrequencyHighPass"));
            }, IsNotInitializing, "FrequencyHighPass");
            AddComponent(LoPassSlope);
            AddComponent(Enable);
            AddComponent(Gain);
            AddComponent(FrequencyLoPass);
            AddComponent(FrequencyHighPass);
            // Subscribing comes after both frequency components exist, because each handler reads
            // both of them.
            FrequencyHighPass.PropertyChanged += FrequencyHighPass_PropertyChanged;
            FrequencyLoPass.PropertyChanged += FrequencyLoPass_PropertyChanged;
        }

        /// <summary>
        /// If a new low-pass value leaves too small a gap, the high-pass value is pulled down to
        /// restore the gap exactly. For example, a low-pass of 35 against a high-pass of 20 leaves
        /// a gap of 15, so the high-pass becomes 35 - 20 = 15.
        /// </summary>
        private void FrequencyLoPass_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EditableState" && !frequencyCanChange())
            {
                // Detaching the high-pass handler stops it from reacting to this adjustment by
                // writing back to the low-pass. It is reattached right after the write.
                FrequencyHighPass.PropertyChanged -= FrequencyHighPass_PropertyChanged;
                FrequencyHighPass.EditableState = FrequencyLoPass.EditableState - MIN_RANGE_DIFF;
                FrequencyHighPass.PropertyChanged += FrequencyHighPass_PropertyChanged;
            }
        }

        /// <summary>
        /// Mirror of the low-pass handler. A high-pass of 30 against a low-pass of 40 leaves a gap
        /// of 10, so the low-pass is pushed up to 30 + 20 = 50.
        /// </summary>
        private void FrequencyHighPass_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EditableState" && !frequencyCanChange())
            {
                FrequencyLoPass.PropertyChanged -= FrequencyLoPass_PropertyChanged;
                FrequencyLoPass.EditableState = FrequencyHighPass.EditableState + MIN_RANGE_DIFF;
                FrequencyLoPass.PropertyChanged += FrequencyLoPass_PropertyChanged;
            }
        }

        /// <summary>
        /// A gap exactly equal to MIN_RANGE_DIFF counts as allowed, so neither handler adjusts
        /// anything in that case.
        /// </summary>
        private bool frequencyCanChange()
        {
            return FrequencyLoPass.EditableState - FrequencyHighPass.EditableState >= MIN_RANGE_DIFF;
        }

        /// <summary>
        /// The method is virtual so derived blocks can add their own keys. The slope is stored as
        /// its integer value rather than its name.
        /// </summary>
        internal virtual Dictionary<string, object> GenerateDictionary()
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("LoPassSlope", (int)LoPassSlope.EditableState);
            dictionary.Add("FrequencyLoPass", FrequencyLoPass.EditableState);
            dictionary.Add("FrequencyHighPass", FrequencyHighPass.EditableState);
            dictionary.Add("Enable", Enable.EditableState);
            dictionary.Add("Gain", Gain.EditableState);
            return dictionary;
        }

        /// <summary>
        /// A null dictionary changes nothing, and a missing key leaves that setting as it is.
        /// Enum.Parse on ToString() accepts either a numeric string or a member name for the slope.
        /// </summary>
        internal virtual void ReadDictionary(Dictionary<string, object> info)
        {
            if (info != null)
            {
                if (info.ContainsKey("LoPassSlope"))
                {
                    LoPassSlope.EditableState = (SourcePass)Enum.Parse(typeof(SourcePass), info["LoPassSlope"].ToString());
                }
                if (info.ContainsKey("FrequencyLoPass"))
                {
                    // The frequencies, Gain and Enable are unboxed directly, so each stored value
                    // must be a boxed double or bool. A boxed int would throw
                    // InvalidCastException. Each assignment can trigger the frequency handlers, so
                    // a stored pair closer than MIN_RANGE_DIFF is widened as it is read.
                    FrequencyLoPass.EditableState = (double)info["FrequencyLoPass"];
                }
                if (info.ContainsKey("FrequencyHighPass"))
                {
                    FrequencyHighPass.EditableState = (double)info["FrequencyHighPass"];
                }
                if (info.ContainsKey("Enable"))
                {
                    Enable.EditableState = (bool)info["Enable"];
                }
                if (info.ContainsKey("Gain"))
                {
                    Gain.EditableState = (double)info["Gain"];
                }
            }
        }

        /// <summary>
        /// Entries in the register take precedence over the base block's. The `as` cast returns
        /// null when T does not match the type the entry was registered with.
        /// </summary>
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                return m_stateDetailsRegister[objectId] as IStateDetails<T>;
            }
            return base.GetStateDetailsInternal<T>(objectId);
        }
    }
}
