/*
 * Defines a group entity that adds an input equalizer child to the basic group, and the model that
 * creates that entity and answers state-detail queries for it. The model's static constructor
 * fills one shared dictionary that maps each state descriptor to a details object, and it does
 * this once for the type. GetStateDetails and TryGetStateDetails look in that dictionary first and
 * pass any other descriptor to the base model. CreateEntity builds an AdvancedGroup from the
 * model; the group's InitializeChildren override creates the equalizer, and its GetChildren
 * override lists the equalizer after the inherited children.
 */
namespace DalroVio.Audio.Models.Groups
{
    using DalroVio.Audio.Common.InputEqualizer;
    using DalroVio.Entities;
    using DalroVio.Generic;
    using DalroVio.Globalization;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

	/// <summary>
	/// Object instance class.
	/// </summary>
	public class AdvancedGroup : BasicGroup
	{
		#region Fields
		/// <summary>
		/// Created in InitializeChildren. It stays null until that override has run, and
		/// InputEqualizer returns that null as it is.
		/// </summary>
		private GroupInputEqualizer m_InputEqualizer;

		#endregion

		#region Object Properties

		public GroupInputEqualizer InputEqualizer
		{
			get { return m_InputEqualizer; }
		}		
		#endregion

		#region Constructor

		/// <summary>
		/// Creates an entity instance using the given model.
		/// </summary>
		/// <param name="model">An entity model, wich is the blueprint to create the entity representation.</param>
		/// <param name="guid">An unique identifier to associate with the entity instance.</param>
		internal AdvancedGroup(AdvancedGroupModel model, Guid? guid)
			: base(model, guid)
		{
            // These run after the base constructor, so they replace any colors that constructor
            // assigned.
            Color = System.Windows.Media.Colors.PaleTurquoise;
            AlternateColor = System.Windows.Media.Colors.PeachPuff;
		}

		#endregion

		/// <summary>
		/// Runs the base initialization first, then creates the equalizer and calls Initialize with
		/// this group, so the equalizer is set up only after base.InitializeChildren has returned.
		/// </summary>
		protected override void InitializeChildren()
		{
			base.InitializeChildren();

			m_InputEqualizer = new GroupInputEqualizer();
			m_InputEqualizer.Initialize(this);
		}

        /// <summary>
        /// Puts the base call in an ordinary method, so the GetChildren iterator below can reach
        /// the inherited list without calling base itself.
        /// </summary>
        private IEnumerable<IComponentContainer> GetBaseChildren()
        {
            return base.GetChildren();
        }

        /// <summary>
        /// Yields lazily: the inherited children come first, in their base order, and the input
        /// equalizer always comes last. Nothing runs until enumeration, so m_InputEqualizer is read
        /// at that time; if InitializeChildren has not run yet, the final item yielded is null.
        /// </summary>
        protected override IEnumerable<IComponentContainer> GetChildren()
        {
            foreach (IComponentContainer child in GetBaseChildren())
            {
                yield return child;
            }

            yield return m_InputEqualizer;
        }

		#region Properties
		/// <summary>
		/// Hides the inherited Model member with the new keyword. It returns the same base value,
		/// so callers get the same object through either member.
		/// </summary>
		new public IComponentAwareEntityModel Model
		{
			get { return base.Model; }
		}
		#endregion
	}
	
	/// <summary>
	/// This is your entity class.
	/// </summary>
	public class AdvancedGroupModel : BasicGroupModel
	{
		public const string UNIQUE_ID = "STANDARD_GROUP";

        /// <summary>
        /// Shared by every model instance. It is filled once in the static constructor and after
        /// that only read by the two lookup methods. Keys are the descriptors' Instance singletons.
        /// </summary>
        private static readonly Dictionary<DalroVio.Entities.Components.StateDescriptor, DalroVio.Entities.Components.IStateDetails> m_StateDetailsRegister;

