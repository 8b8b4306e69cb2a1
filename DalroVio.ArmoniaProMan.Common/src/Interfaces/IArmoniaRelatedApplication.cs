namespace DalroVio.ArmoniaProMan.Common.Interfaces
{
    /// <summary>
    /// An application that works beside an installed Armonia (it looks for its installation and
    /// version). The Pro Manager's host carries this contract; no caller asks it for a member.
    /// </summary>
    public interface IArmoniaRelatedApplication
    {
    }
}
