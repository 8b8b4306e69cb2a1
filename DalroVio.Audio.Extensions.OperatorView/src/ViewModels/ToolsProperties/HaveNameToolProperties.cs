using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Extensions;
using System.ComponentModel.Composition;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels.ToolsProperties;

/// <summary>
/// This class implement the <see cref="GenericToolProperties"/> class for the buttons
/// and exposes properties to implement.
/// </summary>
[Export]
public class HaveNameToolProperties : GenericToolProperties, IConfigure<IHaveName>
{
    #region Public properties

    /// <summary>
    /// A list of tool who implement the IHaveName and are contained in the the <see cref="GenericToolProperties.SelectedTools"/>.
    /// </summary>
    public IEnumerable<IHaveName> AssegnableTools => SelectedTools.Select(s => (IHaveName)s);

    /// <summary>
    /// Get and sets the <see cref="Name"/> property
    /// </summary>
    public string Name
    {
        get => m_name;
        set
        {
            m_name = value;
            // Setting Name always writes it to every selected tool, including the assignment made
            // in Setup.
            AssegnableTools.ForEach(f => f.Name = value);
            OpacityValue = 1;
            NotifyOfPropertyChange(() => Name);
        }
    }

    /// <summary>
    /// Get and sets the <see cref="OpacityValue"/> property.
    /// </summary>
    public double OpacityValue
    {
        get => m_opacityValue;
        set
        {
            m_opacityValue = value;
            NotifyOfPropertyChange(() => OpacityValue);
        }
    }

    private string m_fileUri;
    private string m_name;
    private double m_opacityValue;

    #endregion

    #region Public methods

    /// <summary>
    /// This function is invoked by the base class every time a new selection is detected.
    /// </summary>
    public override void Setup()
    {
        // When the names differ, Name keeps its previous value and nothing is written to the
        // tools.
        var allTheSame = AssegnableTools.Select(s => s.Name).AllTheSame();
        OpacityValue = allTheSame ? 1 : 0.3;

        // if it has the same Name value (or is a single tool selected) init the properties
        if (allTheSame)
        {
            // Writes the common name back to each tool through the setter. First() throws when the
            // selection is empty.
            Name = AssegnableTools.First().Name;
        }
    }

    #endregion
}
