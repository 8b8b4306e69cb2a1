/*
 * Serves an HTTP API under "iv/views/web" over the web views held by the IoC-resolved
 * InstallationViews view model. GET actions return JSON snapshots of a view or of one of its
 * controls. PUT actions write client values into audio entities (standby, scenes, speakers, zones
 * and subzones) and mostly answer with the state read back afterwards. Each control action first
 * finds the view by id and then the control inside it, and answers 404 when either is missing.
 * Gains arrive as linear values and are converted with LinearToDB before being written.
 */
using DalroVio.Audio.Windows;
using Caliburn.Micro;
using Microsoft.AspNetCore.Mvc;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Common.Windows.SourceEntities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews;
using DalroVio.Audio.Extensions.InstallationViews.Server.Models;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls;
using DalroVio.Audio.Extensions.InstallationViews.Enums;
using DalroVio.Audio.Extensions.InstallationViews.Models;
using System.Windows.Media;
using DalroVio.Audio.Windows.InstallSys;
using System.Linq;
using System.Threading.Tasks;
using DalroVio.Audio.Entities;
using DalroVio.Entities;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.UIControls;
using DalroVio.Mathematics;
using UIControls = DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls;

namespace DalroVio.Audio.Extensions.InstallationViews.Server.Controllers
{
    /*========================================================================*/
    [Route("iv/views/web")]
    public class WebController : WebSDK.WebApi.Controllers.BaseApiController
    {
        /*====================================================================*/
        private static readonly PictureControlJson m_previewOnlyImage = new ViewModels.Controls.UIControls.PictureControl("PreviewOnly")
        {
            Path = InstallationViewsPlugin.CopyAssemblyFileToTemp("DalroVio.Audio.Extensions.InstallationViews.Resources.Images.PreviewOnly.png", ".png"),
            Width = 200,
            Height = 44,
            Top = 0,
            Left = 0,
        }.ToJson() as PictureControlJson;
        /*====================================================================*/
        static WebController()
        {
        }
        /*====================================================================*/
        private T findControl<T>(uint viewId, uint spkctrlId)
            where T : InstallationViews.ViewModels.Controls.BaseControl
        {
            // Controls from all pages of the view are flattened and filtered to T before the id
            // match. An id held by a control of another type is therefore passed over, while T =
            // BaseControl matches any control type.
            var view = this.findView(viewId);
            if (view != null)
                return view.Pages.SelectMany(x => x.Controls)
                    .OfType<T>()
                    .FirstOrDefault(x => x.Id == spkctrlId);
            // A missing view gives null, which the callers report as 404.
            return default;
        }

        /*====================================================================*/
        private WebView findView(uint id)
        {
            // The view model is resolved on every call, so lookups see the current list of web
            // views.
            return IoC.Get<ViewModels.InstallationViews>().WebViews.Items
                .FirstOrDefault(x => x.Id == id);
        }

        /*====================================================================*/
        private void updateZone(IZone zone, ZoneControlValuesZone zoneValues)
        {
            // Each field is optional, and a null field leaves that setting as it is.
            if(zoneValues.Mute.HasValue)
                zone.ProvideMute.EditableState = zoneValues.Mute.Value;
            // Gain is not applied while the zone's gain is blocked, and the request still
            // succeeds.
            if(zoneValues.Gain.HasValue && zone.IsGainBlocked == false)
                zone.ProvideGain.EditableState = zoneValues.Gain.Value.LinearToDB();
            if(zoneValues.ActiveSource.HasValue)
            {
                // The source is looked up among the zone's own ISourceEntity members. An id that
                // matches none assigns null as the active source.
                var source = zone.Zoned.OfType<ISourceEntity>().FirstOrDefault(x => x.SourceId == zoneValues.ActiveSource.Value);
                zone.ActiveSource = source;
            }
            if(zoneValues.SubZones != null)
            {
                foreach(var subzoneValues in zoneValues.SubZones)
                {
                    // Subzones are matched by SubZoneId, and entries with unknown ids are skipped
                    // without error.
                    var subZone = zone.SubZones.FirstOrDefault(x => x.SubZoneId == subzoneValues.Id);
                    if(subZone != null)
                    {
                        if(subzoneValues.Gain.HasValue && subZone.IsGainBlocked == false)
                            subZone.ProvideGain.EditableState = subzoneValues.Gain.Value.LinearToDB();
                    }
                }
            }
        }
        /*====================================================================*/
        [HttpGet("{viewId}/system-power/{ctrlId}")]
        public async Task<IActionResult> GetPowerControl(uint viewId, uint ctrlId)
        {
            var ctrl = this.findControl<UIControls.OnOffControl>(viewId, ctrlId);
            if (ctrl == null)
                return this.NotFound();
            // Answers with the control's own JSON form.
            return this.OkResult(ctrl.ToJson());
        }

