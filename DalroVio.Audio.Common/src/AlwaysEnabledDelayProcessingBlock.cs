/*
 * Keeps a delay block's Enable component switched on. The constructor subscribes to Enable's
 * property changes, and whenever its editable state turns false outside initialization, it is set
 * back to true. Because changes made during initialization are let through, the state is forced
 * again once initialization succeeds. The subscription is removed in DisposeComponents before the
 * base disposal runs.
 */
namespace DalroVio.Audio.Common
{
    using System.Collections.Generic;
    using System.ComponentModel;

    using DalroVio.Entities;
    using DalroVio.Entities.Components;
    using IComponent = DalroVio.Entities.Components.IComponent;

    /// <summary>
    /// Same as its base counterpart, but forces the processing to be enabled during synchronization
    /// </summary>
    public class AlwaysEnabledDelayProcessingBlock : EnableableDelayProcessingBlock
    {
        #region Constructors

        public AlwaysEnabledDelayProcessingBlock(string blockId, IComponentContainer parent)
            : this(blockId, null, parent)
        {
        }

        public AlwaysEnabledDelayProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        {
            // Subscribes after the base constructor has run, because that is where Enable is
            // created.
            Enable.PropertyChanged += Enable_PropertyChanged;
        }

        private void Enable_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Enable.EditableState))
            {
                forceEnableState();
            }
        }

        private void forceEnableState()
        {
            // The IsInitializing check lets values loaded during initialization stand. Setting
            // true here raises PropertyChanged again, but the guard stops there because the state
            // is then already true.
            if (!Enable.EditableState && !IsInitializing())
            {
                Enable.EditableState = true;
            }
        }
        #endregion

        #region Method Overrides
        public override void OnInitializationSucceeded(InitializationSucceededEventArgs args)
        {
            // Forces the state before the base handler runs, since changes made during
            // initialization were skipped.
            forceEnableState();
            base.OnInitializationSucceeded(args);
        }

        protected override void DisposeComponents()
        {
            // Detaches before base disposal so the handler no longer fires on a component being
            // torn down.
            Enable.PropertyChanged -= Enable_PropertyChanged;
            base.DisposeComponents();
        }
        #endregion
    }
}
