using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Extensions;
using DalroVio.MVVM;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels.ToolsProperties;

/// <summary>
/// This class implement the <see cref="GenericToolProperties"/> class for the buttons
/// and exposes properties to implement.
/// </summary>
[Export]
public class HaveUriToolProperties : GenericToolProperties, IConfigure<IHaveUri>
{
    #region Public properties

    /// <summary>
    /// A list of tool who implement the IHaveUri and are contained in the the <see cref="GenericToolProperties.SelectedTools"/>.
    /// </summary>
    public IEnumerable<IHaveUri> AssegnableTools => SelectedTools.Select(s => (IHaveUri)s);

    /// <summary>
    /// Get and sets the <see cref="ImageUri"/> property
    /// </summary>
    public string ImageUri
    {
        get => m_imageUri;
        set
        {
            // A null or empty value is stored and shown, but it never clears the tools' images.
            m_imageUri = value;
            AssegnableTools.ForEach(f =>
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // A tool is only rewritten when its absolute URI text differs. new Uri throws
                    // on a path it can't parse.
                    if (f.ImageUri == null || !string.Equals(f.ImageUri.AbsoluteUri, value))
                    {
                        f.ImageUri = new Uri(value);
                    }
                }
            });
            NotifyOfPropertyChange(() => ImageUri);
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
    private string m_imageUri;
    private double m_opacityValue;

    #endregion

    #region Public methods

    /// <summary>
    /// This method is called when the "Browse" button is clicked, and sets the Uri.
    /// </summary>
    public void AddImage()
    {
        // The filter pairs are separated by '|'. The last entry offers both extensions together.
        var res = IoC.Get<ShowSelectPathDialog>().Invoke(new DalroVio.MVVM.SelectPathDialog.SelectPathDialogOptions(DalroVio.MVVM.SelectPathDialog.SelectPathDialogMode.OpenFile)
        {
            Filter = @"JPG Files (*.jpg)|*.jpg|PNG Files (*.png)|*.png|Images Files|*.jpg;*.png"
        });

        if (!res.WasCanceled)
            ImageUri = res.SelectedPath;
    }

    /// <summary>
    /// This function is invoked by the base class every time a new selection is detected.
    /// </summary>
    public override void Setup()
    {
        // Treated as shared when every tool has no image, or when every tool has an image with the
        // same AbsolutePath. A mix of set and unset images dims the value.
        var allTheSame = AssegnableTools.All(a => a.ImageUri == null) ||
                         AssegnableTools.All(a => a.ImageUri != null)
                         && AssegnableTools.Select(s => s.ImageUri.AbsolutePath).AllTheSame();
        OpacityValue = allTheSame ? 1 : 0.3;

        // if it has the same URI value (or is a single tool selected) init the properties
        if (allTheSame)
        {
            // When no tool has an image this gives an empty string, which the setter ignores.
            ImageUri = AssegnableTools.First().ImageUri != null ? AssegnableTools.First().ImageUri.AbsoluteUri : string.Empty;
        }
    }

    #endregion
}
