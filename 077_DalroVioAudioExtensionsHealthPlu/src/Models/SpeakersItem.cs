using System.Collections.Generic;
using DalroVio.Audio.Extensions.HealthPlus.Enums;
using DalroVio.BaseImplementations;

namespace DalroVio.Audio.Extensions.HealthPlus.Models
{
    /// <summary>
    /// One speaker line of the speaker dashboard with the conditions it currently shows.
    /// </summary>
    public class SpeakersItem : PropertyChangedBase
    {
        private IList<SpeakerStatus> m_errorStatuses = new List<SpeakerStatus>();

        /// <summary>
        /// Conditions the line shows; the legend filters match any of them
        /// </summary>
        public IList<SpeakerStatus> ErrorStatuses
        {
            get => m_errorStatuses;
            set => SetPropertyValueWithPropertyEvents(value, ref m_errorStatuses);
        }
    }
}
