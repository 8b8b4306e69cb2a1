using System.ComponentModel;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common
{
	/// <summary>
	/// Implements an <see cref="ISignalLink"/>. A SignalLink is <see cref="IBlock"/> representing a physical
    /// connection between and <see cref="ISignalInput"/> and an <see cref="ISignalOutput"/> objects.
	/// </summary>
	/// <seealso cref="GenericProcessingBlock" />
	/// <seealso cref="ISignalLink" />
	public class SignalLink : GenericProcessingBlock, ISignalLink
	{
		#region Fields

		private string m_Description;
		private ISignalInput m_Input;
		private ISignalOutput m_Output;

        #endregion
		
		#region Properties

		/// <summary>
		/// Stored so that the gain lambda normalizes with the same details it was built with.
		/// </summary>
		private NumericalChangeableStateDetails m_GainStateDetails;

        /// <summary>
        /// Gets or sets the input of the connection.
        /// </summary>
        /// <value>
        /// The input.
        /// </value>
        public ISignalInput Input
		{
			get { return m_Input; }
			set
			{
				// Reassigning the same input does nothing and raises no notification.
				if (Equals(value, m_Input))
					return;

				m_Input = value;

                OnPropertyChanged("Input");

				updateDescription();
			}
		}

		/// <summary>
		/// The input of the link as a signal-input block (null when the input is of another kind).
		/// </summary>
		public BaseSignalInput InputSginal => m_Input as BaseSignalInput;

		private void updateDescription()
		{
			// Missing ends show as X, so a link from input 1 with no output reads "1->X".
			var displayString = string.Format("{0}->{1}", m_Input == null ? "X" : m_Input.ID.ToString(), m_Output == null ? "X" : m_Output.ID.ToString());

			if (displayString == m_Description)
			{
				return;
			}

			m_Description = displayString;

			OnPropertyChanged("Description");
		}

		/// <summary>
		/// Gets or sets the output of the connection.
		/// </summary>
		/// <value>
		/// The output.
		/// </value>
		public ISignalOutput Output
		{
			get { return m_Output; }
			set
			{
				if (Equals(value, m_Output))
					return;

				m_Output = value;

                OnPropertyChanged("Output");

				updateDescription();
			}
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>
		/// The description.
		/// </value>
		public string Description
		{
			get { return m_Description; }
		}

		/// <summary>
		/// Gets the weight.
        /// </summary>
        /// <value>
        /// The weight.
        /// </value>
        public Gain Weight { get; private set; }

        /// <summary>
        /// Gets the mute state.
        /// </summary>
        /// <value>
        /// The mute state.
        /// </value>
        public Mute MuteState { get; private set; }

        /// <summary>
        /// Chooses which state detail gives the weight its range; the default is Gain.
        /// </summary>
        private StateDetailsEnum WeightEnum { get; set; }

        #endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="SignalLink" /> class.
		/// </summary>
		/// <param name="blockId">The block identifier.</param>
		/// <param name="input">The input.</param>
		/// <param name="output">The output.</param>
		/// <param name="parent">The parent.</param>
        /// <param name="weightEnum">Kind of weight</param>
		public SignalLink(string blockId, ISignalInput input, ISignalOutput output, IComponentContainer parent, StateDetailsEnum weightEnum = StateDetailsEnum.Gain)
			: base(blockId, parent)
		{
            // Must be set before InnerInitialize reads it.
            WeightEnum = weightEnum;

            Input = input;
			// input and output must not be null; the link registers itself in both ends' Links.
			// Nothing here removes it again.
			input.Links.Add(this);

            Output = output;
			output.Links.Add(this);
		}

		#endregion

        /// <summary>
        /// Set the object StateDetails
        /// </summary>
        protected override void InnerInitialize()
        {
            base.InnerInitialize();

            // initialize Gain

            m_GainStateDetails = (NumericalChangeableStateDetails)GetStateDetails<double>(WeightEnum);
            var weightInvoke = new Gain(
                this,
                m_GainStateDetails,
                x =>
                {
                    // The command path ends in ".Gain" whatever WeightEnum is chosen.
                    InvokeCommand(new SetGain(m_GainStateDetails.GetNormalizedValue(x), $"{GetBlockPath()}.Gain"));
                },
                IsNotInitializing,
                "Gain",
                true)
            {
                // Copied once at creation; later changes to the link's description do not reach
                // the component.
                Description = Description,
            };

            Weight = weightInvoke;

            AddComponent(Weight);
            // Subscribed here so that DisposeComponents can unsubscribe it.
            Weight.PropertyChanged += OnWeightPropertyChanged;

            // initialize mute
            var muteComponent = new RestrictedMute(
                this,
                GetStateDetails<bool>(StateDetailsEnum.Mute),
                "advancedmatrixnodemute",
                    x =>
                {
                    InvokeCommand(new SetMute(x, $"{GetBlockPath()}.Mute"));
                },
                IsNotInitializing,
                "Mute")
            {
                Description = Description,
            };

            MuteState = muteComponent;

            AddComponent(MuteState);
        }


        private void OnWeightPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        #region Overriden Methods
        protected override void DisposeComponents()
        {
            // Weight is null if the block is disposed before InnerInitialize ran.
            if (Weight != null)
            {
                Weight.PropertyChanged -= OnWeightPropertyChanged;
            }

            base.DisposeComponents();
        }
        
        /// <summary>
        /// Releases the references.
        /// </summary>
        protected override void DisposeReferences()
        {
            // Removes this link from both ends' Links and drops the references to them.
            if (m_Input != null)
                m_Input.Links.Remove(this);
            if (m_Output != null)
                m_Output.Links.Remove(this);
            m_Input = null;
            m_Output = null;

            base.DisposeReferences();
        }

        #endregion
    }
}
