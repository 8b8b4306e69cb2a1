/*
 * Models a harmonics block that holds a master Enable, a dry-output enable and dry gain sent to
 * the device as commands, and one sub-harmonic generator child block. The master Enable follows
 * the parent speaker's type: the speaker-type handler turns it on only for a Mute type on a model
 * that supports harmonics. While Enable is off, ensrueEnables forces the dry output and the
 * sub-harmonic generator off. Harmonics support is read once at construction and gates status
 * handling: CheckBaseStatusData rejects statuses that turn on any part of an unsupported model,
 * and SetStatus throws for those. Settings round-trip through nested dictionaries via
 * GenerateDictionary and ReadDictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Windows.Speakers;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Blocks.Harmonics
{
    [Serializable]
    public class Harmonics : BlockBase, ICloneable, ISupportBaseStatusValidation
    {
        /// <summary>
        /// SUBHARMONICGEN_NAME is both the child block id and a status registry key, while
        /// HARMONICGEN_NAME is used here only as a status key checked in CheckBaseStatusData.
        /// </summary>
        public const string SUBHARMONICGEN_NAME = "subharmonicgen";
        public const string HARMONICGEN_NAME = "harmonicgen";

        /// <summary>
        /// Static and shared by every instance, so the Gain and Enable details are the same objects
        /// for all Harmonics blocks; ids not listed here fall through to the base lookup.
        /// </summary>
        static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
        {
            {StateDetailsEnum.Gain, new NumericalChangeableStateDetails(0,-48,0,.1,1,UnitMeasure.Decibel)},
            {StateDetailsEnum.Enable, new BooleanStateDetails(false)}
        };
        #region Properties

        #region 	Public Public Public 

        #region EditableComponent<bool> Enable
        /// <summary>
        /// Gets or sets the Enable. 
        /// </summary>
        /// <value>The Enable.</value>
        public EditableComponent<bool> Enable { get; set; }
        #endregion

        #region Enable DryOutEnable
        /// <summary>
        /// Gets or sets the DryOutEnable. 
        /// </summary>
        /// <value>The DryOutEnable.</value>
        public Enable DryOutEnable { get; set; }
        #endregion

        #region Gain DryGain
        /// <summary>
        /// Gets or sets the DryGain. 
        /// </summary>
        /// <value>The DryGain.</value>
        public Gain DryGain { get; set; }
        #endregion

        #region SubHarmonicGenerator SubHarmonicGen
        /// <summary>
        /// Gets or sets the SubHarmonicGen. 
        /// </summary>
        /// <value>The SubHarmonicGen.</value>
        public SubHarmonicGenerator SubHarmonicGen { get; set; }
        #endregion
        #endregion

        #region   Private Private Private   

        #region bool m_harmonicsSupported
        /// <summary>
        /// Set once in the constructor and left false when RootEntity is null, so a block without a
        /// root behaves as unsupported in the speaker-type handler, SetStatus and
        /// CheckBaseStatusData.
        /// </summary>
        readonly bool m_harmonicsSupported;
        #endregion
        #endregion

        #endregion
        #region Constructors

        #region Harmonics
        /// <summary>
        /// Initializes a new instance of the <see cref="Harmonics"/> class.
        /// </summary>
        /// <param name="blockId">The block id.</param>
        /// <param name="parent">The parent.</param>
        public Harmonics(string blockId, IComponentContainer parent)
            : base(blockId, parent)
        {

            // Each dry component reports a change as a command addressed by this block's path plus
            // its own name, for example GetBlockPath() + ".DryGain" for the gain.
            DryOutEnable = new Enable(this, GetStateDetails<bool>(StateDetailsEnum.Enable), x => InvokeCommand(new SetEnable(x, GetBlockPath() + ".DryOutEnable")), IsNotInitializing, "DryOutEnable");
            DryGain = new Gain(this, GetStateDetails<double>(StateDetailsEnum.Gain), x => InvokeCommand(new SetGain(x, GetBlockPath() + ".DryGain")), IsNotInitializing, "DryGain");
            // Enable gets no command delegate, unlike the dry components; in this file it acts
            // only through the property-changed handler and ensrueEnables.
            Enable = new EditableComponent<bool>(this, GetStateDetails<bool>(StateDetailsEnum.Enable)) { Name = "Enable" };

            AddComponent(Enable);
            AddComponent(DryOutEnable);
            AddComponent(DryGain);

            // The child id matches the "subharmonicgen" status key, so a nested status for it
            // lines up with this block.
            SubHarmonicGen = new SubHarmonicGenerator(SUBHARMONICGEN_NAME, this);
            AddBlock(SubHarmonicGen);

            // Support is decided once from the root model type and is not re-read if the model
            // changes later.
            if (RootEntity != null)
                m_harmonicsSupported = RootEntity.Model is ISupportHarmonics;

            // Subscribed here rather than in InnerInitialize, so the handler is attached before
            // any initialization runs.
            Enable.PropertyChanged += Enable_PropertyChanged;
        }
        #endregion
        #endregion

        #region Methods

        #region Private Methods Private Methods 

        #region void Enable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        /// <summary>
        /// Reacts only to EditableState changes. Under a Speaker parent, Enable is forced to equal
        /// "speaker type is Mute" and the handler returns without calling ensrueEnables. For
        /// example, if the type is Mute and Enable is set false, it is set back to true. In every
        /// other case the dependent enables are brought in line.
        /// </summary>
        void Enable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EditableState")
            {
                Speaker speakerParent = Parent as Speaker;
                if (speakerParent != null)
                {
                    var state = speakerParent.SpeakerType.EditableState == SpeakerModelType.Mute;
                    if (Enable.EditableState != state)
                    {
                        Enable.EditableState = state;
                        return;
                    }
                }
                ensrueEnables();
            }
        }
        #endregion

        #region void SpeakerType_PropertyChanged(object sender, PropertyChangedEventArgs e)
        /// <summary>
        /// Expects the sender to be an IEditableComponent&lt;SpeakerModelType&gt;, or the cast
        /// throws. On a model without harmonics support the result is always false, whatever the
        /// speaker type.
        /// </summary>
        void SpeakerType_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Enable.EditableState =
              m_harmonicsSupported &&
              ((IEditableComponent<SpeakerModelType>)sender).EditableState == SpeakerModelType.Mute;
        }
        #endregion

        /// <summary>
        /// Does nothing while Enable is on. While it is off, it switches the dry output and the
        /// sub-harmonic generator off, so neither can stay on under a disabled block.
        /// </summary>
        void ensrueEnables()
        {
            if (Enable.EditableState)
                return;

            DryOutEnable.EditableState = false;
            SubHarmonicGen.Enable.EditableState = false;
        }

        #endregion

        #region Protected Methods Protected Methods 

        #region override void DisposeComponents()
        /// <summary>
        /// Detaches from the speaker type that InnerInitialize subscribed to, so the speaker no
        /// longer holds this block through the handler.
        /// </summary>
        protected override void DisposeComponents()
        {
            base.DisposeComponents();

            Speaker speakerParent = Parent as Speaker;
            if (speakerParent != null)
                speakerParent.SpeakerType.PropertyChanged -= SpeakerType_PropertyChanged;
        }
        #endregion

        #region IStateDetails GetStateDetailsInternal(Enum objectId)
        /// <summary>
        /// Gets the state details internal.
        /// </summary>
        /// <param name="objectId">The object id.</param>
        /// <returns></returns>
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            // The `as` cast returns null, rather than falling through to the base, when T does not
            // match the registered type; for example, asking for Gain with T = bool gives null.
            if (m_stateDetailsRegister.ContainsKey(objectId))
                return m_stateDetailsRegister[objectId] as IStateDetails<T>;

            return base.GetStateDetailsInternal<T>(objectId);
        }
        #endregion
        #endregion

        #region Protected Methods Protected Methods 

        #region override void InnerInitialize()
        protected override void InnerInitialize()
        {
            base.InnerInitialize();

            Speaker speakerParent = Parent as Speaker;
            if (speakerParent != null)
            {
                // Removing before adding keeps exactly one subscription when initialization runs
                // more than once; removing a handler that was never added does nothing.
                speakerParent.SpeakerType.PropertyChanged -= SpeakerType_PropertyChanged;
                speakerParent.SpeakerType.PropertyChanged += SpeakerType_PropertyChanged;
            }
        }
        #endregion
        #endregion

        #region Public Methods Public Methods 

        #region Dictionary<string, object> GenerateDictionary()
        /// <summary>
        /// Generates the dictionary.
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> GenerateDictionary()
        {
            // Enable is not written, only the dry settings and the generator's own nested
            // dictionary under "SubHarmonicGen".
            return new Dictionary<string, object>
            {
                {"DryOutEnable", DryOutEnable.EditableState},
                {"DryGain", DryGain.EditableState},
                {"SubHarmonicGen", SubHarmonicGen.GenerateDictionary()}
            };
        }
        #endregion

        #region override void OnInitializationSucceeded(InitializationSucceededEventArgs args)
        public override void OnInitializationSucceeded(InitializationSucceededEventArgs args)
        {
            base.OnInitializationSucceeded(args);

            // Runs after the base has finished, so the enables are reconciled against the master
            // Enable state that initialization left behind.
            ensrueEnables();
        }
        #endregion

        #region void ReadDictionary(Dictionary<string, object> info)
        /// <summary>
        /// Reads the dictionary.
        /// </summary>
        /// <param name="info">The info.</param>
        public void ReadDictionary(Dictionary<string, object> info)
        {
            // Keys that are missing leave the current values untouched. The casts unbox, so the
            // stored values must be exactly bool and double; a boxed int under "DryGain" throws
            // InvalidCastException. A null info throws.
            if (info.ContainsKey("DryOutEnable"))
                DryOutEnable.EditableState = (bool)info["DryOutEnable"];
            if (info.ContainsKey("DryGain"))
                DryGain.EditableState = (double)info["DryGain"];
            // A value that is not a dictionary becomes null through `as`, and the generator then
            // returns without changing anything.
            if (info.ContainsKey("SubHarmonicGen"))
                SubHarmonicGen.ReadDictionary(info["SubHarmonicGen"] as Dictionary<string, object>);
        }
        #endregion
        #endregion

        #region IBlock Members

        public override void SetStatus(DalroVio.Entities.BaseStatus status, DalroVio.Entities.StatusOperation operation = DalroVio.Entities.StatusOperation.Detailed)
        {
            // A NotSupported status throws. A Valid status is applied only when the model supports
            // harmonics, so on other models a status that passes the check is dropped silently.
            switch (CheckBaseStatusData(status))
            {
                case BaseStatusData.NotSupported:
                    throw new InvalidDataException("Harmonics not supported");
                case BaseStatusData.Valid:
                    if(m_harmonicsSupported)
                        base.SetStatus(status, operation);
                    break;
            }
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// The constructor builds fresh components, which are then replaced with copies of
        /// DryOutEnable and DryGain and a clone of SubHarmonicGen, under the same id and parent.
        /// </summary>
        public object Clone()
        {
            return new Harmonics(Id, Parent)
            {
                DryOutEnable = DryOutEnable.Copy(),
                DryGain = DryGain.Copy(),
                SubHarmonicGen = (SubHarmonicGenerator)SubHarmonicGen.Clone(),
            };
        }

        #endregion

        #region ISupportBaseStatusValidation Members

        /// <summary>
        /// On a supported model every status is Valid without being inspected, even a null one. On
        /// an unsupported model, any true enable at the top level, under dryoutenable, or inside
        /// the subharmonicgen or harmonicgen child statuses makes it NotSupported. For example,
        /// {enable: false, subharmonicgen: {enable: true}} gives NotSupported, and SetStatus then
        /// throws.
        /// </summary>
        public DalroVio.Entities.BaseStatusData CheckBaseStatusData(DalroVio.Entities.BaseStatus status)
        {
            // A null status, a non-bool value under an enable key, or a child entry that is not a
            // BaseStatus throws inside this block on an unsupported model and ends in the catch.
            try
            {
                if (!m_harmonicsSupported)
                {
                    // Check if enabled
                    object enable;
                    if (status.Registry.TryGetValue("enable", out enable))
                        if ((bool)enable) return BaseStatusData.NotSupported;
                    if (status.Registry.TryGetValue("dryoutenable", out enable))
                        if ((bool)enable) return BaseStatusData.NotSupported;

                    // Check subharmonicgen and harmonicgen
                    if (status.Registry.TryGetValue(SUBHARMONICGEN_NAME, out enable))
                        if(((BaseStatus)enable).Registry.TryGetValue("enable", out enable))
                            if ((bool)enable) return BaseStatusData.NotSupported;

                    // Checked even though no child with this name is built here, so a status
                    // carrying an enabled harmonicgen is rejected on unsupported models.
                    if (status.Registry.TryGetValue(HARMONICGEN_NAME, out enable))
                        if (((BaseStatus)enable).Registry.TryGetValue("enable", out enable))
                            if ((bool)enable) return BaseStatusData.NotSupported;
                }
            }
            catch
            {
                // Invalid status - treat as not supported
                return BaseStatusData.NotSupported;
            }

            // Reached when the model is supported, or when no checked key is true; keys that are
            // absent or false count as valid.
            return BaseStatusData.Valid;
        }

        #endregion

        #endregion
    }
}
