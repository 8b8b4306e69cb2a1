/*
 * Holds the identity of one remote unit: its IP address, serial number, model and firmware
 * version.
 */
using System;
using System.Net;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    public class RemoteEntityPTE
    {
        public IPAddress IpAddress { get; set; }

        public String Serial { get; set; }

        public String Model { get; set; }

        public String FwVersion { get; set; }
    }
}
