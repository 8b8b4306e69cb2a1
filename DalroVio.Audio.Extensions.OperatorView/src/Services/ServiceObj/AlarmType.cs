namespace DalroVio.Audio.Extensions.OperatorView.Services.ServiceObj
{
    /// <summary>
    /// State that the alarm chain concludes for a LED tool; sent to web clients as its number.
    /// </summary>
    public enum AlarmType
    {
        None,
        NoAlarm,
        DisconnectOrAlarm,
        Temperature,
        RemoteOff,
        Virtual
    }
}
