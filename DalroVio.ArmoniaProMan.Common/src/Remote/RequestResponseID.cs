namespace DalroVio.ArmoniaProMan.Common.Remote
{
    /// <summary>
    /// Identifies a remote-control request and its response. The sources name no request, so no member
    /// is written; the roots that handle requests list the identifiers they manage.
    /// </summary>
    public enum RequestResponseID
    {
    }
}
