/*
 * Provides the entity model shared by KDSP amplifiers, building on BaseKModel. The constructor
 * makes GetMeters, GetParametersCRC and GetReadings depend on KDSPAmplifier checks, and the
 * periodic setup adds GetMeters polling on top of the base invokes. State details come from a
 * static register before falling back to the base model; that register supplies the typed details
 * that components such as DampingController read when they initialize. Entities created by the
 * model are KDSPAmplifier instances, and the firmware reference version comes from the "KDSP"
 * entry of the reported versions.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Commands.KDSP;
using DalroVio.Audio.Common.Commands.PresetLocking.KDSP;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Common.Operations.PresetLocking.KDSP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Common.Commands.IEC60849;
using DalroVio.Audio.Common.Operations.IEC60849;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Firmware;
using GetMeters = DalroVio.Audio.Common.Commands.KDSP.GetMeters;

namespace DalroVio.Audio.Models.KDSPSeries
{
    /// <summary>
    /// Represents the base entity model of the KDSP amplifiers.
    /// </summary>
    public abstract class BaseKDSPModel : BaseKModel
    {
        #region Operations

        #region PeriodicOperationData

        /// <summary>
        /// Minimum delay handed to the periodic GetMeters invoke; being static, every KDSP model
        /// uses the same value.
        /// </summary>
        private static readonly TimeSpan m_minGetDspMetersDelay = TimeSpan.FromMilliseconds(450);

        #endregion

        #endregion

        #region Components

        #region Details

        /// <summary>
        /// Static register filled once by the initializer lambda and shared by all KDSP models.
        /// TryExtractStateDetails consults it before the base model, so an entry here wins over any
        /// base details for the same descriptor.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister =
                SynchronizedDictionaryOf<StateDescriptor, IStateDetails>(i => 
                {
                    // DampingController reads this entry as NumericalChangeableStateDetails, so
                    // the detail type here must match that request.
                    i[DampingFactorStateDescriptor.Instance] = 
                        new NumericalChangeableStateDetails(25d, 3000d, 0.001d, 0.1d);
                    // DampingController reads this entry as EnumerableStateDetails<DampingMode>.
                    i[DampingModeStateDescriptor.Instance] =
                        new EnumerableStateDetails<DampingMode>(true, DampingMode.Off, DampingMode.On, DampingMode.Ultra);
                    // DampingController reads this entry as EnumerableStateDetails<LockingType>
                    // for its Locking component.
                    i[DampingControlLockingStateDescriptor.Instance] =
                        new EnumerableStateDetails<LockingType>(true, LockingType.HardwareOnly, LockingType.All, LockingType.DisplayOnly, LockingType.None);
                    i[VoltageProtectionStateDescriptor.Instance] =
                        new NumericalChangeableStateDetails(12000, 13200, 100);
                    i[MuteAllChannelsStateDescriptor.Instance] = new ChangeableStateDetails();
                    i[MuteSelectedChannelsStateDescriptor.Instance] = new ChangeableStateDetails();
                    i[CrossOverPreviewLockingStateDescriptor.Instance] =
                        new EnumerableStateDetails<LockingType>(true, LockingType.HardwareOnly, LockingType.All, LockingType.DisplayOnly, LockingType.None);
                    i[CrossoverModeStateDescriptor.Instance] =
                        new EnumerableStateDetails<CrossoverMode>(true, CrossoverMode.TwoWayCrossover, CrossoverMode.ThreeWayCrossover, CrossoverMode.BiAmp, CrossoverMode.Subwoofer, CrossoverMode.ParallelSubwoofer);
                    i[CrossoverInputsStateDescriptor.Instance] = new CrossoverInputsStateDetails(CrossoverInput.None, CrossoverInput.None);
                });

        #endregion

        #endregion

        #region Models

        public override string Description => "The new 2-channels Garsalin flagship with DSP capabilities";

        public override string Category => "KDSP Series";

        /// <summary>
        /// The base model name is the version with " DSP" appended, so "X" becomes "X DSP". Each
        /// predicate is keyed by command type, and the two IEC60849 commands share one check.
        /// </summary>
        internal BaseKDSPModel(string version) : base($"{version} DSP")
        {
            this.AddInvokePredicate(typeof(GetMeters), KDSPAmplifier.CanInvokeGetDSPMeters);
            this.AddInvokePredicate(typeof(GetParametersCRC), KDSPAmplifier.CanInvokeGetIEC60849);
            this.AddInvokePredicate(typeof(GetReadings), KDSPAmplifier.CanInvokeGetIEC60849);
        }

        #region Overridden methods

        /// <summary>
        /// Without a "KDSP" entry this returns false with fwVersion left null. Otherwise
        /// ParseVersionNumber is tried first, and a non-null result is wrapped with a null second
        /// argument.
        /// </summary>
        protected override bool getReferenceFwVersion(Dictionary<string, string> versions, out FirmwareVersion fwVersion)
        {
            fwVersion = null;

            if (versions.TryGetValue("KDSP", out var DSPVersion))
            {
                var v = Common.Utilities.ParseVersionNumber(DSPVersion);
                if (v != null)
                {
                    fwVersion = new FirmwareVersion(v, null);
                    return true;
                }

                // Reached only when ParseVersionNumber returned null, so the outcome rests
                // entirely on FirmwareVersion.TryParse.
                return FirmwareVersion.TryParse(DSPVersion, out fwVersion);
            }

            return false;
        }

        protected override void InitializePeriodicInvokes()
        {
            // Calling base first keeps the inherited periodic invokes. GetMeters is then added
            // with the default predicate and the minimum delay.
            base.InitializePeriodicInvokes();

            this.AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetMeters(), RemoteableEntity.DefaultCanInvokePredicate, m_minGetDspMetersDelay));
        }

        protected override IEntity InternalCreateEntity(Guid? id) => new KDSPAmplifier(this, id);

        /// <summary>
        /// The short-circuit means the base lookup runs only when the static register has no entry
        /// for the descriptor.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) ||
                   base.TryExtractStateDetails(descriptor, out details);
        }

        #endregion

        #endregion

        /// <summary>
        /// Reports the same concrete type that InternalCreateEntity builds.
        /// </summary>
        public override Type GetCreateEntityType() => typeof(KDSPAmplifier);

    }
}
