/*
 * Wraps a generic status parameters message. Each property is a pass-through to the message, read
 * at access time, so the operation stores no values of its own; a null message fails on the first
 * property read. This includes the nullable MCUFanCurrent, which keeps the message's null as is.
 */
using DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations.Input
{
    public class UpdateGenericStatusOperation : Operation, IGenericStatusParameters
    {

        private readonly IGenericStatusParameters m_message;

        public bool BreakerSaveSettingStatus => m_message.BreakerSaveSettingStatus;
        public bool Ch1MasterSettingStatus => m_message.Ch1MasterSettingStatus;
        public bool EnergySaveSettingStatus => m_message.EnergySaveSettingStatus;
        public double FanPwmDuty => m_message.FanPwmDuty;
        public double GainSettings => m_message.GainSettings;
        public GenericAlarmStatusMask GenericAlarm => m_message.GenericAlarm;
        public bool IsGlobalFanFault => m_message.IsGlobalFanFault;
        public bool IsGlobalOverTempFault => m_message.IsGlobalOverTempFault;
        public bool IsGlobalTempPSFault => m_message.IsGlobalTempPSFault;
        public bool IsGlobalVAuxFault => m_message.IsGlobalVAuxFault;
        public MainsStatus MainsSettingStatus => m_message.MainsSettingStatus;
        public double? MCUFanCurrent => m_message.MCUFanCurrent;
        public bool ModeTwoOhmSettingStatus => m_message.ModeTwoOhmSettingStatus;
        public double TempCh12 => m_message.TempCh12;
        public double TempCh34 => m_message.TempCh34;
        public double TempHs => m_message.TempHs;
        public double TempMCU => m_message.TempMCU;
        public double TempTrasf1 => m_message.TempTrasf1;
        public double TempTrasf2 => m_message.TempTrasf2;
        public double VMains_pk => m_message.VMains_pk;
        public double VMainsAux_pk => m_message.VMainsAux_pk;

        public UpdateGenericStatusOperation(IGenericStatusParameters message)
        {
            m_message = message;
        }
    }
}
