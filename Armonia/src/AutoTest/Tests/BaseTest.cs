using System;
using Armonia.Model;
using DalroVio.Audio.Windows;

namespace Armonia.AutoTest.Tests
{
    /// <summary>
    /// Concrete instances are created from configuration by JsonBaseTestConverter according to
    /// Type.
    /// </summary>
    public abstract class BaseTest
    {
        public abstract void ExecuteTest(Host host);

        public abstract bool ValidateTest(Host host);

        public AutoTestType Type { get; set; }

        /// <summary>
        ///     How many time to repeat this test. Default value is 1
        /// </summary>
        public int Repeat { get; set; }

        /// <summary>
        ///     Time to wait before the test is executed. Default value is 10
        /// </summary>
        public int WaitBeforeExecution { get; set; }

        /// <summary>
        ///     The minimum number of successes. Default value is 1
        /// </summary>
        public int MinimumSuccess { get; set; }

        /// <summary>
        ///     If true, the test will be skipped.
        /// </summary>
        public bool Skip { get; set; }

        public bool StopOnFail { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>
        /// Only meaningful after both StartTime and EndTime are set; otherwise it measures from or
        /// to DateTime.MinValue.
        /// </summary>
        public TimeSpan Duration => EndTime - StartTime;

        protected BaseTest()
        {
            Repeat = 1;
            MinimumSuccess = 1;
            WaitBeforeExecution = 10;
        }

        public virtual void AfterExecuteTest(Host host)
        {
        }

        /// <summary>
        /// Returning true by default lets execution go ahead unless a derived test overrides this
        /// check.
        /// </summary>
        public virtual bool BeforeExecuteTest(Host host)
        {
            return true;
        }
    }
}
