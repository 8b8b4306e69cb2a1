/*
 * Three actions for Universo devices: enable, disable or remove them.
 */
namespace DalroVio.Audio.Controls.Enums;

public enum ManageUniversoDevicesActions
{
    EnableUniverso,
    DisableUniverso,
    RemoveDevices
}
