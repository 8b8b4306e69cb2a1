/*
 * Treats a model as custom only when it provides a base model id that differs from its own
 * UniqueId.
 */
using DalroVio.Entities.Interfaces;

namespace DalroVio.Entities.Extensions
{
  public static class IEntityModelExtensions
  {
    public static bool IsCustomModel(this IEntityModel model)
    {
      if (model is IProvideBaseModelId provideBaseModelId)
      {
        return provideBaseModelId.BaseModelId != model.UniqueId;
      }
      return false;
    }
  }
}
