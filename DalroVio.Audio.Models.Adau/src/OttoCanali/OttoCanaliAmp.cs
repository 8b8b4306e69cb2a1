/*
 * Extends the ADAU-based amplifier entity with one GPO controller per channel. Controllers are
 * created and bound to channels when children initialize, rebound after reconfiguration, and
 * notified when the link goes down. EditableState changes on a controller's tone output components
 * are mirrored to the paired controller. Incoming GPIO status operations are routed to the
 * controller at a module/channel index, and each controller adds three alarm sentries to the
 * inherited ones.
 */
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands.DSP;
using DalroVio.Audio.Common.Adau.Operations;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Models.Adau.OttoCanali
{
    public class OttoCanaliAmp : AdauBased
    {
        /// <summary>
        /// Returns false when the producer is not this amplifier type (including null, since the as
        /// cast yields null), is initializing or realigning, or when CanInvokeCommands refuses.
        /// </summary>
        public static bool CanInvokeGetGpio(Command command, ICommandProducer producer)
        {
            var amp = producer as OttoCanaliAmp;
            return amp != null && !amp.IsInitializing && !amp.IsRealigning && amp.CanInvokeCommands();
        }

        /// <summary>
        /// Per-channel GPIO controllers
        /// </summary>
        public List<GpoController> GpioControllers { get; private set; }

        public OttoCanaliAmp(AdauBasedModel model, Guid? id, IEnumerable<AdauBasedConfig> architectures) : base(model, id, architectures)
        {
            // Subscribed for the entity's lifetime; each reconfiguration rebinds every GPO
            // controller to its channel.
            Reconfigured += OttoCanaliAmp_Reconfigured;
        }

        private void OttoCanaliAmp_Reconfigured(object sender)
        {
            AdauBased adauBasedSender = sender as AdauBased;
            if (adauBasedSender != null)
            {
                // For each Gpio Controller, bind it again to the corresponding channel
                foreach (var module in adauBasedSender.Modules)
                {
                    foreach (var channel in module.Channels)
                    {
                        // Unsubscribing first leaves each tone property with a single subscription
                        // to this handler. Without it, every reconfiguration would add another
                        // subscription and each change would be mirrored repeatedly.
                        GpioControllerUnbindFromChannel(channel);
                        GpioControllerBindToChannel(channel);
                    }
                }
            }
        }

        protected override void OnLinkDown()
        {
            // Runs the base link-down handling first, then tells every controller; GpioControllers
            // must already exist, which InitializeChildren ensures.
            base.OnLinkDown();
            foreach (var item in GpioControllers)
            {
                item._LinkDown();
            }
        }

        private void GpioControllerBindToChannel(AdauBasedChannel channel)
        {
            // Controllers are indexed by the channel's GlobalIndex, so that index must be below
            // the count created in InitializeChildren. Only the three tone output components are
            // watched.
            GpioControllers[channel.GlobalIndex]._Initialize(channel);
            GpioControllers[channel.GlobalIndex].ToneOutputEnable.PropertyChanged += OnGpoControllerPropertyChanged;
            GpioControllers[channel.GlobalIndex].ToneOutputFrequency.PropertyChanged += OnGpoControllerPropertyChanged;
            GpioControllers[channel.GlobalIndex].ToneOutputAmplitude.PropertyChanged += OnGpoControllerPropertyChanged;
        }

        private void GpioControllerUnbindFromChannel(AdauBasedChannel channel)
        {
            GpioControllers[channel.GlobalIndex].ToneOutputEnable.PropertyChanged -= OnGpoControllerPropertyChanged;
            GpioControllers[channel.GlobalIndex].ToneOutputFrequency.PropertyChanged -= OnGpoControllerPropertyChanged;
            GpioControllers[channel.GlobalIndex].ToneOutputAmplitude.PropertyChanged -= OnGpoControllerPropertyChanged;
        }

        protected override void OnInitializationSucceeded(InitializationSucceededEventArgs args, bool wasDesynchronized)
        {
            base.OnInitializationSucceeded(args, wasDesynchronized);
            foreach (var module in Modules)
            {
                // Issues one request per channel identifier, A then B, for each module, after the
                // base success handling has run.
                InvokeCommand(new GetTfAlarmDspParameters((uint)module.Index, ChannelIdentifier.A, module.DefinitionTableInfo));
                InvokeCommand(new GetTfAlarmDspParameters((uint)module.Index, ChannelIdentifier.B, module.DefinitionTableInfo));
            }
        }

        private IEnumerable<Command> GetBaseInitializationSubCommands()
        {
            return base.GetInitializationSubCommands();
        }

        protected override void InitializeChildren()
        {
            base.InitializeChildren();
            // The list is rebuilt after the base has set up the modules, so it exists before the
            // channels are bound below.
            GpioControllers = new List<GpoController>();
            // The count comes from the module architectures. For example, two modules of two
            // channels each give four controllers, indexed 0 to 3.
            int howManyChannels = AdauBasedArchitecture.ChannelsTotalNumber(Modules.Select(m => m.Architecture).ToArray(), true);
            for (int i = 0; i < howManyChannels; i++)
            {
                GpioControllers.Add(new GpoController());
            }
            foreach (var module in Modules)
            {
                foreach (var channel in module.Channels)
                {
                    GpioControllerBindToChannel(channel);
                }
            }
        }

        /// <summary>
        /// if one of the gpo controller's properties in enabled state changes, propagate the new value
        /// from the gpo controller to the paired gpo controller
        /// </summary>
        private void OnGpoControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only EditableState changes are mirrored. The sender is a component whose Container
            // is the GPO controller. The matching component on the related controller is found by
            // comparing state descriptors, so a change on tone enable is copied only to the pair's
            // tone enable.
            if (e.PropertyName.Equals("EditableState"))
            {
                IComponent senderComponent = sender as IComponent;
                if (senderComponent != null)
                {
                    GpoController gpoController = senderComponent.Container as GpoController;
                    if (gpoController != null)
                    {
                        GpoController pairGpoController = gpoController.GetRelatedGpoController();
                        if (pairGpoController != null)
                        {
                            IEditableComponent pairSenderComponent = pairGpoController.FindComponents<IComponent>(c => c.StateDetails.Descriptor == senderComponent.StateDetails.Descriptor).FirstOrDefault() as IEditableComponent;
                            IEditableComponent senderEditableComponent = senderComponent as IEditableComponent;
                            if (senderEditableComponent != null && pairSenderComponent != null)
                            {
                                pairSenderComponent.EditableState = senderEditableComponent.EditableState;
                            }
                        }
                    }
                }
            }
        }

        protected override void RegisterOperations()
        {
            base.RegisterOperations();
            // Adds the GPIO handler after the base registrations, so UpdateGpioStatusOperation
            // instances reach the handler below.
            Register(typeof(UpdateGpioStatusOperation), UpdateGpioStatusOperationHandler);
        }

        private bool UpdateGpioStatusOperationHandler(Operation operation)
        {
            var op = (UpdateGpioStatusOperation)operation;
            if (op != null)
            {
                // Routes the operation to the controller chosen by module and channel, then
                // reports it as handled.
                GpioControllers[GetGpioControllerIndex(op.ModuleId, op.ChannelId)]._UpdateGpoParametersOperationHandler(op);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sums the channel counts of all modules before moduleId, then adds 1 for channel B; any
        /// other identifier adds 0. Example: for moduleId 2, with modules 0 and 1 holding two
        /// channels each, this gives 4 for A and 5 for B. moduleId must not exceed the module
        /// count, or Modules[i] goes out of range.
        /// </summary>
        public int GetGpioControllerIndex(uint moduleId, ChannelIdentifier channelId)
        {
            int baseIndex = 0;
            for (int i = 0; i < moduleId; i++)
            {
                baseIndex += Modules[i].Channels.Count();
            }
            if(channelId == ChannelIdentifier.B)
            {
                baseIndex += 1;
            }
            return baseIndex;
        }


        /// <summary>
        /// Calls the base implementation from an ordinary method, so the iterator below can reach
        /// it without using base inside the iterator body.
        /// </summary>
        private IEnumerable<AlarmSentry> GetBaseAlarmsSentries()
        {
            return base.GetAlarmsSentries();
        }
        /// <summary>
        /// Yields every base sentry first, then three per GPO controller (tone in voltage, tone out
        /// voltage, load impedance), each boolean-evaluated with the same localized GPIO alarm
        /// text. Four controllers therefore add twelve sentries. The sequence is lazy, so
        /// GpioControllers is read only when enumeration reaches it.
        /// </summary>
        public sealed override IEnumerable<AlarmSentry> GetAlarmsSentries()
        {
            foreach (var item in GetBaseAlarmsSentries())
            {
                yield return item;
            }

            foreach (GpoController gpoController in GpioControllers)
            {
                yield return new AlarmSentry(gpoController.ToneInVoltageAlarm, AlarmSentry.BoolEvaluator, Globalization.LocalizationManager.GetResource<string>(Models.Localization.TextKeysAudioModels.GpioAlarm));
                yield return new AlarmSentry(gpoController.ToneOutVoltageAlarm, AlarmSentry.BoolEvaluator, Globalization.LocalizationManager.GetResource<string>(Models.Localization.TextKeysAudioModels.GpioAlarm));
                yield return new AlarmSentry(gpoController.LoadImpedanceAlarm, AlarmSentry.BoolEvaluator, Globalization.LocalizationManager.GetResource<string>(Models.Localization.TextKeysAudioModels.GpioAlarm));
            }
        }

        /// <summary>
        /// On Add, a new controller is inserted at each new channel's GlobalIndex and then bound.
        /// On Remove, the controller is unbound before being removed at that index, so its handlers
        /// are detached first. Any other action leaves the list unchanged.
        /// </summary>
        private void OnChannelsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems.OfType<AdauBasedChannel>())
                    {
                        GpioControllers.Insert(item.GlobalIndex, new GpoController());
                        GpioControllerBindToChannel(item);
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems.OfType<AdauBasedChannel>())
                    {
                        GpioControllerUnbindFromChannel(item);
                        GpioControllers.RemoveAt(item.GlobalIndex);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
