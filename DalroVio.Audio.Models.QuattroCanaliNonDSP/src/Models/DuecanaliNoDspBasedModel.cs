/*
 * Narrows the base model to two-channel devices. It fixes both channel counts at two, builds the
 * display name from the name suffix, and adds the two-channel read commands. The constructor gates
 * these reads with the base readiness check, after the base constructor has already gated the
 * common ones. InitializePeriodicInvokes keeps the base polling and then adds meters, status,
 * attenuation and rails.
 */
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Read;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Write;
using DalroVio.Entities;
using Command = DalroVio.Entities.Command;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Models
{
    public abstract class DuecanaliNoDspBasedModel : BaseNcanaliNoDspModel
    {
        #region Properties

        public override int NumberOfOutputChannels
        {
            get { return 2; }
        }

        public override string Category
        {
            get { return "Duecanali Series"; }
        }

        public override string Name
        {
            get { return "Duecanali " + NameSuffix; }
        }

        public override int HowManyChannels
        { 
            get { return 2; } 
        }

        public override string Description
        {
            get { return "A Duecanali device"; }
        }

        #endregion

        /// <summary>
        /// Besides the two-channel reads, this also gates the generic status read and the rails
        /// read, neither of which the base constructor gates.
        /// </summary>
        protected DuecanaliNoDspBasedModel(string version, string nameSuffix) : base(version, nameSuffix)
        {
            AddInvokePredicate(typeof(Get2ChMetersCommand), CanInvokeCommand);
            AddInvokePredicate(typeof(Get2ChStatusCommand), CanInvokeCommand);
            AddInvokePredicate(typeof(Get2ChAttenuationCommand), CanInvokeCommand);
            AddInvokePredicate(typeof(Get2ChMaxOutputVoltageCommand), CanInvokeCommand);
            AddInvokePredicate(typeof(GetGenericStatusCommand),CanInvokeCommand);
            AddInvokePredicate(typeof(Get12ChRailsValuesCommand),CanInvokeCommand);
        }
        
        /// <summary>
        /// Calling the base first keeps its one-second general, on/off and call status polls.
        /// Meters are then read every 40 ms and status every second, while attenuation and rails
        /// share the one-second rails interval.
        /// </summary>
        protected override void InitializePeriodicInvokes()
        {
            base.InitializePeriodicInvokes();
            AddPeriodicInvoke(new PeriodicInvokeCommandData(new Get2ChMetersCommand(),
                RemoteableEntity.DefaultCanInvokePredicate, GETMETERS_TIMESPAN));
            AddPeriodicInvoke(new PeriodicInvokeCommandData(new Get2ChStatusCommand(),
                RemoteableEntity.DefaultCanInvokePredicate,
                GETSTATUS_TIMESPAN));
            AddPeriodicInvoke(new PeriodicInvokeCommandData(new Get2ChAttenuationCommand(),
                RemoteableEntity.DefaultCanInvokePredicate,
                GETRAILS_TIMESPAN));
            AddPeriodicInvoke(new PeriodicInvokeCommandData(new Get12ChRailsValuesCommand(),
                RemoteableEntity.DefaultCanInvokePredicate,
                GETRAILS_TIMESPAN));
        }
    }
}
