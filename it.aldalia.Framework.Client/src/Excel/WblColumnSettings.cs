/*
 * Describes how one worksheet column maps onto an entity property. The column is given either by a
 * numeric index or by a letter index, along with the target property name, an optional related
 * entity property, a primary key flag and a converter, which can be a delegate or an
 * IWblColumnConverter. The internal properties settle each of the two alternatives, with the
 * numeric index and the interface converter taking precedence.
 */
using System;
using it.aldalia.Framework.Commons;
using Excel;

namespace it.aldalia.Framework.Client.Excel
{
    public class WblColumnSettings
    {
        /// <summary>
        /// The value -1 means no numeric index was set, which makes InternalColumnIndex fall back
        /// to the letter index.
        /// </summary>
        private int _columnIndex = -1;
        private string _columnAlfaIndex = null;
        private string _propertyName = null;
        private string _relatedEntityPropName = null;
        private bool _PkColumn = false;
        private Converter<string,object> _converterMethod = null;
        private IWblColumnConverter _converter = null;
        
        public int ColumnIndex
        {
            get { return _columnIndex; }
            set { _columnIndex = value; }
        }

        public string ColumnAlfaIndex
        {
            get { return _columnAlfaIndex; }
            set { _columnAlfaIndex = value; }
        }

        public string PropertyName
        {
            get { return _propertyName; }
            set { _propertyName = value; }
        }

        public string RelatedEntityPropName
        {
            get { return _relatedEntityPropName; }
            set { _relatedEntityPropName = value; }
        }

        public bool PkColumn
        {
            get { return _PkColumn; }
            set { _PkColumn = value; }
        }

        public Converter<string,object> ConverterMethod
        {
            get { return _converterMethod; }
            set { _converterMethod = value; }
        }

        public IWblColumnConverter Converter
        {
            get { return _converter; }
            set { _converter = value; }
        }

        internal Converter<string, object> InternalConverterMethod
        {
            get 
            {
                // When both are set, the interface converter wins over the delegate. When neither
                // is set, the result is null.
                if (_converter != null)
                {
                    return _converter.Convert;
                }
                return _converterMethod;
            }
        }

        internal int InternalColumnIndex
        {
            get 
            {
                // For example, ColumnIndex 3 returns 3 even if a letter index is also set. Only at
                // -1 is _columnAlfaIndex converted through ExcelHelper.AlfaIndexToIntIndex.
                if (_columnIndex != -1)
                {
                    return _columnIndex;
                }
                return ExcelHelper.AlfaIndexToIntIndex(_columnAlfaIndex);
            }
        }
    }
}
