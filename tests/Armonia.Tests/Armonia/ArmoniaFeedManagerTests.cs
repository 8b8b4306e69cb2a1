using System.Reflection;
using Armonia.Framework;
using DalroVio.Interfaces;
using DalroVio.MVVM.Interfaces;
using Xunit;

namespace Armonia.Tests.MainApp;

[Collection("Caliburn IoC")]
public class ArmoniaFeedManagerTests
{
    // Answers each interface getter from a name -> value map (only the getters the code reads).
    public class Answer : DispatchProxy
    {
        public Dictionary<string, object> Values = new();
        protected override object Invoke(MethodInfo m, object[] a) => Values.TryGetValue(m.Name, out var v) ? v : null;
        public static T Make<T>(string name, object value) { var p = Create<T, Answer>(); ((Answer)(object)p).Values[name] = value; return p; }
    }

    [Fact]
    public void SkippedVersion_IsKeptInTheHostAppDataDirectory()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        var host = Answer.Make<IHostApplication>("get_Info", Answer.Make<IApplicationInfo>("get_AppDataDirectory", dir));
        Caliburn.Micro.IoC.GetInstance = (t, k) => t == typeof(IHostApplication) ? host : null;

        var feed = new ArmoniaFeedManager();
        Assert.Null(feed.GetSkippedVersion());
        feed.SkipVersion("2.5.1");

        Assert.Equal("2.5.1", File.ReadAllText(Path.Combine(dir, "skipVersion.txt")).Trim());
        Assert.Equal("2.5.1", feed.GetSkippedVersion().Trim());
    }

    private sealed class BetaFeeds : ArmoniaFeedManager
    {
        public string[] Formats => new[] { GetBetaFeedUrlFormat(), GetPublicBetaFeedUrlFormat() };
    }

    // A beta build sends its bearer token with the feed request, to the beta feed or, when that is
    // not reachable, to the public beta feed.
    [Fact]
    public void BetaFeeds_ThatGetTheBearerToken_AreAskedOverHttps()
    {
        Assert.All(new BetaFeeds().Formats, url => Assert.StartsWith("https://", url));
    }
}
