using System;
using System.ComponentModel;
using System.Reflection;
using DalroVio.Extensions;
using DalroVio.Utilities;

namespace DalroVio.Globalization
{
	// Following the theory that every localized resource should reside in a table of the developer's choice under an assembly that contains
	// the text or values we want to translate, this class models a literal base source for retrieving localized resource.
	// A "source" is essentially an assembly name and a table name for said translation table.
	// 
	// One can be constructed manually by directly specifying the names, or the tables can be selected based on the content of an object (reflection is used to retrieve the assembly name).
	//      
	// Equality and comparison are value-based instead of reference-based.

	[TypeConverter(typeof (LocalizationSourceTypeConverter))]
	public class LocalizationSource : IEquatable<LocalizationSource>
	{
		public string AssemblyName { get; }
		public string TableName { get; }
		/// <summary>
		/// Computed once in the constructor; this is valid because both names are get-only and
		/// never change afterwards.
		/// </summary>
		private readonly int m_hash;
	
		public LocalizationSource()
				: this(GetDefaultAssemblyName(), "LocalizationTable")
		{	
		}

		public LocalizationSource(string assemblyName, string tableName)
		{
			if (string.IsNullOrEmpty(assemblyName))
			{
				throw new ArgumentException($"A not null or empty string must be provided", nameof(assemblyName));
			}
			
			if (string.IsNullOrEmpty(tableName))
			{
				throw new ArgumentException($"A not null or empty string must be provided", nameof(tableName));
			}
			
			AssemblyName = assemblyName;
			TableName = tableName;

			// The type name is mixed into the string so this hash differs from the hash of the
			// plain ToString text.
			m_hash = (TableName + " @ " + AssemblyName + "DalroVio.Windows.Globalization.LocalizationSource").GetHashCode();
		}
		
		public override bool Equals(object obj)
		{
			if (obj == null) 
			{
				return false;
			}
	        
			if (ReferenceEquals(this, obj))
			{
				return true;
			}
	        
			if (obj.GetType() != GetType())
			{
				return false;
			}
	        
			return Equals((LocalizationSource)obj);
		}
		
		public static string GetDefaultAssemblyName()
		{
			// Returns an empty string when there is no entry assembly (for example in some hosts),
			// which the constructor then rejects.
			return Assembly.GetEntryAssembly()?.GetName().Name ?? string.Empty;
		}

		/// <summary>
		/// Returns null for a null object; an empty or null table name falls back to
		/// "LocalizationTable".
		/// </summary>
		public static LocalizationSource GetFromObject(object obj, string tableName = null)
		{
			// Get the calling assembly of obj
			// Note that obj will always be of a runtime Type because its parameter type is Object, therefore antying we pass is implicitly casted to Object in doubt
			return obj == null ? null : new LocalizationSource(obj.GetType().Assembly.GetName().Name ?? string.Empty, string.IsNullOrEmpty(tableName) ? "LocalizationTable" : tableName);
		}
		
		public override int GetHashCode()
		{
			return m_hash;
		}
		
		public string GetTableNamespace()
		{
			return LocalizedResourceManager.GetLocalizationTableNamespace(AssemblyName, TableName);
		}

		public override string ToString()
		{
			// This "Table @ Assembly" format is the one the type converter parses back.
			return TableName + " @ " + AssemblyName;
		}
		
		// Equality Operators
		public static bool operator ==(LocalizationSource a, LocalizationSource b)
		{
			if (a is null && b is null)
			{
				return true;
			}
			if (a is null || b is null)
			{
				return false;
			}
			return a.Equals(b);
		}
		
		public static bool operator !=(LocalizationSource a, LocalizationSource b)
		{
			// This can look redundant but it's important to handle each case properly.
			if (a is null && b is null)
			{
				return false;
			}
			
			if (a is null || b is null)
			{
				return true;
			}
			return !a.Equals(b);
		}

		public bool Equals(LocalizationSource other)
		{
			// Goes through the overloaded == operator, which handles null without recursion.
			if (other == null) 
			{
				return false;
			}
			
			return AssemblyName == other.AssemblyName && TableName == other.TableName;
		}
	}
}
