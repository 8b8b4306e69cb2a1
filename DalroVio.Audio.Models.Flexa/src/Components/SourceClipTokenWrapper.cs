/*
 * Follows whichever signal source is selected in an editable component and mirrors that source's
 * clip flag into IsClipping. A change of EditableState runs updateClipComponent on a task. That
 * method moves the PropertyChanged subscription from the old SignalClip to the new one, and
 * Clip_PropertyChanged then copies each RemoteState change. Disposal removes both subscriptions.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.BaseImplementations;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.Flexa.Components
{
	public class SourceClipTokenWrapper : DisposablePropertyChangedBase
	{
		private readonly TimeSpan m_deactivateDelay;

		private          Boolean  m_isClipping;

		private IEditableComponent<ISignalSource> Source
		{
			get;
			set;
		}

		private IRemoteComponent<Boolean> Clip
		{
			get;
			set;
		}

		public ISignalSource CurentSource
		{
			get; private set;
		}

		public Boolean IsClipping
		{
			get
			{
				return m_isClipping;
			}
			private set
			{
				if (m_isClipping == value)
				{
					return;
				}
				m_isClipping = value;
				OnPropertyChanged(nameof(IsClipping));
			}
		}

		public SourceClipTokenWrapper(IEditableComponent<ISignalSource> component, TimeSpan deactivateDelay)
		{
			m_deactivateDelay = deactivateDelay;

			Source = component;
			Source.PropertyChanged += Source_PropertyChanged;

			// Passing true makes the first lookup set the state directly, without the forced
			// off-pause used on later source changes.
			updateClipComponent(true);
		}

		private void Source_PropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(Source.EditableState))
				Task.Factory.StartNewRecursive(updateClipComponent);
		}

		private void Clip_PropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(IRemoteComponent<object>.RemoteState))
			{
				var clip = Clip;
				if (clip != null)
					IsClipping = clip.RemoteState;
			}
		}

		private void updateClipComponent()
		{
			updateClipComponent(false);
		}

		private void updateClipComponent(Boolean skipEventForceRefresh)
		{
			var clip = Clip;
			if (clip != null)
				clip.PropertyChanged -= Clip_PropertyChanged;

			var source   = Source.EditableState;
			var isClipping = false;
			if (source != null)
			{
				clip = source.SignalClip;
				clip.PropertyChanged += Clip_PropertyChanged;
				isClipping           =  clip.RemoteState;
			}
			else
			{
				clip = null;
			}

			if (!skipEventForceRefresh && IsClipping)
			{
				// If the meter is clipping when the source changes, IsClipping is forced to false
				// and kept there. Because Clip is null, Clip_PropertyChanged ignores the new
				// clip's events during the sleep. With a 1 s deactivate delay the pause lasts 1.5
				// s, after which the new clip's RemoteState is read.
				Clip       = null;
				IsClipping = !IsClipping;
				Thread.Sleep(m_deactivateDelay + TimeSpan.FromMilliseconds(500));
				isClipping = clip != null && clip.RemoteState;
			}

			CurentSource = source;
			Clip         = clip;
			// With no source selected the clip is null, so IsClipping ends up false.
			IsClipping   = clip != null ? clip.RemoteState : isClipping;
		}

		protected override void DisposeManagedResources()
		{
			Source.PropertyChanged -= Source_PropertyChanged;

			var clip = Clip;
			if (clip != null)
				clip.PropertyChanged -= Clip_PropertyChanged;

			base.DisposeManagedResources();
		}
	}
}
