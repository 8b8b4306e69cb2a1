using System;
using System.Windows;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.UIControls;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics;
using DalroVio.Audio.Extensions.InstallationViews.Enums;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews;
using DalroVio.Controls.Interfaces;
using static DalroVio.Controls.Designer.DesignerBoxItem;
using DalroVio.Entities;
using Caliburn.Micro;


namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls;


/// <summary>   A picture control. </summary>

public class PictureControl 
    : BaseUIControl
    , IHaveDefaultSize
    , ISupportResizeBehaviour
{
    /// <summary>   The height. </summary>
    private double                                      m_height;
    /// <summary>   The path. </summary>
    private string                                      m_path;
    /// <summary>   The width. </summary>
    private double                                      m_width;
    /// <summary>   The opacity. </summary>
    private double                                      m_opacity;
    /// <summary>   Width of the default. </summary>
    private double                                      m_defaultWidth;
    /// <summary>   Height of the default. </summary>
    private double                                      m_defaultHeight;

    /// <summary>   Gets or sets the default width. </summary>
    ///
    /// <value> The width of the default. </value>

    public double DefaultWidth
    {
        // The default size is a layout hint only, so changing it raises change notification but
        // never marks the design as modified.
        get         { return m_defaultWidth; }
        set
        {
            if (m_defaultWidth == value)
            {
                return;
            }

            m_defaultWidth = value;

            OnPropertyChanged( nameof(DefaultWidth) );
        }
    }


    /// <summary>   Gets or sets the height of the default. </summary>
    ///
    /// <value> The height of the default. </value>

    public double DefaultHeight
    {
        get         { return m_defaultHeight; }
        set
        {
            if ( m_defaultHeight == value )
                return;

            m_defaultHeight    = value;

            OnPropertyChanged( nameof(DefaultHeight) );
        }
    }


    /// <summary>   Gets or sets the height. </summary>
    ///
    /// <value> The height. </value>

    public double Height
    {
        get         { return m_height; }
        set
        {
            if (m_height == value)
                return;

            m_height           = value;

            OnPropertyChanged(nameof(Height) );

            IoC.Get<IModificationManager>().SetIsModified(true, false);
        }
    }


    /// <summary>   Gets or sets the width. </summary>
    ///
    /// <value> The width. </value>

    public double Width
    {
        get         { return m_width; }
        set
        {
            if (m_width == value)
                return;

            m_width            = value;

            OnPropertyChanged(nameof(Width) );

            IoC.Get<IModificationManager>().SetIsModified(true, false);
        }
    }


    /// <summary>   Gets or sets the opacity. </summary>
    ///
    /// <value> The opacity. </value>

    public double Opacity
    {
        get     { return m_opacity; }

        set
        {
            if (m_opacity == value)
                return;

            m_opacity          = value;

            OnPropertyChanged(nameof(Opacity));

            IoC.Get<IModificationManager>().SetIsModified(true, false);
        }
    }


    /// <summary>   Gets or sets the full pathname of the file. </summary>
    ///
    /// <value> The path. </value>

    public string Path
    {
        get         { return m_path; }
        set
        {
            if (m_path == value)
                return;

            m_path             = value;

            OnPropertyChanged(nameof(Path) );

            IoC.Get<IModificationManager>().SetIsModified(true, false);
        }
    }


    /// <summary>   Default constructor. </summary>
    ///
    /// <param name="name"> The name. </param>

    public PictureControl( string name )
        : base(name, UIControlSize.Undefined)
    {
        setDefaultValues();
    }


    /// <summary>   Constructor. </summary>
    ///
    /// <param name="id">   The identifier. </param>
    /// <param name="name"> The name. </param>

    public PictureControl( uint id, string name )
        : base(id, name, UIControlSize.Undefined)
    {
        setDefaultValues();
    }


    /// <summary>   Sets the default values. </summary>

    private void setDefaultValues()
    {
        // The defaults and opacity are written to fields, so no notification fires for them. Width
        // and Height go through their setters, so building any PictureControl marks the design as
        // modified.
        m_defaultWidth  = 208;
        m_defaultHeight = 208;
        m_opacity       = 1;
        Width           = m_defaultWidth;
        Height          = m_defaultHeight;
    }


    /// <summary>   Initializes a new instance of the <see cref="PictureControl" /> class. </summary>
    ///
    /// <param name="Picture">  The picture. </param>

    public PictureControl( PictureControlJson Picture ) : this(Picture.Id, Picture.Name)
    {
        // Without a saved position, Top and Left keep the values the base constructor gave them.
        if ( Picture.Position != null )
        {
            Top                 = Picture.Position.Y;
            Left                = Picture.Position.X;
        }

        // The default size follows the saved size, so a loaded picture treats its stored
        // dimensions as its natural size rather than 208 by 208.
        DefaultWidth            = Picture.Width;
        DefaultHeight           = Picture.Height;
        Width                   = Picture.Width;
        Height                  = Picture.Height;
        Path                    = Picture.ImageUrl;
        Opacity                 = Picture.Opacity;
    }


    /// <summary>
    ///     Called whenever <see cref="BaseControl"/> changes size as a result of a layout round.
    /// </summary>
    ///
    /// <param name="sender">   Source of the event. </param>
    /// <param name="e">        Size changed event information. </param>

    public void OnSizeChanged( object sender, SizeChangedEventArgs e )
    {
        // Each layout pass makes the current size the new default. Width and Height are set before
        // their defaults, so each default copies the freshly assigned value.
        Width               = e.NewSize.Width;
        DefaultWidth        = Width;
        Height              = e.NewSize.Height;
        DefaultHeight       = Height;
    }



    #region BaseControl

    /// <summary>   Converts this object to a json. </summary>
    ///
    /// <returns>   This object as a <see cref="ControlJson"/> </returns>

    public override ControlJson ToJson()
    {
        // The Type string "ImageControl" differs from the class name. Readers of the saved JSON
        // key on this string, so it must stay in step with them.
        return new PictureControlJson()
        {
            Name        = Name,
            Id          = Id,
            Position    = new PointJson
            {
                X       = Left,
                Y       = Top
            },
            Type        = "ImageControl",
            Width       = Width,
            Height      = Height,
            ImageUrl    = Path,
            Opacity     = Opacity
        };
    }


    /// <summary>   Clones this object. </summary>
    ///
    /// <returns>   A copy of this object. </returns>

    public override BaseControl Clone()
    {
        // This constructor is given no id, so the base class supplies the copy's identifier. The
        // defaults come from the current size, not from the source's defaults.
        return new PictureControl(Name)
        {
            Width               = Width,
            Height              = Height,
            Path                = Path,
            Opacity             = Opacity,
            Top                 = Top,
            Left                = Left,
            IsPositionValid     = IsPositionValid,
            DefaultWidth        = Width,
            DefaultHeight       = Height
        };
    }

    /// <inheritdoc />
    public override bool IsReadyForDeploy()
    {
        // A picture needs no bound hardware, so it is always ready to deploy, even with an empty
        // Path.
        return true;
    }

    #endregion
}
