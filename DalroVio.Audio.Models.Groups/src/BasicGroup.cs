/*
 * Plain group that exposes a single mute and a gain from its BasicGroupWrapper, handing the same
 * mute out through several provider interfaces. It adds IsGlobal to the saved status. Making a
 * group global while its Index is 0 gives it the next index after the highest non-zero Index among
 * all group entities in the audio system.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Models.Groups.Blocks;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Grouping;
using DalroVio.Events;
using DalroVio.Utilities;

namespace DalroVio.Audio.Models.Groups;

public class BasicGroup : BaseGroupEntity, IBasicGroup, IProvideId, IProvideOutputMute, IProvideRbMute, IProvideWsMutes, ISupportWsMute
{
    private bool m_isGlobal;
    /// <summary>
    /// The cast relies on GetWrapper creating a BasicGroupWrapper.
    /// </summary>
    protected new BasicGroupWrapper Wrapper => (BasicGroupWrapper)base.Wrapper;

    public IEditableComponent<bool> Mute => Wrapper.Mute;

    public IEditableComponent<double> ProvideGain => Wrapper.Gain;

    /// <summary>
    /// Always reports id 0.
    /// </summary>
    uint IProvideId.MyId => 0;

    /// <summary>
    /// Output mute and Rb mute both return the same Mute component.
    /// </summary>
    IEditableComponent<bool> IProvideOutputMute.ProvideOutMute => Mute;
    IEditableComponent<bool> IProvideRbMute.ProvideMute => Mute;

    IEnumerable<ISupportWsMute> IProvideWsMutes.SupportedMutes
    {
        get
        {
            // The group itself is the only supported mute.
            yield return this;
        }
    }

    public BasicGroup(IEntityModel model, Guid? id) : base(model, id)
    {
    }

    protected override BaseGroupWrapper GetWrapper()
    {
        return new BasicGroupWrapper("group", this);
    }

    public bool IsGlobal
    {
        get => m_isGlobal;
        set
        {
            if (m_isGlobal == value)
            {
                return;
            }

            m_isGlobal = value;

            // Only applies when turning the flag on while Index is unset; turning it off keeps the
            // current Index.
            if (m_isGlobal && Index == 0)
            {
                //Reset basic group Index with the last global index
                List<BaseGroupEntity> globalGroups = PIoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<BaseGroupEntity>()
                    .Where(g => g.Index != 0).ToList();

                // Indexes 0, 2 and 5 give 6. If there are no non-zero indexes, the result is 1.
                // This group's own Index is 0 at this point, so it is excluded.
                Index = globalGroups.Count > 0 ? globalGroups.Max(g => g.Index) + 1 : 1;
            }

            OnPropertyChanged(nameof(IsGlobal));
        }
    }

    public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.All)
    {
        BaseStatus status = base.GetStatus(operation);
        status.Registry["IsGlobal"] = IsGlobal;

        return status;
    }
}