        /*====================================================================*/
        [HttpGet("{viewId}/scene-controls/{ctrlId}")]
        public async Task<IActionResult> GetSceneControl(uint viewId, uint ctrlId)
        {
            var ctrl = this.findControl<UIControls.SceneControl>(viewId, ctrlId);
            if (ctrl == null)
                return this.NotFound();
            return this.OkResult(ctrl.ToJson());
        }

        /*====================================================================*/
        [HttpGet("{viewId}/source-controls/{ctrlId}")]
        public async Task<IActionResult> GetSourceControl(uint viewId, uint ctrlId)
        {
            // BaseControl matches a control of any type with this id, not only source controls.
            var ctrl = this.findControl<BaseControl>(viewId, ctrlId);
            if (ctrl == null)
                return this.NotFound();
            return this.OkResult(ctrl.ToJson());
        }

        /*====================================================================*/
        [HttpGet("{viewId}/speaker-controls/{spkctrlId}")]
        public async Task<IActionResult> GetSpeakerControl(uint viewId, uint spkctrlId)
        {
            var ctrl = this.findControl<UIControls.SpeakerControl>(viewId, spkctrlId);
            if (ctrl == null)
                return this.NotFound();
            return this.OkResult(ctrl.ToJson());
        }

        /*====================================================================*/
        [HttpGet("{viewId}/subzone-controls/{subZoneCtrlId}")]
        public async Task<IActionResult> GetSubZoneControl(uint viewId, uint subZoneCtrlId)
        {
            var ctrl = this.findControl<UIControls.SubZoneControl>(viewId, subZoneCtrlId);
            if (ctrl == null)
                return this.NotFound();
            // A control found but not bound to a subzone gives 500 rather than 404.
            if (ctrl.SubZone == null)
                return this.InternalErrorResult("ZoneControl not assigned");
            return this.OkResult(SubZoneControlValues.FromControl(ctrl));
        }

        /*====================================================================*/
        [HttpGet("{viewId}")]
        public async Task<IActionResult> GetView(uint viewId)
        {
            var view = this.findView(viewId);
            if (view == null)
                return this.NotFound();
            // The JSON is built from the view, and each of its pages is then changed before it is
            // sent.
            var json = WebView.ToJson(view);
            // The shared static preview image is moved to the bottom edge of the viewport on every
            // request. For example, a height of 600 and an image height of 44 put it at Y=556.
            m_previewOnlyImage.Position.Y = view.ViewportSize.Height - m_previewOnlyImage.Height;
            foreach (var p in json.Pages)
            {
                // The same image instance is added to every page's control list.
                p.Controls.Add(m_previewOnlyImage);
                {
                    // Image paths are replaced with the locations returned by
                    // CopyImageToWebClientTemp, both for the page background and for every picture
                    // control with a non-blank URL.
                    p.BackgroundImage.ImageSource = InstallationViewsPlugin.CopyImageToWebClientTemp(p.BackgroundImage.ImageSource);
                    foreach (var c in p.Controls.OfType<PictureControlJson>().Where(item => !string.IsNullOrWhiteSpace(item.ImageUrl)))
                    {
                        c.ImageUrl = InstallationViewsPlugin.CopyImageToWebClientTemp(c.ImageUrl);
                    }
                }
            }
            return this.OkResult(json);
        }

