namespace DalroVio.Audio.Common.DSP4.ParameterClasses
{
    /// <summary>
    /// Meter values the DSP reports.
    /// </summary>
    public interface IDspMetersParameters
    {
        double InputSelected { get; set; }
        double Vin { get; set; }
        double VinHiRes { get; set; }
        double Aux0 { get; set; }
        double Aux1 { get; set; }
        double VOut1 { get; set; }
        double IOut1 { get; set; }
        double VOut0 { get; set; }
        double IOut0 { get; set; }
        double VOut3 { get; set; }
        double IOut3 { get; set; }
        double VOut2 { get; set; }
        double IOut2 { get; set; }
        double Src00 { get; set; }
        double Src01 { get; set; }
        double Src10 { get; set; }
        double Src11 { get; set; }
        double PK_GR0 { get; set; }
        double PK_GR1 { get; set; }
        double PK_GR2 { get; set; }
        double PK_GR3 { get; set; }
        double PW_GR0 { get; set; }
        double PW_GR1 { get; set; }
        double PW_GR2 { get; set; }
        double PW_GR3 { get; set; }
        double LIM_GR0 { get; set; }
        double LIM_GR1 { get; set; }
        double LIM_GR2 { get; set; }
        double LIM_GR3 { get; set; }
        double AVG_PW0 { get; set; }
        double AVG_PW1 { get; set; }
        double AVG_PW2 { get; set; }
        double AVG_PW3 { get; set; }
        double PK_PW0 { get; set; }
        double PK_PW1 { get; set; }
        double PK_PW2 { get; set; }
        double PK_PW3 { get; set; }
        double HeadRoom0 { get; set; }
        double HeadRoom1 { get; set; }
        double HeadRoom2 { get; set; }
        double HeadRoom3 { get; set; }
    }
}
