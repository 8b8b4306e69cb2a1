using System;
using System.Collections.Generic;

namespace DalroVio.Globalization
{
    #region International Unit Measures
    
    /// <summary>
    /// Represents a system of unit of measures.
    /// </summary>
    public class MeasureSystem
    {
        #region Statics

        /// <summary>
        /// Event fired when <see cref="CurrentMeasureSystem"/> changes.
        /// </summary>
        static public event EventHandler CurrentSystemChanged;

        /// <summary>
        /// The international system of measure.
        /// </summary>
        static public MeasureSystem International { get; }
        /// <summary>
        /// The imperial system of measure.
        /// </summary>
        static public MeasureSystem Imperial { get; }

        static private MeasureSystem m_currentMeasureSystem;
        /// <summary>
        /// The current <see cref="MeasureSystem"/> used to visualize unit measures.
        /// </summary>
        static public MeasureSystem CurrentMeasureSystem
        {
            // Reading never returns null: an unset or null current system reads as International.
            get => m_currentMeasureSystem ?? MeasureSystem.International;
            set
            {
                // Setting the same instance again does not raise CurrentSystemChanged.
                if (value == m_currentMeasureSystem)
                    return;

                m_currentMeasureSystem = value;
                onCurrentSystemChanged();
            }
        }
        #endregion

        #region Privates
        private readonly Dictionary<UnitMeasureGroup, List<UnitMeasure>> m_unitMeasureRegister;

        private static void onCurrentSystemChanged()
        {
            // Static event, so the sender is null and subscribers stay attached until removed.
            CurrentSystemChanged?.Invoke(null, EventArgs.Empty);
        }

        #endregion

        #region Properties
        /// <summary>
        /// The name of the system.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The description of the system.
        /// </summary>
        public string Description { get; }
        #endregion

        #region Ctors
        /// <summary>
        /// The built-in systems are filled once in the static constructor, before either property
        /// is first read.
        /// </summary>
        static MeasureSystem()
        {
            International = new MeasureSystem("International System (SI)", "The international system of measure");
            
            International.Register(UnitMeasure.Meter);
            International.Register(UnitMeasure.Kilogram);
            International.Register(UnitMeasure.Ampere);            
            International.Register(UnitMeasure.Second);
            International.Register(UnitMeasure.Candela);
            International.Register(UnitMeasure.Mole);
            International.Register(UnitMeasure.Celsius);

            // Imperial registers only length and temperature units, so groups such as mass return
            // nothing from GetUnitMeasures.
            Imperial = new MeasureSystem("Imperial System", "The international system of measure");

            Imperial.Register(UnitMeasure.Foot);
            Imperial.Register(UnitMeasure.Inch);
            Imperial.Register(UnitMeasure.Fahrenheit);

            
        }

        /// <summary>
        /// Protected constructor.
        /// </summary>
        /// <param name="name">The name of the system.</param>
        /// <param name="description">The description of the system.</param>
        protected MeasureSystem(string name, string description)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Cannot be null or empty", nameof(name));
            Name = name;
            Description = description;

            m_unitMeasureRegister = new Dictionary<UnitMeasureGroup, List<UnitMeasure>>();
        }

        #endregion

        #region ToString
        /// <summary>
        /// Converts the value of this object to a string representation.
        /// </summary>
        /// <returns>A string representation of this object.</returns>
        public override string ToString() => Name;
        #endregion


        #region Registration       

        /// <summary>
        /// Gets all unit measures registered in the current <see cref="MeasureSystem"/>.
        /// </summary>
        public IEnumerable<UnitMeasure> UnitMeasures
        {
            // Lazily enumerated over live lists; registering or unregistering while iterating
            // throws an InvalidOperationException from the list or dictionary.
            get
            {
                foreach (var kv in m_unitMeasureRegister)
                {
                    foreach (var uM in kv.Value)
                        yield return uM;
                }
            }
        }

        /// <summary>
        /// Gets all unit measures registered in the current <see cref="MeasureSystem"/> by <see cref="UnitMeasureGroup"/>.
        /// </summary>
        /// <param name="group">The <see cref="UnitMeasureGroup"/>.</param>
        /// <returns>The unit measures present in the supplied group.</returns>
        public IEnumerable<UnitMeasure> GetUnitMeasures(UnitMeasureGroup group)
        {
            // A null group yields an empty sequence rather than throwing.
            if (group is  null)
            {
                yield break;
            }

            if (m_unitMeasureRegister.TryGetValue(group, out var unitMeasure))
            {
                foreach (var uM in unitMeasure)
                    yield return uM;
            }
        }

        /// <summary>
        /// Register an <see cref="UnitMeasure"/> into the current <see cref="MeasureSystem"/>.
        /// </summary>
        /// <param name="unitMeasure">The <see cref="UnitMeasure"/> to register.</param>
        /// <returns>True if the <see cref="UnitMeasure"/> is registered, otherwise false.</returns>
        public bool Register(UnitMeasure unitMeasure)
        {
            if (unitMeasure != null)
            {
                // The list for a group is created on first registration and never removed, even
                // after it is emptied.
                if (!m_unitMeasureRegister.TryGetValue(unitMeasure.Group, out var values))
                    m_unitMeasureRegister[unitMeasure.Group] = values = new List<UnitMeasure>();

                // Duplicates are rejected, so registering the same unit twice returns false the
                // second time.
                if (!values.Contains(unitMeasure))
                {
                    values.Add(unitMeasure);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Unregister an <see cref="UnitMeasure"/> from the current <see cref="MeasureSystem"/>.
        /// </summary>
        public bool Unregister(UnitMeasure unitMeasure)
        {
            // Returns false for null, an unknown group, or a unit not present in its group.
            return unitMeasure != null && 
                   m_unitMeasureRegister.TryGetValue(unitMeasure.Group, out var values) && 
                   values.Remove(unitMeasure);
        }

        #endregion
    }
    #endregion
}
