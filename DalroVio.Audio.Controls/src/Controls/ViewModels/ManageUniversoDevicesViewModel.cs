using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Caliburn.Micro;

using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Controls.Enums;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Universo;
using DalroVio.Audio.Projects.Cloud;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Globalization.Extensions;
using DalroVio.MVVM.Windows;
using DalroVio.Network;
using DalroVio.WebSDK.CloudProjects;
using DalroVio.WebSDK.CloudProjects.Models.Requests;

namespace DalroVio.Audio.Controls.ViewModels;

/// <summary>
/// The dialog that turns the Universo (cloud) monitoring of a project's devices on or off: enabling adds the devices to
/// the project's site and writes the site into each device; disabling takes each device out of its site and removes
/// the site's devices. The work starts when the dialog is shown; the dialog can't be closed while it runs.
/// </summary>
public class ManageUniversoDevicesViewModel : LocalizableScreen
{
    private readonly List<(string modelId, string serial, string easySwapId)> m_devices;
    private readonly List<(string modelId, string serial)> m_failedDevices = new();
    private bool m_isBusy;
    private bool? m_succeeded;
    private Task<bool> m_task;

    /// <param name="projectId">The cloud project, whose id is its Universo site's</param>
    /// <param name="action">Enable or disable the monitoring</param>
    /// <param name="devices">The project's linked devices that support it (model id, serial, easy-swap id)</param>
    public ManageUniversoDevicesViewModel(Guid projectId, ManageUniversoDevicesActions action, IEnumerable<(string modelId, string serial, string easySwapId)> devices)
    {
        ProjectId = projectId;
        Action = action;
        m_devices = devices?.ToList() ?? new List<(string modelId, string serial, string easySwapId)>();
    }

    public Guid ProjectId { get; }

    public ManageUniversoDevicesActions Action { get; }

    public string Title => (Action == ManageUniversoDevicesActions.EnableUniverso ? AudioCommonTextKeys.EnableUniversoMainTitle : AudioCommonTextKeys.DisableUniversoMainTitle).GetString();

    public string SubTitle => Action == ManageUniversoDevicesActions.EnableUniverso ? AudioCommonTextKeys.EnableUniversoSubTitle.GetString() : string.Empty;

    /// <summary>
    /// The devices the dialog works on
    /// </summary>
    public IReadOnlyList<(string modelId, string serial, string easySwapId)> Devices => m_devices;

    /// <summary>
    /// The devices that refused the change, or that could not be reached (model id, serial)
    /// </summary>
    public IReadOnlyList<(string modelId, string serial)> FailedDevices => m_failedDevices;

    public bool IsBusy
    {
        get => m_isBusy;
        private set
        {
            if (m_isBusy == value)
            {
                return;
            }

            m_isBusy = value;
            NotifyOfPropertyChange();
        }
    }

    /// <summary>
    /// Null until the work ends; then whether the site and every device took the change
    /// </summary>
    public bool? Succeeded
    {
        get => m_succeeded;
        private set
        {
            if (m_succeeded == value)
            {
                return;
            }

            m_succeeded = value;
            NotifyOfPropertyChange();
        }
    }

    protected override void OnActivate()
    {
        base.OnActivate();

        Run();
    }

    /// <summary>
    /// Starts the work once; later calls give the same task
    /// </summary>
    public Task<bool> Run()
    {
        if (m_task != null)
        {
            return m_task;
        }

        IsBusy = true;
        m_task = Task.Run(async () =>
        {
            bool succeeded;
            try
            {
                succeeded = Action switch
                {
                    ManageUniversoDevicesActions.EnableUniverso => await enableAsync(),
                    ManageUniversoDevicesActions.DisableUniverso => await disableAsync(),
                    _ => false
                };

                // The menus follow the site's devices as the cloud lists them
                await CloudProjectsManager.Istance.UpdateUniversoDevices();
            }
            catch (Exception ex)
            {
                ex.LogAsError("Can't manage the Universo devices of project " + ProjectId);
                succeeded = false;
            }

            Succeeded = succeeded;
            IsBusy = false;
            return succeeded;
        });
        return m_task;
    }

    public override void CanClose(Action<bool> callback)
    {
        if (IsBusy)
        {
            callback(false);
        }
        else
        {
            base.CanClose(callback);
        }
    }

    public void SignalClose()
    {
        TryClose();
    }

    /// <summary>
    /// Adds the devices to the site, then writes the site (and its other devices) into each device
    /// </summary>
    private async Task<bool> enableAsync()
    {
        var response = await CloudPlatformClient.Instance.AddDevicesToSite(ProjectId, m_devices.Select(device => new AddDevicesToSiteRequest.Device
        {
            Model = device.modelId,
            Serial = device.serial,
            EasySwapId = device.easySwapId
        }));
        if (response == null)
        {
            m_failedDevices.AddRange(m_devices.Select(device => (device.modelId, device.serial)));
            return false;
        }

        var succeeded = true;
        foreach (var device in m_devices)
        {
            var otherDevices = m_devices.Where(other => other != device).ToList();
            succeeded &= applyToDevice(device.modelId, device.serial, (model, entity, remoteable) =>
                model.HasUniversoProtocolEnabled(entity) && model.EnableUniverso(entity, remoteable, ProjectId, otherDevices));
        }
        return succeeded;
    }

    /// <summary>
    /// Takes each device out of its site, then removes the site's devices (as the cloud lists them, together with the
    /// given ones)
    /// </summary>
    private async Task<bool> disableAsync()
    {
        var succeeded = true;
        foreach (var device in m_devices)
        {
            succeeded &= applyToDevice(device.modelId, device.serial, (model, entity, remoteable) => model.DisableUniverso(entity, remoteable));
        }

        var siteDevices = m_devices.Select(device => (model: device.modelId, serial: device.serial)).ToList();
        if (CloudProjectsManager.Istance.UniversoDevices?.TryGetValue(ProjectId, out var monitoredDevices) == true)
        {
            siteDevices.AddRange(monitoredDevices.Select(device => (model: device.ModelId, serial: device.Serial)));
        }

        var response = await CloudPlatformClient.Instance.RemoveDevicesFromSite(ProjectId, siteDevices.Distinct());
        return succeeded && response != null;
    }

    /// <summary>
    /// Finds the device among the system's discovered ones and applies the change through its model; a device that
    /// isn't found, whose model has no Universo support, or that refuses, is counted as failed
    /// </summary>
    private bool applyToDevice(string modelId, string serial, Func<ISupportUniversoModel, RemoteEntity, RemoteableEntity, bool> apply)
    {
        var audioSystem = IoC.Get<IAudioPluginHost>().AudioSystem;
        var wrapper = audioSystem.RemoteEntities.FirstOrDefault(x => x.Model?.UniqueId == modelId && x.Serial == serial);
        RemoteEntity entity = null;
        var applied = wrapper?.Model is ISupportUniversoModel model
            && (audioSystem.CommunicationManager.GetRemoteEntity(wrapper.UniqueId, out entity)
                || wrapper.RoleUniqueIds.Any(role => audioSystem.CommunicationManager.GetRemoteEntity(role.Second, out entity)))
            && apply(model, entity, wrapper.Entities.FirstOrDefault());
        if (!applied)
        {
            m_failedDevices.Add((modelId, serial));
        }
        return applied;
    }
}
