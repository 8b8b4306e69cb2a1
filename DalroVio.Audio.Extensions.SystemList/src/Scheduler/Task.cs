/*
 * Describes one scheduled power on/off rule and checks it against the local clock. Mode is stored
 * as a one-letter code that GetMode and SetMode map to TaskMode. WeekDays is a seven-character
 * mask indexed Sunday = 0 to Saturday = 6. OnTime and OffTime are text times read by character
 * position. IsTaskActive decides whether today falls under the rule, IsPowerOnActive whether now
 * is inside the on window, and ToString builds a readable summary.
 */
using DalroVio.Serialization;
using System;
using System.Text;

namespace DalroVio.Audio.Extensions.SystemList.Scheduler
{
    [Serializable]
    public class Task
    {
        private static readonly string[] m_Days =
        {
        "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat"
        };

        private const string MODE_NONE = "N";
        private const string MODE_WEEKLY = "W";
        private const string MODE_DAILY = "D";

        private int m_Every = 1;
        private string m_Mode = "";
        private string m_OffTime = "";
        private string m_OnTime = "";
        private string m_UniqueId = "";
        /// <summary>
        /// A '1' marks a day the weekly rule runs on; for example "0100010" selects Monday and
        /// Friday.
        /// </summary>
        private string m_WeekDays = "0000000";
        private DateTime m_DurationFromDate;
        private DateTime m_DurationToDate;

        private static string[] Days
        {
            get { return m_Days; }
        }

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

        public DateTime DurationFromDate
        {
            get { return m_DurationFromDate; }
            set { m_DurationFromDate = value; }
        }

        public DateTime DurationToDate
        {
            get { return m_DurationToDate; }
            set { m_DurationToDate = value; }
        }

        public Task()
        {
            // MinValue on DurationToDate means the rule has no end date in IsTaskActive and
            // ToString. On DurationFromDate it lets the start check pass on any day.
            m_DurationFromDate = DateTime.MinValue;
            m_DurationToDate = DateTime.MinValue;
        }

        private int GetCurrentDayOfWeek()
        {
            switch (DateTime.Now.DayOfWeek)
            {
                case DayOfWeek.Sunday: return 0;
                case DayOfWeek.Monday: return 1;
                case DayOfWeek.Tuesday: return 2;
                case DayOfWeek.Wednesday: return 3;
                case DayOfWeek.Thursday: return 4;
                case DayOfWeek.Friday: return 5;
                case DayOfWeek.Saturday: return 6;
                default: return 0;
            }
        }

        /// <summary>
        /// Any code other than the three constants, including the default empty string, yields
        /// None.
        /// </summary>
        public TaskMode GetMode()
        {
            var mode = TaskMode.None;
            if (MODE_NONE.Equals(m_Mode)) mode = TaskMode.None;
            if (MODE_DAILY.Equals(m_Mode)) mode = TaskMode.Daily;
            if (MODE_WEEKLY.Equals(m_Mode)) mode = TaskMode.Weekly;
            return mode;
        }

        /// <summary>
        /// Hours come from characters 0-1 and minutes from 3-4, so the text must look like "08:30";
        /// a shorter or non-numeric string throws. Both ends are included: with On "08:00" and Off
        /// "18:30", both 12:00 and 18:30 count as on, while 18:31 does not.
        /// </summary>
        public bool IsPowerOnActive()
        {
            var dOn = new TimeSpan(int.Parse(OnTime.Substring(0, 2)), int.Parse(OnTime.Substring(3, 2)), 0);
            var dOff = new TimeSpan(int.Parse(OffTime.Substring(0, 2)), int.Parse(OffTime.Substring(3, 2)), 0);

            if (DateTime.Now.TimeOfDay >= dOn && DateTime.Now.TimeOfDay <= dOff) return true;
            return false;
        }

        /// <summary>
        /// Active when today is on or after DurationFromDate, on or before DurationToDate unless
        /// that is MinValue, and, for weekly tasks only, today's mask character is '1'. Example: a
        /// weekly task with mask "0100010" and no end date is active on a Monday and inactive on a
        /// Tuesday.
        /// </summary>
        public bool IsTaskActive()
        {
            if (DateTime.Now.Date >= DurationFromDate.Date)
                if ((DurationToDate != DateTime.MinValue && DateTime.Now.Date <= DurationToDate.Date) || DurationToDate == DateTime.MinValue)
                    if (GetMode() != TaskMode.Weekly || "1".Equals(WeekDays.Substring(GetCurrentDayOfWeek(), 1))) return true;
            return false;
        }

        public void SetMode(TaskMode mode)
        {
            if (mode == TaskMode.Weekly)
                m_Mode = MODE_WEEKLY;
            if (mode == TaskMode.Daily)
                m_Mode = MODE_DAILY;
            if (mode == TaskMode.None)
                m_Mode = MODE_NONE;
        }

        /// <summary>
        /// Only the literal code "N" yields empty text; an empty or unknown Mode still gets the
        /// on/off and date parts. Example: Mode "D", Every 2, On "08:00", Off "18:00" gives "Turn
        /// on at 08:00 and turn off at 18:00 every 2 days from &lt;date&gt;". Dates use the current
        /// culture's short format.
        /// </summary>
        public override string ToString()
        {
            var result = new StringBuilder();

            if (!MODE_NONE.Equals(Mode))
            {
                result.Append("Turn on at " + OnTime + " and turn off at " + OffTime);
                if (MODE_DAILY.Equals(Mode))
                {
                    result.Append(" every " + Every + " day" + (Every > 1 ? "s" : ""));
                }
                else if (MODE_WEEKLY.Equals(Mode))
                {
                    result.Append(" every " + Every + " week" + (Every > 1 ? "s" : "") + " on ");
                    // Appends a name for each mask character that is '1', in Sunday-to-Saturday
                    // order; a mask shorter than seven characters makes Substring throw.
                    for (var i = 0; i < 7; i++)
                        if ("1".Equals(WeekDays.Substring(i, 1)))
                            result.Append(Days[i] + ", ");
                }

                result.Append(" from " + DurationFromDate.Date.ToShortDateString());
                if (DurationToDate != DateTime.MinValue)
                    result.Append(", until " + DurationToDate.Date.ToShortDateString());
            }

            return result.ToString();
        }
    }
}
