/*
 * Holds the HTTP path templates for the name, project-info and logo endpoints. It also holds the
 * text keys that pair an HTTP method with one of those templates, and the handlers register their
 * response processing under these keys. Templates with "{0}" are kept unformatted, so one key
 * covers every value written into that slot.
 */
using DalroVio.Network.Abstraction.Http;
using System.Net.Http;

namespace DalroVio.Audio.Protocols.Http4221.Messages;

/// <summary>
/// Statically defined http requests
/// </summary>
public static class HttpRequests
{
    // URLs
    public const string LOGO = "/ss/client/screensaver";
    public const string NAME = "/settings/name";
    public const string PROJECT_INFO = "/ss/config/projectinfo";

    public const string SET_NAME = "/settings/name/{0}";
    public const string SET_PROJECT_INFO = "/ss/config/projectinfo/{0}";

    // Commands
    public static string DeleteProjectInfo => GetCommandId(System.Net.Http.HttpMethod.Delete, PROJECT_INFO);
    public static string GetLogo => GetCommandId(System.Net.Http.HttpMethod.Get, LOGO);
    public static string GetName => GetCommandId(System.Net.Http.HttpMethod.Get, NAME);
    public static string GetProjectInfo => GetCommandId(System.Net.Http.HttpMethod.Get, PROJECT_INFO);
    public static string PostLogo => GetCommandId(System.Net.Http.HttpMethod.Post, LOGO);
    public static string PutName => GetCommandId(System.Net.Http.HttpMethod.Put, SET_NAME);
    public static string PutProjectInfo => GetCommandId(System.Net.Http.HttpMethod.Put, SET_PROJECT_INFO);

    /// <summary>
    /// Uses the method's verb text, so HttpMethod.Put with SET_NAME gives "PUT_/settings/name/{0}".
    /// </summary>
    public static string GetCommandId(HttpMethod method, string urlFormat)
    {
        return GetCommandId(method.Method, urlFormat);
    }

    /// <summary>
    /// The placeholder is not filled in here, so the key stays the same whatever value the request
    /// carries.
    /// </summary>
    public static string GetCommandId(string method, string urlFormat)
    {
        return $"{method}_{urlFormat}";
    }
}
