// Stand-in for DevExpress.Utils.DefaultBoolean (DevExpress.Data): a three-state boolean whose Default
// takes the value its user chooses.
namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }
}
