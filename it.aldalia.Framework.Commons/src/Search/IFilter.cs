namespace it.aldalia.Framework.Commons.Search
{
	/// <summary>
	/// Interfaccia di base per l'implementazione di un qualunque tipo di filtro
	/// </summary>
	public interface IFilter
	{
		/// <summary>
		/// True, se il filtro è stato specificato e non va ignorato, False il contrario
		/// </summary>
		bool IsSpecified { get;set; }

		/// <summary>
		/// Nome della proprietà considerata nel filtro
		/// </summary>
        string PropertyName { get; set; }
		/// <summary>
		/// Valore del filtro
		/// </summary>
        object Value { get; set; }
	}
}
