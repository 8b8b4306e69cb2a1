/*
 * Holds a measurement's results as parallel lists, one entry per point: channel, index, X and Y
 * values, lower and upper limits, and whether each limit passed.
 */
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Test.APx500Measurement
{
    public class APxMeasurementResults
    {
        public List<Int32> Index;
        public List<String> Channel = new List<String>();
        public List<double> PassLowerLimit = new List<double>();
        public List<double> PassUpperLimit = new List<double>();
        public List<bool> PassedLowerLimit = new List<bool>();
        public List<bool> PassedUpperLimit = new List<bool>();
        public List<double> XMeasurementValues = new List<double>();
        public List<double> YMeasurementValues = new List<double>();
        /// <summary>
        /// Keeps the caller's lists themselves, not copies, and does not check that their lengths
        /// match; LSL and USL fill the limits, PLL and PUL the pass flags.
        /// </summary>
        public APxMeasurementResults(List<string> channel, List<int> index, 
            List<Double> xvalues, List<Double> yvalues, List<Double> LSL,
            List<Boolean> PLL, List<Double> USL, List<Boolean> PUL
            ) {
            Channel = channel;
            Index = index;
            XMeasurementValues = xvalues;
            YMeasurementValues = yvalues;
            PassLowerLimit = LSL;
            PassUpperLimit = USL;
            PassedLowerLimit = PLL;
            PassedUpperLimit = PUL;
        }

        public APxMeasurementResults()
        {
            // Channel and Index end up null here, while the other six lists stay empty.
            Channel = null;
        }

    }
}
