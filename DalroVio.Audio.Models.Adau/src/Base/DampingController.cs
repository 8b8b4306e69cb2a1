/*
 * Holds the damping settings of one audio channel: an enabled flag and a damping factor, each a
 * remoteable component whose change callback sends a paired UI and DSP command through the
 * channel's module. The UI command carries the raw factor, while the DSP command carries it
 * multiplied by a model-dependent scale. _Initialize sets the parent channel and builds both
 * components, so it must run before anything that reads Channel, Enabled or DampingFactor. State
 * is saved through a status registry and restored from either named entries or a versioned byte
 * buffer.
 */
namespace DalroVio.Audio.Models.Adau.Base;

using FastSerialization;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Extensions;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands.DSP;
using DalroVio.Audio.Common.Adau.Commands.UI;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Adau.MSeries;
using DalroVio.Audio.Models.Components.Descriptors;

/// <summary>
/// Active DampingControl™
/// </summary>
public sealed class DampingController : DynamicComponentContainer
{
    /// <summary>
    /// Backing field for Locking; the setter raises a change notification only when the value
    /// actually differs.
    /// </summary>
    private LockingType m_Locking;

    public DampingController() : base(null, null, null)
    {
    }

    public static double GetScaleFactor(IEntityModel model)
    {
        // Default scale for models not listed below. For example, a factor of 2.0 reaches the DSP
        // as 2.4 here, but as 1.16 on the three listed models.
        double factor = (double)1.2;
        if (model is M20DHModel || model is M30DHModel || model is M50QHModel)
        {
            factor = (double)0.58;
        }

        return factor;
    }

    public RemoteableComponent.WithCommand<double> DampingFactor { get; private set; }
    public RemoteableComponent.WithCommand<bool> Enabled { get; private set; }
    public AdauBasedChannel Channel { get; private set; }

    /// <summary>
    /// When false, SetStatus returns at once and leaves every value unchanged.
    /// </summary>
    public bool Exist { get; set; }

    /// <summary>
    /// Gets or sets the locking type.
    /// </summary>
    /// <value>The locking type.</value>
    public LockingType Locking
    {
        get => m_Locking;
        set
        {
            if (m_Locking != value)
            {
                m_Locking = value;
                OnPropertyChanged(nameof(Locking));
            }
        }
    }
    public override BaseStatus GetStatus(StatusOperation operation)
    {
        // Writes only the named entries, never the byte buffer that SetStatus also accepts;
        // Locking is stored as an int.
        BaseStatus ClassBaseStatus = new BaseStatus()
        {
            Id = StatusHelper.GetContainerFullName(this),
            Registry = {
                [nameof(Enabled)] = Enabled.EditableState,
                [nameof(DampingFactor)] = DampingFactor.EditableState,
                [nameof(Locking)] = (int)this.Locking,
			}
        };

        return ClassBaseStatus;
    }

    public override void SetStatus(BaseStatus status, StatusOperation operation)
    {
        if (!this.Exist || status is null)
        {
            return;
        }

        // A "bufdamping" entry takes precedence over the named entries, which are then ignored
        // even if present.
        if (status.Registry.TryGetValue("bufdamping", out var objReg))
        {
            byte[] arr = objReg as byte[];
            if (arr != null)
            {
                using SerializationReader binreader = new SerializationReader(arr);
                byte ver = binreader.ReadByte();
                // Both versions read the enabled flag before the factor; version 1 adds Locking as
                // an Int32 narrowed to a byte. Any other version byte leaves all values unchanged.
                switch (ver)
                {
                    case 0:
                        Enabled.EditableState = binreader.ReadBoolean();
                        DampingFactor.EditableState = binreader.ReadDouble();
                        binreader.Close();
                        break;
                    case 1:
                        Enabled.EditableState = binreader.ReadBoolean();
                        DampingFactor.EditableState = binreader.ReadDouble();
                        this.Locking = (LockingType)(byte)binreader.ReadInt32();
                        binreader.Close();
                        break;
                }
            }
        }
        else
        {
            // These casts throw if a key is missing or holds a different type, so the registry
            // must match GetStatus output.
            Enabled.EditableState = (bool)status.Registry[nameof(Enabled)];
            DampingFactor.EditableState = (double)status.Registry[nameof(DampingFactor)];
            this.Locking = (LockingType)(byte)(int)status.Registry[nameof(Locking)];
        }
    }