        /// <summary>
        /// Each entry pairs a descriptor with a details object built for that same descriptor
        /// instance. Dictionary.Add throws on a repeated key, so adding a descriptor twice would
        /// make the static constructor fail and leave the type unusable.
        /// </summary>
        static AdvancedGroupModel()
        {
            m_StateDetailsRegister = new Dictionary<DalroVio.Entities.Components.StateDescriptor, DalroVio.Entities.Components.IStateDetails>();
            // The allowed layer modes are all values declared in InputEqualizerLayerMode, taken
            // from Enum.GetValues, and Compound is the default.
            m_StateDetailsRegister.Add(DalroVio.Audio.Models.Components.Descriptors.LayerModeStateDescriptor.Instance,
                new DalroVio.Audio.Components.Details.EnumerableStateDetails<DalroVio.Audio.Common.InputEqualizer.InputEqualizerLayerMode>(
                    DalroVio.Audio.Models.Components.Descriptors.LayerModeStateDescriptor.Instance,
                    InputEqualizerLayerMode.Compound,
                    new EnumerableValueCoercer<InputEqualizerLayerMode>(Enum.GetValues(typeof(InputEqualizerLayerMode)).Cast<InputEqualizerLayerMode>())));

            m_StateDetailsRegister.Add(DalroVio.Audio.Models.Components.Descriptors.InputEqualizerGainStateDescriptor.Instance,
                new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(
                    DalroVio.Audio.Models.Components.Descriptors.InputEqualizerGainStateDescriptor.Instance,
                    0, -40, 15, 0.1, 1, UnitMeasure.Decibel));

            m_StateDetailsRegister.Add(DalroVio.Audio.Models.Components.Descriptors.InputEqualizerDelayStateDescriptor.Instance,
               new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(
                    DalroVio.Audio.Models.Components.Descriptors.InputEqualizerDelayStateDescriptor.Instance,
                    0, 0, 2, 1e-05, 1e-3, UnitMeasure.Second));

            // Shelf enable details take the descriptor and a single boolean, which is true here.
            m_StateDetailsRegister.Add(DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfEnableStateDescriptor.Instance,
                new DalroVio.Audio.Components.Details.BooleanStateDetails(
                    DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfEnableStateDescriptor.Instance, 
                    true));

            m_StateDetailsRegister.Add(DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfTypeStateDescriptor.Instance,
                new DalroVio.Audio.Components.Details.EnumerableStateDetails<DalroVio.Audio.Common.KDSP.DualRaisedCosineShelfType>(
                    DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfTypeStateDescriptor.Instance,
					unchecked((DalroVio.Audio.Common.KDSP.DualRaisedCosineShelfType)int.MinValue),
                    new EnumerableValueCoercer<DalroVio.Audio.Common.KDSP.DualRaisedCosineShelfType>(Enum.GetValues(typeof(DalroVio.Audio.Common.KDSP.DualRaisedCosineShelfType)).Cast<DalroVio.Audio.Common.KDSP.DualRaisedCosineShelfType>())));

            // Frequencies A and B share the value 1000, the FrequencyChanger and the Hertz unit,
            // but each has its own coercer from the KDSPSeries input equalizer.
            m_StateDetailsRegister.Add(DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfFrequencyAStateDescriptor.Instance,
                new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(
                    DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfFrequencyAStateDescriptor.Instance,
                    1000,
					DalroVio.Audio.Models.KDSPSeries.InputEqualizer.FrequencyAValueCoercer.Default, DalroVio.Audio.Common.Filters.Common.FrequencyChanger,
                    UnitMeasure.Hertz));

             m_StateDetailsRegister.Add(DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfFrequencyBStateDescriptor.Instance,
                new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(
                    DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfFrequencyBStateDescriptor.Instance,
                    1000,
					DalroVio.Audio.Models.KDSPSeries.InputEqualizer.FrequencyBValueCoercer.Default, DalroVio.Audio.Common.Filters.Common.FrequencyChanger,
                    UnitMeasure.Hertz));

             // Both shelf gains use the same GainCoercer from DualRaisedCosineShelf and a value of
             // 0.
             m_StateDetailsRegister.Add(DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfGainAStateDescriptor.Instance,
                new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(
                    DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfGainAStateDescriptor.Instance,
                    0,
					DalroVio.Audio.Common.Filters.DualRaisedCosineShelf.GainCoercer,
                    UnitMeasure.Decibel));

             m_StateDetailsRegister.Add(DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfGainBStateDescriptor.Instance,
                new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(
                    DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfGainBStateDescriptor.Instance,
                    0,
					DalroVio.Audio.Common.Filters.DualRaisedCosineShelf.GainCoercer,
                    UnitMeasure.Decibel));

             // Slopes A and B differ only in their coercer, and each uses 1 as its first value.
             m_StateDetailsRegister.Add(DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfSlopeAStateDescriptor.Instance,
                new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(
                    DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfSlopeAStateDescriptor.Instance,
                    1,
					DalroVio.Audio.Models.KDSPSeries.InputEqualizer.SlopeAValueCoercer.Default,
                    UnitMeasure.DecibelPerOctave));

             m_StateDetailsRegister.Add(DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfSlopeBStateDescriptor.Instance,
                new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(
                    DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfSlopeBStateDescriptor.Instance,
                    1,
					DalroVio.Audio.Models.KDSPSeries.InputEqualizer.SlopeBValueCoercer.Default,
                    UnitMeasure.DecibelPerOctave));

             m_StateDetailsRegister.Add(DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfBoundaryGainStateDescriptor.Instance,
                new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(
                    DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfBoundaryGainStateDescriptor.Instance,
                    -30,
                    -40, -30, 1,
                    1,
                    DalroVio.Globalization.UnitMeasure.Decibel));

             // The high slope accepts only the six listed values and the low slope only the three
             // listed. 1.66 is in both lists, so both can start from the same default.
             m_StateDetailsRegister.Add(DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfBoundaryHighSlopeStateDescriptor.Instance,
                new DalroVio.Audio.Components.Details.EnumerableStateDetails<double>(DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfBoundaryHighSlopeStateDescriptor.Instance,
                    1.66,
                    new DalroVio.Generic.DoubleEnumerableValueCoercer(new[] { 1.11, 1.33, 1.66, 2.22, 3.33, 6.66 })));

             m_StateDetailsRegister.Add(DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfBoundaryLowSlopeStateDescriptor.Instance,
                new DalroVio.Audio.Components.Details.EnumerableStateDetails<double>(DalroVio.Audio.Models.Components.Descriptors.DualRaisedCosineShelfBoundaryLowSlopeStateDescriptor.Instance,
                    1.66,
                    new DalroVio.Generic.DoubleEnumerableValueCoercer(new[] { 1.66, 2.5, 5 })));
        }

