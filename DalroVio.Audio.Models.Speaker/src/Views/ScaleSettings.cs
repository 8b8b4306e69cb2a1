/*
 * Holds the settings of one chart scale as bindable properties that raise PropertyChanged through
 * PropertyChangedBase: data type, description, label format, range, scale provider and tick
 * spacing. Every setter stores the value and notifies only when it differs from the current one.
 * Two getters derive their result instead of returning a field as stored.
 */
using System;
using System.Windows.Media;
using DalroVio.BaseImplementations;
using DalroVio.Controls.Charting;

namespace DalroVio.Audio.Models.Speaker.Views;

public class ScaleSettings : PropertyChangedBase
    {
        #region Fields

        /// <summary>
        /// These backing fields are accessed only through the properties below, and m_maximum may
        /// hold a value that the Maximum getter does not return.
        /// </summary>
        CurveType m_dataType;
        string m_description;
        IFormatProvider m_labelFormatProvider;
        double m_majorTicksPass;
        double m_maximum;
        double m_minimum;
        ScaleProvider m_scaleProvider;
        double m_tickFrequency;
        DoubleCollection m_ticks;

        #endregion Fields

        #region Public Properties

        public CurveType DataType
        {
            get
            {
                return m_dataType;
            }
            set
            {
                if (m_dataType != value)
                {
                    m_dataType = value;

                    OnPropertyChanged("DataType");
                }
            }
        }

        public string Description
        {
            get
            {
                return m_description;
            }
            set
            {
                if (m_description != value)
                {
                    m_description = value;

                    OnPropertyChanged("Description");
                }
            }
        }

        public IFormatProvider LabelFormatProvider
        {
            get
            {
                return m_labelFormatProvider;
            }
            set
            {
                if (m_labelFormatProvider != value)
                {
                    m_labelFormatProvider = value;

                    OnPropertyChanged("LabelFormatProvider");
                }
            }
        }

        /// <summary>
        /// This value is derived and read-only; for example, MajorTicksPass 5 and TickFrequency 2
        /// give 10. It has no field, so the setters of both inputs raise its change notification.
        /// </summary>
        public double MajorTickFrequency
        {
            get { return MajorTicksPass * TickFrequency; }
        }

        public double MajorTicksPass
        {
            get
            {
                return m_majorTicksPass;
            }
            set
            {
                if (m_majorTicksPass != value)
                {
                    m_majorTicksPass = value;
                    OnPropertyChanged("MajorTicksPass");
                    OnPropertyChanged("MajorTickFrequency");
                }
            }
        }

        /// <summary>
        /// The getter keeps the range non-empty: when the stored maximum is not above the minimum,
        /// it returns the minimum plus 0.1. For example, a minimum of 20 with a stored 10 or 20
        /// reads as 20.1. The setter compares with the raw field, not with this adjusted value.
        /// </summary>
        public double Maximum
        {
            get
            {
                if (m_maximum <= m_minimum) return m_minimum + 0.1;
                return m_maximum;
            }
            set
            {
                if (m_maximum != value)
                {
                    m_maximum = value;

                    OnPropertyChanged("Maximum");
                }
            }
        }

        public double Minimum
        {
            get
            {
                return m_minimum;
            }
            set
            {
                if (m_minimum != value)
                {
                    m_minimum = value;

                    OnPropertyChanged("Minimum");
                }
            }
        }

        public ScaleProvider ScaleProvider
        {
            get
            {
                return m_scaleProvider;
            }
            set
            {
                if (m_scaleProvider != value)
                {
                    m_scaleProvider = value;

                    OnPropertyChanged("ScaleProvider");
                }
            }
        }

        public double TickFrequency
        {
            get
            {
                return m_tickFrequency;
            }
            set
            {
                if (m_tickFrequency != value)
                {
                    m_tickFrequency = value;
                    OnPropertyChanged("TickFrequency");
                    OnPropertyChanged("MajorTickFrequency");
                }
            }
        }

        /// <summary>
        /// The inequality test compares references, so assigning another collection with the same
        /// numbers still notifies, while changing items inside the current collection does not.
        /// </summary>
        public DoubleCollection Ticks
        {
            get
            {
                return m_ticks;
            }
            set
            {
                if (m_ticks != value)
                {
                    m_ticks = value;

                    OnPropertyChanged("Ticks");
                }
            }
        }

        #endregion Public Properties
    }
