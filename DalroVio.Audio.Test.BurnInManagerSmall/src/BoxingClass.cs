using System;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    /// <summary>
    /// Boxing record of a session (saved with it). Nothing in this tool fills it: the boxed
    /// sub-part numbers travel on the DUT (BoxingPartNumbers / BoxingSerialNumbers).
    /// </summary>
    [Serializable]
    public class BoxingClass
    {
    }
}
