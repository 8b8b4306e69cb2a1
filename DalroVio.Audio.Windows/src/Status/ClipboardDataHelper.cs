/*
 * Wraps an audio status entity for the clipboard and unwraps it as a copy with new string ids.
 * Packing accepts only an AudioSystemStatusEntity, and any other object, null included, yields
 * null.
 */
using System;
using System.Linq;
using DalroVio.Audio.Entities.Status;

namespace DalroVio.Audio.Windows.Status;

public static class ClipboardDataHelper
{
    public static EntityContainerClipboardData? PackEntityStatusAndLayout(object data)
    {
        if (data is AudioSystemStatusEntity entity)
        {
            return new EntityContainerClipboardData(entity);
        }

        return null;
    }

    public static AudioSystemStatusEntity? UnPackEntityStatusAndLayout(EntityContainerClipboardData? data, bool applyLayoutData = true)
    {
        if (data is not null)
        {
            // The top entity and each entity among its registry values get a new GUID id, so a
            // pasted copy does not carry the ids of the entity it came from.
            var entity = data.StatusData.ShallowClone();
            entity.Id = Guid.NewGuid().ToString();
            
            foreach (var subEntity in entity.Status.Registry.Values.OfType<AudioSystemStatusEntity>())
            {
                subEntity.Id = Guid.NewGuid().ToString();
            }


            return entity;
        }

        return null;
    }
}
