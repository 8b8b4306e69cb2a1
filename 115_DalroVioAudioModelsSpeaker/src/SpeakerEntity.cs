using System;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Speaker
{
    /// <summary>
    /// A passive speaker placed in a project: it has no device behind it, so its values are only
    /// the local ones, saved and loaded through its status; its speaker type is its model's.
    /// </summary>
    public class SpeakerEntity : NotRemoteableEntity
    {
        public SpeakerEntity(IEntityModel model, Guid? id)
            : base(model, id)
        {
        }
    }
}
