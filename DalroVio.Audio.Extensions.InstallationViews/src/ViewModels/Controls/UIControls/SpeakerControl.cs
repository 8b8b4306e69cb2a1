using DalroVio.Audio.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Extensions.InstallationViews.Enums;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.UIControls;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews;
using DalroVio.Audio.Extensions.InstallationViews.Resources;
using static DalroVio.Controls.Designer.DesignerBoxItem;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Mathematics;
using DalroVio.Collections.Threading;
using DalroVio.Collections.ObjectModel;
using DalroVio.Diagnostics.Logging;
using Caliburn.Micro;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls;


/// <summary>
///     Displays the interface to control one or more speakers
/// </summary>

public class SpeakerControl : BaseAppearanceControl
{
    #region Constants

    /// <summary>   The text label vertical height. </summary>
    public const double S_TEXTLABEL_VERTICAL_HEIGHT = 48;
    /// <summary>   The text label horizontal width. </summary>
    public const double S_TEXTLABEL_HORIZONTAL_WIDTH = 78;
    /// <summary>   The gain vertical height. </summary>
    public const double S_GAIN_VERTICAL_HEIGHT = 184;
    /// <summary>   The gain horizontal width. </summary>
    public const double S_GAIN_HORIZONTAL_WIDTH = 160;
    /// <summary>   The mute vertical height. </summary>
    public const double S_MUTE_VERTICAL_HEIGHT = 64;
    /// <summary>   The mute horizontal width. </summary>
    public const double S_MUTE_HORIZONTAL_WIDTH = S_MUTE_VERTICAL_HEIGHT;
    /// <summary>   The vertical width. </summary>
    public const double S_VERTICAL_WIDTH = 80;
    /// <summary>   The horizontal height. </summary>
    public const double S_HORIZONTAL_HEIGHT = 64;

    /// <summary>   The text label vertical height. </summary>
    public const double L_TEXTLABEL_VERTICAL_HEIGHT = 80;
    /// <summary>   The text label horizontal width. </summary>
    public const double L_TEXTLABEL_HORIZONTAL_WIDTH = 118;
    /// <summary>   The gain vertical height. </summary>
    public const double L_GAIN_VERTICAL_HEIGHT = 288;
    /// <summary>   The gain horizontal width. </summary>
    public const double L_GAIN_HORIZONTAL_WIDTH = 240;
    /// <summary>   The mute vertical height. </summary>
    public const double L_MUTE_VERTICAL_HEIGHT = 96;
    /// <summary>   The mute horizontal width. </summary>
    public const double L_MUTE_HORIZONTAL_WIDTH = L_MUTE_VERTICAL_HEIGHT;
    /// <summary>   The vertical width. </summary>
    public const double L_VERTICAL_WIDTH = 112;
    /// <summary>   The horizontal height. </summary>
    public const double L_HORIZONTAL_HEIGHT = 96;

    #endregion


    #region Fields

    /// <summary>   The controlled speakers. </summary>
    private readonly ThreadSafeObservableCollection<ISpeaker>                m_speakers;
    /// <summary>   The gain. </summary>
    private double                                                          m_gain;
    /// <summary>   true if gain mismatch. </summary>
    private bool                                                            m_gainMismatch;
    /// <summary>   true if gain control visible. </summary>
    private bool                                                            m_gainVisible;
    /// <summary>   true to mute. </summary>
    private bool                                                            m_mute;
    /// <summary>   true if mute mismatch. </summary>
    private bool                                                            m_muteMismatch;
    /// <summary>   true if mute control visible. </summary>
    private bool                                                            m_muteVisible;
    /// <summary>   The text. </summary>
    private string                                                          m_text;


    /// <summary>   true if text label control visible. </summary>
    private bool                                                            m_textLabelVisible;

    #endregion


    #region Properties

    /// <summary>   Gets or sets the text to display. </summary>
    ///
    /// <value> The text. </value>

