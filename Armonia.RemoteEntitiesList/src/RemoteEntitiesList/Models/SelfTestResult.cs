/*
 * Holds one device's self-test outcome: model, serial, test date, pass or fail, the measurements
 * taken, and failure details kept as plain strings.
 */
using System;
using System.Collections.Generic;

namespace Armonia.RemoteEntitiesList.Models
{
    public class SelfTestResult
    {
        public string DeviceModel { get; set; }
        public string DeviceSerial { get; set; }
        public DateTime TestDate { get; set; }
        public bool Result { get; set; }
        public List<SelfTest.MeasurementSelf> Measurements { get; set; }
        public string FailureReason { get; set; }
        public string FailureException { get; set; }
    }
}
