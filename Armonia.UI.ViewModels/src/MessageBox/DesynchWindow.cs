/*
 * A window view model that lists desynchronized entities and lets the user pick, per item, whether
 * to read or send. A handler on the collection subscribes to each added item's property changes.
 * Together, the collection and item handlers keep the select-all flags, the command availability
 * and CanDoApply current. A static factory exported through MEF creates the window, or, while the
 * static reference is set, adds further items to the existing window and returns null. Applying
 * runs on the UI dispatcher, forces synchronization for each entity by its chosen action, empties
 * the list and closes. CanClose refuses until Applied is set, and it clears the static reference.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Armonia.Common;
using DalroVio.MVVM.Windows.MessageBoxes;
using Caliburn.Micro;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.Windows.Input;

namespace Armonia.UI.ViewModels.MessageBox
{
    public class DesynchWindow : LocalizableScreen, IAdvancedWindow, ILocalized
    {
        #region Properties

        private bool m_allReadSelected;
        /// <summary>
        /// True when every item has DoRead set; evaluateAllSelect recomputes it, and for an empty
        /// list All yields true. Setting it alone does not touch the items; ReadAllCommand does.
        /// </summary>
        public bool AllReadSelected
        {
            set
            {
                if (m_allReadSelected == value) return;

                m_allReadSelected = value;
                NotifyOfPropertyChange(() => AllReadSelected);
            }
            get
            {
                return m_allReadSelected;
            }
        }

        private bool m_allSendSelected;
        /// <summary>
        /// Same rule as AllReadSelected, applied to DoSend.
        /// </summary>
        public bool AllSendSelected
        {
            set
            {
                if (m_allSendSelected == value) return;

                m_allSendSelected = value;
                NotifyOfPropertyChange(() => AllSendSelected);
            }
            get
            {
                return m_allSendSelected;
            }
        }

        /// <summary>
        /// Set only by applyResolutions; CanClose lets the window close only after it becomes true.
        /// </summary>
        public bool Applied { get; private set; }

        private bool m_canDoApply;
        public bool CanDoApply
        {
            get { return m_canDoApply; }
            set
            {
                if(m_canDoApply == value) return;

                m_canDoApply = value;
                NotifyOfPropertyChange(() => CanDoApply);
                // ApplyCommand's predicate reads CanDoApply, so the button state must be refreshed
                // whenever this value changes.
                this.ApplyCommand.RaiseCanExecuteChanged();
            }
        }

        public IDelegateCommand ClearCommand { get; private set; }

        public IDelegateCommand ApplyCommand { get; private set; }

        /// <summary>
        /// The boolean parameter becomes the new DoRead value of every item.
        /// </summary>
        public IDelegateCommand<bool> ReadAllCommand { get; private set; }

        public IDelegateCommand<bool> SendAllCommand { get; private set; }

        /// <summary>
        /// Gets the desynch items.
        /// </summary>
        public BindableCollection<DesynchEntityWrapper> DesyncItems { get; private set; }

        public IViewAware Parent
        {
            get { return GetParent() as IViewAware; }
            // SetParent is overridden below and throws for any value that is not an IViewAware.
            set { SetParent(value); }
        }
        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="DesynchWindow" /> class.
        /// </summary>
        /// <param name="desyncItem">The desynch item.</param>
        /// <param name="title">The title.</param>
        public DesynchWindow(DesynchEntityWrapper desyncItem, String title = null)
        {
            DisplayName = title ?? String.Empty;

            DesyncItems = new BindableCollection<DesynchEntityWrapper>();

            Applied = false;
            // Writes the field instead of the property, because the property setter calls
            // ApplyCommand, which is only created a few lines below.
            m_canDoApply = false;

            // Clear, read-all and send-all are enabled only while the list is non-empty; apply
            // depends on CanDoApply.
            ClearCommand = new DelegateCommand(clearExecuted, () => this.DesyncItems.Count > 0);
            ApplyCommand = new DelegateCommand(DoApply, () => this.CanDoApply);
            ReadAllCommand = new DelegateCommand<bool>(readAllExecuted, param => this.DesyncItems.Count > 0);
            SendAllCommand = new DelegateCommand<bool>(sendAllExecuted, param => this.DesyncItems.Count > 0);

            // Subscribed before AddItem so the first item also gets its PropertyChanged hook and
            // the flags get evaluated.
            this.DesyncItems.CollectionChanged += onDesynchItemsCollectionChanged;

            // AddItem ignores null and non-wrapper values, so the window can start with an empty
            // list.
            AddItem(desyncItem);
        }

        /// <summary>
        /// Called when collection of <see cref="DesyncItems"/> changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void onDesynchItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Added wrappers are hooked and removed ones unhooked, so removed items stop driving
            // this window's flags.
            if (e.NewItems != null)
            {
                foreach (DesynchEntityWrapper item in e.NewItems)
                {
                    item.PropertyChanged += onItemPropertyChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (DesynchEntityWrapper item in e.OldItems)
                {
                    item.PropertyChanged -= onItemPropertyChanged;
                }
            }

            // The three count-based predicates may change with every add or remove, so their
            // buttons are refreshed here.
            ReadAllCommand.RaiseCanExecuteChanged();
            SendAllCommand.RaiseCanExecuteChanged();
            ClearCommand.RaiseCanExecuteChanged();

            evaluateAllSelect();

            CanDoApply = whatAboutApply();
        }

        private void onItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is DesynchEntityWrapper)) return;

            // Only these three properties affect the select-all flags or apply availability; other
            // changes are ignored.
            if (e.PropertyName.Equals("DoRead") ||
                e.PropertyName.Equals("DoSend") ||
                e.PropertyName.Equals("WhatToDo"))
            {
                evaluateAllSelect();
                CanDoApply = whatAboutApply();
            }
        }

        /// <summary>
        /// Executes the <see cref="ClearCommand"/>.
        /// </summary>
        private void clearExecuted()
        {
            // Each assignment raises the item's change handler, so the flags are re-evaluated item
            // by item.
            foreach (var item in DesyncItems)
            {
                item.DoSend = false;
                item.DoRead = false;
            }
        }

        #region Factory Automagical creation

        /// <summary>
        /// Creates the window, or adds the item to the window already open
        /// </summary>
        /// <param name="item">The window content item.</param>
        /// <param name="title">The window title.</param>
        [Export(typeof(CreateDesynchWindow))]
        static IAdvancedWindow createDesynchWindow(object item, String title)
        {
            // The same lock guards applyResolutions and CanClose, which also touch the static
            // window reference.
            lock (m_desynchWindowCreationLocker)
            {
                if (m_advancedWindow != null)
                {
                    m_advancedWindow.AddItem(item as DesynchEntityWrapper);
                    // A null return tells the caller that no new window was created because the
                    // item joined the open one.
                    return null;
                }

                m_advancedWindow = new DesynchWindow(item as DesynchEntityWrapper, title);
                return m_advancedWindow;
            }
        }
        readonly static object m_desynchWindowCreationLocker = new object();
        static IAdvancedWindow m_advancedWindow;

        #endregion Factory Automagical creation

        #region Helpers

        /// <summary>
        /// Evaluates all select.
        /// </summary>
        private void evaluateAllSelect()
        {
            // Example: DoSend values true and false give AllSendSelected false; both true give
            // true.
            AllSendSelected = this.DesyncItems.All(p => p.DoSend);
            AllReadSelected = this.DesyncItems.All(p => p.DoRead);
        }

        /// <summary>
        /// Executes the <see cref="ReadAllCommand"/> with the specified param.
        /// </summary>
        /// <param name="param">The parameter.</param>
        private void readAllExecuted(bool param)
        {
            foreach (var item in DesyncItems)
                item.DoRead = param;
        }

        /// <summary>
        /// Executes the <see cref="SendAllCommand"/> with the specified parameter.
        /// </summary>
        /// <param name="param">The parameter.</param>
        private void sendAllExecuted(bool param)
        {
            foreach (var item in DesyncItems)
                item.DoSend = param;
        }
        #endregion

        public CultureInfo Culture
        {
            get { return this.GetCurrentCulture(); }
        }

        protected override void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture)
        {
            base.OnCultureChanged(oldCulture, newCulture);

            NotifyOfPropertyChange(() => Culture);
        }

        protected override bool SetParent(object value)
        {
            // Null fails this check too and throws.
            if (!(value is IViewAware))
                throw new InvalidOperationException(string.Format("The parent of a {0} can only be a {1}", GetType(), typeof(IViewAware)));

            return base.SetParent(value);
        }

        public void DoApply()
        {
            // Checked again because DoApply is public and can be invoked directly, bypassing the
            // command's predicate.
            if (!this.CanDoApply) return;

            // Invoke runs applyResolutions synchronously on the UI thread, which owns the bound
            // collection.
            Application.Current.Dispatcher.Invoke(applyResolutions);
        }

        public void AddItem(Object item)
        {
            DesynchEntityWrapper desItem = item as DesynchEntityWrapper;
            if (desItem == null)
                return;

            // Duplicates are detected by Entity.Id: a second wrapper for an entity already listed
            // is dropped.
            if (DesyncItems.All(d => d.Entity.Id != desItem.Entity.Id))
                DesyncItems.Add(desItem);
        }

        private bool whatAboutApply()
        {
            // Returns true only for a non-empty list in which every item has an action other than
            // None. For example, actions Read and None give false.
            if (this.DesyncItems == null) return false;
            if (this.DesyncItems.Count == 0) return false;

            foreach (DesynchEntityWrapper item in DesyncItems)
            {
                if (item.WhatToDo == DesyncAction.None)
                    return false;
            }
            return true;
        }

        private void applyResolutions()
        {
            using (DalroVio.Windows.Input.CursorHandler.SetCursor(Cursors.Wait))
            {
                lock (m_desynchWindowCreationLocker)
                {
                    DesyncItems.ForEach(item =>
                    {
                        bool? force;
                        // Read marks data as modified and forces with false, Send forces with
                        // true, and any other action passes null.
                        switch (item.WhatToDo)
                        {
                            case DesyncAction.Read:
                                IoC.Get<DalroVio.Entities.IModificationManager>().SetIsModified(true, true);
                                force = false;
                                break;

                            case DesyncAction.Send:
                                force = true;
                                break;

                            default:
                                force = null;
                                break;
                        }

                        var entity = item.Entity as SynchronizableEntity;
                        // Only exits the lambda, so entities that are not SynchronizableEntity are
                        // skipped and the loop continues.
                        if (entity == null)
                            return;

                        DalroVio.Diagnostics.Logging.LogManager.WriteInformation($"Entity {entity.Name} ({entity.UniqueId}) desynchronization resolved with a {item.WhatToDo.ToString().ToLowerInvariant()}");
                        entity.ForceSynchronization(force);
                    });

                    Applied = true;

                    // Removes from a snapshot so the collection is not modified while being
                    // enumerated; each removal unhooks the item through the collection handler.
                    var itemsCopy = this.DesyncItems.ToList();

                    foreach (var item in itemsCopy)
                        this.DesyncItems.Remove(item);

                    try
                    {
                        // A NotSupportedException from TryClose is swallowed so the apply still
                        // counts as finished.
                        this.TryClose();
                    }
                    catch (NotSupportedException)
                    {
                    }
                }
            }
        }

        public override void CanClose(Action<bool> callback)
        {
            if (Applied)
                base.CanClose(callback);
            else
                callback(false);

            // Runs whether or not closing was allowed, so after a refused close the next factory
            // call builds a new window.
            lock (m_desynchWindowCreationLocker)
            {
                m_advancedWindow = null;
            }
        }
    }
}
