/*
 * Holds only a module name; the parameterless constructor leaves Name null.
 */
namespace DalroVio.ArmoniaProMan.Common.Model
{
    public class ModuleInfo
    {
        public ModuleInfo()
        { }

        public ModuleInfo(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