    public string Text
    {
        get         => m_text;
        set
        {
            if (m_text == value)
                return;

            m_text             = value;

            OnPropertyChanged( nameof(Text));

            IoC.Get<IModificationManager>().SetIsModified(true, false);
        }
    }



    /// <summary>   Gets the list of speakers to control from this <see cref="SpeakerControl"/>. </summary>
    ///
    /// <value> A list of speakers. </value>

    public IThreadSafeReadOnlyObservableList<ISpeaker> Speakers
    {
        get;
    }

    /// <summary>   Gets speakers whereas entries are of type list of <see cref="ISpeaker"/>. </summary>
    ///
    /// <value> A list of bindable <see cref="ISpeaker"/>. </value>

    public IReadOnlyBindableCollection<ISpeaker> BindableSpeakers
    {
        get;
    }



    /// <summary>   Gets or sets a value indicating whether the text label is visible. </summary>
    ///
    /// <value> true if text label visible, false if not. </value>

    public bool TextLabelVisible
    {
        get     => m_textLabelVisible;
        set
        {
            if (value == m_textLabelVisible)
                return;

            m_textLabelVisible = value;

            OnPropertyChanged( nameof(TextLabelVisible) );

            IoC.Get<IModificationManager>().SetIsModified(true, false);
        }
    }


    /// <summary>   Gets or sets a value indicating whether the mute. </summary>
    ///
    /// <value> true if mute, false if not. </value>

    public bool Mute
    {
        get         => m_mute;
        set
        {
            if (value == m_mute)
                return;

            m_mute          = value;

            // Mute mirrors the speakers' live state, so changing it does not mark the design as
            // modified. Gain behaves the same way.
            OnPropertyChanged( nameof(Mute) );

        }
    }


    /// <summary>   Gets or sets the gain. </summary>
    ///
    /// <value> The gain. </value>

    public double Gain
    {
        get          => m_gain;
        set
        {
            if (value == m_gain)
                return;

            m_gain             = value;

            OnPropertyChanged( nameof(Gain) );

        }
    }


    /// <summary>   Gets or sets a value indicating whether the gain control visible. </summary>
    ///
    /// <value> true if gain control visible, false if not. </value>

    public bool GainVisible
    {
        get          => m_gainVisible;
        set
        {
            if (value == m_gainVisible)
                return;

            m_gainVisible      = value;

            OnPropertyChanged( nameof(GainVisible) );

            IoC.Get<IModificationManager>().SetIsModified(true, false);
        }
    }


    /// <summary>   Gets or sets a value indicating whether the mute control visible. </summary>
    ///
    /// <value> true if mute control visible, false if not. </value>

    public bool MuteVisible
    {
        get     => m_muteVisible;
        set
        {
            if (value == m_muteVisible)
                return;

            m_muteVisible      = value;

            OnPropertyChanged( nameof(MuteVisible) );

            IoC.Get<IModificationManager>().SetIsModified(true, false);
        }
    }


    /// <summary>   Gets or sets a value indicating whether the gain mismatch. </summary>
    ///
    /// <value> true if gain mismatch, false if not. </value>

    public bool GainMismatch
    {
        get     => m_gainMismatch;
        set
        {
            if (value == m_gainMismatch)
                return;

            // GainMismatch is set when the controlled speakers disagree on gain; it is not saved
            // to JSON. MuteMismatch works the same way for mute.
            m_gainMismatch     = value;

            OnPropertyChanged( nameof(GainMismatch) );
        }
    }


    /// <summary>   Gets or sets a value indicating whether the mute mismatch. </summary>
    ///
    /// <value> true if mute mismatch, false if not. </value>

    public bool MuteMismatch
    {
        get     => m_muteMismatch;
        set
        {
            if (value == m_muteMismatch)
                return;

            m_muteMismatch  = value;

            OnPropertyChanged( nameof(MuteMismatch) );
        }

    }

    #endregion



