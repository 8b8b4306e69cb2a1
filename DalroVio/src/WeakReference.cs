/*
 * Typed wrapper over System.WeakReference whose Target is read back as T.
 */
namespace DalroVio
{
	using System;
	using System.Runtime.Serialization;

	/// <memberdoc>
	/// A weak referencer that is strong typed and returns null on dead targets.
	/// </memberdoc>
	public class WeakReference<T> : WeakReference where T : class
	{
		/// <memberdoc>
		/// The target of this instance, or null if its dead or not alive.
		/// </memberdoc>
		public new T Target
		{
			// The as cast yields null both for a collected target and for a target of another
			// type, which the object-taking constructors allow.
			get { return base.Target as T; }
			set { base.Target = value; }
		}

		public WeakReference( T target )
			: base( target )
		{ }

		public WeakReference( object target, bool trackResurrection )
			: base( target, trackResurrection )
		{ }

		public WeakReference( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{ }

		public override string ToString()
		{
			// Names the wrapped type, not the target, so printing never touches the referenced
			// object.
			return "WeakReference<" + typeof( T ) + ">";
		}
	}
}
