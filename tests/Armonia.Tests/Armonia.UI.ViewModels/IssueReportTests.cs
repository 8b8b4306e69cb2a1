using Armonia.Tests.WebSDK;
using DalroVio.WebSDK.ArmoniaIssues;
using DalroVio.WebSDK.ArmoniaIssues.Models;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Armonia.Tests.UIViewModels
{
    // The issues service's address is a process-wide setting: these run one at a time and put it back.
    [Collection("Caliburn IoC")]
    public class IssueReportTests
    {
        static async Task<bool> Report(string serviceUrl, ReportExceptionRequest request)
        {
            var old = ArmoniaIssuesClients.ServiceUrl;
            ArmoniaIssuesClients.ServiceUrl = serviceUrl;
            try { return await ArmoniaIssuesClients.Instance.ReportException(request); }
            finally { ArmoniaIssuesClients.ServiceUrl = old; }
        }

        // The report (title, the user's text, the log attached) reaches the issues
        // service set by the setting, on the client's route.
        [Fact]
        public async Task Report_IsPostedWithItsAttachment()
        {
            using var peer = new LocalPeer(_ => (200, "1"));
            var log = Path.GetTempFileName();
            File.WriteAllText(log, "Session started (64-bit)\nboom");

            var sent = await Report(peer.Url + "api/issues/", new ReportExceptionRequest
            {
                ErrorTitle = "System.InvalidOperationException: boom",
                ClientMessage = "it broke",
                ClientMessageIsDetailed = true,
                Files = new[] { new BaseIssueRequest.File(log) },
            });

            Assert.True(sent);
            var request = Assert.Single(peer.Requests);
            Assert.Equal(("POST", "/api/issues/reportexception"), (request.Method, request.PathAndQuery));
            var body = JObject.Parse(request.Body);
            Assert.Equal("System.InvalidOperationException: boom", (string)body["ErrorTitle"]);
            Assert.True((bool)body["ClientMessageIsDetailed"]);
            Assert.Equal("Session started (64-bit)\nboom", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String((string)body["Files"][0]["Content"])));
        }

        // A refusal keeps the service's answer for the log; no service at all keeps the exception.
        [Fact]
        public async Task FailedReport_KeepsWhyItFailed()
        {
            using (var peer = new LocalPeer(_ => (500, "storage full")))
            {
                Assert.False(await Report(peer.Url, new ReportExceptionRequest { ErrorTitle = "t" }));
                Assert.Equal(500, (int)ArmoniaIssuesClients.Instance.LastResponse.StatusCode);
                Assert.Equal("storage full", await ArmoniaIssuesClients.Instance.LastResponse.Content.ReadAsStringAsync());
            }

            Assert.False(await Report($"http://127.0.0.1:{LocalPeer.FreePort()}/", new ReportExceptionRequest { ErrorTitle = "t" }));
            Assert.Null(ArmoniaIssuesClients.Instance.LastResponse);
            Assert.NotNull(ArmoniaIssuesClients.Instance.LastException);
        }
    }
}
