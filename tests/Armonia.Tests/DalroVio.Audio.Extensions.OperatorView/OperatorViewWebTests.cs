using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text.Json;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.OperatorView.Web;
using DalroVio.Audio.Extensions.OperatorView.Web.OAuth;
using DalroVio.Audio.Extensions.OperatorView.Web.Service;
using DalroVio.Audio.Extensions.OperatorView.Web.Service.Impl;
using Xunit;

namespace Armonia.Tests.OperatorView;

// The web panel as the plug-in serves it: its web host on 127.0.0.1, called as the browser app calls it.
// The panel's tools are WPF view models, so the service answering for them is the plug-in's own fake one.
[Collection("Caliburn IoC")]
public class OperatorViewWebTests
{
    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    [Fact]
    public async Task PanelIsServedBehindItsSignIn()
    {
        var old = IoC.GetInstance;
        IoC.GetInstance = (t, k) => t == typeof(IOperatorViewWebService) ? new FakeOperatorViewWebService() : null;
        var port = FreePort();
        var worker = new OvWebWorker("http://127.0.0.1", port.ToString());
        string token;
        try
        {
            worker.StartWebServer();
            using var http = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/") };

            // The browser app is served from the site root.
            Assert.Contains("api/operatorview", await http.GetStringAsync("index.html"));
            // A request without the Authorization header is refused even with access control off.
            Assert.Equal(HttpStatusCode.Unauthorized, (await http.GetAsync("api/operatorview")).StatusCode);

            var login = await http.PostAsync("token/authenticate", new FormUrlEncodedContent(
                new Dictionary<string, string> { ["Username"] = "operator", ["Password"] = "any" }));
            Assert.Equal(HttpStatusCode.OK, login.StatusCode);
            token = JsonDocument.Parse(await login.Content.ReadAsStringAsync()).RootElement.GetProperty("token").GetString();
            Assert.True(OperatorViewSessionManager.GetIstance().IsTokenRegistered(token));

            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            var state = JsonDocument.Parse(await http.GetStringAsync("api/operatorview")).RootElement;
            // camelCase names, as the browser app reads them
            var element = state.GetProperty("owElementsDto")[1];
            Assert.Equal(12.5, element.GetProperty("stateValue").GetDouble());
            var id = element.GetProperty("guid").GetString();
            Assert.Equal(HttpStatusCode.OK, (await http.PutAsJsonAsync($"api/operatorview/{id}", new { stateValue = "3" })).StatusCode);
            // The hub the app listens to for pushes is there.
            Assert.True((await http.PostAsync("signalr/negotiate?negotiateVersion=1", null)).IsSuccessStatusCode);
        }
        finally
        {
            worker.StopWebServer(10000);
            IoC.GetInstance = old;
        }
        // Stopping the server ends every session.
        Assert.False(OperatorViewSessionManager.GetIstance().IsTokenRegistered(token));
    }

    // An edited or removed user loses every session it holds; the other users keep theirs.
    [Fact]
    public void RemovingAUserEndsOnlyItsSessions()
    {
        var sessions = OperatorViewSessionManager.GetIstance();
        var (a1, a2, b) = (Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), Guid.NewGuid().ToString());
        sessions.AddUserSession(a1, "user-a");
        sessions.AddUserSession(a2, "user-a");
        sessions.AddUserSession(b, "user-b");
        sessions.RemoveUserSessionByUser("user-a");
        Assert.False(sessions.IsTokenRegistered(a1) || sessions.IsTokenRegistered(a2));
        Assert.True(sessions.IsTokenRegistered(b));
        sessions.RemoveUserSessionByToken(b);
        Assert.False(sessions.IsTokenRegistered(b));
    }
}
