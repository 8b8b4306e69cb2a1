/*
 * Describes a kind of measurement and keeps a list of them with lookups by name. Each lookup walks
 * the list in order and returns on the first entry whose Name matches exactly and
 * case-sensitively, so with duplicate names the later entries are never found. When nothing
 * matches, GetDataType returns "U" and GetMeasurement Units returns an empty string.
 */
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Test.Measurement
{ public class MeasurementType
    {
        public string Name = "Undefined";
        /// <summary>
        /// An entry built with the parameterless constructor keeps these defaults: a 100 ms
        /// timeout, data type "U", units "-" and a single value.
        /// </summary>
        public int TimeoutMs = 100;
        public MeasurementDevice Device;
        public string DataType = "U"; //types: U=Undefined, V=Vrms, P=Power, T=Temperature,H=humidity,C=Current,BOOL=Boolean, A=Amplitude,S=string
        public string Units = "-";
        public bool IsPowerSupplyMeasurement;
        public bool SingleValued=true;
        
        public MeasurementType()
        {
        }
        /// <summary>
        /// Every field is overwritten here, so none of the declared defaults survive this
        /// constructor.
        /// </summary>
        public MeasurementType(string MeasurementName, MeasurementDevice Dev, string DtType, bool SValued, bool PowerSupplyMeasurement, string MeasurementUnits, int MsTimeOut)
        {
            Name = MeasurementName;
            Device = Dev;
            DataType = DtType;
            SingleValued = SValued;
            IsPowerSupplyMeasurement = PowerSupplyMeasurement;
            Units = MeasurementUnits ;
            TimeoutMs=MsTimeOut;
        }



    }


    public class MeasurementTypes : List<MeasurementType>
    {
        public MeasurementTypes()
        {
        }

        public string GetDataType(string MeasurementName)
        {
            foreach (MeasurementType m in this)
            { if (m.Name == MeasurementName) { return m.DataType; } }
            return "U";
        }
        /// <summary>
        /// Names come back in list order, with duplicates repeated.
        /// </summary>
        public List<string> MeasurementNames()
        {
            List<string> mns = new List<string>();
            foreach (MeasurementType m in this)
            { mns.Add(m.Name); }
            return mns;
        }
        public string GetMeasurementUnits(string MeasurementName)
        {
            foreach (MeasurementType m in this)
            { if (m.Name == MeasurementName) { return m.Units; } }
            return "";
        }

    }


}
