/*
 * View model for the remote entities screen, exported for composition and built from a control
 * context passed to its base. The constructor sets the starting show and view modes and builds
 * read-only display names for each mode. It gives the application a title when none is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using Armonia.Presentation.Shared.ViewModels.Models;
using Armonia.Presentation.Shared.ViewModels.Plugin;
using DalroVio;
using DalroVio.Audio.Entities;

namespace Armonia.RemoteEntitiesList.ViewModels
{
    [Export]
    public class RemoteEntitiesList : DeviceAdministrationScreenViewModel
    {
        /// <summary>
        /// The container supplies the control context through this constructor.
        /// </summary>
        [ImportingConstructor]
        public RemoteEntitiesList(IControlInfo controlInfo) : base(controlInfo)
        {
            // set default value to force update on initial Loaded.
            this.viewMode = ViewMode.Default;
            this.showMode = ShowMode.Ip;

            // Every ShowMode member has an entry here, and Na maps to an empty label.
            this.ShowModeNames = new ReadOnlyDictionary<ShowMode, string>(new Dictionary<ShowMode, string>
            {
                {ShowMode.Ip, "IP"},
                {ShowMode.ModelAndIp, "Model &&  IP"},
                {ShowMode.ModelAndSerial, "Model && Serial"},
                {ShowMode.Serial, "Serial" },
                {ShowMode.Na, ""},
            });

            this.ViewModeNames = new ReadOnlyDictionary<ViewMode, string>(new Dictionary<ViewMode, string>
            {
                {ViewMode.Amplifiers, "A" },
                {ViewMode.Speakers, "S" },
                {ViewMode.Default, "A&&S"}
            });

            // Only a null, empty or whitespace title is replaced, so a title set before
            // construction is kept.
            if (String.IsNullOrWhiteSpace(base.Application.Title))
            {
                base.Application.Title = "Remote Devices";
            }
        }

        public void UpdateAllFirmware()
        {
            lock (Controls)
            {
            }
        }

        public void UpdateUnsupported()
        {
            lock (Controls)
            {
            }
        }
    }
}
