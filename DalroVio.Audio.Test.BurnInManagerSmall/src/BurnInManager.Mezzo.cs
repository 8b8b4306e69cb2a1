/*
 * Reads values and measurements from a networked amplifier under test during a burn-in step and
 * turns them into pass/fail results. Each method first finds the device's IP address, either from
 * the communication manager's discovered entities or from DHCP. It then opens a UDP PBus transport
 * on port 8002 and calls per-item helpers, which hand back their text through a ref string
 * parameter. DoMezzo_GetValue parses the active step's command string, reads one value, appends it
 * as a measurement and compares it with an expected value; the other two methods return numeric or
 * text readings through out arrays. Failures write a description to the active step and to the
 * session's action detail and are shown with DisplayMessage, while DUTs outside the MEZZO family
 * skip all device access and return true.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Xml.Serialization;
using System.Windows.Forms;
using DalroVio.Audio.Test.BurnInTypes;
using DalroVio.Audio.Test.Measurement;
using DalroVio.Audio.Test.PBus;
using DalroVio.Audio.Test.UtilityBoards;
using System.Threading;


namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    public partial class BurnInManager
    {
        /// <summary>
        /// Runs one get-value step: the second token of the command string names the item to read,
        /// and an optional third token gives the expected value. The string is split on both '|'
        /// and spaces with empty entries dropped, so "CMD|FIRMWARE_VERSION 2.1" gives ["CMD",
        /// "FIRMWARE_VERSION", "2.1"]. Returns false on a malformed command, an unreachable device,
        /// a failed helper call or a mismatch, and true once a reading is recorded and accepted.
        /// </summary>
        public bool DoMezzo_GetValue (BurnInSession S)
        {                        
            bool ReturnValue = true;
            String opString = "";
            String[] strArray = S.ActiveStep.CommandString.Trim().Split(new char[] { '|', ' ' }, StringSplitOptions.RemoveEmptyEntries);            
            // At least the item name is required; a lone token such as "CMD" is reported as a
            // format error before any network access.
            if (strArray.Length < 2)
            {
                opString = "Mezzo Get Value" + "error: wrong command string format: " + S.ActiveStep.CommandString;
                S.ActiveStep.IRISFailureDescription = opString;
                m_ActiveSession.ActionDetail = opString;
                DisplayMessage(opString);
                return false;
            }
            opString = "Mezzo Get Value";
            opString += ": looking for device...";
            m_ActiveSession.ActionDetail = opString;
            DisplayMessage(opString);
            /***************  Mezzo/2CH/4CH  **********************/
            if (S.DUT.Family == enDUTFamily.MEZZO)
            {
                String ipaddress = "";
                // The manager's list is tried first and is used only when it is non-empty. With
                // CheckExactSerial set, only the entity whose serial matches the DUT's serial is
                // used, and no match leaves the address empty.
                if (m_AmpPTECommunicationManager != null && m_AmpPTECommunicationManager.RemoteEntities.Count > 0)
                {
                    if (m_AmpPTECommunicationManager.CheckExactSerial)
                    {
                        if (m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber) != null)
                        {
                            ipaddress = m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber).IpAddress.ToString();
                        }
                        else
                        {
                            ipaddress = "";
                        }
                    }
                    else
                    {
                        // Without exact-serial checking, the first discovered entity is used
                        // whatever its serial.
                        ipaddress = m_AmpPTECommunicationManager.GetFirst().IpAddress.ToString();
                    }
                }            

                // An empty address from the lookup above falls back to GetDUTIPfromDHCP with 60000
                // as its last argument; the step stops here only when both sources give nothing.
                if (ipaddress == "" && !GetDUTIPfromDHCP(S, out ipaddress, false, 60000))
                {
                    opString = "Mezzo Get Value error: Garsalin DUT not found on DHCP!";
                    S.ActiveStep.IRISFailureDescription = opString;
                    DisplayMessage(opString);
                    m_ActiveSession.ActionDetail = opString;
                    UpdateDisplay();
                    return false;                    
                }
                opString = "Connecting to DUT on IP: " + ipaddress;
                m_ActiveSession.ActionDetail = opString;
                DisplayMessage(opString);
                // A new UDP transport on port 8002 is created on each call, and the same request
                // and response frames are passed by ref to every helper below.
                PBusTransport pbusTransport = new PBusTransport(PBusMode.PBUS_MODE_UDP, 8002, "MZO");
                pbusTransport.initializeConnection(ipaddress, 8002);
                PBusFrameReq _req = new PBusFrameReq();
                PBusFrameResp _resp = new PBusFrameResp();
                
                string command = strArray[1];
                // Any third token becomes the default expected value. The SERIAL_NUM, NAME,
                // MAC_ADDRESS and MODEL cases overwrite it with data from the DUT record, so for
                // them a third token has no effect.
                string exp_value = "";  
                if(strArray.Length > 2 )
                {                        
                    exp_value = strArray[2];
                }                                   
                string str = "";
                bool check = false;
                // Each case sets check, which decides whether the reading is compared with
                // exp_value, and leaves the text read from the device in str. ReturnValue is ANDed
                // with each helper result, so one failed read makes the step fail right after the
                // switch.
                switch (command)
                {
                    case "SERIAL_NUM":                      
                        check = true;
                        // The serial read back must match the DUT record's serial exactly.
                        exp_value = S.DUT.SerialNumber;
                        str = "";                

                        ReturnValue &= Mezzo_Serial(S, ref opString, pbusTransport, ref _req, ref _resp, ref str);                // returns string

                        break;

                    case "NAME":
                        check = true;
                        // The expected name is the discovery prefix and the processed serial
                        // joined by a hyphen; for example, prefix "AB" and serial "123" give
                        // "AB-123".
                        exp_value = S.DUT.DiscoveryPrefix + "-" + S.DUT.ProcessedSerialNumber;
                        str = "";

                        ReturnValue &= Mezzo_Name(S, ref opString, pbusTransport, ref _req, ref _resp, ref str);               // returns string

                        break;

                    case "MAC_ADDRESS":
                        check = true;
                        exp_value = S.DUT.MAC_Address;
                        str = "";               

                        ReturnValue &= Mezzo_MACAddress(S, ref opString, pbusTransport, ref _req, ref _resp, ref str);          // returns string
                        
                        break;

                    case "NUM_CHANNELS":             
                        break;                    

                    case "MODEL":             
                        check = true;
                        // The model read back is compared with the discovery prefix alone, without
                        // any serial part.
                        exp_value = S.DUT.DiscoveryPrefix;                        
                        str = "";                

                        ReturnValue &= Mezzo_Model(S, ref opString, pbusTransport, ref _req, ref _resp, ref str);                  // returns string
                        
                        break;

                    case "FIRMWARE_VERSION":                                         
                        // Firmware, standby and auto-turn-on compare only when the command carried
                        // an expected value; without one, the reading is just logged and the step
                        // passes.
                        if (strArray.Length == 3)
                        {
                            exp_value = strArray[2];
                        }
                        if (exp_value != "")
                        {
                            check = true;
                        }
                        else
                        {
                            check = false;
                        }
                        str = "";                

                        // The firmware text the helper leaves in str is recorded and compared
                        // as-is, with no version parsing.
                        ReturnValue &= Mezzo_FWInfo(S, ref opString, pbusTransport, ref _req, ref _resp, ref str);

                        break;

                    case "MANUFACTURER":         
                        break;

                    case "STANDBY":         
                        if (strArray.Length == 3)
                        {
                            exp_value = strArray[2];
                        }
                        if (exp_value != "")
                        {
                            check = true;
                        }
                        else
                        {
                            check = false;
                        }
                        str = "";         
            
                        ReturnValue &= Mezzo_Standby(S, ref opString, pbusTransport, ref _req, ref _resp, ref str);

                        break;

                    case "AUTOTURNON":         
                        if (strArray.Length == 3)
                        {
                            exp_value = strArray[2];
                        }
                        if (exp_value != "")
                        {
                            check = true;
                        }
                        else
                        {
                            check = false;
                        }
                        str = "";                

                        ReturnValue &= Mezzo_AutoTurnONEnable(S, ref opString, pbusTransport, ref _req, ref _resp, ref str);

                        break;

                    case "NOISE_GATE":         
                        if (strArray.Length == 3)
                        {
                            exp_value = strArray[2];
                        }
                        if (exp_value != "")
                        {
                            check = true;
                        }
                        else
                        {
                            check = false;
                        }

                        // The gates are read one analog input at a time, using command ids
                        // NOISE_GATE_CH1, NOISE_GATE_CH2 and so on, and the enabled ones are
                        // counted in _gates.
                        byte _gates = 0;
                        for (int _ch = 0; _ch < S.DUT.NumAnalogIn; _ch++)
                        {
                            string _commandid = "NOISE_GATE_CH" + (_ch + 1).ToString();
                            str = "";                

                            ReturnValue &= Mezzo_NoiseGate(S, ref opString, pbusTransport, ref _req, ref _resp, ref str, ref _commandid);
                                                                
                            // A "not read" result on any channel fails the step at once, without
                            // reading the later channels and without recording a measurement.
                            if (str == "not read")
                            {
                                opString = "Mezzo Set" + " error: wrong command string format: " + S.ActiveStep.CommandString;
                                S.ActiveStep.IRISFailureDescription = opString;
                                m_ActiveSession.ActionDetail = opString;
                                DisplayMessage(opString);
                                return false;
                            }
                            else
                            {
                                // A channel counts as enabled only when its text equals the name
                                // of enEnableDisable.ENABLE; any other text counts as disabled.
                                _gates += ((str == enEnableDisable.ENABLE.ToString()) ? (byte)1 : (byte)0);
                            }
                    
                        }
                        // The gates collapse to one value: "1" only when every input is enabled.
                        // With four inputs and three enabled, _gates is 3 and str becomes "0".
                        // With zero inputs, _gates 0 equals NumAnalogIn, so str is "1". This
                        // summary is what gets compared with the expected token.
                        if (_gates == S.DUT.NumAnalogIn)
                        {
                          str = "1";
                        }
                        else
                        {
                            str = "0";
                        }                
                        break;

                }


                // A failed helper ends the step here, before any measurement is appended, so
                // nothing is recorded for that step.
                if (!ReturnValue)
                {
                    opString = "Mezzo Get Value" + "FAIL on command execution";
                    S.ActiveStep.IRISFailureDescription = opString;
                    m_ActiveSession.ActionDetail = opString;
                    DisplayMessage(opString);
                    return false;
                }
                // store as measurement
                List<String> pvList = new List<String>();
                // The measurement holds a single value, the string read from the device, and is
                // named by the command item, for example "NAME".
                pvList.Add(str);
                Measurement.Measurement newPV = new Measurement.Measurement();
                newPV.Measures = strArray[1];
                newPV.Description = "Mezzo Check Value";
                MeasurementResult mR = new MeasurementResult(
                    S.ActiveSlotIndex,
                    S.ActiveStepIndex,
                    S.ActiveStepLoopIndex,
                    S.ActiveMeasurementIndex,
                    newPV,
                    S.ActiveStep.MeasurementsDescription,
                    pvList,
                    new TimeStamp()
                    );
                S.AppendMeasurementResult(mR);
                // The verdict is written to S.Measurements.Last(), so it has to come after
                // AppendMeasurementResult. The comparison is an exact, case-sensitive string
                // match: expected "1.2" against read "1.2 " fails.
                if (check)
                {
                    if (exp_value == str)
                    {
                        S.Measurements.Last().Measurement.Result = true;
                        opString = "Mezzo Check Value verified: " + strArray[1] + " = '" + str + "'";
                        m_ActiveSession.ActionDetail = opString;
                        DisplayMessage(opString);
                        UpdateDisplay();
                        return true;
                    }
                    else
                    {
                        S.Measurements.Last().Measurement.Result = false;
                        opString = "Mezzo Check Value" + " error [" +
                                  strArray[1] + "]" + ": expected [" + exp_value + "]" +
                                  ", found [" + str + "]";
                        S.ActiveStep.IRISFailureDescription = opString;
                        m_ActiveSession.ActionDetail = opString;
                        DisplayMessage(opString);
                        UpdateDisplay();
                        return false;
                    }
                }
                else
                {
                    // With no expected value the reading is marked as passed, and its value is
                    // only reported.
                    S.Measurements.Last().Measurement.Result = true;                    
                    opString = "Mezzo Check Value: read value" + " [" +
                                strArray[1] + "] = '" + str + "'";
                    m_ActiveSession.ActionDetail = opString;
                    DisplayMessage(opString);
                    UpdateDisplay();
                    return true;
                }

            }

            // Reached only for DUTs outside the MEZZO family; no device is contacted, and the step
            // returns true.
            opString = "Mezzo Get Value" + "command sent OK.";
            m_ActiveSession.ActionDetail = opString;
            DisplayMessage(opString);
            return true;
        }

        /// <summary>
        /// Reads one named measurement from the device into Values as doubles: one element per
        /// channel for per-channel names, and a single element otherwise. MeasurementName selects
        /// both the helper and the array size; an unlisted name leaves Values as a single 0 and
        /// returns true. Returns false when the device cannot be found, a reading comes back empty,
        /// a helper reports failure or the fan-current spread check fails.
        /// </summary>
        private bool DoMezzoGetDeviceMeasurements(BurnInSession S, String MeasurementName, int StartChannel, int NumChannels, out Double[] Values, int TimeoutMs)
        {
            Values = new double[1];
            bool ReturnValue = true;
            String opString = "";
            String[] strArray = S.ActiveStep.CommandString.Trim().Split('|');            
            /***************  Mezzo/2CH/4CH  **********************/
            if (S.DUT.Family == enDUTFamily.MEZZO)
            {
                String ipaddress = "";
                if (m_AmpPTECommunicationManager != null && m_AmpPTECommunicationManager.RemoteEntities.Count > 0)
                {
                    if (m_AmpPTECommunicationManager.CheckExactSerial)
                    {
                        if (m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber) != null)
                        {
                            ipaddress = m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber).IpAddress.ToString();
                        }
                        else
                        {
                            ipaddress = "";
                        }
                    }
                    else
                    {
                        ipaddress = m_AmpPTECommunicationManager.GetFirst().IpAddress.ToString();
                    }
                }

                // Same address lookup as in DoMezzo_GetValue, but here the DHCP fallback is called
                // with true as its third argument.
                if (ipaddress == "" && !GetDUTIPfromDHCP(S, out ipaddress, true, 60000))
                {
                    opString = "Mezzo Get Device Measurement error: Garsalin DUT not found on DHCP!";
                    S.ActiveStep.IRISFailureDescription = opString;
                    DisplayMessage(opString);
                    m_ActiveSession.ActionDetail = opString;
                    UpdateDisplay();
                    return false;
                }

                PBusTransport pbusTransport = new PBusTransport(PBusMode.PBUS_MODE_UDP, 8002, "MZO");

                pbusTransport.initializeConnection(ipaddress, 8002);
                PBusFrameReq _req = new PBusFrameReq();
                PBusFrameResp _resp = new PBusFrameResp();
                string strData = "not read";
                string pName = "";

                // Parameter names sent to the device are the measurement names with the
                // underscores removed; for example, "Mzo_VMainsRms" becomes "MzoVMainsRms".
                pName = MeasurementName.Replace("_", "");
                switch(MeasurementName)
                {
                    case "Mzo_TempHeatSink":
                    case "Mzo_TempTrasf":
                    case "Mzo_TempAmbPeak":
                    case "Mzo_VMainsRms":
                    case "Mzo_VccP":
                    case "Mzo_VccN":
                    case "Mzo_VAuxP":
                    case "Mzo_VAuxN":
                        Values = new double[1];
                        pName = MeasurementName.Replace("_", "");
                        // pName goes in as the parameter name and is parsed as the reading after
                        // the call. An empty string there is treated as a failed read and ends the
                        // method at once.
                        ReturnValue &= Mezzo_GetMeasurementFloat(S, ref opString, pbusTransport, ref _req, ref _resp, ref pName, "");
                        if (pName == "")
                        {
                            opString = "Mezzo Get Device Measurement error: wrong command string format: " + S.ActiveStep.CommandString;
                            S.ActiveStep.IRISFailureDescription = opString;
                            m_ActiveSession.ActionDetail = opString;
                            DisplayMessage(opString);
                            return false;
                        }
                        Values[0] = Convert.ToDouble(pName, CultureInfo.InvariantCulture);
                        break;

                    // Fan current is sampled three times, 500 ms apart, with each sample checked
                    // for an empty read before the next one is taken.
                    case "Mzo_FanCurrent":
                        List<double> readings = new List<double>();
                        {                
                            Values = new double[1];
                            pName = MeasurementName.Replace("_", "");
                            ReturnValue &= Mezzo_GetMeasurementFloat(S, ref opString, pbusTransport, ref _req, ref _resp, ref pName, "");
                            if (pName == "")
                            {
                                opString = "Mezzo Get Device Measurement error: wrong command string format: " + S.ActiveStep.CommandString;
                                S.ActiveStep.IRISFailureDescription = opString;
                                m_ActiveSession.ActionDetail = opString;
                                DisplayMessage(opString);
                                return false;
                            }
                            readings.Add(Convert.ToDouble(pName, CultureInfo.InvariantCulture));
                
                            Thread.Sleep(500);

                            pName = MeasurementName.Replace("_", "");
                            ReturnValue &= Mezzo_GetMeasurementFloat(S, ref opString, pbusTransport, ref _req, ref _resp, ref pName, "");
                            if (pName == "")
                            {
                                opString = "Mezzo Get Device Measurement error: wrong command string format: " + S.ActiveStep.CommandString;
                                S.ActiveStep.IRISFailureDescription = opString;
                                m_ActiveSession.ActionDetail = opString;
                                DisplayMessage(opString);
                                return false;
                            }
                            readings.Add(Convert.ToDouble(pName, CultureInfo.InvariantCulture));

                            Thread.Sleep(500);

                            pName = MeasurementName.Replace("_", "");
                            ReturnValue &= Mezzo_GetMeasurementFloat(S, ref opString, pbusTransport, ref _req, ref _resp, ref pName, "");
                            if (pName == "")
                            {
                                opString = "Mezzo Get Device Measurement error: wrong command string format: " + S.ActiveStep.CommandString;
                                S.ActiveStep.IRISFailureDescription = opString;
                                m_ActiveSession.ActionDetail = opString;
                                DisplayMessage(opString);
                                return false;
                            }
                            readings.Add(Convert.ToDouble(pName, CultureInfo.InvariantCulture));
                

                            // The three samples are reported as their average, rounded to three
                            // decimals before the spread test.
                            double avg = Math.Round(readings.Average(),3);

                            Double delta = readings.Max() - readings.Min();
                            // A spread larger than 30% of the average fails the reading, but the
                            // test applies only when the average is above 0.07, so averages of
                            // 0.07 or less pass whatever their spread. For example, samples 0.10,
                            // 0.12 and 0.14 give an average of 0.12 and a spread of 0.04; that is
                            // above 0.036, so the method fails. Values[0] still holds the average
                            // for the caller.
                            if (avg > 0.07 && delta > (avg * 0.30))
                            {
                                opString = "Mzo_FanCurrent" + " error: wrong delta on readings min " + readings.Min() + " max " + readings.Max() + " average " + avg.ToString();
                                S.ActiveStep.IRISFailureDescription = opString;
                                m_ActiveSession.ActionDetail = opString;
                                DisplayMessage(opString);
                                Values[0] = avg;
                                return false;
                            }
                            else
                            {
                                Values[0] = avg;                    
                            }                            
                        }
                        break;

                    case "Mzo_TempCH":
                    case "Mzo_IRmsCH":
                    case "Mzo_VPeakCH":
                    case "Mzo_IPeakCH":            
                        {
                            // Per-output measurements read channels 1 to NumOutputs. For example,
                            // "Mzo_IRmsCH" on a two-output unit asks for MzoIRmsCH1 and MzoIRmsCH2
                            // and fills Values[0] and Values[1].
                            Values = new double[S.DUT.NumOutputs];
                            for (int _ch = 0; _ch < S.DUT.NumOutputs; _ch++)
                            {                                
                                pName = MeasurementName.Replace("_", "") + (_ch + 1).ToString();
                                // ReturnValue keeps ANDing, so a helper failure on one channel
                                // still lets later channels be read; it is acted on only after the
                                // switch, unless the reading text is empty.
                                ReturnValue &= Mezzo_GetMeasurementFloat(S, ref opString, pbusTransport, ref _req, ref _resp, ref pName, "");
                                if (pName == "")
                                {
                                    opString = "Mezzo Get Device Measurement error: wrong command string format: " + S.ActiveStep.CommandString;
                                    S.ActiveStep.IRISFailureDescription = opString;
                                    m_ActiveSession.ActionDetail = opString;
                                    DisplayMessage(opString);
                                    return false;
                                }
                                Values[_ch] = Convert.ToDouble(pName, CultureInfo.InvariantCulture);

                            }                            
                        }
                        break;

                    case "Mzo_VRmsCH":             
                        Values = new double[S.DUT.NumOutputs];
                        for(int _ch = 0; _ch < S.DUT.NumOutputs; _ch++)
                        {             
                            pName = MeasurementName.Replace("_", "") + (_ch + 1).ToString();

                            ReturnValue &= Mezzo_GetMeasurementFloat(S, ref opString, pbusTransport, ref _req, ref _resp, ref pName, "");
                            if (pName == "")
                            {
                                opString = "Mezzo Get Device Measurement error: wrong command string format: " + S.ActiveStep.CommandString;
                                S.ActiveStep.IRISFailureDescription = opString;
                                m_ActiveSession.ActionDetail = opString;
                                DisplayMessage(opString);
                                return false;
                            }
                            Values[_ch] = Convert.ToDouble(pName, CultureInfo.InvariantCulture);

                        }

                        // Output voltages are also copied into the session's report fields as
                        // invariant-culture strings, but only for two- or four-output units; other
                        // counts fill Values alone.
                        if (S.DUT.NumOutputs == 2)
                        {
                            S.sessionRISMeasurements.out1_V = Convert.ToString(Values[0], CultureInfo.InvariantCulture);
                            S.sessionRISMeasurements.out2_V = Convert.ToString(Values[1], CultureInfo.InvariantCulture);
                        }
                        else if (S.DUT.NumOutputs == 4)
                        {
                            S.sessionRISMeasurements.out1_V = Convert.ToString(Values[0], CultureInfo.InvariantCulture);
                            S.sessionRISMeasurements.out2_V = Convert.ToString(Values[1], CultureInfo.InvariantCulture);
                            S.sessionRISMeasurements.out3_V = Convert.ToString(Values[2], CultureInfo.InvariantCulture);
                            S.sessionRISMeasurements.out4_V = Convert.ToString(Values[3], CultureInfo.InvariantCulture);
                        }
                        break;
                
                    case "Mzo_SourceSelectedCH":
                        // Source selection is read per analog input through the Int32 helper, and
                        // its integer text is stored as a double like the float readings.
                        Values = new double[S.DUT.NumAnalogIn];
                        for (int _ch = 0; _ch < S.DUT.NumAnalogIn; _ch++)
                        {
                            pName = MeasurementName.Replace("_", "") + (_ch + 1).ToString();

                            ReturnValue &= Mezzo_MeasurementInt32(S, ref opString, pbusTransport, ref _req, ref _resp, ref pName, "");
                            if (pName == "")
                            {
                                opString = "Mezzo Get Device Measurement error: wrong command string format: " + S.ActiveStep.CommandString;
                                S.ActiveStep.IRISFailureDescription = opString;
                                m_ActiveSession.ActionDetail = opString;
                                DisplayMessage(opString);
                                return false;
                            }
                            Values[_ch] = Convert.ToDouble(pName, CultureInfo.InvariantCulture);

                        }            
                        break;

                    case "Mzo_Source1VPeakCH":
                    case "Mzo_Source2VPeakCH":
                    case "Mzo_Source3VPeakCH":
                    case "Mzo_Source4VPeakCH":
                    case "Mzo_Source1VRmsCH":
                    case "Mzo_Source2VRmsCH":
                    case "Mzo_Source3VRmsCH":
                    case "Mzo_Source4VRmsCH":                       
                        // Source level readings are indexed by analog input, not by output, so the
                        // array length follows NumAnalogIn, and each name gets the input number
                        // appended.
                        Values = new double[S.DUT.NumAnalogIn];
                        for (int _ch = 0; _ch < S.DUT.NumAnalogIn; _ch++)
                        {
                            pName = MeasurementName.Replace("_", "") + (_ch + 1).ToString();

                            ReturnValue &= Mezzo_GetMeasurementFloat(S, ref opString, pbusTransport, ref _req, ref _resp, ref pName, "");
                            if (pName == "")
                            {
                                opString = "Mezzo Get Device Measurement error: wrong command string format: " + S.ActiveStep.CommandString;
                                S.ActiveStep.IRISFailureDescription = opString;
                                m_ActiveSession.ActionDetail = opString;
                                DisplayMessage(opString);
                                return false;
                            }
                            Values[_ch] = Convert.ToDouble(pName, CultureInfo.InvariantCulture);

                        }            
                        break;
                
                    case "Mzo_Source1PresenceCH":
                    case "Mzo_Source2PresenceCH":
                    case "Mzo_Source3PresenceCH":
                    case "Mzo_Source4PresenceCH":
                        // Presence flags per input also come from the Int32 helper and are stored
                        // as doubles.
                        Values = new double[S.DUT.NumAnalogIn];
                        for (int _ch = 0; _ch < S.DUT.NumAnalogIn; _ch++)
                        {
                            pName = MeasurementName.Replace("_", "") + (_ch + 1).ToString();

                            ReturnValue &= Mezzo_MeasurementInt32(S, ref opString, pbusTransport, ref _req, ref _resp, ref pName, "");
                            if (pName == "")
                            {
                                opString = "Mezzo Get Device Measurement error: wrong command string format: " + S.ActiveStep.CommandString;
                                S.ActiveStep.IRISFailureDescription = opString;
                                m_ActiveSession.ActionDetail = opString;
                                DisplayMessage(opString);
                                return false;
                            }
                            Values[_ch] = Convert.ToDouble(pName, CultureInfo.InvariantCulture);                

                        }            
                        break;

                    case "Mzo_PilotToneDetectionWaysCH":
                    case "Mzo_PilotToneDetectionImpedanceWaysCH":
                    case "Mzo_NominalImpedanceDetectionWaysCH":
                    case "Mzo_NominalImpedanceCH":
                        // Pilot-tone and impedance results are per output and read through the
                        // float helper.
                        Values = new double[S.DUT.NumOutputs];
                        for (int _ch = 0; _ch < S.DUT.NumOutputs; _ch++)
                        {
                            pName = MeasurementName.Replace("_", "") + (_ch + 1).ToString();

                            ReturnValue &= Mezzo_GetMeasurementFloat(S, ref opString, pbusTransport, ref _req, ref _resp, ref pName, "");
                            if (pName == "")
                            {
                                opString = "Mezzo Get Device Measurement error: wrong command string format: " + S.ActiveStep.CommandString;
                                S.ActiveStep.IRISFailureDescription = opString;
                                m_ActiveSession.ActionDetail = opString;
                                DisplayMessage(opString);
                                return false;
                            }
                            Values[_ch] = Convert.ToDouble(pName, CultureInfo.InvariantCulture);

                        }            
                        break;
                
                    case "Mzo_SlowMeterGPIScaledValueCH":
                    case "Mzo_FastMeterVRmsInputMatrixCH":
                    case "Mzo_FastMeterVPeakInputMatrixCH":
                        // Input-matrix meters and the GPI value are per analog input and read
                        // through the float helper.
                        Values = new double[S.DUT.NumAnalogIn];
                        for (int _ch = 0; _ch < S.DUT.NumAnalogIn; _ch++)
                        {
                            pName = MeasurementName.Replace("_", "") + (_ch + 1).ToString();

                            ReturnValue &= Mezzo_GetMeasurementFloat(S, ref opString, pbusTransport, ref _req, ref _resp, ref pName, "");
                            if (pName == "")
                            {
                                opString = "Mezzo Get Device Measurement error: wrong command string format: " + S.ActiveStep.CommandString;
                                S.ActiveStep.IRISFailureDescription = opString;
                                m_ActiveSession.ActionDetail = opString;
                                DisplayMessage(opString);
                                return false;
                            }
                            Values[_ch] = Convert.ToDouble(pName, CultureInfo.InvariantCulture);


                        }
                        break;

                }


                // Any helper failure gathered in ReturnValue fails the method here, after every
                // channel of the chosen case has been read.
                if (!ReturnValue || pName == "not read")
                {
                    opString = "Mezzo Get Device Measurement FAIL" + ", found " + strData;
                    S.ActiveStep.IRISFailureDescription = opString;
                    m_ActiveSession.ActionDetail = opString;
                    DisplayMessage(opString);
                    return false;
                }
                
            }

            // Non-MEZZO DUTs also reach this point, with Values left as a single 0.
            return true;
        }


        /// <summary>
        /// Text counterpart of DoMezzoGetDeviceMeasurements: reads the fan alarms or the generic
        /// fault state as a string into Values[0]. Any other name leaves Values as one null
        /// element, and the method returns true.
        /// </summary>
        private bool DoMezzoGetDeviceString(BurnInSession S, string MeasurementName, int StartChannel, int NumChannels, out string [] Values, int TimeoutMs)
        {
            Values = new string[1];
            bool ReturnValue = true;
            String opString = "";
            String[] strArray = S.ActiveStep.CommandString.Trim().Split('|');
            
            /***************  Mezzo/2CH/4CH  **********************/
            if (S.DUT.Family == enDUTFamily.MEZZO)
            {
                String ipaddress = "";
                if (m_AmpPTECommunicationManager != null && m_AmpPTECommunicationManager.RemoteEntities.Count > 0)
                {
                    if (m_AmpPTECommunicationManager.CheckExactSerial)
                    {
                        if (m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber) != null)
                        {
                            ipaddress = m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber).IpAddress.ToString();
                        }
                        else
                        {
                            ipaddress = "";
                        }
                    }
                    else
                    {
                        ipaddress = m_AmpPTECommunicationManager.GetFirst().IpAddress.ToString();
                    }
                }

                // The DHCP fallback again uses true as its third argument and 60000 as its last,
                // as in the numeric reader.
                if (ipaddress == "" && !GetDUTIPfromDHCP(S, out ipaddress, true, 60000))
                {
                    opString = "Mezzo Get Device String error: Garsalin DUT not found on DHCP!";
                    S.ActiveStep.IRISFailureDescription = opString;
                    DisplayMessage(opString);
                    m_ActiveSession.ActionDetail = opString;
                    UpdateDisplay();
                    return false;
                }

                PBusTransport pbusTransport = new PBusTransport(PBusMode.PBUS_MODE_UDP, 8002, "MZO");

                pbusTransport.initializeConnection(ipaddress, 8002);
                PBusFrameReq _req = new PBusFrameReq();
                PBusFrameResp _resp = new PBusFrameResp();
                string strData = "not read";
                string pName = "";

                pName = MeasurementName.Replace("_", "");
                switch (MeasurementName)
                {
                    case "Mzo_FanAlarms":
                        Values = new string[1];
                        pName = MeasurementName.Replace("_", "");
                        // The alarm helper receives only the parameter name, with no extra
                        // argument; the text it leaves in pName is passed through unparsed.
                        ReturnValue &= Mezzo_GetFanAlarms(S, ref opString, pbusTransport, ref _req, ref _resp, ref pName);
                        if (pName == "")
                        {
                            opString = "Mezzo Get Fan Alarms Measurement error: wrong command string format: " + S.ActiveStep.CommandString;
                            S.ActiveStep.IRISFailureDescription = opString;
                            m_ActiveSession.ActionDetail = opString;
                            DisplayMessage(opString);
                            return false;
                        }
                        Values[0] = pName;
                        break;

                    case "Mzo_GenericFault":
                        Values = new string[1];
                        pName = MeasurementName.Replace("_", "");
                        // The generic fault state comes from the general-alarms helper; empty text
                        // again means a failed read and stops the method.
                        ReturnValue &= Mezzo_GetGeneralAlarms(S, ref opString, pbusTransport, ref _req, ref _resp, ref pName);
                        if (pName == "")
                        {
                            opString = "Mezzo Get Generic Fault error: wrong command string format: " + S.ActiveStep.CommandString;
                            S.ActiveStep.IRISFailureDescription = opString;
                            m_ActiveSession.ActionDetail = opString;
                            DisplayMessage(opString);
                            return false;
                        }
                        Values[0] = pName;
                        break;

                }


                // A helper failure fails the method here even though Values[0] has already been
                // set to the text read.
                if (!ReturnValue || pName == "not read")
                {
                    opString = "Mezzo Get Device String FAIL" + ", found " + strData;
                    S.ActiveStep.IRISFailureDescription = opString;
                    m_ActiveSession.ActionDetail = opString;
                    DisplayMessage(opString);
                    return false;
                }
                
            }

            // Non-MEZZO DUTs also return true here, with Values left as a single null entry.
            return true;
        }
    }
}