        /*====================================================================*/
        [HttpGet]
        public async Task<IActionResult> GetViews()
        {
            // Lists every web view with its id and name. The background image, stretch and color
            // are taken from the view's first page only.
            return this.OkResult(IoC.Get<ViewModels.InstallationViews>().WebViews.Items
                .Select(v => new
                {
                    Id = v.Id,
                    Name = v.Name,
                    BackgroundImage = InstallationViewsPlugin.CopyImageToWebClientTemp(v.Pages[0].BackgroundImage.ImageSource),
                    BackgroundImageStrech = v.Pages[0].BackgroundImage.Strech,
                    BackgroundColor = BackgroundColor.ToJson(v.Pages[0].BackgroundColor),
                })
                .ToArray());
        }

        /*====================================================================*/
        [HttpGet("{viewId}/zone-controls/{zonectrlId}")]
        public async Task<IActionResult> GetZoneControl(uint viewId, uint zonectrlId)
        {
            // A ZoneControl with this id is tried first, and a MultiZoneControl with the same id
            // is tried only if none is found.
            var ctrl = this.findControl<UIControls.ZoneControl>(viewId, zonectrlId);
            if(ctrl != null)
            {
                if (ctrl.Zone == null)
                    return this.InternalErrorResult("ZoneControl not assigned");
                return this.OkResult(ZoneControlValues.FromControl(ctrl));
            }
            var mzones = this.findControl<UIControls.MultiZoneControl>(viewId, zonectrlId);
            if (mzones == null)
                return this.NotFound();
            // A multi-zone control with no zones gives 500.
            if (mzones.Zones.ToList().Count == 0)
                return this.InternalErrorResult("MultiZoneControl not assigned");
            return this.OkResult(ZoneControlValues.FromControl(mzones));
        }

        /*====================================================================*/
        [HttpPut("{viewId}/system-power/{ctrlId}")]
        public async Task<IActionResult> SetPowerControl(uint viewId, uint ctrlId, [FromBody] PowerControlValues controlValues)
        {
            var ctrl = this.findControl<UIControls.OnOffControl>(viewId, ctrlId);
            if (ctrl == null)
                return this.NotFound();
            // Standby is set on every ISupportStandby entity in the whole audio system, not only
            // those related to the control. Value true means powered on, so standby becomes false.
            // The list is copied before the loop starts.
            foreach(var x in IoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<ISupportStandby>().ToList())
            {
                x.DesiredStandby.EditableState = !controlValues.Value;
            }
            // The control's IsOnline flag follows the request, and the request body is returned as
            // the answer.
            ctrl.IsOnline = controlValues.Value;
            return this.OkResult(controlValues);
        }

        /*====================================================================*/
        [HttpPut("{viewId}/scene-controls/{ctrlId}")]
        public async Task<IActionResult> SetSceneControl(uint viewId, uint ctrlId, [FromBody] SceneControlValues controlValues)
        {
            var ctrl = this.findControl<UIControls.SceneControl>(viewId, ctrlId);
            if (ctrl == null)
                return this.NotFound();
            // The scene is looked up by id, and the result, null when no scene matches, is passed
            // to SetActiveScene.
            var scene = InstallationSystemManager.Instance.Scenes.FirstOrDefault(x => x.SceneId == controlValues.ActiveScene);
            InstallationSystemManager.Instance.SetActiveScene(scene);
            // The answer repeats the requested scene id and reads the modified flag after the
            // switch.
            return this.OkResult(new SceneControlValues
            {
                ActiveScene = controlValues.ActiveScene,
                IsModified = InstallationSystemManager.Instance.IsActiveSceneModified,
            });
        }

        /*====================================================================*/
        [HttpPut("{viewId}/source-controls/{ctrlId}")]
        public async Task<IActionResult> SetSourceControl(uint viewId, uint ctrlId, [FromBody] SourceControlValues controlValues)
        {
            var ctrl = this.findControl<BaseControl>(viewId, ctrlId);
            if (ctrl == null)
                return this.NotFound();
            // At least one of Gain or Mute is required, otherwise the answer is 400 with an empty
            // message. In both cases the body is returned exactly as received.
            if(controlValues.Gain == null && controlValues.Mute == null)
            {
                return this.BadResult("");
            }
            return this.OkResult(controlValues);
        }

