namespace DalroVio.ArmoniaProMan.Common.Enum
{
    /// <summary>
    /// The user's choice for a desynchronized file: take the cloud copy (Read) or keep the local one (Write)
    /// </summary>
    public enum ResolveType
    {
        Read,
        Write,
    }
}
