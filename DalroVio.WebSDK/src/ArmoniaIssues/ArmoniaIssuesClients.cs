using System.Net.Http;
using System.Text;
using DalroVio.WebSDK.ArmoniaIssues.Models;
using Newtonsoft.Json;

namespace DalroVio.WebSDK.ArmoniaIssues;

/// <summary>
/// Client of the issues service, where the application sends the reports of the exceptions it
/// meets. The service's address is a setting: the <see cref="SERVICE_URL_VARIABLE"/> environment
/// variable, else <see cref="DEFAULT_SERVICE_URL"/> (the issues service stand-in on this machine).
/// Each route is named after the method that calls it.
/// </summary>
public class ArmoniaIssuesClients : BaseClient
{
    public const string SERVICE_URL_VARIABLE = "ARMONIA_ISSUES_URL";

    public const string DEFAULT_SERVICE_URL = "http://127.0.0.1:5180/api/issues/";

    private const string REPORT_EXCEPTION_ROUTE = "reportexception";

    private static ArmoniaIssuesClients? m_instance;

    public static ArmoniaIssuesClients Instance => m_instance ??= new();

    /// <summary>
    /// The address the routes are joined to (ending with a slash).
    /// </summary>
    public static string ServiceUrl { get; set; } = Environment.GetEnvironmentVariable(SERVICE_URL_VARIABLE) ?? DEFAULT_SERVICE_URL;

    private ArmoniaIssuesClients()
    {
    }

    /// <summary>
    /// Posts the report; true when the service accepts it. On failure <see cref="BaseClient.LastResponse"/>
    /// keeps the service's answer, or <see cref="BaseClient.LastException"/> why none came.
    /// </summary>
    public async Task<bool> ReportException(ReportExceptionRequest request)
    {
        try
        {
            var content = new StringContent(JsonConvert.SerializeObject(request, JsonSettings), Encoding.UTF8, "application/json");
            var response = await Send(ServiceUrl + REPORT_EXCEPTION_ROUTE, HttpMethod.Post, content);
            return response.IsSuccessStatusCode;
        }
        catch (Exception ex)
        {
            LastResponse = null;
            LastException = ex;
            return false;
        }
    }
}
