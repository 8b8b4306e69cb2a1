/*
 * Screen that switches a set of devices on or off together. The constructor counts once how many
 * switchable devices are on and off, and StanByOperation flips the matching devices and closes the
 * screen. A device takes part only when it supports on/off and CanOnOff is true, and the same test
 * gates both counting and switching.
 */
using DalroVio.Audio.Extensions.SystemList.Models;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Extensions.SystemList.ViewModels
{
    public class SystemListStanbyDevices : LocalizableScreen
    {
        public IEnumerable<SystemListWrapper> Devices { get; private set; }
        public int CountDevicesToTurnOff { get; private set; }
        public int CountDevicesToTurnOn { get; private set; }

        public SystemListStanbyDevices(IEnumerable<SystemListWrapper> devices)
        {
            Devices = devices;
            evaluateCountStandBy();
        }

        #region Standby metods
        private void evaluateCountStandBy()
        {
            // Example: one device on and switchable, one off and switchable, and one on with
            // CanOnOff false give TurnOff 1 and TurnOn 1. The counts are not refreshed after
            // switching.
            CountDevicesToTurnOff = 0;
            CountDevicesToTurnOn = 0;

            Devices.ForEach(x =>
            {
                if (!x.SupportOnOff || !x.CanOnOff) return;

                if (x.OnOff) CountDevicesToTurnOff++;
                else CountDevicesToTurnOn++;
            });
        }
        private void turnOffDevices()
        {
            Devices.ForEach(x =>
            {
                if (x.SupportOnOff && x.CanOnOff && x.OnOff)
                    x.OnOff = false;
            });
        }
        private void turnOnDevices()
        {
            Devices.ForEach(x =>
            {
                if (x.SupportOnOff && x.CanOnOff && !x.OnOff)
                    x.OnOff = true;
            });
        }
        /// <summary>
        /// Any value other than "TurnOn" or "TurnOff" switches nothing, but the screen still
        /// closes.
        /// </summary>
        internal void StanByOperation(string value)
        {
            switch (value)
            {
                case "TurnOn": turnOnDevices(); break;
                case "TurnOff": turnOffDevices(); break;
            }
            Close();
        }
        #endregion

        /// <summary>
        /// Does nothing when the screen is inactive; a failure in TryClose is logged instead of
        /// thrown.
        /// </summary>
        public void Close()
        {
            if (!IsActive) return;
            try { TryClose(); }
            catch (Exception ex) { LogManager.WriteError(ex.GetLogMessage("Can't close offline object finder")); }
        }
    }
}
