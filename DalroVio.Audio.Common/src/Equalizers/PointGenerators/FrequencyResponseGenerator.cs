/*
 * Base for objects that expose a frequency response as two point generators, one for magnitude and
 * one for phase. Both are required and are fixed at construction, and subclasses and callers reach
 * them only through the Magnitude and Phase properties.
 */
#region Using Directives
using DalroVio.BaseImplementations;
using DalroVio.Graphics;
using System;
#endregion

namespace DalroVio.Audio.Common.Equalizers.PointGenerators;

public abstract class FrequencyResponseGenerator : DisposablePropertyChangedBase
{
    #region Fields

    private readonly IAdvancedPointGenerator m_magnitude;
    private readonly IAdvancedPointGenerator m_phase;

    #endregion

    #region Properties

    public IAdvancedPointGenerator Magnitude { get { return m_magnitude; } }
    public IAdvancedPointGenerator Phase { get { return m_phase; } }

    #endregion
    
    #region Constructors
    
    //Protected constructors
    /// <summary>
    /// Base constructor. Initialized with the mandatory parameters.
    /// </summary>
    protected FrequencyResponseGenerator(IAdvancedPointGenerator magnitude, IAdvancedPointGenerator phase)
    {
        // A null for either generator throws ArgumentNullException. Because the fields are
        // readonly, Magnitude and Phase are never null afterwards.
        if (magnitude == null)
            throw new ArgumentNullException(nameof(magnitude));

        if (phase == null)
            throw new ArgumentNullException(nameof(phase));
        
        m_magnitude = magnitude;
        m_phase = phase;
    }
    
    #endregion
}
