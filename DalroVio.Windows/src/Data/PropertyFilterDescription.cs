/*
 * Filters a collection view down to items whose public property named PropertyName equals Value. A
 * change to ItemsType, PropertyName or Value calls NotifyFilterFunctionChanged on the base, which
 * leads to GetFilterFunction being called again for a new delegate. If ItemsType is null, each
 * item is checked by reflection against its own runtime type. If ItemsType is set, an expression
 * tree is compiled once and casts every item to that type. The nested Trigger listens to
 * PropertyChanged on each item and asks for that item to be refreshed when the changed property
 * name matches PropertyName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using DalroVio.Extensions;
using Expression = System.Linq.Expressions.Expression;

namespace DalroVio.Windows.Data
{
    public class PropertyFilterDescription : FilterDescriptionBase
    {
        /// <summary>
        ///     Associated ItemsType Dependency Property
        ///     This property can be used to associate an ItemsType to a given described property.
        /// </summary>
        public static readonly DependencyProperty ItemsTypeProperty =
            DependencyProperty.Register(
                nameof(ItemsType),
                typeof(Type),
                typeof(PropertyFilterDescription),
                new FrameworkPropertyMetadata(default(Type), OnItemsTypeChanged));

        /// <summary>
        ///     Associated PropertyName dependency property
        ///     This property can be used to indicate the property path that contains the value to search on
        /// </summary>
        public static readonly DependencyProperty PropertyNameProperty =
            DependencyProperty.Register(
                nameof(PropertyName),
                typeof(string),
                typeof(PropertyFilterDescription),
                new FrameworkPropertyMetadata(string.Empty, OnPropertyNameChanged));

        /// <summary>
        ///     Associated value dependency property
        ///     This property can be used to indicate the value that must be passed
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                nameof(Value),
                typeof(object),
                typeof(PropertyFilterDescription),
                new FrameworkPropertyMetadata(default, OnValueChanged));

        /// <summary>
        ///     CLR Wrapper for ItemsType, can be used to associate an ItemsType
        ///     with a given described property.
        /// </summary>
        public Type ItemsType
        {
            get => (Type) GetValue(ItemsTypeProperty);
            set => SetValue(ItemsTypeProperty, value);
        }

        /// <summary>
        ///     CLR Wrapper for PropertyName, can be used to indicate a property path
        ///     that will contains the value used for comparison.
        /// </summary>
        public string PropertyName
        {
            get => (string) GetValue(PropertyNameProperty);
            set => SetValue(PropertyNameProperty, value);
        }

        /// <summary>
        ///     CLR Wrapper for Value, can be used to indicate the value that must be
        ///     passed to the filter function.
        /// </summary>
        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }
        public PropertyFilterDescription() {}

        /// <summary>
        /// Values are assigned one by one, so each assignment raises its own change callback and
        /// notifies that the filter function changed.
        /// </summary>
        public PropertyFilterDescription(string propertyName, object value, Type itemsType)
        {
            PropertyName = propertyName;
            Value = value;
            ItemsType = itemsType;
        }




        /// <summary>
        ///     Filter Function Accepting an object as single parameter, returns true if that object
        ///     must be accepted, false if it should be removed from the view.
        /// </summary>
        private static bool Filter(object item, string propertyName, object value)
        {
            // Null items are rejected before any reflection is done.
            if (item == null)
                return false;
            var property = item
                .GetType()
                .GetProperty(
                    propertyName,
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy,
                    true);
            // An item whose type has no such property is rejected. Static object.Equals compares
            // the boxed values, so the types must match as well as the contents: a property of
            // type int holding 5 compared with Value "5" or 5L gives false.
            return property != null && Equals(property.GetValue(item, null), value);
        }

        /// <summary>
        /// The property is resolved once, on itemsType rather than on each item's runtime type, and
        /// the compiled delegate is returned.
        /// </summary>
        private static Func<object, bool> CreateFunctionFromExpression(string propertyName, Type itemsType,
            object value)
        {
            var property = itemsType.GetProperty(propertyName,
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy, true);
            // Unlike Filter, a property that cannot be found here accepts every item instead of
            // rejecting it.
            if (property == null)
                return x => true;
            var returnLabel = Expression.Label(typeof(bool));
            var item = Expression.Parameter(typeof(object), "item");
            // The item is cast to itemsType, so every non-null item in the view must be castable
            // to that type or the delegate throws when it runs. Value is converted to the
            // property's type, and Expression.Equal then compares with that type's equality
            // operator rather than object.Equals.
            var comparison = Expression.Equal(
                Expression.Property(Expression.Convert(item, itemsType), property),
                Expression.Convert(Expression.Constant(value), property.PropertyType));
            // A null item returns false before the cast is reached; otherwise the comparison
            // result is returned through returnLabel. The label's default false is the block's
            // value only if no return is taken.
            return Expression.Lambda<Func<object, bool>>(
                    Expression.Block(
                        Expression.IfThenElse(
                            Expression.Equal(item, Expression.Constant(null)),
                            Expression.Return(returnLabel, Expression.Constant(false), typeof(bool)),
                            Expression.Return(returnLabel, comparison, typeof(bool))
                        ), Expression.Label(returnLabel, Expression.Constant(false))),
                    item).Compile();
        }


        /// <summary>
        /// WPF change callbacks are static, so this one forwards to the instance's virtual handler,
        /// which subclasses can override.
        /// </summary>
        private static void OnItemsTypeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((PropertyFilterDescription) obj).OnItemsTypeChanged(e);
        }

        /// <summary>
        /// The current delegate captured the old ItemsType, so any change must announce that the
        /// filter function is out of date.
        /// </summary>
        protected virtual void OnItemsTypeChanged(DependencyPropertyChangedEventArgs e)
        {
            NotifyFilterFunctionChanged();
        }

        private static void OnPropertyNameChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((PropertyFilterDescription) obj).OnPropertyNameChanged(e);
        }

        /// <summary>
        /// The delegate captured the old property name, so a new one has to be built.
        /// </summary>
        protected virtual void OnPropertyNameChanged(DependencyPropertyChangedEventArgs e)
        {
            NotifyFilterFunctionChanged();
        }

        private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((PropertyFilterDescription) obj).OnValueChanged(e);
        }

        /// <summary>
        /// The delegate captured the old Value, so a new one has to be built.
        /// </summary>
        protected virtual void OnValueChanged(DependencyPropertyChangedEventArgs e)
        {
            NotifyFilterFunctionChanged();
        }

        /// <summary>
        /// The current property values are read once and captured, so later changes take effect
        /// only through a new call after the change notification.
        /// </summary>
        public override Func<object, bool> GetFilterFunction(CollectionViewSource source)
        {
            return CreateFunction(PropertyName, Value, ItemsType, source);
        }

        /// <summary>
        /// A null comparandsType selects per-item reflection; a non-null one selects the compiled
        /// cast-and-compare delegate.
        /// </summary>
        protected virtual Func<object, bool> CreateFunction(string propertyName, object value, Type comparandsType,
            CollectionViewSource source)
        {
            if (comparandsType == null)
                return item => Filter(item, propertyName, value);
            return CreateFunctionFromExpression(propertyName, comparandsType, value);
        }

        /// <summary>
        /// A single trigger per source handles item property changes.
        /// </summary>
        public override IEnumerable<IFilterTrigger> CreateTriggers(CollectionViewSource source)
        {
            yield return new Trigger(this, source);
        }

        /// <summary>
        /// Freezable needs this to create the empty instance that is filled in when the description
        /// is cloned.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new PropertyFilterDescription();
        }

        /// <summary>
        /// Receives item PropertyChanged events through the weak event manager and asks for a
        /// refresh only when the relevant property changed.
        /// </summary>
        protected class Trigger : FilterTriggerBase
        {
            public Trigger(IFilterDescription description, CollectionViewSource collectionViewSource) : base(
                description, collectionViewSource)
            {
            }

            protected override bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
            {
                // PropertyChanged events are handled here and reported as handled; every other
                // manager type goes to the base class.
                if (managerType == typeof(PropertyChangedEventManager))
                {
                    OnItemPropertyChanged(sender, (PropertyChangedEventArgs) e);
                    return true;
                }

                return base.ReceiveWeakEvent(managerType, sender, e);
            }

            protected override void StopListenToItemEvents(object item)
            {
                // An empty property name in the manager covers changes to any property; the name
                // is checked later in OnItemPropertyChanged.
                if (item is INotifyPropertyChanged observableItem)
                    PropertyChangedEventManager.RemoveListener(observableItem, this, string.Empty);
            }
            protected override void StartListenToItemEvents(object item)
            {
                // As with removal, the empty name subscribes to all property changes of the item.
                if (item is INotifyPropertyChanged observableItem)
                    PropertyChangedEventManager.AddListener(observableItem, this, string.Empty);
            }

            protected virtual void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // The name is compared exactly and case-sensitively. If PropertyName is "Name", an
                // event for "Name" refreshes the sender, while one for "name" or a null name does
                // not.
                if (string.Equals(e.PropertyName, ((PropertyFilterDescription) Description).PropertyName))
                    NotifyRefreshRequired(sender);
            }
        }
    }
}
