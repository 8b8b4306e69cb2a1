using System;
using DalroVio.Entities;
using DalroVio.Entities.Windows.Speakers;

namespace DalroVio.Audio.Models.Speaker.Model
{
    /// <summary>
    /// Base model of the passive speakers placed in a project: each model is one speaker type and
    /// creates a <see cref="SpeakerEntity"/>, which has no device behind it.
    /// </summary>
    public abstract class BaseSpeakerModel : BaseEntityModel, ISpeakerModel
    {
        /// <inheritdoc />
        public abstract SpeakerModelType SpeakerModelType { get; }

        /// <inheritdoc />
        public override string Name => ShortName;

        /// <inheritdoc />
        public override string Description => "A passive speaker";

        /// <inheritdoc />
        public override string Category => "Speakers";

        /// <inheritdoc />
        public override string Manufacturer => "Speakers";

        /// <inheritdoc />
        protected override IEntity InternalCreateEntity(Guid? id)
        {
            return new SpeakerEntity(this, id);
        }

        /// <inheritdoc />
        public override Type GetCreateEntityType()
        {
            return typeof(SpeakerEntity);
        }
    }
}
