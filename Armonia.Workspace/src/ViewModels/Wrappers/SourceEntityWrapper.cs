/*
 * Pairs an ISourceEntity, fixed after construction, with a plain settable IsAssigned flag that
 * makes no OnPropertyChanged call.
 */
using DalroVio.Audio.Entities.SourceEntities;

namespace Armonia.Workspace.ViewModels.Wrappers
{
    public class SourceEntityWrapper
    {
        public ISourceEntity Source { get; private set; }
        public bool IsAssigned { get; set; }
        public SourceEntityWrapper(ISourceEntity source, bool isAssigned = false)
        {
            Source = source;
            IsAssigned = isAssigned;
        }
    }
}
