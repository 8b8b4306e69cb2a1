namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// A default parameter of a module definition (ModuleData.DefaultParameters). The sources name none of
    /// its fields, so a module file's parameters are kept only as entries.
    /// </summary>
    public class ParameterInfo
    {
    }
}
