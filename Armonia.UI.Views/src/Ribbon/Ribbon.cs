/*
 * Code-behind for the application's SandRibbon-based ribbon view: it builds the quick item lists
 * when an IRibbon model becomes the data context, and shows a custom right-click menu for adding
 * items to, or removing them from, the quick access toolbar, moving it and minimizing the ribbon.
 * The minimized state and each unique quick item's visibility and priority are written to
 * RibbonLayout.xml when the application exits. They are read back into a Guid-keyed cache on
 * Loaded. Cached values are applied to matching items when the file is read and whenever new items
 * appear in the potential list, and each entry is removed once used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using Armonia.UI.Ribbon;
using Armonia.UI.Views.Integration;
using Divelements.SandRibbon;
using DalroVio.Windows;
using DalroVio.Windows.Extensions;
using ItemsControl = System.Windows.Controls.ItemsControl;
using Separator = System.Windows.Controls.Separator;
using Expression = System.Linq.Expressions.Expression;

namespace Armonia.UI.Views.Ribbon
{
    public partial class Ribbon
    {
        /// <summary>
        /// Read-only dependency property; only the private setter, through the key, can change it,
        /// and it holds a DefaultQuickItemsCollection or null.
        /// </summary>
        private static readonly DependencyPropertyKey DefaultQuickItemsSourcePropertyKey = DependencyProperty.RegisterReadOnly("DefaultQuickItemsSource", typeof(IEnumerable), typeof(Ribbon), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty DefaultQuickItemsSourceProperty = DefaultQuickItemsSourcePropertyKey.DependencyProperty;

        /// <summary>
        /// Holds the QuickItemsCollection for the current model, or null when the data context is
        /// not an IRibbon.
        /// </summary>
        private static readonly DependencyPropertyKey QuickItemsSourcePropertyKey = DependencyProperty.RegisterReadOnly("QuickItemsSource", typeof(IEnumerable), typeof(Ribbon), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty QuickItemsSourceProperty = QuickItemsSourcePropertyKey.DependencyProperty;

        /// <summary>
        /// Compiled once per type in the static constructor and shared by all ribbons.
        /// </summary>
        private static readonly Func<ContextPopup, UIElement, bool> m_Launch;

        /// <summary>
        /// RibbonLayout.xml in the host application's data directory, used for both reading and
        /// writing.
        /// </summary>
        private readonly string m_RibbonLayoutFilePath;
        /// <summary>
        /// Saved quick item settings by Guid, waiting for an item with that Guid to appear.
        /// </summary>
        private readonly Dictionary<Guid, QuickItemCache> m_LayoutCache;

        /// <summary>
        /// Replaced on each data context change; the layout save enumerates it.
        /// </summary>
        private PotentialQuickItemsCollection m_PotentialQuickItems;

        static Ribbon()
        {
            // The ContextPopup.Launch method is not public,
            // so we use a delegate compiled from a LINQ expression.

            var contextPopup = Expression.Parameter(typeof(ContextPopup), "contextPopup");
            var justifyElement = Expression.Parameter(typeof(UIElement), "justifyElement");

            // The target method must be an instance method, taking a UIElement and a bool, found
            // by name; the bool argument is always false. If it cannot be found, GetMethod returns
            // null and building the call fails during type initialization.
            var launch = Expression.Call(contextPopup, typeof(ContextPopup).GetMethod("Launch", BindingFlags.NonPublic | BindingFlags.Instance), justifyElement, Expression.Constant(false, typeof(bool)));

            m_Launch = Expression.Lambda<Func<ContextPopup, UIElement, bool>>(launch, contextPopup, justifyElement).Compile();
        }

        /// <summary>
        /// A right-click on a gallery button whose gallery is a RibbonGallery is treated as a click
        /// on the gallery itself; any other element is used as it is.
        /// </summary>
        private static UIElement GetContextMenuTarget(UIElement originalElement)
        {
            var galleryButton = originalElement as GalleryButton;
            if (galleryButton != null && galleryButton.Gallery is RibbonGallery)
            {
                return galleryButton.Gallery;
            }

            return originalElement;
        }

        /// <summary>
        /// Takes the first FrameworkElement that FindUp yields for the target, and succeeds only
        /// when that element's DataContext is an ICanBeQuickItem.
        /// </summary>
        private static bool TryGetQuickableItem(UIElement target, out ICanBeQuickItem item)
        {
            item = null;
            var quickableUIElement = target.FindUp<FrameworkElement>().FirstOrDefault();
            if (quickableUIElement != null)
            {
                item = quickableUIElement.DataContext as ICanBeQuickItem;
                return item != null;
            }

            return false;
        }

        public IEnumerable DefaultQuickItemsSource
        {
            get
            {
                return (IEnumerable)GetValue(DefaultQuickItemsSourceProperty);
            }

            private set
            {
                SetValue(DefaultQuickItemsSourcePropertyKey, value);
            }
        }


        public IEnumerable QuickItemsSource
        {
            get
            {
                return (IEnumerable)GetValue(QuickItemsSourceProperty);
            }

            private set
            {
                SetValue(QuickItemsSourcePropertyKey, value);
            }
        }

        public Ribbon()
        {
            InitializeComponent();
            // The quick item lists are built from the model, so they are rebuilt whenever the data
            // context changes.
            DataContextChanged += OnDataContextChanged;
            PreviewMouseRightButtonUp += OnRibbonPreviewMouseRightButtonUp;

            // Update the SandRibbon attached property.

            var descriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(IsMinimizedProperty, typeof(Ribbon));
            // Mirrors the ribbon's IsMinimized into SandRibbon's attached IsMinimized on this
            // element. DependencyPropertyDescriptor.AddValueChanged keeps a strong reference to
            // the handler.
            descriptor.AddValueChanged(this, (s, e) => SandRibbon.SetIsMinimized(this, IsMinimized));

            // Saved and cached quick item settings.

            m_LayoutCache = new Dictionary<Guid, QuickItemCache>();
            var app = Caliburn.Micro.IoC.Get<DalroVio.MVVM.Interfaces.IHostApplication>();
            m_RibbonLayoutFilePath = System.IO.Path.Combine(app.Info.AppDataDirectory, "RibbonLayout.xml");
            // Runs before any layout is loaded, so whatever it does to the file is what
            // LoadRibbonLayout reads.
            Armonia.Common.Settings.SettingsHelper.TryResetDefaultSettings(m_RibbonLayoutFilePath);

            // Loaded can fire more than once for the same element; each time the file is read
            // again into the cache.
            Loaded += OnLoaded;
            // Subscribes to the application's Exit event, so the layout is saved once when the
            // application shuts down.
            Application.Current.Exit += OnExit;
        }

        #region Event Handlers

        private void OnExit(object sender, ExitEventArgs e)
        {
            SaveRibbonLayout();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            LoadRibbonLayout(m_RibbonLayoutFilePath);
        }

        /// <summary>
        /// Overwrites the file with a RibbonState element holding IsMinimized and one QuickItem
        /// element per unique potential item. For example, an item with a DateTime priority is
        /// written with PriorityType="System.DateTime" and the value serialized as a child element.
        /// Any exception is swallowed.
        /// </summary>
        private void SaveRibbonLayout()
        {
            try
            {
                var settings = new System.Xml.XmlWriterSettings { Indent = true };
                using (var writer = System.Xml.XmlWriter.Create(m_RibbonLayoutFilePath, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("RibbonState");
                    writer.WriteAttributeString("IsMinimized", IsMinimized.ToString());

                    // Without a model only IsMinimized is written; cached entries not yet applied
                    // to an item are not written either.
                    if (m_PotentialQuickItems != null)
                    {

                        // Items must implement IUnique because the Guid is the key used to match
                        // them when loading.
                        ICanBeQuickItem[] array = m_PotentialQuickItems.OfType<ICanBeQuickItem>().Where(x => x is DalroVio.MVVM.Interfaces.IUnique).ToArray();
                        foreach (var item in array)
                        {
                            writer.WriteStartElement("QuickItem");
                            writer.WriteAttributeString("Guid", ((DalroVio.MVVM.Interfaces.IUnique)item).Guid.ToString());
                            writer.WriteAttributeString("IsVisible", item.IsQuickItem.ToString());

                            // A null priority writes neither PriorityType nor a child element, and
                            // loading then leaves the priority null.
                            if (item.QuickItemPriority != null)
                            {
                                writer.WriteAttributeString("PriorityType", item.QuickItemPriority.GetType().FullName);

                                var serializer = DalroVio.Xml.Serialization.XmlSerializerCache.Default.GetSerializer(item.QuickItemPriority.GetType());
                                serializer.Serialize(writer, item.QuickItemPriority);
                            }

                            writer.WriteEndElement();
                        }
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
            }
            catch (Exception)
            {
                // Nothing to do for now
            }
        }

        /// <summary>
        /// Reads the file into the cache and applies it to items already present. A differing
        /// IsMinimized flips the ribbon through ToggleMinimize, and each QuickItem element with a
        /// valid Guid becomes a cache entry. Errors end the read silently, and entries read before
        /// the error stay cached.
        /// </summary>
        private void LoadRibbonLayout(string settingsFile)
        {
            // 
            // Workaround for the clunky 'IsMinimized' functionality.
            // It has to be initialized and set for every Ribbon control.
            // 
            try
            {
                if (System.IO.File.Exists(settingsFile))
                {
                    using (var reader = new System.Xml.XmlTextReader(settingsFile))
                    {
                        // No XmlResolver, so external references in the file are not resolved.
                        reader.XmlResolver = null;
                        while (reader.Read())
                        {
                            if (reader.NodeType == System.Xml.XmlNodeType.Element)
                            {
                                if (string.Equals(reader.Name, "RibbonState"))
                                {
                                    bool flag;
                                    // Toggling happens only when the parsed value differs, because
                                    // ToggleMinimize flips the current state rather than setting a
                                    // value.
                                    if (bool.TryParse(reader["IsMinimized"], out flag) && flag != IsMinimized)
                                    {
                                        ToggleMinimize();
                                    }
                                }
                                else if (string.Equals(reader.Name, "QuickItem"))
                                {
                                    Guid guid;
                                    if (System.Guid.TryParse(reader["Guid"], out guid))
                                    {
                                        bool isVisible;
                                        // A missing or unparsable attribute leaves isVisible
                                        // false.
                                        bool.TryParse(reader["IsVisible"], out isVisible);

                                        IComparable comparable = null;
                                        string value = reader["PriorityType"];
                                        if (value != null)
                                        {
                                            // The saved name is a full type name without an
                                            // assembly name, so Type.GetType finds it only in the
                                            // calling assembly or mscorlib; otherwise the priority
                                            // stays null.
                                            Type type = Type.GetType(value, throwOnError: false);

                                            if (type != null)
                                            {
                                                // An empty QuickItem element has no serialized
                                                // value; the Read moves the reader into the
                                                // element's content so the serializer can read it.
                                                if (!reader.IsEmptyElement)
                                                {
                                                    reader.Read();

                                                    var serializer = DalroVio.Xml.Serialization.XmlSerializerCache.Default.GetSerializer(type);
                                                    comparable = serializer.Deserialize(reader) as IComparable;
                                                }
                                            }
                                        }

                                        // A later element with the same Guid replaces the earlier
                                        // entry.
                                        m_LayoutCache[guid] = new QuickItemCache(isVisible, comparable);
                                    }
                                }
                            }
                        }
                    }

                    // Applies the cache to items already present; items that appear later are
                    // matched through the collection change handler.
                    UpdateQuickItems(m_PotentialQuickItems);
                }
            }
            catch (Exception)
            {
                // Nothing to do for now
            }
        }

        private void OnPotentialQuickItemCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only newly added items are checked against the cache; for a Reset NewItems is null
            // and nothing is applied.
            UpdateQuickItems(e.NewItems);
        }

        /// <summary>
        /// For each unique quick item with a cache entry, the saved priority is set before the
        /// visibility flag. When IsQuickItem becomes true, QuickItemsCollection then sees a
        /// non-null priority and keeps it instead of stamping the current time. Each entry is
        /// removed after use, so it is applied at most once.
        /// </summary>
        private void UpdateQuickItems(IEnumerable enumerable)
        {
            if (enumerable != null)
            {

                ICanBeQuickItem[] array = enumerable.OfType<ICanBeQuickItem>().Where(x => x is DalroVio.MVVM.Interfaces.IUnique).ToArray();
                foreach (var item in array)
                {
                    var id = ((DalroVio.MVVM.Interfaces.IUnique)item).Guid;
                    QuickItemCache cache;
                    if (m_LayoutCache.TryGetValue(id, out cache))
                    {
                        item.QuickItemPriority = cache.Priority;
                        item.IsQuickItem = cache.IsVisible;

                        m_LayoutCache.Remove(id);
                    }
                }
            }
        }

        private void OnRibbonPreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            var dependencyObject = e.OriginalSource as DependencyObject;
            if (dependencyObject != null)
            {
                // Inside the toolbar the menu is for the clicked button; elsewhere it is for the
                // nearest RibbonControl.
                bool inToolBarContext = dependencyObject.FindUp<ToolBar>().Any();

                FrameworkElement uiElement = inToolBarContext
                    ? dependencyObject.FindUp<Button>().FirstOrDefault()
                    : dependencyObject.FindUp<RibbonControl>().FirstOrDefault();

                if (uiElement != null)
                {
                    UIElement target = GetContextMenuTarget(uiElement);
                    if (target != null)
                    {
                        var popup = ContextPopup.GetPopup(uiElement);
                        // Elements that already have their own ContextPopup keep it; the custom
                        // menu is shown only when there is none, and the event counts as handled
                        // only if it was launched.
                        if (popup == null)
                        {
                            e.Handled = ShowCustomizeToolBarContextMenu(target, uiElement);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds and launches the customize menu for a target, returning whether it was shown. The
        /// entries depend on the ribbon. With no toolbar there is only minimize. With customizing
        /// disallowed there are the position toggle and minimize. Otherwise there are add and
        /// remove for the clicked item, the default quick items, the position toggle and minimize.
        /// The repeated check adds a separator only after a non-separator entry, so the menu never
        /// starts with one or shows two in a row.
        /// </summary>
        private bool ShowCustomizeToolBarContextMenu(UIElement target, UIElement justifyElement)
        {
            var existingPopup = RibbonPopup.GetPopup(target as FrameworkElement);
            if (existingPopup != null && existingPopup.TemplatedParent == ToolBar)
            {
                // If we are inside a popup, don't show the context menu. Usually you don't right-click
                // in a popup, but the RibbonControls that are inside the ribbon control (like Bar and CommandGroup)
                // are handled wrongly (probably a bug in SandRibbon)
                return false;
            }

            var contextPopup = new ContextPopup();

            #region Populate the menu

            var menu = new CustomMenu();
            // The menu is attached to the popup first and filled in afterwards.
            contextPopup.Items.Add(menu);
            if (ToolBar == null)
            {
                // minimize the ribbon
                if (menu.Items.Count != 0 && !(menu.Items[menu.Items.Count - 1] is Separator))
                {
                    menu.Items.Add(new Separator());
                }

                menu.Items.Add(new MinimizeTheRibbonMenuItem(this));
            }
            else
            {
                if (!AllowCustomize)
                {
                    // toggle the position because customizing
                    // the quick access toolbar is disallowed
                    if (menu.Items.Count != 0 && !(menu.Items[menu.Items.Count - 1] is Separator))
                    {
                        menu.Items.Add(new Separator());
                    }

                    menu.Items.Add(new ToggleToolBarPositionMenuItem(this));

                    // minimize the ribbon
                    if (menu.Items.Count != 0 && !(menu.Items[menu.Items.Count - 1] is Separator))
                    {
                        menu.Items.Add(new Separator());
                    }

                    menu.Items.Add(new MinimizeTheRibbonMenuItem(this));
                }
                else
                {
                    ICanBeQuickItem potentialQuickItem;
                    if (TryGetQuickableItem(target, out potentialQuickItem))
                    {
                        // Remove appears only for items already on the toolbar, while Add always
                        // appears and is disabled by the inverted IsQuickItem binding, so it is
                        // greyed out while the item is on the toolbar.
                        if (potentialQuickItem.IsQuickItem)
                        {
                            menu.Items.Add(new RemoveFromQuickAccessToolBarMenuItem(this, potentialQuickItem));
                        }

                        var menuItem = new AddToQuickAccessToolBarMenuItem(this, potentialQuickItem);
                        menuItem.SetBinding(MenuItem.IsEnabledProperty, potentialQuickItem, new PropertyPath("IsQuickItem"), DalroVio.Controls.Converters.NotBooleanConverter.Default, null, System.Windows.Data.BindingMode.Default);
                        menu.Items.Add(menuItem);
                    }

                    var items = DefaultQuickItemsSource;
                    if (items != null)
                    {
                        if (menu.Items.Count != 0 && !(menu.Items[menu.Items.Count - 1] is Separator))
                        {
                            menu.Items.Add(new Separator());
                        }

                        // The default quick items are shown as one embedded ItemsControl using the
                        // DATA_DefaultQuickItem template; FindResource throws if that key cannot
                        // be found.
                        var cvs = new DalroVio.Windows.Data.AdvancedCollectionViewSource { Source = items };
                        var itemsControl = new ItemsControl { FocusVisualStyle = null, Focusable = false };
                        itemsControl.SetBinding(ItemsControl.ItemsSourceProperty, cvs, null, null, null, System.Windows.Data.BindingMode.Default);
                        itemsControl.ItemTemplate = this.FindResource("DATA_DefaultQuickItem") as DataTemplate;
                        menu.Items.Add(itemsControl);
                    }

                    if (menu.Items.Count != 0 && !(menu.Items[menu.Items.Count - 1] is Separator))
                    {
                        menu.Items.Add(new Separator());
                    }

                    menu.Items.Add(new ToggleToolBarPositionMenuItem(this));

                    if (menu.Items.Count != 0 && !(menu.Items[menu.Items.Count - 1] is Separator))
                    {
                        menu.Items.Add(new Separator());
                    }

                    menu.Items.Add(new MinimizeTheRibbonMenuItem(this));
                }
            }

            #endregion

            // The launch result becomes the right-click event's Handled value.
            return menu.Items.Count != 0 && m_Launch(contextPopup, justifyElement);
        }

        /// <summary>
        /// Disposes the lists built for the previous model and detaches from the old potential
        /// list, then builds new ones for an IRibbon data context or clears all three otherwise.
        /// The cache is applied right away to the new potential list, so saved settings reach the
        /// new model's items.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var quickItemCollection = QuickItemsSource as QuickItemsCollection;
            if (quickItemCollection != null)
            {
                quickItemCollection.Dispose();
            }

            var defaultQuickItemCollection = DefaultQuickItemsSource as DefaultQuickItemsCollection;
            if (defaultQuickItemCollection != null)
            {
                defaultQuickItemCollection.Dispose();
            }

            if (m_PotentialQuickItems != null)
            {
                m_PotentialQuickItems.CollectionChanged -= OnPotentialQuickItemCollectionChanged;
            }

            var model = e.NewValue as IRibbon;
            if (model != null)
            {
                QuickItemsSource = new QuickItemsCollection(model);
                DefaultQuickItemsSource = new DefaultQuickItemsCollection(model);
                m_PotentialQuickItems = new PotentialQuickItemsCollection(model);
                // Subscribed after the constructor has filled the list, so the items present at
                // construction are handled by the UpdateQuickItems call below.
                m_PotentialQuickItems.CollectionChanged += OnPotentialQuickItemCollectionChanged;
                UpdateQuickItems(m_PotentialQuickItems);
            }
            else
            {
                QuickItemsSource = null;
                DefaultQuickItemsSource = null;
                m_PotentialQuickItems = null;
            }
        }

        #endregion

    }
}