		#region Object Properties

		/// <summary>
		/// The name of the object that the user will see.
		/// </summary>
		public override string Name
		{
			get { return "Advanced group"; }
		}

		/// <summary>
		/// A unique id of the object.
		/// Project maintainers shall reserve a range of ids and shall avoid to use the same id of the samples
		/// Armonia.SDK.Samples.Entities
		/// </summary>
		public override string UniqueId
		{
			get { return UNIQUE_ID; }
		}

		/// <summary>
		/// Gets the object browsable description.
		/// </summary>
		public override string Description
		{
			get { return "A group used to control output attenuation, mute and input processing parameters"; }
		}

		#endregion

		/// <summary>
		/// Main function used to instantiate an entity.
		/// </summary>
		/// <param name="guid">
		/// The unique entity's identifier.
		/// If null, a new one will be generated by the system, otherwise the given one will be used.
		/// </param>
		/// <returns>The newly created instance</returns>
		public override IEntity CreateEntity(Guid? guid)
		{
			return new AdvancedGroup(this, guid);
		}

        /// <summary>
        /// Checks the register first and the base model second. The cast is not checked against T,
        /// so asking for a registered descriptor with a details type it does not implement throws
        /// InvalidCastException; it does not fall back to the base model.
        /// </summary>
        public override T GetStateDetails<T>(DalroVio.Entities.Components.StateDescriptor descriptor)
        {
            DalroVio.Entities.Components.IStateDetails details;
            if (m_StateDetailsRegister.TryGetValue(descriptor, out details))
            {
                return (T)details;
            }

            return base.GetStateDetails<T>(descriptor);
        }

        /// <summary>
        /// Unlike GetStateDetails, a registered entry of the wrong type is not an error here. The
        /// type test fails, the query goes on to the base model, and that model's answer, true or
        /// false, is returned.
        /// </summary>
        public override bool TryGetStateDetails<T>(DalroVio.Entities.Components.StateDescriptor descriptor, out T details)
        {
            DalroVio.Entities.Components.IStateDetails details2;
            if (m_StateDetailsRegister.TryGetValue(descriptor, out details2) && details2 is T)
            {
                details = (T)details2;
                return true;
            }

            return base.TryGetStateDetails<T>(descriptor, out details);
        }
	}
}
