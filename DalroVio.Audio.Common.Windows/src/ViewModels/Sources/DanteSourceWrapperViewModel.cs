/*
 * Source view model for a `DanteSourceWrapper` that adds an `AoipPatchableViewModel` built on the
 * same wrapper.
 */
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Audio.Common.ViewModels.Sources;
using System;

namespace DalroVio.Audio.Common.Windows.ViewModels.Sources
{
    public class DanteSourceWrapperViewModel : SourceWrapperViewModel, IProvideAoipPatchable
    {
        public IAoipPatchable AoipPatchable { get; }

        public DanteSourceWrapperViewModel(DanteSourceWrapper wrapper, SourceBlock block) : base(wrapper, block)
        {
            AoipPatchable = new AoipPatchableViewModel(wrapper);
        }

        /// <summary>
        /// Disposes the patchable view model so its event subscriptions are removed before the base
        /// cleanup runs.
        /// </summary>
        protected override void DisposeComponents()
        {
            (AoipPatchable as IDisposable)?.Dispose();
            base.DisposeComponents();
        }
    }
}
