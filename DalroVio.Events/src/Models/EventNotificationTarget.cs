/*
 * Holds one notification recipient's settings as bindable, XML-serializable properties. Each
 * setter ignores a value equal to the current one and otherwise raises PropertyChanged, so bound
 * views refresh only on real changes. The culture and the two enums are not serialized directly:
 * LanguageCode, TargetTypeValue and NotificationLevelValue carry them as a string and ints, and
 * their setters route through the typed property so there is a single notification path.
 * NotificationTargetList is the XML root that wraps a list of targets.
 */
using System;
using System.Collections.Generic;
using DalroVio.BaseImplementations;
using DalroVio.Events.Enums;
using System.Xml.Serialization;
using System.Globalization;
using DalroVio.Events.Helper;

namespace DalroVio.Events.Models
{
    public class EventNotificationTarget : PropertyChangedBase, ICloneable
    {
        #region members

        /// <summary>
        /// Backing fields for the properties below; only the constructors write them directly,
        /// bypassing change notification.
        /// </summary>
        private string m_email;
        private CultureInfo m_language;
        private string m_name;
        private EventNotificationLevel m_notificationLevel;
        private EventNotificationTargetType m_targetType;

        #endregion

        #region serializable properties

        [XmlAttribute]
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                if (m_name == value)
                {
                    return;
                }
                m_name = value;
                OnPropertyChanged("Name");
            }
        }

        [XmlAttribute]
        public string Email
        {
            get
            {
                return m_email;
            }
            set
            {
                if (m_email == value)
                {
                    return;
                }
                m_email = value;
                OnPropertyChanged("Email");
            }
        }

        [XmlIgnore]
        public CultureInfo Language
        {
            get
            {
                return m_language;
            }
            set
            {
                if (m_language == value)
                {
                    return;
                }
                m_language = value;
                OnPropertyChanged("Language");
                // LanguageCode is derived from Language, so its change is raised too; without
                // this, bindings to LanguageCode would keep showing the old code.
                OnPropertyChanged("LanguageCode");
            }
        }

        [XmlAttribute]
        public string LanguageCode
        {
            get
            {
                // A null culture is written out as an empty attribute rather than failing.
                if (Language == null)
                {
                    return string.Empty;
                }
                else
                {
                    return Language.Name;
                }
            }
            set
            {
                // Comparing against the current code avoids replacing the CultureInfo instance
                // when the same name is assigned again during deserialization.
                if (value == LanguageCode)
                {
                    return;
                }
                // CultureInfo.GetCultureInfo throws for a name it does not know, so a bad
                // attribute value makes deserialization fail here.
                Language = CultureInfo.GetCultureInfo(value);
            }
        }

        [XmlIgnore]
        public EventNotificationTargetType TargetType
        {
            get
            {
                return m_targetType;
            }
            set
            {
                if (m_targetType == value)
                {
                    return;
                }
                m_targetType = value;
                OnPropertyChanged("TargetType");
                // TargetTypeValue mirrors TargetType, so both names are raised together.
                OnPropertyChanged("TargetTypeValue");
            }
        }

        [XmlAttribute]
        public int TargetTypeValue
        {
            get
            {
                return (int)TargetType;
            }
            set
            {
                if (TargetTypeValue == value)
                {
                    return;
                }
                // The cast does not check the value: any int is accepted, including one that
                // matches no enum member.
                TargetType = (EventNotificationTargetType)value;
            }
        }

        [XmlIgnore]
        public EventNotificationLevel NotificationLevel
        {
            get
            {
                return m_notificationLevel;
            }
            set
            {
                if (m_notificationLevel == value)
                {
                    return;
                }
                m_notificationLevel = value;
                OnPropertyChanged("NotificationLevel");
                OnPropertyChanged("NotificationLevelValue");
            }
        }

        [XmlAttribute]
        public int NotificationLevelValue
        {
            get
            {
                return (int)NotificationLevel;
            }
            set
            {
                if (NotificationLevelValue == value)
                {
                    return;
                }
                // As with TargetTypeValue, the int is cast without range checking and then raises
                // both notifications through NotificationLevel.
                NotificationLevel = (EventNotificationLevel)value;
            }
        }

        #endregion

        /// <summary>
        /// Creates a new instance
        /// </summary>
        public EventNotificationTarget()
        {
            // Defaults for a new target are empty name and email, the current thread culture, the
            // Alarms level and the Project target type; no PropertyChanged is raised while they
            // are set.
            m_name = string.Empty;
            m_email = string.Empty;
            m_language = CultureInfo.CurrentCulture;
            m_notificationLevel = EventNotificationLevel.Alarms;
            m_targetType = EventNotificationTargetType.Project;
        }

        /// <summary>
        /// Copies field by field, so the copy refers to the same CultureInfo instance as the
        /// source; a null source throws on the first read.
        /// </summary>
        public EventNotificationTarget(EventNotificationTarget source)
        {
            m_name = source.Name;
            m_email = source.Email;
            m_language = source.Language;
            m_notificationLevel = source.NotificationLevel;
            m_targetType = source.TargetType;
        }

        /// <summary>
        /// The typed Clone backs the explicit ICloneable.Clone below, so both return a new instance
        /// built by the copy constructor.
        /// </summary>
        public EventNotificationTarget Clone()
        {
            return new EventNotificationTarget(this);
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }
    }

    /// <summary>
    /// XmlSerializer uses this type as the document root, named NotificationTargets.
    /// </summary>
    [XmlRoot("NotificationTargets", IsNullable = false)]
    public class NotificationTargetList
    {
       
        /// <summary>
        /// Each list item is written as a Target element directly under the root, with no wrapper
        /// element around the list.
        /// </summary>
        [XmlElement("Target")]
        public List<EventNotificationTarget> Targets { get; set; }


    }


}
