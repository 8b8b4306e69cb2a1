using System.ComponentModel;
using System.Runtime.CompilerServices;
using DalroVio.ComponentModel;

namespace DalroVio.BaseImplementations;

/// <summary>
/// Base item for items that implements the property changed interface.
/// </summary>
[Serializable]
public abstract class PropertyChangedBase : INotifyPropertyChanged
{
	/// <summary>
	/// The attribute targets the generated delegate field, so handlers are not serialized and are
	/// null after deserialization.
	/// </summary>
	[field: NonSerialized]
	public event PropertyChangedEventHandler PropertyChanged;

	/// <summary>
	/// Notifies listeners that a property has changed
	/// </summary>
	/// <param name="propertyName">The property name (By default, the caller member name)</param>
	protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
	{
		// The local copy means an unsubscribe after the check cannot leave a null delegate to
		// invoke.
		var propertyChangedHandlers = PropertyChanged;
		if (propertyChangedHandlers != null)
			propertyChangedHandlers(this, new PropertyChangedEventArgs(propertyName));
	}

	/// <summary>
	/// Notifies listeners that a property has changed to a new value
	/// </summary>
	/// <typeparam name="T">The type of data</typeparam>
	/// <param name="propertyName">The property name</param>
	/// <param name="oldValue">The property old value</param>
	/// <param name="newValue">The property new value</param>
	protected void OnPropertyChanged<T>(string propertyName, T oldValue, T newValue)
	{
		// The args carry both values, so listeners can cast to PropertyChangedEventArgs<T> to read
		// them.
		var propertyChangedHandlers = PropertyChanged;
		if (propertyChangedHandlers != null)
			propertyChangedHandlers(this, new PropertyChangedEventArgs<T>(propertyName, oldValue, newValue));
	}

	/// <summary>
	/// Sets the property value and notifies listeners only if the new value is different from the old value.
	/// </summary>
	/// <typeparam name="T">The property type</typeparam>
	/// <param name="value">The property new value</param>
	/// <param name="propertyField">The property backing field</param>
	/// <param name="propertyName">The property name of the property changing (Optional, default caller member name)</param>
	/// <returns>True if the backing field value changed, false otherwise</returns>
	protected bool SetPropertyValueWithPropertyEvents<T>(T value, ref T propertyField, [CallerMemberName] string propertyName = null)
	{
		var oldValue = propertyField;
		// When the values are equal, the field stays untouched, nothing is raised, and the method
		// returns false.
		if (!ShouldNotify(oldValue, value)) return false;
		// The field is written before notification, so handlers see the new value.
		propertyField = value;
		OnPropertyChanged(propertyName, oldValue, value);
		return true;
	}


	/// <summary>
	/// Determines whether to notify based on the specified old value (being changed) and the new value that was set.
	/// </summary>
	/// <typeparam name="T">The value type</typeparam>
	/// <param name="oldValue">The old value already set.</param>
	/// <param name="newValue">The new value being set</param>
	/// <returns>
	///   <c>True</c> if the values are different and should notify; otherwise, <c>false</c>.
	/// </returns>
	protected bool ShouldNotify<T>(T oldValue, T newValue)
	{
		if (oldValue == null && newValue == null) return false; //Consider both null, but different type instance therefore equal
		// Old null with a new non-null value is a change. Otherwise the old value's Equals
		// overload decides.
		return (oldValue == null || !oldValue.Equals(newValue));
	}
}
