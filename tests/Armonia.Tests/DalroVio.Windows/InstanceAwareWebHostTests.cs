using System.Net;
using System.Net.Sockets;
using DalroVio.Windows.InstanceAware;
using Xunit;

namespace Armonia.Tests.WindowsInfrastructure;

// Needs DalroVio.WebSDK.WebApi (BaseStartup, BaseApiController, WebWorker<T>) in DalroVio.WebSDK, so that
// WebServerInstanceAwareHandler and InstanceAwareController join DalroVio.Windows's build.
public class InstanceAwareWebHostTests
{
    private static uint FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return (uint)port;
    }

    // Each handler runs on its own thread: a named mutex is owned by a thread, as by a process.
    private static T OnOwnThread<T>(Func<T> work)
    {
        T result = default;
        var thread = new Thread(() => result = work());
        thread.Start();
        thread.Join();
        return result;
    }

    [Fact]
    public void SecondLaunch_HandsItsArgumentsToTheFirstInstance_OverLoopback()
    {
        var id = "ArmoniaTest_" + Guid.NewGuid().ToString("N");
        var port = FreePort();
        using var first = new WebServerInstanceAwareHandler(false, id, port);
        string[] received = null;
        first.NewInstanceSignaled += (s, args) => received = args;

        Assert.Equal(InstanceInitializationResult.FirstInstanceInitialized, first.Initialize(Array.Empty<string>()));
        Assert.True(first.IsFirstInstance);

        var second = OnOwnThread(() =>
        {
            using var handler = new WebServerInstanceAwareHandler(false, id, port);
            return (handler.Initialize(new[] { "show.armonia" }), handler.IsFirstInstance);
        });

        Assert.Equal((InstanceInitializationResult.PriorInstanceNotified, false), second);
        Assert.Equal(new[] { "show.armonia" }, received);
    }

    [Fact]
    public void SecondLaunch_IsToldWhenTheFirstInstanceCannotTakeIt()
    {
        var id = "ArmoniaTest_" + Guid.NewGuid().ToString("N");
        var port = FreePort();
        using var first = new WebServerInstanceAwareHandler(false, id, port);
        first.Initialize(null);

        var result = OnOwnThread(() =>
        {
            using var handler = new WebServerInstanceAwareHandler(false, id, port);
            return handler.Initialize(new[] { "x" });
        });

        // Nobody listens to NewInstanceSignaled, so the first instance answers with an error.
        Assert.Equal(InstanceInitializationResult.PriorInstanceNotifyFailed, result);
    }
}
