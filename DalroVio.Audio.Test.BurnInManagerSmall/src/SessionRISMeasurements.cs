namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    /// <summary>
    /// Output voltages read from the DUT during the session (invariant-culture text), kept over a
    /// looped session.
    /// </summary>
    public class SessionRISMeasurements
    {
        public string out1_V = "";
        public string out2_V = "";
        public string out3_V = "";
        public string out4_V = "";
    }
}
