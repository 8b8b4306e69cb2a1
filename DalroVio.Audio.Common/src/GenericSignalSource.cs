/*
 * Models one signal source block that exposes remote presence and clip flags plus peak and RMS
 * meters, with the peak meter holding the RMS meter as its secondary. State details for Enable,
 * SignalPresence and SignalClip come from a static registry shared by all instances. Other ids,
 * such as the meter ids from BaseSignalOutput, fall through to the base block's lookup. The
 * constructor builds every component through GetStateDetails, so both lookup paths must answer
 * when an instance is created.
 */
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using System;
using System.ComponentModel;
using System.Collections.Generic;


namespace DalroVio.Audio.Common
{
    public class GenericSignalSource : BlockBase, ISignalSource
    {
        public enum StateDetailsEnum
        {
            SignalPresence,
            SignalClip
        }

        #region Registry of state details

        /// <summary>
        /// Shared by every instance: Enable defaults to true, while presence and clip default to
        /// false.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>()
        {
            {Components.StateDetailsEnum.Enable,        new BooleanStateDetails(true) },
            {StateDetailsEnum.SignalPresence,           new BooleanStateDetails(false) },
            {StateDetailsEnum.SignalClip,               new BooleanStateDetails(false) },
        };

        #endregion Registry of state details

        /// <summary>
        /// Appends a user-facing number; e.g. GlobalIndexForUser 3 with Offset 2 yields the base
        /// description followed by " 5".
        /// </summary>
        public override string Description => base.Description + " " + (GlobalIndexForUser + Offset).ToString();
        public int AbsoluteId { get; set; }
        public int Offset { get; private set; }

        public ISignalSourceGroup SignalSourceGroup { get; set; }
        public IRemoteComponent<bool> SignalPresence { get; private set; }
        public IRemoteComponent<bool> SignalClip { get; private set; }
        public Meter VPeak { get; private set; }
        public Meter VRms { get; private set; }

        public GenericSignalSource(string blockId, IComponentContainer parent, int offset = 0) : base(blockId, parent)
        {
            Offset = offset;
            SignalPresence = new RemoteComponent<bool>(this, this.GetStateDetails<bool>(StateDetailsEnum.SignalPresence));
            SignalClip = new RemoteComponent<bool>(this, this.GetStateDetails<bool>(StateDetailsEnum.SignalClip));
            VRms = new Components.Meter(this, this.GetStateDetails<double>(BaseSignalOutput.StateDetailsEnum.VRms), "VRms");
            VPeak = new Components.Meter(this, this.GetStateDetails<double>(BaseSignalOutput.StateDetailsEnum.VPeak), nameof(VPeak))
            {
                SecondaryMeter = VRms
            };
        }

        /// <summary>
        /// A registry hit is cast with as, so asking for a registered id with the wrong T (say
        /// double for SignalClip) returns null instead of falling back to the base lookup.
        /// </summary>
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> result;

            if (m_StateDetailsRegister.ContainsKey(objectId))
            {
                result = m_StateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                result = base.GetStateDetailsInternal<T>(objectId);
            }

            return result;
        }

        /// <summary>
        /// The format argument is ignored; the snapshot text is just AbsoluteId, e.g. "17".
        /// </summary>
        public string ToFlexaSnapshotString(string format = "")
        {
            return AbsoluteId.ToString();
        }
    }
}
