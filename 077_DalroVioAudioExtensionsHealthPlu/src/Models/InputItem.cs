using DalroVio.Audio.Extensions.HealthPlus.Enums;
using DalroVio.BaseImplementations;

namespace DalroVio.Audio.Extensions.HealthPlus.Models
{
    /// <summary>
    /// One input of the inputs dashboard: its type (Dante, AES67, AES3, Analog...), state and
    /// the detail text of that state.
    /// </summary>
    public class InputItem : PropertyChangedBase
    {
        private InputItemStatus m_status;
        private string m_type;
        private string m_details;

        public InputItemStatus Status
        {
            get => m_status;
            set => SetPropertyValueWithPropertyEvents(value, ref m_status);
        }

        /// <summary>
        /// Input type name; the legend filters match it by prefix
        /// </summary>
        public string Type
        {
            get => m_type;
            set => SetPropertyValueWithPropertyEvents(value, ref m_type);
        }

        public string Details
        {
            get => m_details;
            set => SetPropertyValueWithPropertyEvents(value, ref m_details);
        }
    }
}
