using System;

namespace DalroVio.Audio.CustomModels.Core.Interfaces
{
    /// <summary>
    /// A model that names the entity type it creates, so custom models can derive from it without
    /// creating a throwaway entity.
    /// </summary>
    public interface IProvideEntityTypeForCustomModels
    {
        Type GetCreateEntityType();
    }
}
