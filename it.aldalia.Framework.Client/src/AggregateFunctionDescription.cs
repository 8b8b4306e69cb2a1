/*
 * Provides a helper that gives a ToolStripStatusLabel a flat border on all four sides, and a
 * serializable description of an aggregate function made of a type name plus a list of property
 * values.
 */
using System;
using System.Collections.Generic;

namespace it.aldalia.Framework.Client
{
	/// <summary>
	/// Description of AggregateFunctionStylesHelper.
	/// </summary>
	public class AggregateFunctionStylesHelper
	{
		public static void ApplyCommonAggregationLabelStyle(System.Windows.Forms.ToolStripStatusLabel l)
		{
			l.BorderStyle = System.Windows.Forms.Border3DStyle.Flat;
			l.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
		}
	}
	
	[Serializable]
	public class AggregateFunctionDescription
	{
		/// <summary>
		/// Properties starts as an empty list so entries can be added at once, while TypeName stays
		/// null until it is set.
		/// </summary>
		public AggregateFunctionDescription()
		{
			properties = new List<Functions.PropertyValue>();
		}
		private string _typeName;
		
		public string TypeName
		{
			get { return _typeName; }
			set { _typeName = value; }
		}
		private List<Functions.PropertyValue> properties;
		
		public List<Functions.PropertyValue> Properties
		{
			get { return properties; }
			set { properties = value; }
		}
	}
}
