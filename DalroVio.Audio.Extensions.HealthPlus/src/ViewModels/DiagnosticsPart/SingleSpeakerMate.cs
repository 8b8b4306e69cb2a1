using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart
{
    /// <summary>
    ///     Represents a Single Speaker Mate inside a speaker line
    /// </summary>
    public class SingleSpeakerMate : DiagnosableItem<SpeakerMateMeasureData>
    {
        #region Fields

        private uint m_position;

        #endregion

        #region Constructors

        /// <summary>
        ///     Explicit constructor: Initializes a new instance of the SingleSpeakerMate class
        /// </summary>
        /// <param name="diagnostics">The diagnostic view model</param>
        /// <param name="line">The Speaker Mate line containing the instance</param>
        /// <param name="speaker">The ref. speaker, where measurements data are coming from</param>
        public SingleSpeakerMate(Diagnostics diagnostics, SpeakerMateLine line, ISpeaker speaker)
            : base(diagnostics, $"SingleSpeakerMate_{speaker.Id}")
        {
            // Measurements come from the speaker; its first speaker mate provides the position in
            // the line.
            Line = line;
            Speaker = speaker;

            speaker.SpeakerMates.PropertyChanged += speakerMates_PropertyChanged;

            // Only the first speaker mate is tracked; others do not affect Position.
            ReferenceSpeakerMate = speaker.SpeakerMates.FirstOrDefault();

            if (ReferenceSpeakerMate != null)
            {
                ReferenceSpeakerMate.PropertyChanged += ReferenceSpeakerMate_PropertyChanged;
            }

            updatePosition();
        }

        #endregion

        #region Absolute Properties

        /// <inheritdoc />
        public override bool IsCompared => false;

        /// <summary>
        ///     Gets the Speaker Mate associated with the single speaker mate.
        /// </summary>
        public SpeakerMateLine Line { get; }

        /// <summary>
        ///     The calculated position for the single speaker mate inside the line.
        /// </summary>
        public uint Position
        {
            get
            {
                return m_position;
            }
            private set
            {
                SetPropertyValueWithPropertyEvents(
                    value,
                    ref m_position,
                    "Position");
            }
        }

        /// <summary>
        ///     Gets the reference speaker mate for the speaker, where measurements data are coming from
        /// </summary>
        public ISpeakerMate ReferenceSpeakerMate { get; private set; }
        public ISpeaker Speaker { get; }

        /// <inheritdoc />
        public override bool SupportsComparison => false;

        #endregion

        #region Event Handlers and Monitors

        private void ReferenceSpeakerMate_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Position")
            {
                return;
            }

            updatePosition();
        }

        /// <summary>
        /// Any property change on the speaker-mate collection rechecks the first entry; when it is
        /// unchanged, nothing else is done.
        /// </summary>
        private void speakerMates_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var prevSpeakerMate = ReferenceSpeakerMate;

            var curSpeakerMate = Speaker.SpeakerMates.FirstOrDefault();

            if (ReferenceEquals(prevSpeakerMate, curSpeakerMate))
            {
                return;
            }

            // Handlers move to the new first speaker mate so a removed mate no longer updates
            // Position.
            if (prevSpeakerMate != null)
            {
                prevSpeakerMate.PropertyChanged -= ReferenceSpeakerMate_PropertyChanged;
            }

            ReferenceSpeakerMate = curSpeakerMate;

            if (curSpeakerMate != null)
            {
                curSpeakerMate.PropertyChanged += ReferenceSpeakerMate_PropertyChanged;
            }

            updatePosition();
        }

        private void updatePosition()
        {
            var speakerMate = ReferenceSpeakerMate;

            // Position 0 stands for no speaker mate on this speaker.
            Position = speakerMate?.Position ?? 0;
        }

        /// <inheritdoc />
        protected override void DisposeManagedResources()
        {
            Speaker.SpeakerMates.PropertyChanged -= speakerMates_PropertyChanged;

            if (ReferenceSpeakerMate != null)
            {
                ReferenceSpeakerMate.PropertyChanged -= ReferenceSpeakerMate_PropertyChanged;
            }

            base.DisposeManagedResources();
        }

        #endregion

        #region Other Methods

        /// <inheritdoc />
        public override void AddItemForComparison()
        {
            // Speaker mates cannot be compared, matching SupportsComparison false.
            throw new System.NotSupportedException();
        }

        /// <inheritdoc />
        public override bool MatchText(string searchFilterText)
        {
            if (string.IsNullOrWhiteSpace(searchFilterText))
            {
                return true;
            }

            // Only the speaker name is searched, case-insensitively; a blank filter matches
            // everything.
            return Speaker.Name.Contains(searchFilterText, System.StringComparison.OrdinalIgnoreCase);
        }

        /// <inheritdoc />
        public override void RemoveItemForComparison()
        {
            throw new System.NotSupportedException();
        }

        #endregion
    }
}