    #region Constructor


    /// <summary>   Constructor. </summary>
    ///
    /// <param name="speaker">  The speaker. </param>

    public SpeakerControl( SpeakerControlJson speaker ) : this(speaker.Id, speaker.Name, (UIControlSize)speaker.Size)
    {
        // The chained constructor has already created m_speakers and set the defaults, so the
        // speaker loop below can add to the list.
        if (speaker.Position != null)
        {
            Top = speaker.Position.Y;
            Left = speaker.Position.X;
        }

        // A missing Title, Gain or Mute section counts as visible. A missing Title also sets Text
        // to null instead of the default "----".
        TextLabelVisible = speaker.Title == null || speaker.Title.Visible;
        Text = speaker.Title == null ? null : speaker.Title.Value;
        GainVisible = speaker.Gain == null || speaker.Gain.Visible;
        MuteVisible = speaker.Mute == null || speaker.Mute.Visible;
        Orientation = (Orientation)speaker.Orientation;
        Size = (UIControlSize)speaker.Size;

        if (speaker.BackgroundColor != null )
        {
            Background = ColorConversionHelper.FromRGBAHex( speaker.BackgroundColor.PrimaryColor );
        }

        var _SystemSpeakers = IoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<ISpeaker>().ToList();

        // A null or empty id list leaves the control without speakers. It then reports not ready
        // for deploy.
        if ( speaker.SpeakerIds != null && speaker.SpeakerIds.Length > 0 )
            foreach ( var _SpeakerId in speaker.SpeakerIds )
            {
                // Only the first speaker with a matching SpeakerId is taken. An id that is not
                // present is logged and skipped rather than treated as an error.
                var _Speaker = _SystemSpeakers.FirstOrDefault( s => s.SpeakerId == _SpeakerId );

                if (_Speaker != null)
                {
                    m_speakers.Add( _Speaker );

                    // Every subscription made here must be undone in RemoveSpeakers, or the
                    // speaker keeps this control alive and keeps calling into it.
                    _Speaker.ProvideGain.PropertyChanged += OnSpeakerProvideGainPropertyChanged;

                    _Speaker.ProvideMute.PropertyChanged += OnSpeakerProvideMutePropertyChanged;
                    continue;
                }

                LogManager.WriteWarning("Speaker with id {0} not found in audio system", _SpeakerId);
            }


        // This sets Gain and GainMismatch from the loaded speakers only.
        setGain();

        setMute();

    }

    /// <summary>   Constructor. </summary>
    ///
    /// <param name="name"> The name. </param>
    /// <param name="size"> The size. </param>

    public SpeakerControl( string name, UIControlSize size )
        : base(name, size)
    {
        m_speakers  = new ThreadSafeObservableCollection< ISpeaker >();
        Speakers    = m_speakers.AsReadOnly();
        BindableSpeakers = m_speakers.AsReadOnlyBindable();

        // This handler is removed in DisposeManagedResources. Without that, the audio system would
        // keep every disposed control alive.
        IoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved += this.AudioSystem_EntityRemoved;

        setDefaultValues();
    }


    /// <summary>   Constructor with an explicit identifier. </summary>
    ///
    /// <param name="id">   The identifier. </param>
    /// <param name="name"> The name. </param>
    /// <param name="size"> The size. </param>

    public SpeakerControl( uint id, string name, UIControlSize size )
        : base(id, name, size)
    {
        m_speakers  = new ThreadSafeObservableCollection<ISpeaker>();
        Speakers    = m_speakers.AsReadOnly();
        BindableSpeakers = m_speakers.AsReadOnlyBindable();

        IoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved += this.AudioSystem_EntityRemoved;

        setDefaultValues();
    }

    
    /// <summary>   Audio system entity removed. </summary>
    ///
    /// <param name="sender">   Source of the event. </param>
    /// <param name="e">        Entity removed event information. </param>

