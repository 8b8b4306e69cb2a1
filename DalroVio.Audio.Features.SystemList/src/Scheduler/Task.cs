using System;

namespace DalroVio.Audio.Features.SystemList.Scheduler
{
    /// <summary>
    /// Power on/off task of one device (<see cref="UniqueId"/> is the device link id). The mode is kept as a
    /// one-letter code, WeekDays as a seven-character mask starting with Sunday ("1" marks an active day),
    /// the times as "HH:MM".
    /// </summary>
    [Serializable]
    public class Task
    {
        private const string MODE_NONE = "N";
        private const string MODE_DAILY = "D";
        private const string MODE_WEEKLY = "W";

        private string m_UniqueId = "";
        private string m_Mode = "";
        private int m_Every = 1;
        private string m_WeekDays = "0000000";
        private string m_OnTime = "";
        private string m_OffTime = "";
        private DateTime m_DurationFromDate = DateTime.MinValue;
        private DateTime m_DurationToDate = DateTime.MinValue;

        public string UniqueId
        {
            get { return m_UniqueId; }
            set { m_UniqueId = value; }
        }

        public string Mode
        {
            get { return m_Mode; }
            set { m_Mode = value; }
        }

        public int Every
        {
            get { return m_Every; }
            set { m_Every = value; }
        }

        public string WeekDays
        {
            get { return m_WeekDays; }
            set { m_WeekDays = value; }
        }

        public string OnTime
        {
            get { return m_OnTime; }
            set { m_OnTime = value; }
        }

        public string OffTime
        {
            get { return m_OffTime; }
            set { m_OffTime = value; }
        }

        /// <summary>
        /// DateTime.MinValue stands for an unset date.
        /// </summary>
        public DateTime DurationFromDate
        {
            get { return m_DurationFromDate; }
            set { m_DurationFromDate = value; }
        }

        /// <summary>
        /// DateTime.MinValue means no end.
        /// </summary>
        public DateTime DurationToDate
        {
            get { return m_DurationToDate; }
            set { m_DurationToDate = value; }
        }

        /// <summary>
        /// An unknown or empty code reads as None.
        /// </summary>
        public TaskMode GetMode()
        {
            if (MODE_DAILY.Equals(m_Mode)) return TaskMode.Daily;
            if (MODE_WEEKLY.Equals(m_Mode)) return TaskMode.Weekly;
            return TaskMode.None;
        }

        public void SetMode(TaskMode mode)
        {
            switch (mode)
            {
                case TaskMode.Daily: m_Mode = MODE_DAILY; break;
                case TaskMode.Weekly: m_Mode = MODE_WEEKLY; break;
                case TaskMode.None: m_Mode = MODE_NONE; break;
            }
        }
    }
}
