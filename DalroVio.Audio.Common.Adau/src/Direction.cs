namespace DalroVio.Audio.Common.Adau
{
    /// <summary>
    /// Direction of a preset write: from the preset slot into the auxiliary preset area, or from
    /// the auxiliary area into the preset slot. The value is the byte sent after the preset number.
    /// </summary>
    public enum Direction : byte
    {
        PresetNo2Aux = 0,
        Aux2PresetNo = 1,
    }
}
