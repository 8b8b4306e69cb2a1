/*
 * Groups the curve files of several manufacturer EQ categories by curve key, so that one choice
 * applies a same-named curve across all of them, and tracks which group is selected. Update walks
 * the categories and requires each one to offer the same curve keys and the same flat-curve
 * availability as the first. If they agree, it builds one ManufacturerCurveWrapper per key,
 * mapping each category to its file, and picks the selection from the active curve keys. Setting
 * SelectedWrapper from outside calls Parent.Apply, while Clear and Update raise m_isUpdating so
 * their own selection changes do not. IsMismatch flags categories that disagree, or an active
 * curve that is missing or ambiguous.
 */
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.BaseImplementations;
using PropertyChangedBase = DalroVio.BaseImplementations.PropertyChangedBase;
using DalroVio.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.PresetSub
{
    public class ManufacturerCategoryController : PropertyChangedBase
    {
        private bool m_isMismatch;

        /// <summary>
        /// Set while Clear or Update rebuilds the list, so that the SelectedWrapper setter does not
        /// call Parent.Apply for changes made by those methods.
        /// </summary>
        private bool m_isUpdating;

        private ManufacturerCurveWrapper m_selectedWrapper;

        private bool m_working;

        public int Index { get; }

        public bool IsMismatch
        {
            get => m_isMismatch;
            private set
            {
                if(m_isMismatch == value)
                {
                    return;
                }

                m_isMismatch = value;
                OnPropertyChanged();
            }
        }

        public SpeakerPresetController Parent { get; }

        public ManufacturerCurveWrapper SelectedWrapper
        {
            get => m_selectedWrapper;
            set
            {
                if(m_selectedWrapper == value)
                {
                    return;
                }

                m_selectedWrapper = value;
                OnPropertyChanged();

                IsMismatch = false;
                // Any new selection, including null, clears both flags; Update sets IsMismatch
                // again afterwards, so its own value wins.
                Working = false;

                // Selections made from outside reach the parent at once; selections made during
                // Clear or Update do not.
                if(!m_isUpdating)
                {
                    Parent.Apply();
                }
            }
        }

        public bool Working
        {
            get => m_working;
            set
            {
                if(m_working == value)
                {
                    return;
                }

                m_working = value;
                OnPropertyChanged();
            }
        }

        public BindableCollection<ManufacturerCurveWrapper> Wrappers { get; }

        public ManufacturerCategoryController(SpeakerPresetController parent, int index)
        {
            Parent = parent;
            Index  = index;

            Wrappers = new BindableCollection<ManufacturerCurveWrapper>();
        }

        public void Clear()
        {
            try
            {
                m_isUpdating = true;

                Wrappers.Clear();

                // With m_isUpdating raised, this clears the selection without calling
                // Parent.Apply.
                SelectedWrapper = null;
            }
            catch(Exception ex)
            {
                ex.LogAsError($"Exception while clearing the manufacturer category controller {Index}");
            }
            finally
            {
                // Reset in finally so that a logged exception does not leave later selections
                // unable to reach Parent.Apply.
                m_isUpdating = false;
            }
        }

        /// <summary>
        /// activeCurves is matched against the reference keys (curve-file keys or "FLAT"), not
        /// against each wrapper's Name.
        /// </summary>
        public void Update(List<ManufacturerEqCategory> categories, ICollection<string> activeCurves)
        {
            try
            {
                m_isUpdating = true;

                // Notifications are suspended while the list is rebuilt and restored with a single
                // Refresh afterwards.
                Wrappers.IsNotifying = false;
                Wrappers.Clear();

                ManufacturerCurveWrapper wrapper   = null;
                var                      mismatched = false;

                // Maps each curve key to the file each category uses for it; stays null when
                // categories is empty, which leaves Wrappers empty and IsMismatch false.
                Dictionary<string, Dictionary<ManufacturerEqCategory, ManufacturerEqCurveFile>>? references = null;

                // Distinct drops repeated categories, which would otherwise make the
                // Dictionary.Add calls below throw on a duplicate key.
                foreach(var category in categories.Distinct())
                {
                    // The first category seeds the key set and every later one must match it
                    // exactly; e.g. A with a flat curve and files X, Y gives FLAT, X and Y, each
                    // mapping A to its file.
                    if(references == null)
                    {
                        references = new Dictionary<string, Dictionary<ManufacturerEqCategory, ManufacturerEqCurveFile>>();

                        if(category.FlatCurveAvailable)
                        {
                            references["FLAT"] = new Dictionary<ManufacturerEqCategory, ManufacturerEqCurveFile>
                                                 {
                                                     { category, ManufacturerEqCurveFile.Flat }
                                                 };
                        }

                        foreach((var key, var value) in category.CurvesFiles)
                        {
                            references[key] = new Dictionary<ManufacturerEqCategory, ManufacturerEqCurveFile>
                                              {
                                                  { category, value }
                                              };
                        }

                        continue;
                    }

                    if(category.FlatCurveAvailable)
                    {
                        if(references.TryGetValue("FLAT", out var flat))
                        {
                            flat.Add(category, ManufacturerEqCurveFile.Flat);
                        }
                        else
                        {
                            // The category is newer hence it
                            // wants a flat curve that was
                            // not there before
                            mismatched = true;
                            break;
                        }
                    }
                    else if(references.ContainsKey("FLAT"))
                    {
                        // This category doesn't have a flat curve
                        // so all the others should not have it either
                        mismatched = true;
                        break;
                    }

                    // Example: if B offers X and Z, X gains the entry for B, then Z is not found
                    // and mismatched is set.
                    foreach((var key, var value) in category.CurvesFiles)
                    {
                        if(references.TryGetValue(key, out var curve))
                        {
                            curve.Add(category, value);
                        }
                        else
                        {
                            // The category is newer hence it
                            // wants a curve file that was
                            // not there before
                            mismatched = true;
                            break;
                        }
                    }

                    // Still runs after a break above; it catches keys a category lacks, e.g. Y
                    // when B offers only X.
                    foreach((var key, var _) in references)
                    {
                        if(key == "FLAT")
                        {
                            continue;
                        }

                        if(!category.CurvesFiles.ContainsKey(key))
                        {
                            // This category does not have a curve file
                            // that the others have
                            mismatched = true;
                            break;
                        }
                    }

                    // The inner breaks leave only their own loops, so this ends the walk over the
                    // categories.
                    if(mismatched)
                    {
                        break;
                    }
                }

                // On a mismatch no wrappers are built, so Wrappers stays empty and IsMismatch is
                // set from the mismatch below.
                if(references != null && !mismatched)
                {
                    // wrapper ends up non-null only when exactly one key is in activeCurves: a
                    // second match resets it to null, and hasBeenSet keeps any later match from
                    // restoring it.
                    var hasBeenSet = false;

                    foreach((var name, var categoriesAndFiles) in references)
                    {
                        var newWrapper = new ManufacturerCurveWrapper(this, categoriesAndFiles)
                                         {
                                             IsSelected = activeCurves.Contains(name)
                                         };

                        if(newWrapper.IsSelected)
                        {
                            if(hasBeenSet)
                            {
                                wrapper = null;
                            }
                            else
                            {
                                wrapper = newWrapper;
                                hasBeenSet = true;
                            }
                        }

                        // Every wrapper is listed even when the selection is ambiguous, so the
                        // list is non-empty and IsMismatch becomes true.
                        Wrappers.Add(newWrapper);
                    }
                }

                Wrappers.IsNotifying = true;
                Wrappers.Refresh();

                // Done while m_isUpdating is still raised, so this selection does not trigger
                // Parent.Apply.
                SelectedWrapper = wrapper;
                // The categories differ, or curves are listed but none, or more than one, is active.
                IsMismatch      = mismatched || ((wrapper == null) && (Wrappers.Count != 0));
            }
            catch(Exception ex)
            {
                ex.LogAsError($"Exception while updating manufacturer category controller {Index}");
            }
            finally
            {
                m_isUpdating = false;
            }
        }

        /// <summary>
        /// Binds one curve key to the file each category uses for it; Files always holds at least
        /// one entry, because Update creates every map with its first category.
        /// </summary>
        public class ManufacturerCurveWrapper
        {
            public IReadOnlyDictionary<ManufacturerEqCategory, ManufacturerEqCurveFile> Files { get; }

            public bool IsSelected { get; set; }

            public string Name { get; }

            public ManufacturerCategoryController Parent { get; }

            public ManufacturerCurveWrapper(ManufacturerCategoryController
                                                          parent,
                                            IReadOnlyDictionary<ManufacturerEqCategory, ManufacturerEqCurveFile> files)
            {
                Parent = parent;
                // Name is the Name of whichever file the dictionary enumerates first, which can
                // differ from the key used to match activeCurves.
                Name   = files.First().Value.Name;
                Files  = files;
            }
        }
    }
}
