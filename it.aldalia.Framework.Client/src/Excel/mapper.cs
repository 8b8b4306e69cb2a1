/*
 * Maps one worksheet row onto the properties of an entity type and finds entities by key through
 * service provider getters. WblWorksheetEntityMapper groups the sheet's column settings by entity
 * property once; GetPropertyValue then either converts a single cell's text or, when columns point
 * at properties of a related entity, looks that entity up through a WblEntityGetter cached per
 * property. WblEntityGetter finds by reflection a public service provider method named Get, a name
 * derived from the entity type, By and the pk property names in some order, and invokes it with pk
 * values in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using it.aldalia.Framework.Client.Layers.ServiceProxy;
using System.Reflection;
using it.aldalia.util.math;
using System.ComponentModel;

namespace it.aldalia.Framework.Client.Excel {
    /// <summary>
    /// Help class to map a worksheet row to the a given class
    /// </summary>
    class WblWorksheetEntityMapper {
        //sort columns by the same property in order to identify if a column
        //is directly mapped to a property or it serves another column into a property
        private Type _entityType;
        private WblWorksheetSettings _wss;
        /// <summary>
        /// Property name to its columns in settings order; more than one column, or a column with a
        /// RelatedEntityPropName, marks a property filled from a related entity.
        /// </summary>
        private Dictionary<string, List<WblColumnSettings>> _propToCols = new Dictionary<string, List<WblColumnSettings>>();
        /// <summary>
        /// Distinct names of properties having at least one PkColumn column.
        /// </summary>
        private List<string> _pkProperties = new List<string>();
        /// <summary>
        /// Per-property getter cache, filled on first use by GetPropertyValue so the method search
        /// runs once per mapper rather than once per row.
        /// </summary>
        private Dictionary<string, WblEntityGetter> _propToEGetter = new Dictionary<string, WblEntityGetter>();

        public WblWorksheetEntityMapper(Type entityType, WblWorksheetSettings wss) {
            _entityType = entityType;
            _wss = wss;
            FillHelpFields();
        }

        public ICollection<string> Properties {
            get { return _propToCols.Keys; }
        }

        public ICollection<string> PkProperties {
            get { return _pkProperties; }
        }

        public bool IsPkProperty(string propName) {
            return _pkProperties.Contains(propName);
        }

        /// <summary>
        /// Unknown or empty property names throw before any cell is read; values come from the cell
        /// at zero-based rowIndex.
        /// </summary>
        public object GetPropertyValue(global::Excel.Worksheet ws, int rowIndex, string propName) {
            if (string.IsNullOrEmpty(propName)) {
                throw new ArgumentNullException("propertyName");
            }

            if (!_propToCols.ContainsKey(propName) || _propToCols[propName].Count == 0) {
                throw new ArgumentException("Unkwon property", "propertyName");
            }

            //se la proprietà è mappata su un unica colonna ed è direttamente quella
            if (_propToCols[propName].Count == 1 && string.IsNullOrEmpty(_propToCols[propName][0].RelatedEntityPropName)) {
                //ritorna il valore della colonna
                return GetColumnValue(ws, rowIndex, _propToCols[propName][0]);
            } else {
                //la proprietà è da ottenersi da una entità inteno, preparane e ritornane l'istanza
                PropertyInfo pi = _entityType.GetProperty(propName);
                // Related-entity branch: a property whose columns carry RelatedEntityPropName Code
                // and Branch gets a getter over those names for the property's type, and pkValues
                // is filled in that getter's PropNames order.
                List<object> pkValues = new List<object>();
                WblEntityGetter eg;

                if (!_propToEGetter.ContainsKey(propName)) {
                    eg = WblEntityGetter.GetEntityGetter(pi.PropertyType, _propToCols[propName].
                        ConvertAll(new it.aldalia.Util.ConverterHelper.GetProperty<WblColumnSettings, string>("RelatedEntityPropName").Convert));
                    _propToEGetter.Add(propName, eg);
                }

                // For each getter key, the first column with that RelatedEntityPropName supplies
                // the value, converted to the related type's property type.
                foreach (string reProperty in _propToEGetter[propName].PropNames) {
                    foreach (WblColumnSettings cs in _propToCols[propName]) {
                        if (cs.RelatedEntityPropName == reProperty) {
                            pkValues.Add(GetColumnValue(pi.PropertyType, cs.RelatedEntityPropName, ws, rowIndex, cs));
                            break;
                        }
                    }
                }

                object returnValue = _propToEGetter[propName].Get(pkValues.ToArray());
                // A missing related entity is an error rather than null, so in LoadSheet the whole
                // row fails.
                if (returnValue == null) throw new Exception(string.Format("Unable to retrieve entity [{0}]", propName));
                return returnValue;
            }
        }

        private object GetColumnValue(global::Excel.Worksheet ws, int rowIndex, WblColumnSettings cs) {
            return GetColumnValue(_entityType, cs.PropertyName, ws, rowIndex, cs);
        }

        /// <summary>
        /// Reads the cell's displayed Text, shifting zero-based row and InternalColumnIndex by one;
        /// a column's own converter wins, otherwise the TypeDescriptor converter of property pn on
        /// type et is used, e.g. an int property turns "42" into 42.
        /// </summary>
        private object GetColumnValue(Type et, string pn, global::Excel.Worksheet ws, int rowIndex, WblColumnSettings cs) {
            string value = ((global::Excel.Range)ws.Cells[rowIndex + 1, cs.InternalColumnIndex + 1]).Text as string;

            if (cs.InternalConverterMethod != null) {
                return cs.InternalConverterMethod(value);
            } else {
                PropertyInfo pi = et.GetProperty(pn);
                return TypeDescriptor.GetConverter(pi.PropertyType).ConvertFromString(value);
            }
        }

        /// <summary>
        /// Builds both lookups from the settings columns; each column is appended under its
        /// property, and PkColumn adds that property to the pk list once.
        /// </summary>
        private void FillHelpFields() {
            foreach (WblColumnSettings cs in _wss.Columns) {
                if (!_propToCols.ContainsKey(cs.PropertyName)) {
                    _propToCols.Add(cs.PropertyName, new List<WblColumnSettings>());
                }

                _propToCols[cs.PropertyName].Add(cs);

                if (cs.PkColumn && !_pkProperties.Contains(cs.PropertyName)) {
                    _pkProperties.Add(cs.PropertyName);
                }
            }
        }
    }

    /// <summary>
    /// Help class to get an entity provider using the pk as property or column names
    /// </summary>
    class WblEntityGetter {
        /// <summary>
        /// Getter method found on _sp, invoked with pk values in _propNames order.
        /// </summary>
        private MethodInfo _mi;
        private List<string> _propNames;
        private IServiceProviderObj _sp;

        private WblEntityGetter(IServiceProviderObj sp, MethodInfo mi, IEnumerable<string> propNames) {
            _sp = sp;
            _mi = mi;
            _propNames = new List<string>(propNames);
        }

        public List<string> PropNames {
            get { return _propNames; }
        }

        /// <summary>
        /// Passes the pk values positionally to the found method; their count and order must follow
        /// PropNames, and a mismatch makes Invoke throw.
        /// </summary>
        public object Get(params object[] entityPk) {
            if (_propNames.Count == 0) {
                throw new InvalidOperationException("PropNames could not be empty");
            }
            return _mi.Invoke(_sp, entityPk);
        }

        /// <summary>
        /// Return an instance of a getter for the given type by searching a method like:
        /// ServiceProvider.GetXByN1#N2# ... #Nn
        /// Method names are checked against every permutation of the pk field names,
        /// the first matching method is used
        /// </summary>
        public static WblEntityGetter GetEntityGetter(Type entityType, List<string> pkPropNames) {
            // No pk properties means no getter; LoadSheet then creates a new entity for each row.
            if (pkPropNames.Count == 0) {
                return null;
            }

            IServiceProviderObj sp = ServiceProviderFactory.Instance.GetService(entityType);

            if (sp == null) {
                throw new Exception("Unable to find service proxy for entity " + entityType.FullName);
            }

            MethodInfo mi = null;
            // The type name loses its first character and last three: e.g. ICustomerDco, length
            // 12, gives Substring(1, 8) = Customer and prefix GetCustomerBy. A name shorter than
            // four characters makes Substring throw.
            string methodName = "Get" + entityType.Name.Substring(1, entityType.Name.Length - 4) + "By";
            // Each permutation's names are concatenated into a key mapping back to that
            // permutation; a key produced twice makes Add throw.
            IEnumerable<IEnumerable<string>> permutations = CombinatoryCalculus.Permute(pkPropNames, pkPropNames.Count);
            Dictionary<string, IEnumerable<string>> searchedPhrases = new Dictionary<string, IEnumerable<string>>();
            string searchedPhrase = null;

            foreach (IEnumerable<string> permInstance in permutations) {
                searchedPhrase = "";

                foreach (string pp in permInstance) {
                    searchedPhrase += pp;
                }

                searchedPhrases.Add(searchedPhrase, permInstance);
            }

            // The first public instance method matching in the order GetMethods returns wins; only
            // names are compared, not parameter types.
            foreach (MethodInfo pMi in sp.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)) {
                if (!pMi.Name.StartsWith(methodName)) {
                    continue;
                }

                foreach (string sp2 in searchedPhrases.Keys) {
                    // The length check keeps only names that are exactly prefix plus one key: with
                    // pk [Code], GetCustomerByCode matches but GetCustomerByCountryCode, which
                    // also ends in Code, does not.
                    if (pMi.Name.EndsWith(sp2) && pMi.Name.Length == methodName.Length + sp2.Length) {
                        mi = pMi;
                        searchedPhrase = sp2;
                        break;
                    }
                }

                if (mi != null) {
                    break;
                }
            }

            if (mi == null) {
                throw new Exception(string.Format("Unable to find a getter method on properties {0} in {1}", string.Join(", ", pkPropNames.ToArray()), sp.GetType().FullName));
            }

            // The matched permutation becomes PropNames, fixing the order in which callers gather
            // pk values for Get.
            return new WblEntityGetter(sp, mi, searchedPhrases[searchedPhrase]);
        }
    }
}
