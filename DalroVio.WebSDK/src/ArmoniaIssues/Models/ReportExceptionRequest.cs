namespace DalroVio.WebSDK.ArmoniaIssues.Models;

/// <summary>
/// A report of an exception the application met: its title and description, and what the user
/// wrote about it (detailed when the user wrote more than the text the box starts with).
/// </summary>
public class ReportExceptionRequest : BaseIssueRequest
{
    public string? ErrorTitle { get; set; }

    public string? ErrorDescription { get; set; }

    public string? ClientMessage { get; set; }

    public bool ClientMessageIsDetailed { get; set; }
}
