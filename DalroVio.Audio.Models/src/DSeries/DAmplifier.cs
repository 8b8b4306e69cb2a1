/*
 * Remote amplifier entity for remoteable D models, built from DModule and DChannel containers. The
 * public constructor creates one module holding two channels, while the protected one lets derived
 * types pass other DModule arrays. Its name component takes its details from the model's shared
 * register.
 */
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.DSeries;
using DalroVio.Audio.Services;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Events;
using DalroVio.Generic;
using DalroVio.Logging;


namespace DalroVio.Audio.Models.DSeries {
    public class DAmplifier : Amplifier {
        private static InvokeCommandCallback<string> go;


        /// <summary>
        /// The cast holds only while the modules passed to the base constructor are a DModule
        /// array, as both constructors require.
        /// </summary>
        public DModule[] Modules {
            get { return (DModule[]) base.Modules; }
        }


        public DAmplifier(BaseDRModel model, System.Guid? id)
            : this(model, id, new DModule[] {new DModule(new DChannel[] {new DChannel(), new DChannel()})}) {
        }

        protected DAmplifier(BaseDRModel model, System.Guid? id, DModule[] modules)
            : base(model, id, modules) {
        }

        //PROTECTED METHODS
        protected override DalroVio.Entities.Components.Base.RemoteableComponent.WithCommand<string> CreateNameComponent()
        {
            IComponentAwareEntityModel model = (IComponentAwareEntityModel)Model;
            // Requests StateDetails<string> for the device name; the register stores exactly that
            // type with default None, so the cast in GetStateDetails succeeds.
            RemoteableComponent.WithCommand<string> component = new RemoteableComponent.WithCommand<string>(this, model.GetStateDetails<StateDetails<string>>(DeviceNameStateDescriptor.Instance), value => { });
            return component;
        }
    }
}
