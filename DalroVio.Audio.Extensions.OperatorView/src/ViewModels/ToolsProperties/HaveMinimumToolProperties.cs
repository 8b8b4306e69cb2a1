using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Extensions;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels.ToolsProperties;

/// <summary>
/// This class implement the <see cref="GenericToolProperties"/> class for the button
/// and exposes properties to implement.
/// </summary>
[Export]
public class HaveMinimumToolProperties : GenericToolProperties, IConfigure<IHaveMinimumProperty>
{
    #region Public properties

    /// <summary>
    /// Get and sets the <see cref="MinLimit"/> property
    /// It is the set limit.
    /// </summary>
    public double MinLimit
    {
        get => m_minLimit;
        set
        {
            if (value.Equals(m_minLimit))
                return;

            m_minLimit = value;
            NotifyOfPropertyChange(() => MinLimit);
        }
    }

    /// <summary>
    /// Get and sets the <see cref="MaxLimit"/> property
    /// It is the set limit
    /// </summary>
    public double MaxLimit
    {
        get => m_maxLimit;
        set
        {
            if (value.Equals(m_maxLimit))
                return;

            m_maxLimit = value;
            NotifyOfPropertyChange(() => MaxLimit);
        }
    }

    private IEnumerable<INotifyPropertyChanged> m_tool;
    private double m_maxLimit;
    private double m_minimum;
    private double m_minLimit;
    private double m_opacityValue;

    /// <summary>
    /// A list of tool who are contained in the the <see cref="GenericToolProperties.SelectedTools"/>.
    /// </summary>
    public IEnumerable<IHaveMinimumProperty> Tool => SelectedTools.Select(s => (IHaveMinimumProperty)s);

    /// <summary>
    /// Get and sets the <see cref="Minimum"/> property
    /// </summary>
    public double Minimum
    {
        get => m_minimum;
        set
        {
            // Clamps to the range that every selected tool accepts: the highest lower bound and
            // the lowest upper bound. If these ranges don't overlap, the upper bound wins.
            if (value < Tool.Max(m => m.AllowedMinRange.LowerBound))
            {
                value = Tool.Max(m => m.AllowedMinRange.LowerBound);
            }

            if (value > Tool.Min(m => m.AllowedMinRange.UpperBound))
            {
                value = Tool.Min(m => m.AllowedMinRange.UpperBound);
            }

            m_minimum = value;
            Tool.ForEach(f =>
            {
                // A tool is only written when it differs by more than 0.001. This keeps echoes
                // from OnPropertyChanged from writing back and stops a change loop between tools.
                if (Math.Abs(f.Minimum - value) > 0.001)
                {
                    f.Minimum = value;
                }
            }); 
            // Any assignment marks the value as shared, including the one made by a tool's own
            // change event.
            OpacityValue = 1;
            NotifyOfPropertyChange(() => Minimum);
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

    /// <summary>
    /// Updates the properties when the minimum or the allowed range of a tool changes
    /// </summary>
    /// <param name="sender">The <see cref="IHaveMinimumProperty"/></param>
    /// <param name="e">The <see cref="PropertyChangedEventArgs"/></param>
    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // A Minimum change on any subscribed tool is pushed to all selected tools through the
        // setter.
        if (e.PropertyName == nameof(IHaveMinimumProperty.Minimum))
        {
            Minimum = ((IHaveMinimumProperty)sender).Minimum;
        }

        if (e.PropertyName == nameof(IHaveMinimumProperty.AllowedMinRange))
        {
            MaxLimit = ((IHaveMinimumProperty)sender).AllowedMinRange.UpperBound;
            MinLimit = ((IHaveMinimumProperty)sender).AllowedMinRange.LowerBound;
        }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// This function is invoked by the base class every time a new selection is detected.
    /// </summary>
    public override void Setup()
    {
        // Unsubscribes from the previous selection before subscribing to the new one, so tools
        // that are no longer selected don't keep driving this panel.
        if (m_tool != null)
            m_tool.ForEach(f => f.PropertyChanged -= OnPropertyChanged);

        // This is a lazy query over SelectedTools, so the later unsubscribe walks whatever
        // SelectedTools holds at that moment.
        m_tool = Tool.Select(s => (INotifyPropertyChanged)s);
        m_tool.ForEach(f => f.PropertyChanged += OnPropertyChanged);

        var allTheSame = Tool.Select(s => s.Minimum).AllTheSame();
        OpacityValue = allTheSame ? 1 : 0.3;

        // Throws on an empty selection, even when allTheSame would be true for no tools.
        var unifiedTool = Tool.First();

        // Leaves Minimum and the limits from the previous selection when the values differ.
        // Assigning Minimum here would overwrite every tool.
        if (!allTheSame)
            return;

        // if it has the same Minimum value (or is a single tool selected) init the properties
        Minimum = unifiedTool.Minimum;
        // Limits come from the first tool only, not from the intersection used when clamping
        // Minimum.
        MaxLimit = unifiedTool.AllowedMinRange.UpperBound;
        MinLimit = unifiedTool.AllowedMinRange.LowerBound;
    }

    #endregion
}
