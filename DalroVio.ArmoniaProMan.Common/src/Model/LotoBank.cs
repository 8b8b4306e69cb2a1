/*
 * A memory bank of loto slots with a LED colour and an enabled flag. It raises property-change
 * notifications for UI binding. SelectedItem exposes BankColor as an untyped value, so generic
 * matrix row components can read and set it.
 */
using Caliburn.Micro;
using Newtonsoft.Json;
using DalroVio.ArmoniaProMan.Common.Converters;
using DalroVio.Audio.Entities.Serialization;
using System;
using System.Text;
using System.Xml.Serialization;

namespace DalroVio.ArmoniaProMan.Common.Model
{
    public class LotoBank : PropertyChangedBase, IAmMatrixComponentRow
    {
        private bool m_isEnabled;
        private LotoLedColorsEnum m_bankColor;

        /// <summary>
        /// Setting this to anything that is not a LotoLedColorsEnum, including null, is ignored.
        /// </summary>
        [XmlIgnore]
        public object SelectedItem
        {
            get
            {
                return this.BankColor;
            }
            set
            {
                if (!(value is LotoLedColorsEnum bankColor))
                    return;
                this.BankColor = bankColor;
            }
        }

        [XmlIgnore]
        public string Label => "Bank " + NumberToAlphabetConverter.Default.Convert(Index, null, null, null)?.ToString();

        [XmlIgnore]
        public int Index { get; set; }

        public string Description { get; set; }

        public BindableCollection<LotoSlotBase> LotoSlots { get; set; }

        public bool IsEnabled
        {
            get => m_isEnabled;
            set
            {
                if (m_isEnabled == value)
                    return;

                m_isEnabled = value;
                NotifyOfPropertyChange(() => IsEnabled);
            }
        }

        public LotoLedColorsEnum BankColor
        {
            get => m_bankColor;
            set
            {
                if (m_bankColor == value)
                    return;

                m_bankColor = value;
                NotifyOfPropertyChange(() => BankColor);
                // SelectedItem mirrors BankColor, so its bindings must be notified too.
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }

        public LotoBank()
            : this(0)
        {
        }

        public LotoBank(int index)
        {
            // The collection is created before IsEnabled is set, so a new bank is enabled and uses
            // the Off colour.
            LotoSlots = new();
            BankColor = LotoLedColorsEnum.Off;
            Index = index;
            IsEnabled = true;
        }

        /// <summary>
        /// The LotoSlots setter raises no notification, so callers use this method after replacing
        /// or refilling the collection.
        /// </summary>
        public void RaiseLotoSlotChange()
        {
            NotifyOfPropertyChange(() => LotoSlots);
        }
    }
}
