namespace DalroVio.Audio.Extensions.InstallationViews.Interfaces
{
    /// <summary>
    /// Owner of views that hands out the id a new view may use.
    /// </summary>
    public interface IValidateViewInfos
    {
        uint ValidateId(uint id);
    }
}
