using System;
using System.Linq;
using System.Windows.Media;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Windows.Scenes;
using DalroVio.Audio.Extensions.InstallationViews.Enums;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.UIControls;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews;
using DalroVio.Audio.Extensions.InstallationViews.Resources;
using DalroVio.MVVM.Windows.Collections;


namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls;


/// <summary>   The class for scene control. It represents the UI to change the scene. </summary>

public class SceneControl : BaseAppearanceControl
{
    
    /// <summary>   Gets the available scenes in the system. </summary>
    ///
    /// <value> All the <see cref="Scene"/>s in this system. </value>

    public static IReadOnlyBindableCollection<Scene> Scenes { get; private set; }


    /// <summary> Static constructor. </summary>
    static SceneControl()
    {
        // The static constructor runs once per process. Every SceneControl shares this one
        // bindable view of the system's scenes.
        Scenes = InstallationSystemManager.Instance.Scenes.AsBindable();
    }


    /// <summary>   Constructor. </summary>
    ///
    /// <param name="name"> The name. </param>
    /// <param name="size"> The size. </param>

    public SceneControl( string name, UIControlSize size )
        : base(name, size)
    {
        setDefaultValues();
    }



    /// <summary>   Constructor with an explicit identifier. </summary>
    ///
    /// <param name="id">   The identifier. </param>
    /// <param name="name"> The name. </param>
    /// <param name="size"> The size. </param>

    public SceneControl( uint id, string name, UIControlSize size )
        : base(id, name, size)
    {
        setDefaultValues();
    }


    /// <summary>   Constructor from a json description. </summary>
    ///
    /// <param name="json"> The json. </param>

    public SceneControl( SceneControlJson json ) : this(json.Id, json.Name, (UIControlSize)json.Size)
    {
        // Without a saved position, Top and Left keep the values the base constructor gave them.
        if ( json.Position != null )
        {
            Top     = json.Position.Y;
            Left    = json.Position.X;
        }

        // The size was already passed to the chained constructor. Assigning it again goes through
        // the Size setter.
        Size        = (UIControlSize)json.Size;

        // Without a saved colour, the background set in setDefaultValues stays.
        if (json.BackgroundColor != null )
        {
            Background = ColorConversionHelper.FromRGBAHex( json.BackgroundColor.PrimaryColor );
        }
    }


    /// <summary>   Sets the default values. </summary>

    private void setDefaultValues()
    {
        // The field is written directly, so no notification fires and the design is not marked
        // modified. Alpha 200 of 255 makes this dark grey partly transparent.
        m_background = System.Windows.Media.Color.FromArgb(200, 51, 51, 51);
    }


    /// <inheritdoc />
    public override ControlJson ToJson()
    {
        return new SceneControlJson()
        {
            Name            = Name,
            Id              = Id,
            Size            = (int)Size,
            Position        = new PointJson
            {
                X           = Left,
                Y           = Top
            },
            Type            = "SceneControl",
            ActiveScene     = InstallationSystemManager.Instance.ActiveScene?.SceneId ?? 0,
            IsModified      = InstallationSystemManager.Instance.IsActiveSceneModified,
            IsReadOnly      = InstallationSystemManager.Instance.AreScenesBlocked,
            AvailableScenes = InstallationSystemManager.Instance.Scenes.ToDictionary(  k => k.SceneId
                                                                                     , v => new SceneControlJson.AvailableSceneJson
                                                                                            {
                                                                                                Name    = v.Name
                                                                                              , Index   = v.Index
                                                                                            }),
            BackgroundColor = new BackgroundColorJson
            {
                Type            = BackgroundColorType.SolidColor,
                PrimaryColor    = this.Background.ToRGBAHex()
            }
        };
    }

    
    /// <inheritdoc />
    public override BaseControl Clone()
    {
        // The copy gets a new identifier. Scene data is not copied because it lives in the shared
        // system manager.
        var _Control = new SceneControl(Name, m_size)
        {
            Top             = Top,
            Left            = Left,
            IsPositionValid = IsPositionValid,
            Orientation     = Orientation,
            Background      = new Color() { A = this.Background.A, R = this.Background.R, G = this.Background.G, B = this.Background.B }
        };

        return _Control;
    }

    /// <inheritdoc />
    public override bool IsReadyForDeploy()
    {
        // Scene data comes from the system manager, so this tile is always ready to deploy.
        return true;
    }
}
