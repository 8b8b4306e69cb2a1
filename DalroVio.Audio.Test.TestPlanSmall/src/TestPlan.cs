/*
 * Models a burn-in test plan as an XML-serializable tree: the plan holds an ordered list of slots,
 * and each slot holds its steps. Plans are read from a file path or a stream, and any failure
 * becomes a null result. Plans are written back to a path after the timestamp is refreshed. The
 * plan's duration is the sum of its slots' durations, and each slot sums its own steps.
 */
namespace DalroVio.Audio.Test.TestPlanSmall
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Xml;
    using System.Xml.Serialization;
    using DalroVio.Audio.Test;
    using DalroVio.Audio.Test.Measurement;
    using DalroVio.Audio.Test.BurnInTypes;

    public class TestPlan
    {
        #region Static Members
        /// <summary>
        /// Date-time format string with a four-digit year, 24-hour clock and minutes, but no
        /// seconds.
        /// </summary>
        public static string TestPlanDateTimeFormat
        {
            get { return "yyyy/MM/dd HH:mm"; }
        }
        #endregion

        #region Private members
        protected Guid m_TestPlanID = Guid.NewGuid();
        protected string m_Name = "TestPlan generico";
        protected string m_Description = "TestPlan per collaudo prolungato";
        protected string m_Revision = "001";
        protected List<TestPlanSlot> m_TestPlanSlots = new List<TestPlanSlot>();
        protected TimeStamp m_TimeStamp = new TimeStamp();
        private DUT m_DUT;
        #endregion

        #region Constructors
        /// <summary>
        /// Adds no default slots because XmlSerializer builds plans through this constructor and
        /// appends the file's slots to the existing list, so any slots added here would come before
        /// the loaded ones.
        /// </summary>
        public TestPlan()
        {
            m_Name = "Undefined_plan.xml";
            // Empty DUT so the property is not null on a new plan.
            m_DUT = new DUT("", "");
        }

        public TestPlan(string PlanName)
        {
            m_Name = PlanName;
            m_DUT = new DUT("", "");
            // Adds six slots named "0" through "5", in that order.
            AddDefaultTestPlanSlots();
        }
        #endregion

        #region Private methods
        private void AddDefaultTestPlanSlots()
        {
            m_TestPlanSlots.Add(new TestPlanSlot("0", "Pre-Test Phase"));
            m_TestPlanSlots.Add(new TestPlanSlot("1", "Test Connettività in ingresso"));
            m_TestPlanSlots.Add(new TestPlanSlot("2", "Prova Termica AC 240"));
            m_TestPlanSlots.Add(new TestPlanSlot("3", "Prova Termica AC 115"));
            m_TestPlanSlots.Add(new TestPlanSlot("4", "Prova Termica AC 240"));
            m_TestPlanSlots.Add(new TestPlanSlot("5", "Post-Test Phase"));
        }
        #endregion

        #region Properties
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public string Revision
        {
            get { return m_Revision; }
            set { m_Revision = value; }
        }

        [XmlElement]
        public string TestPlanID
        {
            get { return m_TestPlanID.ToString(); }
            // Throws on a string that is not a valid GUID; during LoadXML this is caught and
            // yields null.
            set { m_TestPlanID = new Guid(value); }
        }

        [XmlElement]
        public TimeStamp TimeStamp
        {
            get { return m_TimeStamp; }
            set { m_TimeStamp = value; }
        }

        public DUT DUT
        {
            get { return m_DUT; }
            set { m_DUT = value; }
        }

        /// <summary>
        /// Has no setter, but XmlSerializer still fills it on load by calling Add on this list.
        /// </summary>
        public List<TestPlanSlot> TestPlanSlots
        {
            get { return m_TestPlanSlots; }
        }
        #endregion

        #region Public Methods and Functions
        /// <summary>
        /// Returns null instead of throwing when the file is missing, unreadable or not a valid
        /// plan, so callers must check for null.
        /// </summary>
        public static TestPlan LoadXML(string fileName)
        {
             try
            {
                XmlSerializer mySerializer = new XmlSerializer(typeof(TestPlan));

                FileStream fs = new FileStream(fileName, FileMode.Open,
                FileAccess.Read, FileShare.Read);

                TestPlan tp = mySerializer.Deserialize(fs) as TestPlan;

                fs.Close();

                return tp;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Reads from the stream's current position and leaves the stream open; the caller keeps
        /// ownership and must close it.
        /// </summary>
        public static TestPlan LoadXML(Stream fileStream)
        {
            try
            {
                XmlSerializer mySerializer = new XmlSerializer(typeof(TestPlan));

                TestPlan tp = mySerializer.Deserialize(fileStream) as TestPlan;

                return tp;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike LoadXML, errors propagate here. StreamWriter creates the file or overwrites an
        /// existing one, and the TimeStamp is replaced first so both this instance and the saved
        /// copy carry the new one.
        /// </summary>
        public void SaveXML(string fileName)
        {
            // update timestamp
            this.TimeStamp = new TimeStamp();

            XmlSerializer mySerializer = new XmlSerializer(typeof(TestPlan));

            //Serialize the TestPlan instance, and write it
            //to the XML file.
            System.IO.TextWriter writer = new System.IO.StreamWriter(fileName);

            mySerializer.Serialize(writer, this);
            writer.Close();
        }

        /// <summary>
        /// Adds each slot's total in list order; for example, slots of 60 s and 120 s give 180. An
        /// empty plan gives 0.
        /// </summary>
        public int ComputeTotalTimeSec()
        {
            int time = 0;

            foreach (TestPlanSlot tps in this.TestPlanSlots)
            {
                time += tps.ComputeTotalTimeSec();
            }

            return time;
        }
        #endregion
    }
}
