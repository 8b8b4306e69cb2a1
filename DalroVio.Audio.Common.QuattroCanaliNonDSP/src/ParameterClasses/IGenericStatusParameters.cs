namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses
{
    /// <summary>
    /// Device-wide status: setting flags, global faults, fan, temperatures and mains peak voltages.
    /// </summary>
    public interface IGenericStatusParameters
    {
        bool BreakerSaveSettingStatus { get; }
        bool Ch1MasterSettingStatus { get; }
        bool EnergySaveSettingStatus { get; }
        double FanPwmDuty { get; }
        double GainSettings { get; }
        GenericAlarmStatusMask GenericAlarm { get; }
        bool IsGlobalFanFault { get; }
        bool IsGlobalOverTempFault { get; }
        bool IsGlobalTempPSFault { get; }
        bool IsGlobalVAuxFault { get; }
        MainsStatus MainsSettingStatus { get; }
        double? MCUFanCurrent { get; }
        bool ModeTwoOhmSettingStatus { get; }
        double TempCh12 { get; }
        double TempCh34 { get; }
        double TempHs { get; }
        double TempMCU { get; }
        double TempTrasf1 { get; }
        double TempTrasf2 { get; }
        double VMains_pk { get; }
        double VMainsAux_pk { get; }
    }
}
