/*
 * Checks a paste source against its origin model and returns a CanPasteResult.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface ICheckCanPaste
    {
        CanPasteResult CanPaste(object source, IEntityModel originModel);
    }
}
