using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace DalroVio.Controls.Decorators
{
	/// <summary>
	/// A named set of elements inside a <see cref="Disabler"/> that are disabled and enabled together.
	/// </summary>
	public class DisablerGroup : INotifyPropertyChanged
	{
		private readonly List<WeakReference> m_Elements = new List<WeakReference>();
		private bool m_IsEnabled = true;

		public DisablerGroup(string name)
		{
			Name = name;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public string Name { get; private set; }

		/// <summary>
		/// False disables every element of the group; true gives them back their own state.
		/// </summary>
		public bool IsEnabled
		{
			get { return m_IsEnabled; }
			set
			{
				if (m_IsEnabled == value) return;
				m_IsEnabled = value;

				foreach (var element in GetElements())
				{
					Apply(element);
				}

				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsEnabled)));
			}
		}

		internal void _Attach(UIElement element)
		{
			m_Elements.RemoveAll(r => !r.IsAlive);
			if (!GetElements().Contains(element))
			{
				m_Elements.Add(new WeakReference(element));
			}
			Apply(element);
		}

		internal void _Detach(UIElement element)
		{
			m_Elements.RemoveAll(r => !r.IsAlive || ReferenceEquals(r.Target, element));
			if (!m_IsEnabled)
			{
				element.ClearValue(UIElement.IsEnabledProperty);
			}
		}

		private IEnumerable<UIElement> GetElements()
		{
			return m_Elements.Select(r => r.Target as UIElement).Where(e => e != null).ToList();
		}

		private void Apply(UIElement element)
		{
			if (m_IsEnabled)
			{
				element.ClearValue(UIElement.IsEnabledProperty);
			}
			else
			{
				element.IsEnabled = false;
			}
		}
	}
}
