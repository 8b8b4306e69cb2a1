/*
 * A serializable pairing of an ActionCode with a column name, linking an action code to a column
 * identified by name.
 */
using System;

namespace it.aldalia.Framework.Client.Actions
{
	/// <summary>
	/// Description of ColumnActionAssociation.
	/// </summary>
	[Serializable]
	public class ColumnActionAssociation
	{
		private ActionCode _actionCode;
		
		public ActionCode ActionCode {
			get { return _actionCode; }
			set { _actionCode = value; }
		}
		private string _columnName;
		
		public string ColumnName {
			get { return _columnName; }
			set { _columnName = value; }
		}
	}
}
