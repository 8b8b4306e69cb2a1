/*
 * Adds a GpoEnable view model on top of the pilot tone view model. It is built once when the model
 * is assigned and disposed before the inherited components.
 */
using System;
using System.ComponentModel.Composition;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Components.ViewModels;
using DalroVio.MVVM;

namespace DalroVio.Audio.Common.ViewModels {
    [Export]
    public class PilotToneGpoBlockViewModel : PilotToneBlockViewModel {
        /// <summary>
        /// ViewModel associated to property Model.GpoEnable
        /// </summary>
        public EnableViewModel GpoEnable {
            get;
            private set;
        }

        /// <summary>
        /// Notifies the model has assigned
        /// </summary>
        protected override void OnModelAssigned() {
            base.OnModelAssigned();

            // The base checks run first, so the model must be both a PilotToneBlock and a
            // PilotToneGpoBlock. A model that is not a PilotToneBlock fails with the base message
            // before this check is reached.
            if (!(this.Model is PilotToneGpoBlock)) {
                throw new Exception( "Type must be PilotToneGpoBlock" );
            }
            this.GpoEnable = ViewModelManager.GetViewModel<EnableViewModel>(((PilotToneGpoBlock)this.Model).GpoEnable);
        }

        /// <inheritdoc />
        protected override void DisposeComponents() {
            if (this.GpoEnable != null) {
                this.GpoEnable.Dispose();
            }
            base.DisposeComponents();
        }

        /// <inheritdoc />
        protected override void DisposeReferences() {
            // This runs after DisposeComponents, since disposal handles components before
            // references.
            this.GpoEnable = null;
            base.DisposeReferences();
        }
    }
}
