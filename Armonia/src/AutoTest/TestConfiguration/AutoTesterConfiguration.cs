/*
 * Holds the settings for a whole automated test session, including the list of tests to run. The
 * constructor gives every setting a default, so any setting left unassigned keeps it.
 */
using System.Collections.Generic;
using Armonia.AutoTest.Tests;

namespace Armonia.AutoTest.TestConfiguration
{ 
    public class AutoTesterConfiguration
    {
        public int MaxBootTime { get; set; }

        public int IdleTime { get; set; }

        public int Repeat { get; set; }

        public int MinimumSuccess { get; set; }

        public bool Verbose { get; set; }

        public bool StopOnFail { get; set; }

        public List<BaseTest> TestList { get; set; }

        /// <summary>
        /// TestList starts empty rather than null; Verbose is on, and one repeat with one required
        /// success is the default.
        /// </summary>
        public AutoTesterConfiguration()
        {
            Verbose = true;
            TestList = new List<BaseTest>();
            Repeat = 1;
            IdleTime = 10;
            MaxBootTime = 30;
            MinimumSuccess = 1;
        }
    }

}
