/*
 * Describes one sort key: a property name, a direction, a startup flag and an alias that falls
 * back to the property name. It is marked for both binary and data contract serialization, so it
 * can be part of a cloned or transmitted search request.
 */
using System;
using System.Runtime.Serialization;

namespace it.aldalia.Framework.Commons.Search
{
    [Serializable()]
    [DataContract()]
    public class NamedSortProperty : ISortProperty
    {

        #region Members
        private string propertyName;
        private string alias;
        private SortDirection sortDirection;
        private bool activeOnStartup;
        #endregion

        #region ISortProperty Members

        [DataMember]
        public string PropertyName
        {
            get
            {
                return propertyName;
            }
            set
            {
                propertyName = value;
            }
        }

        [DataMember()]
        public string Alias
        {
            get
            {
                // An alias that is null or empty reads as PropertyName: after new
                // NamedSortProperty(null, "Name", direction), Alias returns "Name".
                return String.IsNullOrEmpty(alias) ? PropertyName : alias;
            }
            set
            {
                alias = value;
            }
        }

        [DataMember()]
        public SortDirection SortDirection
        {
            get
            {
                return sortDirection;
            }
            set
            {
                sortDirection = value;
            }
        }

        [DataMember()]
        public bool ActiveOnStartup
        {
            get
            {
                return activeOnStartup;
            }
            set
            {
                activeOnStartup = value;
            }
        }

        #endregion

        public NamedSortProperty() 
        
        {
            activeOnStartup = false;
        }

        /// <summary>
        /// ActiveOnStartup stays false here as well, as in the default constructor.
        /// </summary>
        public NamedSortProperty(string alias, string propertyName, SortDirection direction)
        {
            this.propertyName = propertyName;
            this.sortDirection = direction;
            this.alias = alias;
        }
    }
}
