/*
 * Pairs one speakerable line with one diagnosable mate per speaker and exposes them all as the
 * items of a diagnosable container. The constructor wraps the line and each speaker, and
 * subscribes to their PropertyChanged, so an IsFiltered change in any wrapper calls the base
 * UpdateIsFiltered. SyncToMates later matches the mate list against a new speaker set by Id,
 * adding mates for new speakers and disposing mates whose speaker is gone. DisposeManagedResources
 * detaches and disposes every wrapper before the base cleanup runs.
 */
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Graphics;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Numerics;
using System.Linq;
using DalroVio.Audio.Extensions.HealthPlus.Models.Interfaces;
using DalroVio.Collections.ObjectModel;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart {
   
   public class SpeakerMateLine : DiagnosableItemContainer {
      
      /// <summary>
      /// Backing list that only this class changes; Mates exposes it to callers through a read-only
      /// bindable wrapper.
      /// </summary>
      private readonly ThreadSafeObservableCollection<SingleSpeakerMate> m_mates;

      public IReadOnlyBindableCollection<SingleSpeakerMate> Mates { get; }
      
      public SingleSpeakerable Speakerable { get; }

      public SpeakerMateLine(Diagnostics diagnostics, ISpeakerable speakerableLine, IEnumerable<ISpeaker> speakers) : base(diagnostics) {
         
         this.Speakerable = new SingleSpeakerable(diagnostics, speakerableLine);
         this.Speakerable.PropertyChanged += this.singleSpeakerable_PropertyChanged;
         
         this.m_mates = new ThreadSafeObservableCollection<SingleSpeakerMate>();
         foreach (ISpeaker speaker in speakers) {
            SingleSpeakerMate mate = new SingleSpeakerMate(diagnostics, this, speaker);
            // The handler delegate holds a reference back to this line, so every code path that
            // drops a mate detaches it first.
            mate.PropertyChanged += this.singleSpeakerMate_PropertyChanged;
            this.m_mates.Add(mate);
         }
         this.Mates = this.m_mates.AsReadOnlyBindable();
      }

      private void singleSpeakerable_PropertyChanged(object sender, PropertyChangedEventArgs e) {
         if (e.PropertyName == nameof(IDiagnosable.IsFiltered)) {
            this.UpdateIsFiltered();
         }
      }

      private void singleSpeakerMate_PropertyChanged(object sender, PropertyChangedEventArgs e) {
         if (e.PropertyName == nameof(IDiagnosable.IsFiltered)) {
            this.UpdateIsFiltered();
         }
      }

      protected override void DisposeManagedResources() {
         // Detaching before Dispose keeps notifications raised during disposal from reaching
         // UpdateIsFiltered.
         this.Speakerable.PropertyChanged -= this.singleSpeakerable_PropertyChanged;
         this.Speakerable.Dispose();
         foreach (SingleSpeakerMate mate in this.m_mates) {
            mate.PropertyChanged -= this.singleSpeakerMate_PropertyChanged;
            mate.Dispose();
         }
         this.m_mates.Clear();
         this.Mates.TryDisposeIfPossible();
         base.DisposeManagedResources();
      }

      /// <summary>
      /// The line wrapper is yielded first, then the mates in collection order; the iterator is
      /// lazy, so it reads m_mates only when enumerated.
      /// </summary>
      public override IEnumerable<DiagnosableItem> GetDiagnosableItems() {
         yield return this.Speakerable;
         foreach (SingleSpeakerMate mate in this.m_mates) {
            yield return mate;
         }
      }

      /// <summary>
      /// Matches mates to speakers by Speaker.Id. Example: with mates for A and B and speakers B
      /// and C, B is kept, a mate for C is created and subscribed, and A is detached, disposed and
      /// removed. An empty speaker set removes every mate.
      /// </summary>
      public void SyncToMates(IEnumerable<ISpeaker> speakers) {
         List<Guid> matesChecked = new List<Guid>();
         // One acquired upgradeable read token covers both the lookups and the Add and Remove
         // calls until the using block disposes it.
         using (UpgradeableReadLockToken token = this.m_mates.Lock.CreateUpgradeableReadToken()) {
            token.Acquire();
            foreach (ISpeaker speaker in speakers) {
               SingleSpeakerMate? mate = this.m_mates.FirstOrDefault(x => x.Speaker.Id == speaker.Id);
               if (mate is null) {
                  mate = new SingleSpeakerMate(this.Diagnostics, this, speaker);
                  mate.PropertyChanged += this.singleSpeakerMate_PropertyChanged;
                  this.m_mates.Add(mate);
               }
               matesChecked.Add(mate.Speaker.Id);
            }

            // ToList takes a snapshot of the stale mates, so that Remove does not change the
            // collection while it is being enumerated.
            foreach (SingleSpeakerMate mate in this.m_mates.Where(x => !matesChecked.Contains(x.Speaker.Id)).ToList()) {
               mate.PropertyChanged -= this.singleSpeakerMate_PropertyChanged;
               mate.Dispose();
               this.m_mates.Remove(mate);
            }
         }
      }
   }
}
