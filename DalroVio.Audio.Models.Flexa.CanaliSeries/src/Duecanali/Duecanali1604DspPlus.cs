/*
 * Defines one amplifier model by fixing its identifiers and the parameter descriptions it serves,
 * on top of DuecanaliDspPlus. A static constructor fills two class-wide lookup tables: one keyed
 * by enum value and one keyed by state descriptor. The two TryExtractStateDetails overrides look
 * in these tables first and hand any miss to the base class. initChangeableRange fills one set of
 * NumericalChangeableStateDetails entries for each of the DipSwitch positions Off, On1 and On2.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Duecanali
{
    public class Duecanali1604DspPlus
        : DuecanaliDspPlus
    {
        /// <summary>
        /// Shared by every instance; it is read only by the descriptor overload of
        /// TryExtractStateDetails.
        /// </summary>
        private readonly static Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Keys are boxed enum values, and Enum equality compares type as well as value, so equal
        /// numbers from different enum types stay separate keys.
        /// </summary>
        private readonly static Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        /// <summary>
        /// Runs once, before the type is first used, so both tables are complete before any
        /// override can read them.
        /// </summary>
        static Duecanali1604DspPlus()
        {
            // Integer arithmetic is done at compile time here: 1400 / 10 gives 140 and 160 * 10
            // gives 1600.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                [StateDetailsMaxSupportedThresholdEnum.Channel_00_Watts] = new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Watt),
                [StateDetailsMaxSupportedThresholdEnum.Channel_00_Amps] = new NumericalChangeableStateDetails(0, 0, 1400 / 10, 0.1, 1, UnitMeasure.Ampere),
                [StateDetailsMaxSupportedThresholdEnum.Channel_04_Volts] = new NumericalChangeableStateDetails(0, 0, 1400 / 10, 0.1, 1, UnitMeasure.Volt),
                [StateDetailsMaxSupportedThresholdEnum.Channel_02_Heat] = new NumericalChangeableStateDetails(0, 0, 160 * 10, 0.1, 1, UnitMeasure.Celsius),
                [StateDetailsMaxSupportedThresholdEnum.Channel_03_UnipolarVolts] = new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Volt)
            };

            // This is the only constructor call in the file that also receives the descriptor and
            // six numbers. The doubles work out as 0.9 * 10.0 = 9.0, 0.3 * 10.0 = 3.0 and 0.1 *
            // 10.0 = 1.0, so the values passed are 9, 3, 9, 1 and 3.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                [MaxMainsCurrentStateDescriptor.Instance] = new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 0.9 * 10.0, 0.3 * 10.0, 0.9 * 10.0, 0.1 * 10.0, 0.3 * 10.0, UnitMeasure.Ampere),
            };
        }

        /// <summary>
        /// Passes three fixed strings to the base class; nothing else is set per instance.
        /// </summary>
        public Duecanali1604DspPlus()
            : base( "Q", "1604-1604", "1604" )
        {
        }

        public override string SnapshotModel
        {
            get 
            { 
                // Each placeholder holds an integer constant, so the interpolation always yields
                // "CH4-2-3".
                return $"CH4-{2}-{3}" ;
            }
        }

        /// <summary>
        /// Each DipSwitch position receives the same eight keys in the same order. Only the third
        /// numeric argument of some entries differs between positions.
        /// </summary>
        protected override void initChangeableRange()
        {
            // For Off, MaxVrms is 85 and MaxVpeak is 120, compared with 70/100 for On1 and 100/140
            // for On2. MaxIrms (30), MaxIpeak (45) and MaxSpkOutputPower (2000) are the same in
            // every position.
            ChangeableRange[DipSwitch.Off].Add(BaseSignalOutput.StateDetailsEnum.MaxVrms, new NumericalChangeableStateDetails(0, 0, 85, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Off].Add(BaseSignalOutput.StateDetailsEnum.MaxVpeak, new NumericalChangeableStateDetails(0, 0, 120, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Off].Add(BaseSignalOutput.StateDetailsEnum.MaxIrms, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere)); //30
            ChangeableRange[DipSwitch.Off].Add(BaseSignalOutput.StateDetailsEnum.MaxIpeak, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));    //45
            ChangeableRange[DipSwitch.Off].Add(OutputProcessingLine.StateDetailsEnum.MaxSpkOutputPower, new NumericalChangeableStateDetails(0, 0, 2000, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Off].Add(StateDetailsMaxSupportedThresholdEnum.Channel_00_Watts, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Off].Add(StateDetailsMaxSupportedThresholdEnum.Channel_00_Amps, new NumericalChangeableStateDetails(0, 0, 1400 / 10, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Off].Add(StateDetailsMaxSupportedThresholdEnum.Channel_04_Volts, new NumericalChangeableStateDetails(0, 0, 1400 / 10, 0.1, 1, UnitMeasure.Volt));

            // On1 uses the smallest voltage-related values of the three positions. The threshold
            // entries here are 70 and 100, compared with 100 and 140 for Off.
            ChangeableRange[DipSwitch.On1].Add(BaseSignalOutput.StateDetailsEnum.MaxVrms, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.On1].Add(BaseSignalOutput.StateDetailsEnum.MaxVpeak, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.On1].Add(BaseSignalOutput.StateDetailsEnum.MaxIrms, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));   //30
            ChangeableRange[DipSwitch.On1].Add(BaseSignalOutput.StateDetailsEnum.MaxIpeak, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));    //45
            ChangeableRange[DipSwitch.On1].Add(OutputProcessingLine.StateDetailsEnum.MaxSpkOutputPower, new NumericalChangeableStateDetails(0, 0, 2000, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.On1].Add(StateDetailsMaxSupportedThresholdEnum.Channel_00_Watts, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.On1].Add(StateDetailsMaxSupportedThresholdEnum.Channel_00_Amps, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.On1].Add(StateDetailsMaxSupportedThresholdEnum.Channel_04_Volts, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            
            // On2 uses the largest voltage values: 100 Vrms and 140 Vpeak. The Amps and Volts
            // threshold entries here are written as 140 directly, which equals the 1400 / 10 used
            // for Off.
            ChangeableRange[DipSwitch.On2].Add(BaseSignalOutput.StateDetailsEnum.MaxVrms, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.On2].Add(BaseSignalOutput.StateDetailsEnum.MaxVpeak, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.On2].Add(BaseSignalOutput.StateDetailsEnum.MaxIrms, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));  //30
            ChangeableRange[DipSwitch.On2].Add(BaseSignalOutput.StateDetailsEnum.MaxIpeak, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));   //45 
            ChangeableRange[DipSwitch.On2].Add(OutputProcessingLine.StateDetailsEnum.MaxSpkOutputPower, new NumericalChangeableStateDetails(0, 0, 2000, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.On2].Add(StateDetailsMaxSupportedThresholdEnum.Channel_00_Watts, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.On2].Add(StateDetailsMaxSupportedThresholdEnum.Channel_00_Amps, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.On2].Add(StateDetailsMaxSupportedThresholdEnum.Channel_04_Volts, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        }

        /// <summary>
        /// The model's own table takes priority. A hit short-circuits the ||, so the base class is
        /// never asked.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // On a miss, details is reassigned by the base call, so the caller sees only the base
            // result. The local lookup's null out-value does not leak through.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails( descriptor, out details );
        }

        /// <summary>
        /// This enum overload follows the same order: the local register first, then the base. A
        /// key listed in m_stateDetailsRegister therefore overrides any base entry with the same
        /// enum value.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails( stateDetailsId, out details );
        }
    }
}
