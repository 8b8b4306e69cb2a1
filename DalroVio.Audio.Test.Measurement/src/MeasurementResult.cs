/*
 * Pairs a Measurement with the values read for it, a time stamp and a test plan position, and
 * converts them to and from one separator-delimited line. ToCSV writes the measure name, the
 * seconds since a start time, the reference, both limits, the channel selection and then each
 * value. GetCSV splits such a line back apart. The full constructor stores the given Measurement,
 * list and TimeStamp by reference.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Test.BurnInTypes;


namespace DalroVio.Audio.Test.Measurement
{
    /// <remarks>provides a TimeStamp</remarks>
    public class MeasurementResult
    {
        public string Description = "";
        public TimeStamp TimeStamp = new TimeStamp();
        public TestplanReference TestplanReference = new TestplanReference();
        public Measurement Measurement = new Measurement();
        public List<string> MeasurementValues = new List<string>();

        public MeasurementResult(int Slot,int Step,int Loop,int Mindex, Measurement m, string Desc,List<string> mv,TimeStamp T)
        {
            TestplanReference = new TestplanReference(Slot, Step, Loop, Mindex);
            Description = Desc;
            Measurement = m;
            MeasurementValues = mv;
            TimeStamp = T;
        }
        public MeasurementResult()
        {
            Measurement = new Measurement();
            MeasurementValues = new List<string>();
            TimeStamp = new TimeStamp();
       }
        /// <summary>
        /// Wraps StartTime in a TimeStamp and returns this result's DifferenceSeconds against it,
        /// the same difference ToCSV writes.
        /// </summary>
        public double DeltaT(DateTime StartTime)
        {
            TimeStamp Ts = new TimeStamp(StartTime);
            return TimeStamp.DifferenceSeconds(Ts);
        }

        public string ToCSV(TimeStamp StartTime,String Separator)
        {
            string s = "";
            double dt = TimeStamp.DifferenceSeconds(StartTime);

            s = Measurement.Measures + Separator;
            // dt is formatted with the invariant culture, so the decimal point is always '.'
            // and cannot split the field.
            s = s + dt.ToString(System.Globalization.CultureInfo.InvariantCulture) + Separator;
            s = s + TestplanReference.AsString() + Separator;
            s = s + Measurement.PassLowerLimits + Separator;
            s = s + Measurement.PassUpperLimits + Separator;
            s = s + Measurement.Channels.ToString() ;
            // Commas inside each value become points, so 1,25 is written as 1.25 and is not split
            // when the separator is a comma. The other fields get no such replacement.
            foreach (string sr in MeasurementValues)
                {s = s + Separator + sr.Replace(',','.');}
            return s;
        }
        public void GetCSV(String CSVstring,String Separator)
        {
            // Parts are read by position. Index 1, the seconds, is skipped, so TimeStamp is not
            // restored; parts 0 and 2 to 5 go back into the measurement, and every part from 6 on
            // is a value. A line with fewer than six parts throws IndexOutOfRangeException, and an
            // unknown channel name makes Enum.Parse throw ArgumentException.
            string[] Barra = CSVstring.Split(new string[] { Separator }, StringSplitOptions.None);
            Measurement.Measures = Barra[0];
            TestplanReference.FromString(Barra[2]);
            Measurement.PassLowerLimits = Barra[3];
            Measurement.PassUpperLimits = Barra[4];
            Measurement.Channels = (enMeasurementChannels)Enum.Parse(typeof(enMeasurementChannels), Barra[5]);

            MeasurementValues = new List<string>();
            for (int i = 6; i < Barra.Length; i++)
            {
                 MeasurementValues.Add(Barra[i]);
            }
        }

    }


}
