/*
 * Supplies the auto-updater base class with this application's settings: where the skipped-version
 * file lives, a feed URL format for each release channel, and whether a public beta channel is
 * offered. It is exported through MEF under IAutoUpdaterFeedManager, and the base class decides
 * when each override is called. On beta builds it also adds a bearer token to each download
 * request before passing the request on to the base handler.
 */
using Caliburn.Micro;
using DalroVio;
using DalroVio.AutoUpdate;
using DalroVio.AutoUpdate.Interfaces;
using DalroVio.MVVM.Interfaces;
using DalroVio.Versioning;
using DalroVio.WebSDK.OAuth;
using System.ComponentModel.Composition;
using System.IO;
using System.Net.Http;

namespace Armonia.Framework
{
    /// <summary>
    /// Registers this class as the export resolved for IAutoUpdaterFeedManager.
    /// </summary>
    [Export(typeof(IAutoUpdaterFeedManager))]
    public class ArmoniaFeedManager : AutoUpdaterFeedManager
    {
        #region Constants

        private const string LAST_SKIP_VERSION = "skipVersion.txt";

        private const string UPDATE_FEED_URL = "http://www.updates-host.example/0/armoniaupdate/ArmoniaPlusFeed_{platform}.xml";
        private const string UPDATE_FEED_URL_BETA = "https://lab.builds-host.example/lab/ArmoniaDailyBuild/ArmoniaPlusBetaFeed_{version:1}_{platform}.xml";
        private const string UPDATE_FEED_URL_RC = "http://files.builds-host.example/ArmoniaRCBuild/ArmoniaPlusRCFeed_{version:2}_{platform}.xml";
        private const string UPDATE_FEED_URL_ALPHA = "http://lab.builds-host.example/lab/ArmoniaDailyBuild/ArmoniaPlusAlphaFeed_{platform}.xml";

        private const string UPDATE_FEED_URL_PUBLIC_BETA = "https://files.builds-host.example/beta/aplus/feed.php?platform={platform}";

        #endregion

        #region Overridden methods

        protected override string GetLastSkippedVersionFile()
        {
            // The host application is resolved through the IoC container on each call, so it must
            // already be registered when the updater asks for this path.
            return Path.Combine(
                IoC.Get<IHostApplication>().Info.AppDataDirectory,
                LAST_SKIP_VERSION);
        }

        protected override string GetOfficialFeedUrlFormat()
        {
            return UPDATE_FEED_URL;
        }

        protected override string GetRcFeedUrlFormat()
        {
            return UPDATE_FEED_URL_RC;
        }

        protected override string GetBetaFeedUrlFormat()
        {
            return UPDATE_FEED_URL_BETA;
        }

        protected override string GetAlphaFeedUrlFormat()
        {
            return UPDATE_FEED_URL_ALPHA;
        }

        protected override string GetPublicBetaFeedUrlFormat()
        {
            return UPDATE_FEED_URL_PUBLIC_BETA;
        }

        protected override bool SupportsPublicBeta { get { return true; } }

        protected override void OnDownloadRequestCreated(HttpRequestMessage request)
        {
            // Only builds whose version type is Beta send the token; requests from other build
            // types are left unchanged.
            if (VersionHandler.Type == VersionType.Beta)
            {
                // The same token is sent both in the standard Authorization header and in
                // X-Authorization.
                request.Headers.Add(System.Net.HttpRequestHeader.Authorization.ToString(), "Bearer " + GarsalinIdentityTokenManager.Istance.Token);
                request.Headers.Add("X-Authorization", "Bearer " + GarsalinIdentityTokenManager.Istance.Token);
            }

            // The base handler runs after the headers are added, so it receives the request with
            // them in place.
            base.OnDownloadRequestCreated(request);
        }

        #endregion

    }
}
