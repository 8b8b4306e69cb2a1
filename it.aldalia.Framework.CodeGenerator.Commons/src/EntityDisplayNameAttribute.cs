using System;	

namespace it.aldalia.Framework.CodeGenerator.Commons {

	/// <summary>
	/// An attribute that holds a display name value.
	/// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Interface)]
	public class EntityDisplayNameAttribute : System.ComponentModel.DisplayNameAttribute {

		/// <summary>
		/// Initializes a new instance of <see cref="EntityDisplayNameAttribute"/> class.
		/// </summary>
		/// <param name="displayName">The display name.</param>
		public EntityDisplayNameAttribute(string displayName) : base(displayName){
		}
	}
}