    private void AudioSystem_EntityRemoved( object sender, EntityRemovedEventArgs e )
    {
        // Entities that are not speakers, or speakers this control does not hold, are ignored.
        if ( e.Entity is ISpeaker _Speaker && m_speakers.Contains( _Speaker ) )
            RemoveSpeakers( _Speaker.ToEnumerable() );
    }


    /// <summary>   Executes the speaker provide gain property changed action. </summary>
    ///
    /// <param name="sender">   Source of the event. </param>
    /// <param name="e">        Property changed event information. </param>

    private void OnSpeakerProvideGainPropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only changes to EditableState are handled. Other property changes on the gain provider
        // do not touch the control.
        if ( e.PropertyName == "EditableState" )
            setGain();
    }


    /// <summary>   Executes the speaker provide mute property changed action. </summary>
    ///
    /// <param name="sender">   Source of the event. </param>
    /// <param name="e">        Property changed event information. </param>

    private void OnSpeakerProvideMutePropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if ( e.PropertyName == "EditableState" )
            setMute();
    }


    /// <summary>   Sets the default text. </summary>

    private void setDefaultText()
    {
        // The field is written directly, so resetting the text raises no notification and does not
        // mark the design modified.
        m_text          = "----";
    }


    /// <summary>   Sets the default values. </summary>

    private void setDefaultValues()
    {
        m_background    = System.Windows.Media.Color.FromArgb(200, 51, 51, 51);

        m_orientation   = Orientation.Vertical;
        m_gainVisible   = true;
        m_muteVisible   = true;
        m_textLabelVisible = true;


        setDefaultText();
    }


    /// <summary>   Sets the gain. </summary>

    private void setGain()
    {
        // With no speakers, Gain keeps its previous value and the mismatch flag stays cleared.
        GainMismatch        = false;

        if ( m_speakers.Count > 0)
        {
            Gain            = m_speakers[0].ProvideGain.EditableState;

            // Gains within 0.0001 of the first speaker count as equal. For example, 3.00005 and
            // 3.0 do not flag a mismatch.
            if ( m_speakers.Any(speaker => Math.Abs( m_speakers[0].ProvideGain.EditableState - speaker.ProvideGain.EditableState) > 0.0001 ))
            {
                GainMismatch = true;
            }
        }
    }

    /// <summary>   Sets the mute. </summary>

    private void setMute()
    {
        MuteMismatch        = false;

        if ( m_speakers.Count > 0 )
        {
            Mute            = m_speakers[0].ProvideMute.EditableState;

            // Mute states are booleans, so they are compared exactly against the first speaker.
            if ( m_speakers.Any( speaker => speaker.ProvideMute.EditableState != m_speakers[0].ProvideMute.EditableState ) )
            {
                MuteMismatch = true;
            }
        }
    }

    #endregion



    #region Overrides

    /// <summary>   Releases all resources used by this <see cref="SpeakerControl"/>. </summary>

    protected override void DisposeManagedResources()
    {
        // The system event is removed before the speakers are cleared. A removal arriving while
        // the control is being torn down then cannot reach it.
        IoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved -= AudioSystem_EntityRemoved;

        // Clearing unsubscribes from every speaker's providers and releases the references to the
        // speakers.
        ClearSpeakers();

        BindableSpeakers.TryDisposeIfPossible();

        Speakers.TryDisposeIfPossible();

        base.DisposeManagedResources();
    }


    /// <summary>   Adds speakers. </summary>
    ///
    /// <param name="speakers"> The speakers. </param>

    public void AddSpeakers(IEnumerable<ISpeaker> speakers)
    {
        // No duplicate check is made here. Nor are Gain and Mute recomputed after adding.
        foreach (var _Speaker in speakers)
        {
            m_speakers.Add(_Speaker);

            _Speaker.ProvideGain.PropertyChanged    += OnSpeakerProvideGainPropertyChanged;

            _Speaker.ProvideMute.PropertyChanged    += OnSpeakerProvideMutePropertyChanged;
        }


        IoC.Get<IModificationManager>().SetIsModified(true, false);
    }
    

    /// <summary>   Removes all speakers. </summary>

    public void ClearSpeakers()
    {
        // RemoveSpeakers changes m_speakers as it goes, so it is given a copy to iterate over.
        RemoveSpeakers(m_speakers.ToList());
    }


    /// <summary>   Clones this object. </summary>
    ///
    /// <returns>   A copy of this object. </returns>

    public override BaseControl Clone()
    {
        // The copy gets a new identifier. Setting these properties through the initializer marks
        // the design as modified.
        var _Control = new SpeakerControl(Name, m_size)
        {
            GainVisible     = m_gainVisible,
            MuteVisible     = m_muteVisible,
            TextLabelVisible = m_textLabelVisible,
            Top             = Top,
            Left            = Left,
            Text            = Text,
            IsPositionValid = IsPositionValid,
            Orientation     = Orientation,
            Background      = new Color() { A = this.Background.A, R = this.Background.R, G = this.Background.G, B = this.Background.B },
            Mute            = Mute,
            Gain            = Gain
        };

        // Speakers are added after construction so that the copy subscribes to their gain and mute
        // changes itself.
        _Control.AddSpeakers(m_speakers);

        return _Control;
    }

    /// <inheritdoc />
    public override bool IsReadyForDeploy()
    {
        // A speaker tile is deployable only when at least one speaker is bound to it.
        return m_speakers.Count > 0;
    }

    /// <summary>   Removes the speakers. </summary>
    ///
    /// <param name="speakers"> The speakers. </param>

    public void RemoveSpeakers(IEnumerable<ISpeaker> speakers)
    {
        foreach (var _Speaker in speakers)
        {
            // Null entries are skipped. Removing a speaker this control does not hold does nothing
            // apart from the unsubscription.
            if (_Speaker != null)
            {
                m_speakers.Remove(_Speaker);

                _Speaker.ProvideGain.PropertyChanged -= OnSpeakerProvideGainPropertyChanged;

                _Speaker.ProvideMute.PropertyChanged -= OnSpeakerProvideMutePropertyChanged;
            }
        }

        // Once the last speaker is gone, the text, mute and gain return to neutral values: "----",
        // unmuted, and a gain of 0.
        if ( m_speakers.Count == 0 )
        {
            setDefaultText();
            Mute = false;
            Gain = 0;
        }

        IoC.Get<IModificationManager>().SetIsModified(true, false);
    }


    /// <summary>   Converts this object to a json. </summary>
    ///
    /// <returns>   This object as a <see cref="SpeakerControlJson"/> </returns>

    public override ControlJson ToJson()
    {
        return new SpeakerControlJson()
        {
            Name                = Name,
            Id                  = Id,
            Position            = new PointJson
            {
                X               = Left,
                Y               = Top
            },
            SpeakerIds          = m_speakers.Select(item => item.SpeakerId).ToArray(),
            Title               = new VisibleValueJson<string>
                                  {
                                      Visible   = TextLabelVisible,
                                      Value     = Text
                                  },
            Size                = (int)Size,
            Mute                = new VisibleValueJson<bool>
                                  {
                                      Visible   = MuteVisible,
                                      Value     = m_mute
                                  },
            Gain                = new ReadOnlyOverflowVisibleValueJson<double>
                                  {
                                      Value     = ConversionHelper.DbToLinear(m_gain),
                                      Visible   = GainVisible,
                                      CanIncrease = m_gain < 15,
                                      CanDecrease = m_gain > -60
                                  },
            Type                = "SpeakerControl",
            Orientation         = (int)Orientation,
            BackgroundColor     = new BackgroundColorJson
                                  {
                                        Type            = BackgroundColorType.SolidColor,
                                        PrimaryColor    = this.Background.ToRGBAHex()
                                  }
        };
    }
}
#endregion
