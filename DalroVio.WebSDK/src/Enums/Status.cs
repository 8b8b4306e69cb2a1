namespace DalroVio.WebSDK.Enums;

/// <summary>
/// Life state of a cloud model (BaseModel.Status); a removed item is reported as Deleted.
/// </summary>
public enum Status
{
    Active,
    Deleted
}
