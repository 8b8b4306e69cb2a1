using System;
using System.Collections.Generic;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.PhysicalControls
{
    /// <summary>
    /// State details of this folder's entities looked up on their model by an enum id.
    /// </summary>
    internal static class EntityModelExtensions
    {
        /// <summary>
        /// The details the model registers under <paramref name="stateDetailsId"/>; a model that registers none gives
        /// plain details whose default is T's default, so the component still has its details.
        /// </summary>
        public static IStateDetails<T> GetStateDetails<T>(this IEntityModel model, Enum stateDetailsId)
        {
            if (model is BaseEntityModel.ComponentAware componentAware)
            {
                try
                {
                    return componentAware.GetStateDetails<IStateDetails<T>>(stateDetailsId);
                }
                catch (KeyNotFoundException)
                {
                    // Not registered by this model: the plain details below.
                }
            }

            return new StateDetails<T>(default(T));
        }
    }
}
