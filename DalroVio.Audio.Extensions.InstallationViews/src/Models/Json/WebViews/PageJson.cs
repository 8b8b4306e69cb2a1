/*
 * Turns a saved page record into a page view model. Each stored control record is mapped by its
 * runtime type to the matching control view model, and unknown kinds are skipped. After that, the
 * background color, the optional background image, and the tab-bar and home flags are copied onto
 * the new page.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.UIControls;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls;

using VMPageControl = DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.Page;
using VMControl = DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.BaseControl;

using EPage = DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.Page;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews
{
    public class PageJson : ControlJson
    {
        public IList<ControlJson> Controls { get; set; }
        public BackgroundColorJson BackgroundColor { get; set; }
        public BackgroundImageJson BackgroundImage { get; set; }
        public bool IsInTabBar { get; set; }
        public bool IsHome { get; set; }

        /// <summary>
        /// Controls and BackgroundImage are dereferenced directly, so the record must supply both.
        /// </summary>
        public static VMPageControl FromJson(PageJson json)
        {
            var vmPage = new VMPageControl(json.Id, json.Name);

            foreach (var control in json.Controls)
            {
                // The order of the arms matters: MultiZoneControlJson derives from
                // ZoneControlJson, so it must be tested first, or multi-zone records would become
                // plain zone controls.
                var vmControl = control switch
                {
                    MultiZoneControlJson multiZoneControlJson => (VMControl)new MultiZoneControl(multiZoneControlJson),
                    ZoneControlJson zoneControlJson => new ZoneControl(zoneControlJson),
                    SceneControlJson sceneControlJson => new SceneControl(sceneControlJson),
                    OnOffControlJson onOffControlJson => new OnOffControl(onOffControlJson),
                    PictureControlJson pictureControlJson => new PictureControl(pictureControlJson),
                    SpeakerControlJson speakerControlJson => new SpeakerControl(speakerControlJson),
                    SubZoneControlJson subZoneControlJson => new SubZoneControl(subZoneControlJson),
                    _ => null
                };

                // Records of any other type, and null entries, fall to the discard arm, map to
                // null and are not added.
                if (vmControl == null) continue;

                // Controls restored from a saved page are marked as having a valid position.
                if (vmControl is BaseUIControl uiControl)
                    uiControl.IsPositionValid = true;
                vmPage.Controls.Add(vmControl);
            }

            // The background color is always copied field by field onto the page's existing color
            // object, not replaced.
            var pageBackgroundColor = BackgroundColorJson.FromJson(json.BackgroundColor);
            vmPage.BackgroundColor.PrimaryColor = pageBackgroundColor.PrimaryColor;
            vmPage.BackgroundColor.SecondaryColor = pageBackgroundColor.SecondaryColor;
            vmPage.BackgroundColor.Type = pageBackgroundColor.Type;

            // The image is copied only when the record flags one; otherwise the page keeps its
            // default background image.
            if (json.BackgroundImage.IsBackgroundImage)
            {
                var jsonBackgroundImage = BackgroundImageJson.FromJson(json.BackgroundImage);
                vmPage.BackgroundImage.IsBackgroundImage = jsonBackgroundImage.IsBackgroundImage;
                vmPage.BackgroundImage.ImageSource = jsonBackgroundImage.ImageSource;
                vmPage.BackgroundImage.Strech = jsonBackgroundImage.Strech;
                vmPage.BackgroundImage.Opacity = jsonBackgroundImage.Opacity;
            }

            vmPage.IsHome = json.IsHome;
            vmPage.IsInTabBar = json.IsInTabBar;

            return vmPage;
        }
    }
}
