/*
 * Top-level web views document with a hash that is excluded from hashing. FromJson maps each view
 * through WebViewJson.FromJson with the shared parent.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics;

using VMWebView = DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.WebView;

using EWebView= DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.WebView;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews
{
    public class WebViewsJson
    {
        public IList<WebViewJson> WebViews { get; set;}
        [IgnoreInHash]
        public string Hash { get; set; }

        public static IEnumerable<VMWebView> FromJson(WebViewsJson json, ViewModels.WebViews parent)
        {
            // The result is a lazy LINQ query, so new view models are built each time it is
            // enumerated.
            return json.WebViews.Select(v => WebViewJson.FromJson(v, parent));
        }
    }
}
