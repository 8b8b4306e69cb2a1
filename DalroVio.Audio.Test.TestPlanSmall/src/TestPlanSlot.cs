/*
 * Represents one slot of a test plan: a named group of test steps with a supply voltage setting.
 * Its duration is the sum of its steps' times, and DeepClone copies it through an in-memory XML
 * round trip.
 */
namespace DalroVio.Audio.Test.TestPlanSmall
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.IO;
    using System.Xml.Serialization;
    using DalroVio.Audio.Test;

    [Serializable()]
    public class TestPlanSlot
    {
        #region Private Members
        private enSupplyVoltage m_PowerSupply;
        protected List<TestPlanStep> MTestPlanSteps = new List<TestPlanStep>();
        protected string m_Name = "";
        protected string m_Description = "";
        #endregion

        #region Constructors
        /// <summary>
        /// XmlSerializer needs this parameterless constructor for DeepClone and for plan loading.
        /// </summary>
        public TestPlanSlot()
        {
        }

        public TestPlanSlot(string SlotName, string SlotDescription)
        {
            m_Name = SlotName;
            m_Description = SlotDescription;
        }
        #endregion

        #region Properties
        public List<TestPlanStep> TestPlanSteps
        {
            get { return MTestPlanSteps; }
        }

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

        public enSupplyVoltage PowerSupply
        {
            get { return m_PowerSupply; }
            set { m_PowerSupply = value; }
        }
        #endregion

        #region Public methods and functions
        /// <summary>
        /// Sums GetTotalTimeSec over every step; for example, steps of 30 s and 45 s give 75, and
        /// no steps give 0.
        /// </summary>
        public int ComputeTotalTimeSec()
        {
            int time = 0;

            foreach (TestPlanStep tps in this.TestPlanSteps)
            {
                time += tps.GetTotalTimeSec();
            }

            return time;
        }

        /// <summary>
        /// Copies only what XmlSerializer writes, so TestPlanStep must serialize to XML. The clone
        /// gets new list and step objects.
        /// </summary>
        public TestPlanSlot DeepClone()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(TestPlanSlot));
                serializer.Serialize(ms, this);
                // Rewinds so Deserialize reads from the start; left at the end, it would find no
                // XML and throw.
                ms.Position = 0;

                return (TestPlanSlot)serializer.Deserialize(ms);
            }
        }
        #endregion
    }
}
