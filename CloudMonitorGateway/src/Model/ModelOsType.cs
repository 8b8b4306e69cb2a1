namespace CloudMonitorGateway.Model
{
    /// <summary>
    /// Operating system family of a device model, as written in the entity models info; it chooses
    /// which collector serves the device.
    /// </summary>
    public enum ModelOsType
    {
        Flexa,
        Unica,
        Mezzo,
        Nota,
        WallMountTouch,
        ViewsHost
    }
}
