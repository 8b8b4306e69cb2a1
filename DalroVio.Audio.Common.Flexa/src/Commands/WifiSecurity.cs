namespace DalroVio.Audio.Common.Flexa.Commands
{
    /// <summary>
    /// Wi-Fi security of the access point. The protocol maps it by position, so the member order
    /// follows the device's list: open, WPA, WPA2, WPA/WPA2.
    /// </summary>
    public enum WifiSecurity
    {
        Open,
        WPA,
        WPA2,
        WPA_WPA2,
    }
}
