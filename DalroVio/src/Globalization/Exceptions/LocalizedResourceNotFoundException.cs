using System;

namespace DalroVio.Globalization.Exceptions
{
	/// <summary>
	/// Raised when a localized resource is missing and the policy asks to throw.
	/// </summary>
	public class LocalizedResourceNotFoundException : Exception
	{
		public string AssemblyName { get; }
		public string TableName { get; }
		public string Key { get; }

		public LocalizedResourceNotFoundException(string assemblyName, string tableName, string key)
			: base($"The localized resource '{key}' was not found in table '{tableName}' of assembly '{assemblyName}'")
		{
			AssemblyName = assemblyName;
			TableName = tableName;
			Key = key;
		}
	}
}
