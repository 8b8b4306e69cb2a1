/*
 * Saved web view: a list of pages, a viewport and a zoom level on top of the shared view fields.
 * FromJson builds the web view model with its name, zoom and privacy, rebuilds its pages and
 * navigator, and then copies the viewport settings.
 */
using System.Collections.Generic;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics;

using VMWebView=DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.WebView;
using VMViewportSize = DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.ViewportSize;
using EWebView = DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.WebView;
using VMPageControl = DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.Page;
using System.Linq;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews
{
    public class WebViewJson : BaseViewJson
    {
        public IList<PageJson> Pages { get; set; }
        public ViewportSizeJson ViewportSize { get; set; }

        [IgnoreInHash] public double Zoom { get; set; }

        /// <summary>
        /// This Hidden hides the base property. Code that reads a BaseViewJson reference, such as
        /// BaseViewJson.IsEqual, sees the base value, while FromJson reads this one.
        /// </summary>
        public bool Hidden { get; set; }

        public static VMWebView FromJson(WebViewJson json, ViewModels.WebViews parent)
        {
            var webViewControl = new VMWebView(parent, json.Id)
            {
                Name = json.Name,
                Zoom = json.Zoom,
                IsPrivate = json.Hidden
            };

            // Pages are cleared and refilled from the record. The first page, or null when there
            // are none, becomes current, and the navigator is reset to hold and select just that
            // page.
            webViewControl.ClearPages();
            webViewControl.AddPages(json.Pages.Select(PageJson.FromJson));
            webViewControl.CurrentPage = webViewControl.Pages.FirstOrDefault();
            webViewControl.Navigator.ClearItems();
            webViewControl.Navigator.AddItem(webViewControl.CurrentPage);
            webViewControl.Navigator.SelectItem(webViewControl.CurrentPage);

            // The viewport fields are copied onto the view's existing viewport object;
            // ViewportSizeJson.FromJson is not used here.
            webViewControl.ViewportSize.Device = json.ViewportSize.Device;
            webViewControl.ViewportSize.Width = json.ViewportSize.Width;
            webViewControl.ViewportSize.Height = json.ViewportSize.Height;
            webViewControl.ViewportSize.Orientation = json.ViewportSize.Orientation;

            return webViewControl;
        }
    }
}
