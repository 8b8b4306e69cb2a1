/*
 * Keeps one wrapper for each speaker mate of every audio-system entity whose SupportsSpeakerMate
 * is true, and keeps that list current. Adding or removing entities, a supporting entity's
 * SupportsSpeakerMate changing, or a speakerable's SpeakerMates collection changing all lead to
 * the same rebuild. The rebuild runs inline once in the constructor and later goes through
 * StartNewRecursive. Dispose removes those event subscriptions and disposes the wrappers that
 * remain.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Extensions.SystemList.Models;
using DalroVio.Audio.Windows;
using DalroVio.BaseImplementations;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.SystemList.ViewModels;

public class SpeakerMateListManager : DisposablePropertyChangedBase
{
    private readonly AudioSystem m_audioSystem;
    /// <summary>
    /// Wrappers are created and disposed only here; Items gives callers a read-only view of this
    /// list.
    /// </summary>
    private readonly ThreadSafeObservableCollection<SystemListSpeakerMateWrapper> m_items;

    public IThreadSafeReadOnlyObservableCollection<SystemListSpeakerMateWrapper> Items { get; }

    public SpeakerMateListManager()
    {
        m_items = new();
        Items = m_items.AsReadOnly();

        m_audioSystem = IoC.Get<IAudioPluginHost>().AudioSystem;

        m_audioSystem.EntityAdded += audioSystem_EntityAdded;
        m_audioSystem.EntityRemoved += audioSystem_EntityRemoved;

        // Entities that exist before construction raise no EntityAdded, so they are hooked here by
        // hand.
        foreach (var supportSpeakerMate in m_audioSystem.Entities.OfType<ICanSupportSpeakerMate>())
        {
            supportSpeakerMate.PropertyChanged += supportSpeakerMate_PropertyChanged;
            foreach (ISpeakerable speakerable in supportSpeakerMate.Speakerables)
                speakerable.SpeakerMates.CollectionChanged += speakerMates_CollectionChanged;
        }

        // Built before the constructor returns, so an owner that lists Items and then subscribes
        // to their changes misses none.
        updateSupportingDevices();
    }

    private void audioSystem_EntityAdded(object sender, EntityAddedEventArgs e)
    {
        if (e.Entity is not ICanSupportSpeakerMate supportSpeakerMate)
            return;

        supportSpeakerMate.PropertyChanged += supportSpeakerMate_PropertyChanged;
        foreach (ISpeakerable speakerable in supportSpeakerMate.Speakerables)
            speakerable.SpeakerMates.CollectionChanged += speakerMates_CollectionChanged;

        // Hooks are attached before the rebuild, so changes from this entity that come after it
        // are also seen.
        updateSupportingDevicesAsync();
    }

    private void audioSystem_EntityRemoved(object sender, EntityRemovedEventArgs e)
    {
        if (e.Entity is not ICanSupportSpeakerMate supportSpeakerMate)
            return;

        supportSpeakerMate.PropertyChanged -= supportSpeakerMate_PropertyChanged;
        foreach (ISpeakerable speakerable in supportSpeakerMate.Speakerables)
            speakerable.SpeakerMates.CollectionChanged -= speakerMates_CollectionChanged;

        updateSupportingDevicesAsync();
    }

    private void speakerMates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        updateSupportingDevicesAsync();
    }

    private void supportSpeakerMate_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Other property changes leave the set of listed mates unchanged, so they are ignored.
        if (e.PropertyName == nameof (ICanSupportSpeakerMate.SupportsSpeakerMate))
            updateSupportingDevicesAsync();
    }

    private void updateSupportingDevicesAsync()
    {
        // The rebuild is passed to StartNewRecursive rather than run inside the event handler.
        Task.Factory.StartNewRecursive(updateSupportingDevices);
    }

    protected override void DisposeManagedResources()
    {
        m_audioSystem.EntityAdded -= audioSystem_EntityAdded;
        m_audioSystem.EntityRemoved -= audioSystem_EntityRemoved;

        foreach (var supportSpeakerMate in m_audioSystem.Entities.OfType<ICanSupportSpeakerMate>())
        {
            supportSpeakerMate.PropertyChanged -= supportSpeakerMate_PropertyChanged;
            foreach (ISpeakerable speakerable in supportSpeakerMate.Speakerables)
                speakerable.SpeakerMates.CollectionChanged -= speakerMates_CollectionChanged;
        }

        foreach (SystemListSpeakerMateWrapper item in m_items)
            item.Dispose();

        m_items.Clear();

        base.DisposeManagedResources();
    }

    private void updateSupportingDevices()
    {
        List<ISpeakerMate> check = new ();
        // One lock token covers both passes, so no change to the list can come between a mate's
        // existence check and its Add.
        using var cs = m_items.Lock.CreateUpgradeableReadToken();
        
        cs.Acquire();
        foreach (ICanSupportSpeakerMate supportSpeakerMate in m_audioSystem.Entities.OfType<ICanSupportSpeakerMate>().Where(x => x.SupportsSpeakerMate))
        {
            foreach (ISpeakerMate mate in supportSpeakerMate.Speakerables.SelectMany(x => x.SpeakerMates))
            {
                check.Add(mate);
                // A mate reached through two speakerables gets only one wrapper; check may then
                // hold it twice, which the removal pass tolerates.
                if (!m_items.Any(x => x.GetMate() == mate))
                    m_items.Add(new SystemListSpeakerMateWrapper(mate));
            }
        }

        // Example: when an entity's SupportsSpeakerMate becomes false, its mates are missing from
        // check and their wrappers go. ToList finishes the query before any Remove runs.
        foreach (var item in m_items.Where(x => !check.Contains(x.GetMate())).ToList())
        {
            // A wrapper is disposed only if this call really removed it.
            if(m_items.Remove(item))
                item.Dispose();
        }
    }
}
