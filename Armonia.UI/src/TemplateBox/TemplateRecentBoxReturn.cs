/*
 * Returned by ShowTemplateRecentBox; it declares no members, so it carries no data.
 */
namespace Armonia.UI.TemplateBox
{
    public class TemplateRecentBoxReturn
    {
    }
}
