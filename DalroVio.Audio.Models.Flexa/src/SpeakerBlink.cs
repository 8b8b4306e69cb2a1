/*
 * Defines a block with three editable settings for a speaker pilot-tone blink: a support flag, a
 * frequency and a gain. InnerInitialize creates each component, names it with one of the string
 * constants and registers it with the block. The IHaveSpeakerPilotToneBlink members then read the
 * current EditableState of those components, so they work only after initialization.
 */
using DalroVio.Audio.Common;


using DalroVio.Entities;

using DalroVio.Audio.Components.Details;

using DalroVio.Audio.Entities.RoutingLayout.Interfaces;

using DalroVio.BaseImplementations;

using DalroVio.Entities.Components;

using DalroVio.Entities.Components.Base;

using DalroVio.Globalization;






namespace DalroVio.Audio.Models.Flexa
{
    public class SpeakerBlink : BlockBase, IHaveSpeakerPilotToneBlink
    {

        /// <summary>
        /// These are the component names assigned in InnerInitialize, and code that finds
        /// components by name must use these exact strings.
        /// </summary>
        public const string FREQUENCY_NAME = "frequency";
        public const string GAIN_NAME = "gain";
        public const string IS_SUPPORTED_NAME = "issupported";


        /// <summary>
        /// The explicit interface members return plain values instead of components; each reads a
        /// property that stays null until InnerInitialize runs, so reading one earlier throws a
        /// NullReferenceException.
        /// </summary>
        double IHaveSpeakerPilotToneBlink.Frequency { get => Frequency.EditableState; }
        double IHaveSpeakerPilotToneBlink.Gain { get => Gain.EditableState; }
        bool IHaveSpeakerPilotToneBlink.IsSupported { get => IsSupported.EditableState; }

        public EditableComponent<double> Frequency { get; private set; }
        public EditableComponent<double> Gain { get; private set; }
        public EditableComponent<bool> IsSupported { get; private set; }

        public SpeakerBlink(string blockId, IComponentContainer parent) : base(blockId, parent) { }

        protected override void InnerInitialize()
        {
            base.InnerInitialize();


            // The support flag starts from state details built with false.
            EditableComponent<bool> ic = new EditableComponent<bool>(this,
                                                                     new StateDetails<bool>(false))
            {
                Name = IS_SUPPORTED_NAME
            };

            IsSupported = ic;

            // Each component is stored in its property before AddComponent, so the property and
            // the registered child are the same instance.
            this.AddComponent(IsSupported);
            
            // Frequency uses numeric state details tagged with the Hertz unit; the five leading
            // numbers are passed by position, in the order the details constructor defines.
            EditableComponent<double> fc = new EditableComponent<double>(this,
                                                                         new NumericalChangeableStateDetails(20000d,
                                                                                                             20d,
                                                                                                             22000d,
                                                                                                             1d,
                                                                                                             5d,
                                                                                                             UnitMeasure.Hertz))
            {
                Name = FREQUENCY_NAME
            };

            Frequency = fc;



            this.AddComponent(Frequency);



            // Gain is built the same way as frequency but is tagged with the Volt unit.
            EditableComponent< double > gc = new EditableComponent<double>(this,
                                                                           new NumericalChangeableStateDetails(2d,
                                                                                                               0.1d,
                                                                                                               40d,
                                                                                                               0.1d,
                                                                                                               1d,
                                                                                                               UnitMeasure.Volt))
            {
                Name = GAIN_NAME
            };

            Gain = gc;



            this.AddComponent(Gain);
        }
    }
}
