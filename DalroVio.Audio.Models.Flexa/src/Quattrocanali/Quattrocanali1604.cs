/*
 * Describes one amplifier model built on QuattrocanaliBase. It gives fixed listing values (sort
 * index, category, display name and snapshot identifier), passes its identifier strings to the
 * base constructor, and creates a Flexa entity with the numbers 2 and 2. Its initChangeableRange
 * override fills ChangeableRange with one numeric details object per output quantity for each of
 * the three DipSwitch modes. Every mode therefore carries the same six keys.
 */
using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Audio.Protocols.Flexa;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali{
    public class Quattrocanali1604 : QuattrocanaliBase {
        /// <summary>
        /// Gets the Sorting Index
        /// </summary>
        public override int SortingIndex {
            get { return -497; }
        }

        /// <summary>
        /// Gets the Category
        /// </summary>
        public override string Category
        { get { return "Duecanali Series"; } }

        /// <summary>
        /// Get the device Model Name
        /// </summary>
        public override string Name {
            get { return "Duecanali 1604 DSP+D"; }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Quattrocanali1604"/> class.
        /// </summary>
        internal Quattrocanali1604()
            : base("1604-1604", "1604") {
        }

        /// <summary>
        /// Create the specified Identifier.
        /// </summary>
        /// <returns>Created entity</returns>
        /// <param name="id">Identifier</param>
        public override IEntity CreateEntity(Guid? id) { return new Flexa(this, id, 2, 2); }

        /// <summary>
        /// Gets the Snapshot model Identifier.
        /// </summary>
        /// <remarks>
        ///     <para>Identifier will be something like "CH4-&lt;Amplifier-Number&gt;-&lt;Dsp-Block&gt;"</para>
        /// </remarks>
        /// <value>Snapshot Model Identifier.</value>
        public override string SnapshotModel {
            get {
                // Both format arguments are constants, so every instance reports "CH4-2-3".
                return string.Format("CH4-{0}-{1}", 2, 3);
            }
        }

        /// <summary>
        /// Initialize the Range of the <see cref="ChangeableRange"/> property.
        /// </summary>
        protected override void initChangeableRange() {
            // Within each mode the six entries are added in the same order. The modes differ only
            // in the third argument of V and Vpeak, here 85 and 120 for UNITY.
            ChangeableRange[DipSwitch.UNITY].Add(BaseSignalOutput.StateDetailsEnum.V, new NumericalChangeableStateDetails(0, 0, 85, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.UNITY].Add(BaseSignalOutput.StateDetailsEnum.Vpeak, new NumericalChangeableStateDetails(0, 0, 120, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.UNITY].Add(BaseSignalOutput.StateDetailsEnum.I, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.UNITY].Add(BaseSignalOutput.StateDetailsEnum.Ipeak, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            // Power uses 1 and 100 as its last two numeric arguments, where the voltage and
            // current entries use 0.01 and 5.
            ChangeableRange[DipSwitch.UNITY].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2000, 1, 100, UnitMeasure.Watt));
            // PWLimit is the only entry with nonzero first and second arguments, 2000 and 40,
            // followed by 2000 again, then 0.1 and 5.
            ChangeableRange[DipSwitch.UNITY].Add(LimiterProcessingBlock.StateDetailsEnum.PWLimit, new NumericalChangeableStateDetails(2000, 40, 2000, 0.1, 5, UnitMeasure.Watt));

            // BRIDGED narrows the voltage entries to 70 for V and 100 for Vpeak; every other entry
            // matches UNITY.
            ChangeableRange[DipSwitch.BRIDGED].Add(BaseSignalOutput.StateDetailsEnum.V, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.BRIDGED].Add(BaseSignalOutput.StateDetailsEnum.Vpeak, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.BRIDGED].Add(BaseSignalOutput.StateDetailsEnum.I, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.BRIDGED].Add(BaseSignalOutput.StateDetailsEnum.Ipeak, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.BRIDGED].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2000, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.BRIDGED].Add(LimiterProcessingBlock.StateDetailsEnum.PWLimit, new NumericalChangeableStateDetails(2000, 40, 2000, 0.1, 5, UnitMeasure.Watt));

            // PARALLEL raises them to 100 for V and 140 for Vpeak, the largest of the three modes.
            ChangeableRange[DipSwitch.PARALLEL].Add(BaseSignalOutput.StateDetailsEnum.V, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.PARALLEL].Add(BaseSignalOutput.StateDetailsEnum.Vpeak, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.PARALLEL].Add(BaseSignalOutput.StateDetailsEnum.I, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.PARALLEL].Add(BaseSignalOutput.StateDetailsEnum.Ipeak, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.PARALLEL].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2000, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.PARALLEL].Add(LimiterProcessingBlock.StateDetailsEnum.PWLimit, new NumericalChangeableStateDetails(2000, 40, 2000, 0.1, 5, UnitMeasure.Watt));
        }

    }
}
