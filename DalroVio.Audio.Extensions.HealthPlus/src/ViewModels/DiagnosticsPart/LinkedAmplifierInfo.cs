/*
 * Wraps one amplifier for display, holding its channel list and mirroring its Name. The
 * constructor subscribes to the amplifier's PropertyChanged and disposal unsubscribes, so the
 * amplifier no longer references this object.
 */
using Caliburn.Micro;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.BaseImplementations;
using System.ComponentModel;

#nullable enable

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart;

public class LinkedAmplifierInfo : DisposablePropertyChangedBase
{
    private string m_name;

    internal ISpeakerableEntity Amplifier { get; }
    public BindableCollection<SingleSpeakerable> Channels { get; }
    public string Name
    {
        get => m_name;
        private set => this.SetPropertyValueWithPropertyEvents(value, ref m_name, nameof(Name));
    }

    public LinkedAmplifierInfo(ISpeakerableEntity amplifier)
    {
        Amplifier = amplifier;
        Channels = new();
        Amplifier.PropertyChanged += amplifier_PropertyChanged;
        // Assigned through the field, so construction raises no change event.
        m_name = Amplifier.Name;
    }

    private void amplifier_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Compares against this class's Name, which matches only because both properties have the
        // same name.
        if (e.PropertyName is nameof(Name))
        {
            Name = Amplifier.Name;
        }
    }

    protected override void DisposeManagedResources()
    {
        Amplifier.PropertyChanged -= amplifier_PropertyChanged;
        base.DisposeManagedResources();
    }
}
