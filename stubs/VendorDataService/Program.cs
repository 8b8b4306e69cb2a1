// Stand-in for the vendor data service that DalroVio.ArmoniaProMan.Common's VendorDataServiceClient calls (a licence host whose
// service is not reachable here). It listens on 127.0.0.1 at the address of the same setting the client
// reads (ARMONIA_VENDOR_DATA_URL, else http://127.0.0.1:5181/WebVendorManager/VendorDataService.svc, or
// the first argument) and answers the client's three SOAP 1.1 operations, always refusing:
//   VerifyVendor                              no vendor (the code and credentials are not verified)
//   IsLicenceValid                            false
//   IsUserAuthorizedToManageThisCustomDevice  false
// Any other action gets a SOAP fault. The requests received are counted on the console.
using System.Net;
using System.Text;
using System.Xml.Linq;

const string ServiceNamespace = "http://services.vendor-manager.example/WebVendorManager/VendorDataService";
const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

var url = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("ARMONIA_VENDOR_DATA_URL") ?? "http://127.0.0.1:5181/WebVendorManager/VendorDataService.svc";
var prefix = url.EndsWith("/") ? url : url + "/";
var received = 0;

using var listener = new HttpListener();
listener.Prefixes.Add(prefix);
listener.Start();
Console.WriteLine($"Vendor data service stand-in listening on {url} (every licence is refused)");

while (true)
{
    var context = await listener.GetContextAsync();
    string operation = null;
    try
    {
        using var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8);
        var envelope = XDocument.Parse(await reader.ReadToEndAsync());
        operation = envelope.Root?.Element(XName.Get("Body", SoapNamespace))?.Elements().FirstOrDefault()?.Name.LocalName;
    }
    catch (Exception)
    {
    }

    string result = operation switch
    {
        "VerifyVendor" => "<VerifyVendorResult i:nil=\"true\" xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\" />",
        "IsLicenceValid" => "<IsLicenceValidResult>false</IsLicenceValidResult>",
        "IsUserAuthorizedToManageThisCustomDevice" => "<IsUserAuthorizedToManageThisCustomDeviceResult>false</IsUserAuthorizedToManageThisCustomDeviceResult>",
        _ => null,
    };

    string body;
    if (result != null)
    {
        context.Response.StatusCode = 200;
        body = $"<s:Envelope xmlns:s=\"{SoapNamespace}\"><s:Body><{operation}Response xmlns=\"{ServiceNamespace}\">{result}</{operation}Response></s:Body></s:Envelope>";
    }
    else
    {
        context.Response.StatusCode = 500;
        body = $"<s:Envelope xmlns:s=\"{SoapNamespace}\"><s:Body><s:Fault><faultcode>s:Client</faultcode><faultstring xml:lang=\"en-US\">Unknown operation</faultstring></s:Fault></s:Body></s:Envelope>";
    }

    Console.WriteLine($"Request {++received}: {operation ?? "(not a SOAP request)"} refused");
    var bytes = Encoding.UTF8.GetBytes(body);
    context.Response.ContentType = "text/xml; charset=utf-8";
    context.Response.ContentLength64 = bytes.Length;
    await context.Response.OutputStream.WriteAsync(bytes);
    context.Response.Close();
}
