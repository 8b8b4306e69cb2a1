/*
 * Sets up the amplifier variant of the burn-in manager. It installs amplifier measurement types at
 * construction and adds a "HW Config" DHCP section to the base INI read and write. It also keeps
 * the remote-entity list in step with connect and disconnect: ConnectManagers only empties the
 * list, while DisconnectManagers also clears the session's instrument info and releases the
 * communication manager.
 */
using System;
using System.Collections.Generic;
using Ini;

using System.Net.Sockets;


using DalroVio.Audio.Test.BurnInTypes;
using DalroVio.Audio.Test.BurnInManagerSmall;


using DalroVio.Audio.Test.PBus;
using DalroVio.Audio.Test.UtilityBoards;

using DalroVio.Audio.Test.Measurement;
using DalroVio.Audio.Test.TestPlanSmall;


namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    public class AmpBurnInManager : BurnInManager
    {

        const int NUM_GPIO_BOARDS = 8;

        public AmpBurnInManager(string ForcedIniFile) : base(ForcedIniFile)
        {
            // The base constructor runs first with the forced INI path, and then the measurement
            // types are set to the amplifier set.
            this.MeasTypes = new AmpMeasurementTypes();
        }

        #region OVERRIDE Functions

        override public void ConnectManagers()
        {

            

            List<String> Managers = new List<String>();


        
            
            // Drops entities left from an earlier connection. The null check is needed because
            // DisconnectManagers sets this manager to null, and nothing here creates it again.
            if (null != m_AmpPTECommunicationManager)
            {
                m_AmpPTECommunicationManager.ClearEntities();
            }
            
            


        }


        override public void DisconnectManagers()
        {
            SessionDevicesinfo.InstrumentsInfo.Clear();
            SessionDevicesinfo.InstrumentInfo.Clear();

 
            
            if (null != m_AmpPTECommunicationManager)
            {
                m_AmpPTECommunicationManager.ClearEntities();
                m_AmpPTECommunicationManager = null;
            }
            
        }

        override public Boolean AllManagersRunning()
        {


            // Always reports running, so callers never wait on or fail because of sub-managers.
            return true;
        }

        override protected void ReadConfiguration()
        {

            base.ReadConfiguration();

            IniFile TempIni = new IniFile(m_IniFile);

            // Only the exact text "1" enables DHCP; a missing key, "true" or "yes" all read as
            // disabled.
            m_DHCPEnabled = TempIni.IniReadValue("HW Config", "DHCP Enabled") == "1" ? true : false;
            m_DHCPNetworkInterface = "";
            String TempString = "";


            //try reading DHCP settings
            m_DHCPNetworkInterface = TempIni.IniReadValue("HW Config", "DHCP Network Interface");
            // Address, subnet and gateway keep their previous values when a key is missing or
            // empty, so an incomplete file does not blank them.
            TempString = TempIni.IniReadValue("HW Config", "DHCP Start Address");
            if (TempString != "")
                m_DHCPStartAddress = TempString;
            TempString = TempIni.IniReadValue("HW Config", "DHCP End Address");
            if (TempString != "")
                m_DHCPEndAddress = TempString;
            TempString = TempIni.IniReadValue("HW Config", "DHCP Subnet");
            if (TempString != "")
                m_DHCPSubnet = TempString;
            TempString = TempIni.IniReadValue("HW Config", "DHCP Gateway");
            if (TempString != "")
                m_DHCPGateway = TempString;
            m_DHCPLeaseDuration = 15;
            // TryParse writes 0 when it fails, and the check below turns that back into 15. For
            // example, "abc" gives 0 and then 15, "-5" gives 15, and "30" stays 30.
            int.TryParse(TempIni.IniReadValue("HW Config", "DHCP Lease Duration"), out m_DHCPLeaseDuration);
            if (m_DHCPLeaseDuration <= 0)
                m_DHCPLeaseDuration = 15;

        }
        override public void WriteConfiguration()
        {
            // Base settings are written first, then the DHCP keys under "HW Config" in the same
            // form ReadConfiguration parses, with enabled as "1" or "0".
            base.WriteConfiguration();
            IniFile TempIni = new IniFile(m_IniFile);
            TempIni.IniWriteValue("HW Config", "DHCP Enabled", m_DHCPEnabled ? "1" : "0");
            TempIni.IniWriteValue("HW Config", "DHCP Network Interface", m_DHCPNetworkInterface.ToString());
            TempIni.IniWriteValue("HW Config", "DHCP Start Address", m_DHCPStartAddress);
            TempIni.IniWriteValue("HW Config", "DHCP End Address", m_DHCPEndAddress);
            TempIni.IniWriteValue("HW Config", "DHCP Subnet", m_DHCPSubnet);
            TempIni.IniWriteValue("HW Config", "DHCP Gateway", m_DHCPGateway);
            TempIni.IniWriteValue("HW Config", "DHCP Lease Duration", m_DHCPLeaseDuration.ToString());
        }


        #endregion

        #region Private event handlers


       private void m_PowerLoadManager_OnMessageEvent(object sender, String Msg)
        {
            DisplayMessage(Msg);
        }


        private void m_GPIOManager_OnMessageEvent(object sender, String Msg)
        {
            DisplayMessage(Msg);
        }


        #endregion

    }

}
