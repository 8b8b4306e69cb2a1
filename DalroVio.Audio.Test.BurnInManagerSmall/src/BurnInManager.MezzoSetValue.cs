using System;
using DalroVio.Audio.Test.BurnInTypes;
using DalroVio.Audio.Test.PBus;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    public partial class BurnInManager
    {
        /// <summary>
        /// Writes one setting to a MEZZO unit over PBus, the counterpart of DoMezzo_GetValue. The
        /// command string is "&lt;step&gt;|&lt;key&gt; &lt;value&gt;": NAME (no value: the name
        /// DoMezzo_GetValue expects, prefix-serial), STANDBY, AUTOTURNON, NOISE_GATE (ENABLE or
        /// DISABLE, on every analog input). For other families it sends nothing and returns true.
        /// </summary>
        public bool DoMezzo_SetValue(BurnInSession S)
        {
            string opString = "";
            string[] strArray = S.ActiveStep.CommandString.Trim().Split(new char[] { '|', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string command = (strArray.Length > 1) ? strArray[1] : "";
            string value = (strArray.Length > 2) ? strArray[2] : "";
            if (command == "NAME" && value == "")
                value = S.DUT.DiscoveryPrefix + "-" + S.DUT.ProcessedSerialNumber;
            if (value == "")
            {
                opString = "Mezzo Set Value error: wrong command string format: " + S.ActiveStep.CommandString;
                S.ActiveStep.IRISFailureDescription = opString;
                m_ActiveSession.ActionDetail = opString;
                DisplayMessage(opString);
                return false;
            }
            opString = "Mezzo Set Value: looking for device...";
            m_ActiveSession.ActionDetail = opString;
            DisplayMessage(opString);
            if (S.DUT.Family != enDUTFamily.MEZZO)
            {
                opString = "Mezzo Set Value command sent OK.";
                m_ActiveSession.ActionDetail = opString;
                DisplayMessage(opString);
                return true;
            }

            // Same address order as DoMezzo_GetValue: discovered entities first, then DHCP.
            string ipaddress = "";
            if (m_AmpPTECommunicationManager != null && m_AmpPTECommunicationManager.RemoteEntities.Count > 0)
            {
                RemoteEntityPTE e = m_AmpPTECommunicationManager.CheckExactSerial ? m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber) : m_AmpPTECommunicationManager.GetFirst();
                if (e != null)
                    ipaddress = e.IpAddress.ToString();
            }
            if (ipaddress == "" && !GetDUTIPfromDHCP(S, out ipaddress, false, 60000))
            {
                opString = "Mezzo Set Value error: Garsalin DUT not found on DHCP!";
                S.ActiveStep.IRISFailureDescription = opString;
                m_ActiveSession.ActionDetail = opString;
                DisplayMessage(opString);
                return false;
            }
            opString = "Connecting to DUT on IP: " + ipaddress;
            m_ActiveSession.ActionDetail = opString;
            DisplayMessage(opString);
            PBusTransport pbusTransport = new PBusTransport(PBusMode.PBUS_MODE_UDP, 8002, "MZO");
            pbusTransport.initializeConnection(ipaddress, 8002);
            PBusFrameReq _req = new PBusFrameReq();
            PBusFrameResp _resp = new PBusFrameResp();

            bool ReturnValue = true;
            string str = value;
            switch (command)
            {
                case "NAME":
                    ReturnValue = Mezzo_Name(S, ref opString, pbusTransport, ref _req, ref _resp, ref str);
                    break;
                case "STANDBY":
                    ReturnValue = Mezzo_Standby(S, ref opString, pbusTransport, ref _req, ref _resp, ref str);
                    break;
                case "AUTOTURNON":
                    ReturnValue = Mezzo_AutoTurnONEnable(S, ref opString, pbusTransport, ref _req, ref _resp, ref str);
                    break;
                case "NOISE_GATE":
                    for (int _ch = 0; _ch < S.DUT.NumAnalogIn; _ch++)
                    {
                        string _commandid = "NOISE_GATE_CH" + (_ch + 1).ToString();
                        str = value;
                        ReturnValue &= Mezzo_NoiseGate(S, ref opString, pbusTransport, ref _req, ref _resp, ref str, ref _commandid);
                    }
                    break;
                default:
                    opString = "Mezzo Set Value error: unknown setting " + command;
                    ReturnValue = false;
                    break;
            }

            if (!ReturnValue)
            {
                opString = "Mezzo Set Value FAIL on command execution [" + command + "]: " + opString;
                S.ActiveStep.IRISFailureDescription = opString;
                m_ActiveSession.ActionDetail = opString;
                DisplayMessage(opString);
                return false;
            }
            opString = "Mezzo Set Value: " + command + " = '" + value + "'";
            m_ActiveSession.ActionDetail = opString;
            DisplayMessage(opString);
            UpdateDisplay();
            return true;
        }
    }
}
