namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// Kind of a module definition. The sources name no kind: None is the stored default of a module file that sets none (name not from the sources).
    /// </summary>
    public enum enModuleType
    {
        None,
    }
}
