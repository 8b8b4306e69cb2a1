using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common._Amplifier.Interfaces;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// One Dante (or AES67) transmit channel of a Flexa amplifier: which input channel and DSP
    /// tap it carries (with a second source for a mono mix), its gain and label. A route left
    /// automatic is given a source by the installation system; IsShared marks a route that
    /// carries a source shared with other devices.
    /// </summary>
    public class DanteRoute : BlockBase, IDanteRoute
    {
        public const string MONO_MIX_RESTRICT_ID = "dantetxmonomix";

        private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>
        {
            { DalroVio.Audio.Common.Components.StateDetailsEnum.Gain, new NumericalChangeableStateDetails(0.0, -60.0, 0.0, 0.1, 1.0, UnitMeasure.Decibel) },
        };

        private bool m_isShared;

        public DanteRoute(string blockId, IComponentContainer parent, int globalIndex)
            : base(blockId, null, parent, null, null, globalIndex)
        {
            Gain = new Gain(this, GetStateDetails<double>(DalroVio.Audio.Common.Components.StateDetailsEnum.Gain), x => InvokeCommand(new SetGain(x, $"{GetBlockPath()}.Gain")), IsNotInitializing, nameof(Gain));
            AddComponent(Gain);

            // The index of the input channel the route carries, from 0 (printed from 1).
            Channel = new RemoteableComponent.WithCommand<int>(this, new StateDetails<int>(0), x => InvokeCommand(new SetIntValue(x, $"{GetBlockPath()}.Channel")), IsNotInitializing, nameof(Channel));
            AddComponent(Channel);

            MonoMixSecondSource = new RestrictedRemoteableComponent.WithCommand<int>(this, new StateDetails<int>(-1), x => InvokeCommand(new SetIntValue(x, $"{GetBlockPath()}.MonoMixSecondSource")), IsNotInitializing, MONO_MIX_RESTRICT_ID, nameof(MonoMixSecondSource));
            AddComponent(MonoMixSecondSource);

            DspTap = new RemoteableComponent.WithCommand<DspTapType>(this, new StateDetails<DspTapType>(default(DspTapType)), x => InvokeCommand(new SetEnumValue(x, $"{GetBlockPath()}.DspTap")), IsNotInitializing, nameof(DspTap));
            AddComponent(DspTap);

            Label = new RemoteComponent<string>(this, new StateDetails<string>(string.Empty), nameof(Label));
            AddComponent(Label);

            IsAutomatic = new EditableComponent<bool>(this, new StateDetails<bool>(true)) { Name = nameof(IsAutomatic) };
            AddComponent(IsAutomatic);

            IsAvailable = new RemoteComponent<bool>(this, new StateDetails<bool>(true), nameof(IsAvailable));
            AddComponent(IsAvailable);
        }

        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            return m_StateDetailsRegister.TryGetValue(objectId, out var details) ? details as IStateDetails<T> : base.GetStateDetailsInternal<T>(objectId);
        }

        public Gain Gain { get; }

        public RemoteableComponent.WithCommand<int> Channel { get; }

        public RestrictedRemoteableComponent.WithCommand<int> MonoMixSecondSource { get; }

        public RemoteableComponent.WithCommand<DspTapType> DspTap { get; }

        public RemoteComponent<string> Label { get; }

        public EditableComponent<bool> IsAutomatic { get; }

        public RemoteComponent<bool> IsAvailable { get; }

        public bool IsShared
        {
            get { return m_isShared; }
            set
            {
                if (m_isShared == value)
                    return;

                m_isShared = value;
                OnPropertyChanged(nameof(IsShared));
            }
        }

        /// <summary>
        /// Sends the transmit label of the channel; the label shows once the device reports it.
        /// </summary>
        public void SetLabel(string label)
        {
            InvokeCommand(new SetDanteTxLabelCommand(GlobalIndex, label));
        }
    }
}
