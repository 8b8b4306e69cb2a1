/*
 * Settings for reading one worksheet into entities of one type. They hold the column mappings,
 * fixed properties, a row range and the choice of which columns identify a row.
 * InternalMainColIndexes resolves those identifying columns from one of three sources, using the
 * column settings' own index resolution.
 */
using System;
using System.Collections.Generic;
using it.aldalia.Framework.Commons;
using Excel;

namespace it.aldalia.Framework.Client.Excel
{
    public class WblWorksheetSettings
    {
        private Type _mainEntityType = null;
        private List<WblColumnSettings> _columns = new List<WblColumnSettings>();
        private List<WblFixedProperty> _fixedProperties = new List<WblFixedProperty>();
        /// <summary>
        /// The defaults start at row 0 and set no practical upper limit.
        /// </summary>
        private int _firstRow = 0;
        private int _lastRow = int.MaxValue;
        private ICollection<int> _mainColumnIndexes = null;
        private ICollection<string> _mainColumnAlfaIndexes = null;
        /// <summary>
        /// Defaults to true, so MainColumnIndexes and MainColumnAlfaIndexes are ignored until this
        /// is set to false.
        /// </summary>
        private bool _usePkColsAsMainCols = true;
        


        public Type EntityType
        {
            get { return _mainEntityType; }
            set { _mainEntityType = value; }
        }

        /// <summary>
        /// Read-only property: callers add mappings to the returned list instead of replacing it.
        /// </summary>
        public List<WblColumnSettings> Columns
        {
            get { return _columns; }
        }

        public List<WblFixedProperty> FixedProperties
        {
            get { return _fixedProperties; }
        }

        public int FirstRow
        {
            get { return _firstRow; }
            set { _firstRow = value; }
        }

        public int LastRow
        {
            get { return _lastRow; }
            set { _lastRow = value; }
        }

        public ICollection<int> MainColumnIndexes
        {
            get { return _mainColumnIndexes; }
            set { _mainColumnIndexes = value; }
        }

        public ICollection<string> MainColumnAlfaIndexes
        {
            get { return _mainColumnAlfaIndexes; }
            set { _mainColumnAlfaIndexes = value; }
        }

        public bool UsePkColsAsMainCols
        {
            get { return _usePkColsAsMainCols; }
            set { _usePkColsAsMainCols = value; }
        }

        internal List<int> InternalMainColIndexes
        {
            get 
            {
                // The order of precedence is primary key columns when the flag is true (an empty
                // list if no column is flagged), then non-empty numeric indexes, then non-empty
                // letter indexes, and otherwise an empty list.
                List<int> mainColIndexes = new List<int>();
                if (_usePkColsAsMainCols)
                {
                    foreach(WblColumnSettings col in _columns)
                    {
                        if (col.PkColumn)
                        {
                            mainColIndexes.Add(col.InternalColumnIndex);
                        }
                    }
                }
                else if(_mainColumnIndexes!=null && _mainColumnIndexes.Count>0)
                {
                    mainColIndexes.AddRange(_mainColumnIndexes);
                }
                else if(_mainColumnAlfaIndexes!=null && _mainColumnAlfaIndexes.Count>0)
                {
                   // Example: with the flag false, MainColumnIndexes empty and letter indexes
                   // {"A","C"}, each letter is converted through AlfaIndexToIntIndex in order.
                   mainColIndexes = new List<string>(_mainColumnAlfaIndexes).ConvertAll<int>(ExcelHelper.AlfaIndexToIntIndex);
                }
                return mainColIndexes;
            }
        }
    }
}