        /*====================================================================*/
        [HttpPut("{viewId}/speaker-controls/{spkctrlId}")]
        public async Task<IActionResult> SetSpeakerControl(uint viewId, uint spkctrlId, [FromBody] SpeakerControlValues controlValues)
        {
            var ctrl = this.findControl<UIControls.SpeakerControl>(viewId, spkctrlId);
            if (ctrl == null)
                return this.NotFound();
            if (controlValues.Gain == null && controlValues.Mute == null)
                return this.BadResult("Invalid request");
            // The same gain and mute are written to every speaker in the control, and a field that
            // is absent is left untouched.
            foreach (var speaker in ctrl.Speakers)
            {
                if (controlValues.Gain != null)
                    speaker.ProvideGain.EditableState = controlValues.Gain.Value.LinearToDB();
                if (controlValues.Mute != null)
                    speaker.ProvideMute.EditableState = controlValues.Mute.Value;
            }
            // The answer is read back from the control after the writes.
            return this.OkResult(SpeakerControlValues.FromControl(ctrl));
        }

        /*====================================================================*/
        [HttpPut("{viewId}/subzone-controls/{subZoneCtrlId}")]
        public async Task<IActionResult> SetSubZoneControl(uint viewId, uint subZoneCtrlId, [FromBody] SubZoneControlValues controlValues)
        {
            var ctrl = this.findControl<UIControls.SubZoneControl>(viewId, subZoneCtrlId);
            if (ctrl == null)
                return this.NotFound();
            // Gain is the only value a subzone accepts, so it is required.
            if(controlValues.Gain == null)
                return this.BadResult("Invalid request");
            var subZone = ctrl.SubZone;
            // When no subzone is assigned, nothing is written but the answer is still 200 with the
            // control's values, unlike the GET action, which gives 500.
            if(subZone != null)
            {
                if(controlValues.Gain != null)
                    subZone.ProvideGain.EditableState = controlValues.Gain.Value.LinearToDB();
            }
            return this.OkResult(SubZoneControlValues.FromControl(ctrl));
        }

        /*====================================================================*/
        [HttpPut("{viewId}/zone-controls/{zonectrlId}")]
        public async Task<IActionResult> SetZoneControl(uint viewId, uint zonectrlId, [FromBody] ZoneControlValues controlValues)
        {
            // This check runs before any lookup, so an empty zones list gives 400 even when the
            // view or control does not exist.
            if (controlValues.Zones == null || controlValues.Zones.Count == 0)
                return this.BadResult("Missing zones information");
            var ctrl = this.findControl<UIControls.ZoneControl>(viewId, zonectrlId);
            if (ctrl != null)
            {
                var zone = ctrl.Zone;
                if (zone == null)
                    return this.InternalErrorResult("ZoneControl not assigned");
                // A single ZoneControl uses only the first entry, and that entry's Id is not
                // compared with the zone.
                var v = controlValues.Zones[0];
                this.updateZone(zone, v);
                return this.OkResult(ZoneControlValues.FromControl(ctrl));
            }
            var mzones = this.findControl<UIControls.MultiZoneControl>(viewId, zonectrlId);
            if (mzones == null)
                return this.NotFound();
            var zones = mzones.Zones.ToList();
            if (zones.Count == 0)
                return this.InternalErrorResult("MultiZoneControl not assigned");
            foreach (var zoneValues in controlValues.Zones)
            {
                // For a multi-zone control, entries are matched by ZoneId. Unknown ids are
                // ignored, and duplicate ids are applied in order, so the last one wins.
                var zone = zones.FirstOrDefault(x => x.ZoneId == zoneValues.Id);
                if(zone != null)
                {
                    this.updateZone(zone, zoneValues);
                }
            }
            // The answer is read back from all the control's zones after the updates.
            return this.OkResult(ZoneControlValues.FromControl(mzones));
        }
        /*====================================================================*/
    }
    /*========================================================================*/
}
