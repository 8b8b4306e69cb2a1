
/*
 * Returned by ShowProjectVersionsBox; it declares no members of its own.
 */
namespace Armonia.UI.VersionsBox
{
    public class ProjectVersionsBoxReturn
    {
    }
}
