using DalroVio.Audio.Models.Equalizers;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.Adau.Base.OutputEqualizer
{
    /// <summary>
    /// Base for output equalizer filters; the link-down and realign hooks do nothing unless a
    /// subclass overrides them.
    /// </summary>
    public abstract class AdauBasedOutputEqualizerFilter : EditableFilter
    {
        protected abstract RemoteableComponent.WithCommand<bool> CreateEnableComponent();
        
        /// <summary>
        /// Leaves out the base component setup on purpose, so filters have no remote enable state.
        /// </summary>
        protected override void InitializeComponents()
        {
            // NOTE: No remote enable in eqallizer frequency filters! I can't remote the enable state of a filter and
            // communicate it to the DSP, because the EditableFilter has been already created and it seems
            // that I can't ignore the EditableState.
        }

        internal void _RealignRemoteStateFromEditableState() => OnRealignRemoteStateFromEditableState();

        protected virtual void OnRealignRemoteStateFromEditableState() { }

        internal void _OnLinkdDown() => OnLinkDown();

        protected virtual void OnLinkDown() { }

		public override BaseStatus GetStatus(StatusOperation operation)
		{
			return base.GetStatus(operation);
		}
	}
}