    public void ImportParameters(DampingControlParameters collection)
    {
        DampingFactor.EditableState = collection.DampingFactor;
        Enabled.EditableState = collection.IsEnabled;
    }

    internal bool UpdateUiParameters(DampingControlParameters dampingParam)
    {
        // While the device is linked and the module is not reconfiguring, the values are taken as
        // the device's current state and go to the remote state. Otherwise they become the
        // editable state. The method always returns true.
        if (((AdauBasedChannel)this.GetParent()).Module.Device.IsLinked && !((AdauBasedChannel)this.GetParent()).Module.ModuleIsReconfiguring)
        {
            this.DampingFactor.UpdateRemoteState(dampingParam.DampingFactor);
            this.Enabled.UpdateRemoteState(dampingParam.IsEnabled);
        }
        else
        {
            this.DampingFactor.EditableState = dampingParam.DampingFactor;
            this.Enabled.EditableState = dampingParam.IsEnabled;
        }

        return true;
    }

    internal void _Initialize(AdauBasedChannel channel)
    {
        this.Channel = channel;

        // The parent is set before the components are built, since InitializeComponents reads the
        // model through Channel.
        base.SetParent(channel);
        InitializeComponents();
    }

    internal void InitializeComponents()
    {
        var model = (IComponentAwareEntityModel)this.Channel.Module.Device.Model;

        // Changing the factor sends nothing while Enabled is false. The channel identifier is
        // Channel.Index + 1, so index 0 becomes channel 1.
        this.DampingFactor = new(this, ((AdauBasedModel)this.Channel.Module.Device.Model).GetStateDetails<NumericalChangeableStateDetails>(DampingFactorStateDescriptor.Instance), value =>
        {
            if (this.Enabled.EditableState)
            {
                double scaleFactor = GetScaleFactor(this.Channel.Module.Device.Model);
                this.Channel.Module.InvokeUiDspSetCommands(new SetDampingUiParameters((uint)Channel.Module.Index, (ChannelIdentifier)(byte)(Channel.Index + 1), value, this.Enabled.EditableState, this.Channel.Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.Damping, this.Channel.Index)), new SetDampingDspParameters((uint)Channel.Module.Index, (ChannelIdentifier)(byte)(Channel.Index + 1), value * scaleFactor, this.Enabled.EditableState, this.Channel.Module.DefinitionTableInfo));
            }
        });
        // Unlike the factor callback, this one always sends, pairing the new flag with the current
        // factor so that disabling also reaches the device.
        this.Enabled = new(this, model.GetStateDetails<EnumerableStateDetails<bool>>(EnabledStateDescriptor.Instance), value =>
        {
            double scaleFactor = GetScaleFactor(this.Channel.Module.Device.Model);
            this.Channel.Module.InvokeUiDspSetCommands(new SetDampingUiParameters((uint)Channel.Module.Index, (ChannelIdentifier)(byte)(Channel.Index + 1), this.DampingFactor.EditableState, value, this.Channel.Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.Damping, this.Channel.Index)), new SetDampingDspParameters((uint)Channel.Module.Index, (ChannelIdentifier)(byte)(Channel.Index + 1), this.DampingFactor.EditableState * scaleFactor, value, this.Channel.Module.DefinitionTableInfo));
        });

        AddComponent(DampingFactor);
        AddComponent(Enabled);

        // Both components synchronize editable changes only while the device is not initializing.
        this.DampingFactor.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
        this.Enabled.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
    }

    private bool IsNotInitializing()
    {
        return !Channel.Module.Device.IsInitializing;
    }

    internal void _LinkDown()
    {
        // Marks the remote values unknown after the link drops;
        // _RealignRemoteStateFromEditableState later takes the editable values as the remote
        // state.
        this.DampingFactor.InvalidateRemoteState();
        this.Enabled.InvalidateRemoteState();
    }

    internal void _RealignRemoteStateFromEditableState()
    {
        DampingFactor.UpdateRemoteState(this.DampingFactor.EditableState);
        Enabled.UpdateRemoteState(this.Enabled.EditableState);
    }

    internal void _PopulatePresetParameters(DampingControlParameters collection)
    {
        // Locking is not part of preset parameters, matching ImportParameters, which restores only
        // these two values.
        collection.DampingFactor = this.DampingFactor.EditableState;
        collection.IsEnabled = this.Enabled.EditableState;
    }

    protected override string GetContainerName() => "Active DampingControl™";
    protected override string GetContainerDescription() => "The Active DampingControl™";
}
