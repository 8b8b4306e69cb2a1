/*
 * Each trigger keeps the definition it came from and watches, through weak PropertyChanged
 * subscriptions, any item that implements INotifyPropertyChanged. A change whose name equals the
 * definition's PropertyName asks for a refresh for that item, whatever property the sort
 * description itself uses.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Windows.Data
{
    /// <summary>
    /// Lets a sort re-run when a property other than the sort key changes, such as one the key
    /// depends on.
    /// </summary>
    public class PropertySortTriggerDefinition : SortTriggerDefinitionBase
    {
        /// <summary>
        /// Defaults to empty, so an item raising PropertyChanged with an empty name matches it,
        /// while one raising null does not.
        /// </summary>
        public static readonly DependencyProperty PropertyNameProperty = DependencyProperty.Register(nameof(PropertyName), typeof(string), typeof(PropertySortTriggerDefinition), new FrameworkPropertyMetadata(string.Empty));

        public string PropertyName
        {
            get { return (string)GetValue(PropertyNameProperty); }
            set { SetValue(PropertyNameProperty, value); }
        }

        public override ISortTrigger CreateTrigger(ISortDescription description, CollectionViewSource source)
        {
            return new Trigger(this, description, source);
        }

        /// <summary>
        /// Freezable cloning calls this to get a blank instance of the same type before copying
        /// values.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new PropertySortTriggerDefinition();
        }

        protected class Trigger : SortTriggerBase
        {
            private readonly PropertySortTriggerDefinition m_Definition;

            public Trigger(PropertySortTriggerDefinition definition, ISortDescription description, CollectionViewSource source) : base(description, source)
            {
                // Checked here because OnItemPropertyChanged reads m_Definition.PropertyName on
                // every change with no further guard.
                if (definition == null)
                {
                    throw new ArgumentNullException(nameof(definition));
                }

                m_Definition = definition;
            }

            protected override bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
            {
                // Only property-change events are handled here. Returning true reports them as
                // handled, and any other manager's events go to the base.
                if (managerType == typeof(PropertyChangedEventManager))
                {
                    OnItemPropertyChanged(sender, (PropertyChangedEventArgs)(object)e);

                    return true;
                }
                else
                {
                    return base.ReceiveWeakEvent(managerType, sender, e);
                }
            }

            protected override void StopListenToItemEvents(object item)
            {
                if (item is INotifyPropertyChanged npc)
                {
                    // The name must match the one used in StartListenToItemEvents, or the removal
                    // finds no subscription.
                    PropertyChangedEventManager.RemoveListener(npc, this, string.Empty);
                }
            }

            protected override void StartListenToItemEvents(object item)
            {
                if (item is INotifyPropertyChanged npc)
                {
                    // string.Empty subscribes to every property change, and filtering by name
                    // happens in OnItemPropertyChanged.
                    PropertyChangedEventManager.AddListener(npc, this, string.Empty);
                }
            }

            protected virtual void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // This compares with the definition's PropertyName, not the description's. It runs
                // on the raising thread with no dispatcher hop.
                if (string.Equals(e.PropertyName, m_Definition.PropertyName))
                {
                    NotifyRefreshRequired(sender);
                }
            }
        }
    }
}
