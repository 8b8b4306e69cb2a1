/*
 * Base view model for tools placed on an operator view's designer canvas. It ties each tool to its
 * DesignerBoxItem and keeps that item's lock and resize state in step with the view's edit mode.
 * It also saves and restores position, size, z-order and lock through a BaseStatus registry.
 * SetStatus stores a status and applies it at once if the item exists, or flags
 * StatusMustBeApplied so ApplyStatus can run later. GetStatus, GetRect and GetElementDto read from
 * the live item when there is one and fall back to the stored status otherwise. Tools implementing
 * IHaveNoteSlave keep a companion NoteTool below them with matching width, z-index and selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Controls;
using DalroVio.Controls.Designer;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels
{
    public abstract class GenericTool : LocalizableChild, IStatusAware, IHaveDesignerBoxItem, IAmLockable,IAmToolProperty
    {
        //------------------------------------------------------------------------------------------
        #region Private Member

        private DesignerBoxItem m_designerBoxitem;
        /// <summary>
        /// Set by the first DesignerBoxItemLoaded pass or by ApplyStatus; once true, the note's
        /// appearance defaults are not applied again on later loads or realignments.
        /// </summary>
        private bool            m_firstLoadDone;
        private Guid            m_Id;
        private bool            m_isLocked;
        /// <summary>
        /// Last status passed to SetStatus, null until then; it is the data source for layout
        /// values whenever no DesignerBoxItem is attached.
        /// </summary>
        private BaseStatus      m_lastStatus;
        /// <summary>
        /// Operator view resolved from IoC in the constructor; its CurrentMode drives IsInEditMode
        /// and its SelectedTools and DesignerBoxEntities are used for note handling.
        /// </summary>
        protected OperatorView  m_operatorView;

        #endregion

        //------------------------------------------------------------------------------------------
        #region Public Property

        public bool IsLocked
        {
            get { return m_isLocked; }
            set
            {

                // The item is updated before the equality check, so assigning the same value again
                // still re-syncs the item's lock and resize state.
                if (DesignerBoxItem != null)
                {
                    // Outside edit mode the item is locked whatever value is; for example value
                    // false with edit mode off still gives IsLocked true on the item.
                    DesignerBoxItem.IsLocked = value || !IsInEditMode;
                    DesignerBoxItem.SetValue(DesignerBoxItem.AllowedResizeBehaviourProperty, value ? ResizeBehaviour.None : ResizeBehaviour.All);
                }

                if (value == m_isLocked)
                    return;

                m_isLocked = value;
                // This notification reaches OnPropertyChanged, which marks the document modified
                // and copies the lock to the note's item.
                NotifyOfPropertyChange(() => IsLocked);
            }
        }

        /// <summary>
        /// True when SetStatus ran before a DesignerBoxItem existed; GetStatus then passes the
        /// stored layout through, and ApplyStatus clears it.
        /// </summary>
        public bool          StatusMustBeApplied { get; set; }
        public DesignerBoxItem DesignerBoxItem
        {
            get { return m_designerBoxitem; }
            set
            {
                // Assigning a new non-null item triggers OnPropertyChanged, which attaches the
                // selection, load, mouse and context-menu handlers to it.
                if (value == m_designerBoxitem)
                    return;
                m_designerBoxitem = value;
                NotifyOfPropertyChange(() => DesignerBoxItem);
            }
        }
        public Guid    Id { get { return m_Id; } }
        /// <summary>
        /// Computed from the operator view each time; OperatorViewOnPropertyChanged raises its
        /// change notification when CurrentMode changes.
        /// </summary>
        public bool    IsInEditMode { get => m_operatorView.CurrentMode == OperatorView.OperatorViewMode.EditMode;}
        #endregion

        //------------------------------------------------------------------------------------------
        #region Constructor and Destructor


        protected   GenericTool()
        {
            // A fresh id per instance; SetStatus later replaces it with the saved id, so note
            // links stored as SlaveToolId still match after a restore.
            m_Id             = Guid.NewGuid();
            m_operatorView   = IoC.Get<OperatorView>();

            // This subscription stays until Unregister removes it.
            m_operatorView.PropertyChanged   += OperatorViewOnPropertyChanged;
            PropertyChanged                  += OnPropertyChanged;
        }

        #endregion

        //------------------------------------------------------------------------------------------
        #region Private Methods

        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // HandleSystemModification decides which property changes count as user modifications;
            // in the base class only IsLocked does.
            if (HandleSystemModification(propertyChangedEventArgs.PropertyName))
            {
                IoC.Get<IModificationManager>().SetIsModified(true);
            }

            // Handlers are attached each time a non-null item is assigned.
            if (propertyChangedEventArgs.PropertyName == "DesignerBoxItem")
            {
                if (DesignerBoxItem == null)
                    return;

                DesignerBoxItem.Selected                   += DesignerBoxItemOnSelected;
                DesignerBoxItem.Loaded                     += DesignerBoxItemLoaded;
                DesignerBoxItem.MouseLeftButtonUp          += MouseLeftButtonUp;
                DesignerBoxItem.ContextMenuClosing         += DesignerBoxItemOnContextMenuClosing;
                DesignerBoxItem.ContextMenuOpening         += DesignerBoxItemOnContextMenuOpening;
            }
            else if (propertyChangedEventArgs.PropertyName == "IsLocked" && this is IHaveNoteSlave)
            {
                var iHaveSlave = (IHaveNoteSlave)this;
                if (iHaveSlave.NoteTool == null)
                    return;

                if (iHaveSlave.NoteTool.DesignerBoxItem == null)
                    return;

                // Copies the item's lock state rather than the IsLocked value, so the note is
                // locked whenever the master's item is, including outside edit mode.
                iHaveSlave.NoteTool.DesignerBoxItem.IsLocked = DesignerBoxItem.IsLocked;
            }
        }

        private void DesignerBoxItemOnContextMenuOpening(object sender, ContextMenuEventArgs contextMenuEventArgs)
        {
            // While a context menu is open, the notes of all selected tools are deselected;
            // closing the menu reselects and realigns them.
            m_operatorView.SelectedTools.ForEach(f => f.DeselectSlave());
        }

        private void DesignerBoxItemOnContextMenuClosing(object sender, ContextMenuEventArgs contextMenuEventArgs)
        {
            m_operatorView.SelectedTools.ForEach(f => f.SelectSlaveAndUpdatePositions());
        }

        private void MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this is IHaveNoteSlave)
            {
                var iHaveSlave = (IHaveNoteSlave)this;
                if (iHaveSlave.NoteTool == null)
                    return;

                // After a click the note gets the master's current z-index, so both stay on the
                // same layer.
                int zIndex = (int)DesignerBoxItem.GetValue(Panel.ZIndexProperty);
                iHaveSlave.NoteTool.DesignerBoxItem.SetValue(Panel.ZIndexProperty, zIndex);
            }
        }

        /// <summary>
        /// Places the note directly below its master with the same left edge and width and a 2-unit
        /// gap. For example, a master at left 100, top 40, actual height 60 and width 200 puts the
        /// note at (100, 102) with width 200. It is also called from SelectSlaveAndUpdatePositions
        /// with null arguments, so it must not rely on sender or e.
        /// </summary>
        protected virtual void DesignerBoxItemLoaded(object sender,RoutedEventArgs e)
        {
            if (!(this is IHaveNoteSlave))
                return;

            var iHaveSlave = (IHaveNoteSlave)this;
            if (iHaveSlave.NoteTool == null)
                return;

            if (iHaveSlave.NoteTool.DesignerBoxItem == null)
                return;

            int zIndex = (int)DesignerBoxItem.GetValue(Panel.ZIndexProperty);

            double left     = (double)DesignerBoxItem.GetValue(DesignerCanvas.LeftProperty);
            double top      = (double)DesignerBoxItem.GetValue(DesignerCanvas.TopProperty);
            double height   = DesignerBoxItem.ActualHeight;
            double width    = DesignerBoxItem.ActualWidth;

            iHaveSlave.NoteTool.DesignerBoxItem.SetValue(DesignerCanvas.LeftProperty, left);
            iHaveSlave.NoteTool.DesignerBoxItem.SetValue(DesignerCanvas.TopProperty, top + height + 2);
            iHaveSlave.NoteTool.DesignerBoxItem.Width = width;

            // A NaN Height means no explicit height was set, so the note gets a default height of
            // 50.
            if (double.IsNaN(iHaveSlave.NoteTool.DesignerBoxItem.Height))
                iHaveSlave.NoteTool.DesignerBoxItem.Height = 50;

            iHaveSlave.NoteTool.DesignerBoxItem.SetValue(Panel.ZIndexProperty, zIndex);

            // Set properties only on first loading
            if (m_firstLoadDone)
                return;

            // First-load defaults for the note: transparent, horizontally aligned, white text.
            iHaveSlave.NoteTool.IsTrasparent = true;
            iHaveSlave.NoteTool.IsHorizontalAlign = true;
            iHaveSlave.NoteTool.ForeColorValue = Brushes.White;
            // The note is hidden unless a saved status said otherwise. With no saved flag
            // IsHiddenSaved is false, so the note is hidden; a saved IsHidden of false makes it
            // visible.
            iHaveSlave.NoteTool.IsHidden = !iHaveSlave.IsHiddenSaved || iHaveSlave.IsHidden;

            m_firstLoadDone = true;
        }

        private void DesignerBoxItemOnSelected(object sender, RoutedEventArgs routedEventArgs)
        {
            if (this is IHaveNoteSlave)
            {
                var iHaveSlave = (IHaveNoteSlave)this;
                if (iHaveSlave.NoteTool == null)
                    return;

                // The IsSelected check stops master and note from reselecting each other
                // endlessly, since selecting either one raises Selected on the other.
                if (!iHaveSlave.NoteTool.DesignerBoxItem.IsSelected)
                {
                    // The selection change is posted after a 1 ms delay and marshalled back to the
                    // UI thread, so it runs after the current Selected handler has returned.
                    Task.Delay(1).ContinueWith((t) =>
                    {
                        Execute.OnUIThread(() =>
                        {
                            iHaveSlave.NoteTool.DesignerBoxItem.IsSelected = true;
                        });
                    });
                }
            }


            // A tool that has a master pulls the master into the selection, mirroring the note
            // selection above.
            if (this is ICanHaveMaster)
            {
                var iHaveMaster = (ICanHaveMaster)this;
                if (iHaveMaster.MasterGenericTool == null)
                    return;

                if (!iHaveMaster.MasterGenericTool.DesignerBoxItem.IsSelected)
                {
                    Task.Delay(1).ContinueWith((t) =>
                    {
                        Execute.OnUIThread(() =>
                        {
                            iHaveMaster.MasterGenericTool.DesignerBoxItem.IsSelected = true;
                        });
                    });
                }
            }



        }

        private void OperatorViewOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only CurrentMode changes are handled; other operator view properties are ignored.
            if (propertyChangedEventArgs == null || propertyChangedEventArgs.PropertyName != "CurrentMode")
                return;

            // Resizing is allowed only in edit mode on an unlocked tool; either condition failing
            // gives ResizeBehaviour.None.
            DesignerBoxItem?.SetValue(DesignerBoxItem.AllowedResizeBehaviourProperty, IsInEditMode && !IsLocked ? ResizeBehaviour.All : ResizeBehaviour.None);

            // HandleSystemModification returns false for IsInEditMode, so switching modes does not
            // mark the document modified.
            NotifyOfPropertyChange(() => IsInEditMode);
        }


        #endregion

        //------------------------------------------------------------------------------------------
        #region Public Methods

        public abstract bool SetValueFromWeb(object value);


        /// <summary>
        /// Copies each key present in the stored status onto the item and leaves absent keys
        /// untouched. It expects a DesignerBoxItem to exist, which is why SetStatus calls it only
        /// when one does. The casts assume doubles for Left, Top, Width and Height, an int for
        /// ZIndex and a bool for IsLocked, matching what GetStatus writes.
        /// </summary>
        public void ApplyStatus()
        {
            if (m_lastStatus.Registry.ContainsKey("Left"))
            {
                var left = ((double)m_lastStatus.Registry["Left"]);
                DesignerBoxItem.SetValue(DesignerCanvas.LeftProperty, left);
            }
            if (m_lastStatus.Registry.ContainsKey("Top"))
            {
                var top = ((double)m_lastStatus.Registry["Top"]);
                DesignerBoxItem.SetValue(DesignerCanvas.TopProperty, top);
            }

            if (m_lastStatus.Registry.ContainsKey("IsLocked"))
            {
                var isLocked = (bool)m_lastStatus.Registry["IsLocked"];
                // This sets the item's own lock, which is separate from the tool's IsLocked
                // restored from PluginLock in SetStatus.
                DesignerBoxItem.SetValue(DesignerBoxItem.IsLockedProperty, isLocked);
            }

            if (m_lastStatus.Registry.ContainsKey("ZIndex"))
            {
                var zindex = ((int)m_lastStatus.Registry["ZIndex"]);
                DesignerBoxItem.SetValue(Panel.ZIndexProperty, zindex);
            }

            if (m_lastStatus.Registry.ContainsKey("Width"))
            {
                var width = ((double)m_lastStatus.Registry["Width"]);
                DesignerBoxItem.Width = width;
            }

            if (m_lastStatus.Registry.ContainsKey("Height"))
            {
                var height = ((double)m_lastStatus.Registry["Height"]);
                DesignerBoxItem.Height = height;
            }

            var slave = this as IHaveNoteSlave;
            if (slave != null)
            {
                if (m_lastStatus.Registry.ContainsKey("SlaveToolId"))
                    slave.SlaveGuid = (Guid)m_lastStatus.Registry["SlaveToolId"];

                if (m_lastStatus.Registry.ContainsKey("SlaveToolIsHidden"))
                {
                    slave.IsHidden = (bool)m_lastStatus.Registry["SlaveToolIsHidden"];
                    slave.IsHiddenSaved = true;
                }

                // Finds the note among the canvas entities through each element's DataContext,
                // matched by SlaveGuid; if none matches, the link is left unset.
                var note = m_operatorView.DesignerBoxEntities.OfType<FrameworkElement>().Select(x => x.DataContext).OfType<NoteTool>().FirstOrDefault(x => x.Id == slave.SlaveGuid);
                if (note != null)
                {
                    slave.SetNoteTool(note);
                    note.SetMasterTool((GenericTool)slave);
                    if(slave.NoteTool!=null)
                        slave.NoteTool.IsHidden = !slave.IsHiddenSaved || slave.IsHidden;
                }
            }

            // Set properties only on first loading
            m_firstLoadDone = true;
            StatusMustBeApplied = false;
        }

        /// <summary>
        /// Without an item the rectangle comes from the stored status, with 0 for any missing key.
        /// With an item, actual size is used, but a value of 0 or NaN (for example before layout
        /// has run) falls back to the declared Width or Height. An unrendered item with ActualWidth
        /// 0 and Width 120 therefore gives width 120.
        /// </summary>
        public Rect GetRect()
        {
            double left;
            double top;
            double width;
            double height;
            if (DesignerBoxItem == null)
            {
                if (m_lastStatus.Registry.TryGetValue("Left", out double m_left))
                    left = m_left;
                else
                    left = 0d;

                if (m_lastStatus.Registry.TryGetValue("Top", out double m_top))
                    top = m_top;
                else
                    top = 0d;

                if (m_lastStatus.Registry.TryGetValue("Width", out double m_width))
                    width = m_width;
                else
                    width = 0d;

                if (m_lastStatus.Registry.TryGetValue("Height", out double m_height))
                    height = m_height;
                else
                    height = 0d;
            }
            else
            {
                left = (double)DesignerBoxItem.GetValue(DesignerCanvas.LeftProperty);
                top = (double)DesignerBoxItem.GetValue(DesignerCanvas.TopProperty);

                width = DesignerBoxItem.ActualWidth;
                if(width == 0 || double.IsNaN(width))
                {
                    width = DesignerBoxItem.Width;
                }

                height = DesignerBoxItem.ActualHeight;
                if (height == 0 || double.IsNaN(height))
                {
                    height = DesignerBoxItem.Height;
                }
            }

            return new Rect(new Point(left, top), new Size(width, height));
        }
        /// <summary>
        /// PluginLock holds the tool's IsLocked, while IsLocked holds the item's lock, and the two
        /// can differ outside edit mode. Width and Height prefer an explicit size and use the
        /// actual size when none is set. With neither an item nor a pending status, only Id, Type
        /// and PluginLock are written.
        /// </summary>
        public virtual BaseStatus GetStatus(StatusOperation operation = StatusOperation.ReadStatus)
        {
            var status = new BaseStatus();
            status.Id = m_Id.ToString();
            status.Registry["Type"] = this.GetType().ToString();
            status.Registry["PluginLock"] = IsLocked;

            if (DesignerBoxItem != null)
            {
                status.Registry["Left"] = DesignerBoxItem.GetValue(DesignerCanvas.LeftProperty);
                status.Registry["Top"] = DesignerBoxItem.GetValue(DesignerCanvas.TopProperty);

                status.Registry["IsLocked"] = DesignerBoxItem.GetValue(DesignerBoxItem.IsLockedProperty);
                status.Registry["ZIndex"] = DesignerBoxItem.GetValue(Panel.ZIndexProperty);

                status.Registry["Width"] = double.IsNaN(DesignerBoxItem.Width) ? DesignerBoxItem.ActualWidth : DesignerBoxItem.Width;
                status.Registry["Height"] = double.IsNaN(DesignerBoxItem.Height) ? DesignerBoxItem.ActualHeight : DesignerBoxItem.Height;

                if (this is IHaveNoteSlave && ((IHaveNoteSlave)this).NoteTool != null)
                {
                    status.Registry["SlaveToolId"] = ((IHaveNoteSlave)this).NoteTool.Id;
                    status.Registry["SlaveToolIsHidden"] = ((IHaveNoteSlave)this).NoteTool.IsHidden;
                }
            }
            else if(StatusMustBeApplied)
            {
                // A tool whose item does not exist yet passes its stored layout straight through,
                // so saving before display does not lose it.
                status.Registry["Left"] = m_lastStatus.Registry["Left"];
                status.Registry["Top"] = m_lastStatus.Registry["Top"];

                status.Registry["IsLocked"] = m_lastStatus.Registry["IsLocked"];
                status.Registry["ZIndex"] = m_lastStatus.Registry["ZIndex"];

                status.Registry["Width"] = m_lastStatus.Registry["Width"];
                status.Registry["Height"] = m_lastStatus.Registry["Height"];

                var iHaveNote = this as IHaveNoteSlave;

                if (iHaveNote != null)
                {
                    // A live note link takes precedence; otherwise any stored slave id and hidden
                    // flag are carried over.
                    if (iHaveNote.NoteTool != null)
                    {
                        status.Registry["SlaveToolId"] = iHaveNote.NoteTool.Id;
                        status.Registry["SlaveToolIsHidden"] = iHaveNote.NoteTool.IsHidden;
                    }
                    else
                    {
                        if (m_lastStatus.Registry.ContainsKey("SlaveToolId"))
                        {
                            status.Registry["SlaveToolId"] = m_lastStatus.Registry["SlaveToolId"];
                        }

                        if (m_lastStatus.Registry.ContainsKey("SlaveToolIsHidden"))
                        {
                            status.Registry["SlaveToolIsHidden"] = m_lastStatus.Registry["SlaveToolIsHidden"];
                        }
                    }
                }
            }

            return status;
        }




        /// <summary>
        /// Steps run in order: identity, then tool lock, then slave link data, then storing the
        /// status and either applying it now or deferring it. Guid.Parse throws if status.Id is not
        /// a GUID. A change to IsLocked here raises a notification, which marks the document
        /// modified.
        /// </summary>
        public virtual void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.ReadStatus)
        {
            m_Id = Guid.Parse(status.Id);

            if (status.Registry.ContainsKey("PluginLock"))
            {
                var pluginLocked = (bool) status.Registry["PluginLock"];
                IsLocked = pluginLocked;
            }

            IHaveNoteSlave slave;

            if ((slave = this as IHaveNoteSlave) != null)
            {
                if (status.Registry.ContainsKey("SlaveToolId"))
                    slave.SlaveGuid = (Guid) status.Registry["SlaveToolId"];

                if (status.Registry.ContainsKey("SlaveToolIsHidden"))
                {
                    slave.IsHidden = (bool) status.Registry["SlaveToolIsHidden"];
                    slave.IsHiddenSaved = true;
                }
            }

            m_lastStatus = status;
            if (DesignerBoxItem != null)
                ApplyStatus();
            else StatusMustBeApplied = true;
        }

        /// <summary>
        /// Derived tools can override this to treat more property changes as modifications; here
        /// only IsLocked returns true.
        /// </summary>
        protected virtual bool HandleSystemModification(string propertyName)
        {
            if (propertyName.Equals("IsInEditMode"))
            {
                return false;
            }
            else if (propertyName.Equals("IsLocked"))
            {
                return true;
            }

            return false;
        }

        public void DeselectSlave()
        {
            if (this is IHaveNoteSlave)
            {
                var iHaveSlave = (IHaveNoteSlave)this;
                if (iHaveSlave.NoteTool == null)
                    return;

                // Deferred to the UI thread like the selection in DesignerBoxItemOnSelected.
                Task.Delay(1).ContinueWith((t) =>
                {
                    Execute.OnUIThread(() =>
                    {
                        iHaveSlave.NoteTool.DesignerBoxItem.IsSelected = false;
                    });
                });
            }
        }

        /// <summary>
        /// ElementType is the short class name, while GetStatus records the full type name. Without
        /// an item, values come from the stored status if there is one; with neither, only type and
        /// guid are set.
        /// </summary>
        public virtual Web.Dto.OwElementDto GetElementDto()
        {
            var dto = new Web.Dto.OwElementDto
            {
                ElementType = GetType().Name,
                Guid = Id
            };

            if (DesignerBoxItem == null)
            {
                if (m_lastStatus != null)
                {
                    var keys = m_lastStatus.Registry;
                    if (keys.ContainsKey("Left"))
                    {
                        dto.X = (double)keys["Left"];
                    }
                    if (keys.ContainsKey("Top"))
                    {
                        dto.Y = (double)keys["Top"];
                    }
                    if (keys.ContainsKey("ZIndex"))
                    {
                        dto.ZIndex = (int)keys["ZIndex"];
                    }

                    if (keys.ContainsKey("Width"))
                    {
                        dto.Width = (double)keys["Width"];

                    }
                    if (keys.ContainsKey("Height"))
                    {
                        dto.Height = (double)keys["Height"];
                    }
                }
            }
            else
            {
                // Actual size is used when positive, otherwise the declared size, which may be NaN
                // if none was set.
                dto.Height = DesignerBoxItem.ActualHeight > 0 ? DesignerBoxItem.ActualHeight : DesignerBoxItem.Height; 
                dto.Width  = DesignerBoxItem.ActualWidth > 0 ? DesignerBoxItem.ActualWidth : DesignerBoxItem.Width;
                dto.X = (double)DesignerBoxItem.GetValue(DesignerCanvas.LeftProperty); ;
                dto.Y = (double)DesignerBoxItem.GetValue(DesignerCanvas.TopProperty);
                dto.ZIndex = (int)DesignerBoxItem.GetValue(Panel.ZIndexProperty); 
            }


            return dto;
        }

        /// <summary>
        /// Outside edit mode the event is marked handled, which for a context-menu opening event
        /// stops the menu from showing; in edit mode it is left alone.
        /// </summary>
        public void OnMouseRightClick(ContextMenuEventArgs e)
        {
            if (!IsInEditMode)
            {
                e.Handled = true;
            }
        }
        public void SelectSlaveAndUpdatePositions()
        {
            if (this is IHaveNoteSlave)
            {
                var iHaveSlave = (IHaveNoteSlave)this;
                if (iHaveSlave.NoteTool == null)
                    return;

                Task.Delay(1).ContinueWith((t) =>
                {
                    Execute.OnUIThread(() =>
                    {
                        iHaveSlave.NoteTool.DesignerBoxItem.IsSelected = true;
                        // Rerunning the load logic realigns the note under its master; after first
                        // load only position, width, default height and z-index are redone.
                        DesignerBoxItemLoaded(this,null);
                    });
                });
            }
        }

        /// <summary>
        /// The operator view handler is always removed, while the item handlers are removed only
        /// when an item is attached.
        /// </summary>
        public virtual void Unregister()
        {
            m_operatorView.PropertyChanged         -= OperatorViewOnPropertyChanged;
            if (DesignerBoxItem == null)
                return;
            DesignerBoxItem.Selected            -= DesignerBoxItemOnSelected;
            DesignerBoxItem.MouseLeftButtonUp   -= MouseLeftButtonUp;
            DesignerBoxItem.Loaded              -= DesignerBoxItemLoaded;
            DesignerBoxItem.ContextMenuClosing  -= DesignerBoxItemOnContextMenuClosing;
            DesignerBoxItem.ContextMenuOpening  -= DesignerBoxItemOnContextMenuOpening;
        }

        #endregion
    }
}
