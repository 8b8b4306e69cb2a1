/*
 * Two plain data holders with public getters and setters and no logic. OperativeParameters groups
 * short readings, bool flags and an ActivePreset byte, and nests a ProtectionData made of bool
 * flags plus a TempValueEnum value. Protection stays null on a new instance until something
 * assigns it.
 */
namespace DalroVio.Audio.Common.Adau
{
    public class OperativeParameters
    {
        public short IMeter1 { get; set; }
        public short VMeter1 { get; set; }
        public short IMeter2 { get; set; }
        public short VMeter2 { get; set; }
        public short Temp { get; set; }
        public short Irms1 { get; set; }
        public short Irms2 { get; set; }
        public short Imp1 { get; set; }
        public short Imp2 { get; set; }
        public ProtectionData Protection { get; set; }
        public short VauxP { get; set; }
        public short VauxN { get; set; }
        public bool IsMuteHwOn { get; set; }
        public bool IsReady { get; set; }
        public bool VExtState { get; set; }
        public byte ActivePreset { get; set; } 
    }

    public class ProtectionData
    {
        public bool HWP2 { get; set; }
        public bool HWP1 { get; set; }
        public TempValueEnum Temp { get; set; }
        public bool Iavg2 { get; set; }
        public bool Iavg1 { get; set; }
        public bool VauxP { get; set; }
        public bool VauxN { get; set; }
    }
}
