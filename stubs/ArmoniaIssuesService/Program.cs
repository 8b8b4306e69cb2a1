// Stand-in for the issues web service that DalroVio.WebSDK's ArmoniaIssuesClients reports exceptions to: a host
// whose API the sources do not give. It listens on 127.0.0.1 at the address of the same setting the
// client reads (ARMONIA_ISSUES_URL, else http://127.0.0.1:5180/api/issues/, or the first argument)
// and serves, from its own memory, the client's route:
//   POST {url}reportexception  stores the report (JSON) and answers its number
//   GET  {url}reports          the reports stored so far (JSON array)
using System.Net;
using System.Text;

var url = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("ARMONIA_ISSUES_URL") ?? "http://127.0.0.1:5180/api/issues/";
var reports = new List<string>();

using var listener = new HttpListener();
listener.Prefixes.Add(url);
listener.Start();
Console.WriteLine($"Issues service stand-in listening on {url}");

while (true)
{
    var context = await listener.GetContextAsync();
    var route = context.Request.Url!.AbsolutePath.TrimEnd('/');
    var prefix = new Uri(url).AbsolutePath.TrimEnd('/');
    int status = 404;
    string body = "";

    if (context.Request.HttpMethod == "POST" && route == prefix + "/reportexception")
    {
        using var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8);
        var report = await reader.ReadToEndAsync();
        lock (reports)
        {
            reports.Add(report);
            body = reports.Count.ToString();
        }
        status = 200;
        Console.WriteLine($"Report {body} received ({report.Length} chars)");
    }
    else if (context.Request.HttpMethod == "GET" && route == prefix + "/reports")
    {
        lock (reports)
            body = "[" + string.Join(",", reports) + "]";
        status = 200;
    }

    var bytes = Encoding.UTF8.GetBytes(body);
    context.Response.StatusCode = status;
    context.Response.ContentType = "application/json";
    await context.Response.OutputStream.WriteAsync(bytes);
    context.Response.Close();
}
