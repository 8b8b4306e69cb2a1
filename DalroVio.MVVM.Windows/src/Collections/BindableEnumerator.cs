/*
 * Wraps an enumerator so that each MoveNext, Reset and Current call is dispatched through
 * Caliburn.Micro's Execute.OnUIThread, letting a view walk a collection on the UI thread while
 * other code may change it. Disposing the wrapper disposes the inner enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Caliburn.Micro;
using DalroVio.BaseImplementations;

namespace DalroVio.MVVM.Windows.Collections
{
	/// <summary>
	/// An enumerator that can enumerate a <see cref="IEnumerable{T}"/> in the UI's thread.<br />
	/// This classe can be very usefull for a <see cref="System.Windows.Data.CollectionView"/>.
	/// </summary>
	public class BindableEnumerator<T> : DisposableBase, System.Collections.Generic.IEnumerator<T>
	{
		#region Fields (1)

		readonly System.Collections.Generic.IEnumerator<T> m_enumerator;

		#endregion Fields

		#region Constructors

		public BindableEnumerator(System.Collections.Generic.IEnumerable<T> enumerable)
		{
			if ( enumerable == null )
			{
				throw new ArgumentNullException("enumerable");
			}

			// GetEnumerator runs on the constructing thread; only the later moves and reads are
			// dispatched.
			m_enumerator = enumerable.GetEnumerator();
		}

		#endregion Constructors

		#region IEnumerator Members

		public bool MoveNext()
		{
			bool res = false;
			// Each element costs two dispatches: for three items, four MoveNext calls (the last
			// returns false) plus three Current reads make seven.
			Execute.OnUIThread(() => { res = m_enumerator.MoveNext(); });
			return res;
		}

		public void Reset()
		{
			Execute.OnUIThread(() => m_enumerator.Reset());
		}

		object IEnumerator.Current
		{
			get { return Current; }
		}

		#endregion

		#region IEnumerator<T> Members

		public T Current
		{
			get
			{
				var res = default(T);
				Execute.OnUIThread(() => res = m_enumerator.Current);
				return res;
			}
		}

		#endregion

		#region Methods (1)

		protected override void DisposeUnmanagedResources()
		{
			m_enumerator.Dispose();
			base.DisposeUnmanagedResources();
		}

		#endregion Methods
	}
}
