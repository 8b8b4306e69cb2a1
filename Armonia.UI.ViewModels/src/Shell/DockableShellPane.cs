/*
 * Keeps a shell pane's docking mode and pinned state, and raises a typed change event followed by
 * a property-change notification only when either value actually changes. The mode is always
 * coerced against Rules, so the constructor stores Rules before it assigns Mode.
 */
using DalroVio.MVVM.Enums;
using Armonia.UI.Shell;
using Caliburn.Micro;
using DalroVio.ComponentModel;
using DalroVio.MVVM;
using DalroVio.MVVM.Extensions;
using System;
using System.Linq;

namespace Armonia.UI.ViewModels.Shell
{
	public class DockableShellPane : ShellPane, IDockableShellPane
	{
		#region Events

		public event EventHandler<ValueChangedEventArgs<DockingMode>> ModeChanged;
		public event EventHandler<ValueChangedEventArgs<Boolean>> IsPinnedChanged;

		#endregion

		#region Properties

		public DockingRules Rules { get; private set; }

		public DockingMode Mode
		{
			get { return m_DockingMode; }
			set
			{
				// The value is coerced before the comparison, so an assignment whose coerced
				// result equals the current mode raises nothing.
				value = value.Coerce(Rules);
				if (m_DockingMode != value)
				{
					DockingMode oldValue = m_DockingMode;
					m_DockingMode = value;
					OnDockingModeChanged(new ValueChangedEventArgs<DockingMode>(oldValue, value));
				}
			}
		}

		public DockSide DockSideHint { get; private set; }

		public bool IsPinned
		{
			get { return m_IsPinned; }
			set
			{
				if (m_IsPinned != value)
				{
					m_IsPinned = value;
					// The old value is derived as the negation of the new one, since only a real
					// change reaches here: setting true from false gives (false, true).
					OnIsPinnedChanged(new ValueChangedEventArgs<Boolean >(!value, value));
				}
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// The docking rules a pane gets when none are given (the constructor's default).
		/// </summary>
		public const DockingRules DefaultDockingRules = DockingRules.All;

		private DockingMode m_DockingMode;
		private bool m_IsPinned;

		#endregion

		#region Ctor

		public DockableShellPane(Guid? guid = null, DockingRules rules = DockingRules.All, DockSide side = DockSide.Unspecified, bool isPersistent = false) : base(guid, isPersistent)
		{

			// Rules must be set before Mode below, because the Mode setter coerces with Rules.
			this.Rules = rules;
			DockSideHint = side;
			Mode = rules.GetFirstAvailableMode();
			// m_IsPinned starts false, so this assignment raises the pinned change and its
			// property notification during construction.
			IsPinned = true;
		}

		#endregion

		#region Methods

		protected virtual void OnIsPinnedChanged(ValueChangedEventArgs<bool> args)
		{
			// The typed event fires before the property-change notification, and the same order
			// holds for the mode handler below.
			if (IsPinnedChanged != null) IsPinnedChanged(this, args);
			NotifyOfPropertyChange(() => IsPinned);
		}
		protected virtual void OnDockingModeChanged(ValueChangedEventArgs<DockingMode> args)
		{
			if (ModeChanged != null) ModeChanged(this, args);
			NotifyOfPropertyChange(() => Mode);
		}

		#endregion
	}
}
