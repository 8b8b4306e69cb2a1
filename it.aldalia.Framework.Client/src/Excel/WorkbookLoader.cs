/*
 * Imports rows of Excel worksheets as entities through their service providers. Load picks the
 * workbook (an assigned Workbook, or else the file at WorkbookFileName), then loads each sheet
 * listed in LoadSettings with that sheet's settings. LoadSheet maps each row through
 * WblWorksheetEntityMapper, finds an existing entity by primary key through WblEntityGetter or
 * creates a new one, sets mapped and fixed properties and calls SaveOrUpdate. Failures of a sheet
 * or a row are collected in Errors instead of stopping the import, so callers must inspect Errors
 * after Load returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using log4net;
using it.aldalia.Framework.Client.Layers.ServiceProxy;
using it.aldalia.Framework.Client.Functions;

using it.aldalia.Framework.Commons.Search;
using it.aldalia.util.math;

namespace it.aldalia.Framework.Client.Excel {
    public class WorkbookLoader {
        #region private fields
		private string _workbookFileName = null;
		private global::Excel.Workbook _workbook = null;
		private WblWorkbookSettings _loadSettings = null;
        /// <summary>
        /// Filled by Load with one wrapped exception per failed sheet or row; cleared only after
        /// the workbook is obtained, so errors from a prior run remain if Load throws before that
        /// point.
        /// </summary>
        private List<Exception> _errors = new List<Exception>();
		#endregion

		#region public properties
		public string WorkbookFileName {
			get { return _workbookFileName; }
			set { _workbookFileName = value; }
		}

		public global::Excel.Workbook Workbook {
			get { return _workbook; }
			set { _workbook = value; }
		}

		public WblWorkbookSettings LoadSettings {
			get { return _loadSettings; }
			set { _loadSettings = value; }
		}

        public List<Exception> Errors {
            get { return _errors; }
        } 
		#endregion

        #region public methods
        /// <summary>
        /// Load workbook, using workbook if setted, elsewise the given xls file, according to LoadSettings property
        /// </summary>
        public void Load() {
            global::Excel.Workbook wb = null;

            if (_loadSettings == null) {
                throw new InvalidOperationException("LoadSettings is null");
            }

            // An assigned Workbook takes precedence, and WorkbookFileName is then neither checked
            // nor used.
            if (_workbook != null) {
                wb = _workbook;
            } else if (string.IsNullOrEmpty(_workbookFileName) || !File.Exists(_workbookFileName)) {
                throw new InvalidOperationException("WorkbookFileName is null, empty or the file does not exist");
            } else {
                try {
                    wb = global::Excel.ExcelProvider.Instance.Open(_workbookFileName, false);
                } catch (Exception ex) {
                    throw new InvalidOperationException("Unable to open the give workbook file: " + _workbookFileName, ex);
                }
            }

            _errors.Clear();

            foreach (int sheetIndex in _loadSettings.SheetIndexes) {
                try {
                    // Settings use zero-based sheet indexes while Worksheets counts from 1, so
                    // index 0 loads the first sheet; a failing sheet is recorded and the next one
                    // is still loaded.
                    LoadSheet((global::Excel.Worksheet)wb.Worksheets[sheetIndex + 1], _loadSettings[sheetIndex]);
                } catch (Exception ex) {
                    _errors.Add(new Exception("Unable to load sheet " + sheetIndex, ex));
                }
            }

            // Only a workbook opened by Load itself is closed; an assigned Workbook stays open for
            // the caller.
            if (_workbook == null && wb != null) {
                global::Excel.ExcelProvider.Instance.CloseWorkbook(wb);
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Imports rows from FirstRow up to but excluding LastRow, stopping at the first row whose
        /// main values are all empty; row indexes are zero-based and shifted by one for each Cells
        /// lookup.
        /// </summary>
        private void LoadSheet(global::Excel.Worksheet ws, WblWorksheetSettings wss) {
            if (wss.EntityType == null) {
                throw new InvalidOperationException("EntityType missed in settings of sheet " + ws.Index);
            }

            IServiceProviderObj sp = ServiceProviderFactory.Instance.GetService(wss.EntityType);
            object entity = null;
            List<object> entityPk = null;
            WblEntityGetter eg;
            // Groups the sheet's columns by entity property; shared by GetPk and the property loop
            // below, and it caches related-entity getters across rows.
            WblWorksheetEntityMapper mapper = new WblWorksheetEntityMapper(wss.EntityType, wss);

            if (sp == null) {
                throw new InvalidOperationException("Unable to find service proxy for entity " + wss.EntityType.FullName);
            }

            // Null when no column is marked PkColumn; then GetPk returns an empty list and no
            // existing entity is looked up.
            eg = GetEntityGetter(wss);

            for (int rowIndex = wss.FirstRow; rowIndex < wss.LastRow; rowIndex++) {
                try {
                    entityPk = GetPk(ws, rowIndex, eg, mapper);

                    // break, not continue: the first empty row ends the sheet, so rows after a
                    // blank line are not imported.
                    if (!CanLoadRow(ws, rowIndex, entityPk, wss)) {
                        break;
                    }

                    // The entity is looked up by the row's pk values in getter order; a null
                    // result means no match, so a new entity is created.
                    entity = eg != null ? eg.Get(entityPk.ToArray()) : null;

                    if (entity == null) {
                        entity = sp.Create();

                        //set pk properties
                        if (eg != null && entityPk != null) {
                            // entityPk was built in eg.PropNames order, so index i pairs each pk
                            // property with its own value.
                            for (int i = 0; i < eg.PropNames.Count; i++) {
                                wss.EntityType.InvokeMember(eg.PropNames[i], System.Reflection.BindingFlags.Public
                                    | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.SetProperty, null,
                                    entity, new object[] { entityPk[i] } );
                            }
                        }
                    }

                    // Pk properties are skipped here, as they were set on a new entity above or
                    // already identify the found one.
                    foreach (string entityProp in mapper.Properties) {
                        if (mapper.IsPkProperty(entityProp)) {
                            continue;
                        }

                        wss.EntityType.InvokeMember(entityProp, System.Reflection.BindingFlags.Public
                            | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.SetProperty, null,
                            entity, new object[] { mapper.GetPropertyValue(ws, rowIndex, entityProp) });
                    }

                    //fixed properties
                    foreach (WblFixedProperty wfp in wss.FixedProperties) {
                        // Fixed values are applied after the mapped columns, so a property both
                        // mapped and fixed ends with the fixed value.
                        wss.EntityType.InvokeMember(wfp.PropertyName, System.Reflection.BindingFlags.Public
                            | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.SetProperty, null,
                            entity, new object[] { wfp.FixedValue });
                    }

                    sp.SaveOrUpdate(entity);
                } catch (Exception ex) {
                    // Any failure in a row, whether lookup, conversion or save, is recorded with
                    // its zero-based row index and the sheet's Index, and the next row is tried.
                    _errors.Add(new Exception(string.Format("Unable to import entity at row {0} in sheet {1}", rowIndex, ws.Index), ex));
                }
            }
        }

        /// <summary>
        /// A row is loadable when at least one main value is non-empty. With UsePkColsAsMainCols
        /// the pk values decide, null or an empty string counting as empty; an empty pk list counts
        /// as all empty, so without pk columns the first row already ends the sheet. Otherwise the
        /// displayed text of the InternalMainColIndexes cells is checked, with zero-based column
        /// indexes.
        /// </summary>
        private bool CanLoadRow(global::Excel.Worksheet ws, int rowIndex, List<object> entityPk, WblWorksheetSettings wss) {
            bool res;

            if (wss.UsePkColsAsMainCols) {
                res = !entityPk.TrueForAll((value => {
                    return value == null || (value is string && ((string)value).Equals(string.Empty));
                }));
            } else {
                List<string> mainCols = new List<string>();

                foreach (int ci in wss.InternalMainColIndexes) {
                    mainCols.Add(((global::Excel.Range)ws.Cells[rowIndex + 1, ci + 1]).Text as string);
                }

                res = !mainCols.TrueForAll((value) => {
                    return string.IsNullOrEmpty(value);
                });
            }

            return res;
        }

        /// <summary>
        /// Collects the PropertyName of each PkColumn column in settings order, e.g. pk columns
        /// Code and Year give [Code, Year]; with none, GetEntityGetter returns null.
        /// </summary>
        private WblEntityGetter GetEntityGetter(WblWorksheetSettings wss) {
            List<WblColumnSettings> pkCols = wss.Columns.FindAll(IsPkCol);
            List<string> pkColNames = pkCols.ConvertAll(new it.aldalia.Util.ConverterHelper.GetProperty<WblColumnSettings, string>("PropertyName").Convert);
            WblEntityGetter res = WblEntityGetter.GetEntityGetter(wss.EntityType, pkColNames);

            return res;
        }

        /// <summary>
        /// Reads each pk property's value in the getter's PropNames order, which may differ from
        /// column order; a pk property filled from a related entity yields the fetched entity.
        /// </summary>
        private List<object> GetPk(global::Excel.Worksheet ws, int rowIndex, WblEntityGetter eg, WblWorksheetEntityMapper mapper) {
            List<object> res = new List<object>();

            if (eg == null) {
                return res;
            }

            foreach (string pn in eg.PropNames) {
                res.Add(mapper.GetPropertyValue(ws, rowIndex, pn));
            }

            return res;
        }

        private bool IsPkCol(WblColumnSettings cs) {
            return cs.PkColumn;
        }
        #endregion
    }
}
