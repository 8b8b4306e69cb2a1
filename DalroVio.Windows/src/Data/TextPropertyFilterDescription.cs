using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Data;

using DalroVio.Extensions;

using static System.Linq.Expressions.Expression;

namespace DalroVio.Windows.Data;

/// <summary>
/// Represents a filter description capable of filtering a collection view with collection view sources
/// and whose filter function keeps the items whose text property contains a given value.
/// </summary>
public class TextPropertyFilterDescription : FilterDescriptionBase
  {
  private static void OnIgnoreCasingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
    ((TextPropertyFilterDescription)obj).OnIgnoreCasingChanged(e);
    }

  /// <summary>
  /// Reflection path used when no ItemsType is set: the property is looked up on each item's
  /// runtime type, so mixed item types are supported.
  /// </summary>
  private static bool Filter(object item, string propertyName, string value, bool ignoreCase)
    {
    // Null items are always filtered out, even when Value is empty.
    if (item == null)
      return false;

    var p = item.GetType()
      .GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy, true);

    // An empty or null Value keeps every non-null item, so clearing the search shows the whole
    // list.
    if (string.IsNullOrEmpty(value) == false)
      {
      // With a search value set, items lacking the property are excluded.
      if (p != null)
        {
        // A null or non-string property value keeps the item rather than excluding it.
        if (p.GetValue(item, null) is string s)
          {
          // Case is ignored by lowering both sides, so "Hello" with value "ELL" matches. ToLower
          // uses the current culture.
          return ignoreCase ? s.ToLower().Contains(value.ToLower()) : s.Contains(value);
          }
        else
          return true;
        }
      else
        return false;
      }

    return true;
    }

  /// <summary>
  /// Creates the function delegate via expression.
  /// </summary>
  /// <param name="propertyName">Name of the property.</param>
  /// <param name="itemsType">Type of the items.</param>
  /// <param name="value">The value.</param>
  /// <param name="ignoreCase">if set to <c>true</c> [ignore case].</param>
  /// <returns>The compiled filter predicate.</returns>
  private static Func<object, bool> CreateFunctionFromExpression(string propertyName, Type itemsType,
    string value, bool ignoreCase)
    {
    // Typed path: the property is resolved once on ItemsType and the predicate is compiled, so
    // per-item reflection is avoided.
    var p = itemsType.GetProperty(propertyName,
      BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy, true);

    // Unlike the reflection path, a property missing from ItemsType keeps every item instead of
    // excluding them.
    if (p == null)
      return x => true;

    var valRef = Label(typeof(bool));
    var itemParam = Parameter(typeof(object), "item");
    // Each item is cast to ItemsType, so items of an unrelated type throw when the predicate runs.
    // The property type must expose Contains and ToLower for the expression to build.
    var propExpr = Property(Convert(itemParam, itemsType), p);

    System.Linq.Expressions.Expression containsExpr = ignoreCase
      ? Call(Call(propExpr, "ToLower", null), "Contains", null, Call(Constant(value, typeof(string)), "ToLower", null))
      : Call(propExpr, "Contains", null, Constant(value, typeof(string)));

    // OrElse short-circuits, so an empty Value never reads the property. The null check runs
    // before Contains, so a null property value excludes the item instead of throwing.
    containsExpr = OrElse(Call(typeof(string), "IsNullOrEmpty", null, Constant(value, typeof(string))),
      AndAlso(NotEqual(propExpr, Constant(null)), containsExpr));

    // item == null ? false : (string.IsNullOrEmpty(value) || property contains value)
    var block = Block(
      IfThenElse(Equal(itemParam, Constant(null)), Return(valRef, Constant(false), typeof(bool)),
        Return(valRef, containsExpr, typeof(bool))),
      Label(valRef, Constant(false)));

    // The label's default of false is needed to close the block; both branches return before
    // reaching it.
    var lambda = Lambda(block, itemParam);
    // Compilation happens on every GetFilterFunction call, which follows every change to the four
    // properties.
    return (Func<object, bool>)lambda.Compile();
    }

  private static void OnItemsTypeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
    ((TextPropertyFilterDescription)obj).OnItemsTypeChanged(e);
    }

  private static void OnPropertyNameChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
    ((TextPropertyFilterDescription)obj).OnPropertyNameChanged(e);
    }

  private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
    ((TextPropertyFilterDescription)obj).OnValueChanged(e);
    }

  /// <summary>
  ///   Defines the <see cref="ItemsType" /> property
  /// </summary>
  public static readonly DependencyProperty ItemsTypeProperty =
    DependencyProperty.Register(nameof(ItemsType), typeof(Type),
      typeof(TextPropertyFilterDescription), new FrameworkPropertyMetadata(null, OnItemsTypeChanged));

  /// <summary>
  ///   Defines the <see cref="PropertyName" /> property
  /// </summary>
  public static readonly DependencyProperty PropertyNameProperty =
    DependencyProperty.Register(nameof(PropertyName), typeof(string),
      typeof(TextPropertyFilterDescription), new FrameworkPropertyMetadata(string.Empty, OnPropertyNameChanged));

  /// <summary>
  ///   Defines the <see cref="Value" /> property
  /// </summary>
  public static readonly DependencyProperty ValueProperty =
    DependencyProperty.Register(nameof(Value), typeof(string),
      typeof(TextPropertyFilterDescription), new FrameworkPropertyMetadata(null, OnValueChanged));

  /// <summary>
  ///   Defines the <see cref="IgnoreCasing" /> property
  /// </summary>
  public static readonly DependencyProperty IgnoreCasingProperty =
    DependencyProperty.Register(nameof(IgnoreCasing), typeof(bool),
      typeof(TextPropertyFilterDescription), new FrameworkPropertyMetadata(true, OnIgnoreCasingChanged));

  /// <summary>
  ///   Gets or sets the IgnoreCasing value.
  /// </summary>
  public bool IgnoreCasing
    {
    get => (bool)GetValue(IgnoreCasingProperty);
    set => SetValue(IgnoreCasingProperty, value);
    }

  /// <summary>
  ///   Gets or sets the type of the items.
  /// </summary>
  /// <value>
  ///   The type of the items.
  /// </value>
  public Type ItemsType
    {
    get => (Type)GetValue(ItemsTypeProperty);
    set => SetValue(ItemsTypeProperty, value);
    }

  /// <summary>
  ///   Gets or sets the property name.
  /// </summary>
  public string PropertyName
    {
    get => (string)GetValue(PropertyNameProperty);
    set => SetValue(PropertyNameProperty, value);
    }

  /// <summary>
  ///   Gets or sets the value.
  /// </summary>
  public string Value
    {
    get => (string)GetValue(ValueProperty);
    set => SetValue(ValueProperty, value);
    }

  /// <summary>
  ///   Initializes a new instance of the <see cref="TextPropertyFilterDescription" /> class.
  /// </summary>
  public TextPropertyFilterDescription()
    {
    }

  /// <summary>
  ///   Initializes a new instance of the <see cref="TextPropertyFilterDescription" /> class.
  /// </summary>
  public TextPropertyFilterDescription(string propertyName, string value, Type itemsType)
    {
    PropertyName = propertyName;
    Value = value;
    ItemsType = itemsType;
    }

  /// <summary>
  ///   Called when a specified dependency property has changed its value
  /// </summary>
  /// <param name="e">The event data</param>
  protected virtual void OnIgnoreCasingChanged(DependencyPropertyChangedEventArgs e)
    {
    // Any of the four inputs changing invalidates the predicate, so each handler only signals that
    // it must be rebuilt.
    NotifyFilterFunctionChanged();
    }

  /// <summary>
  ///   Called when a specified dependency property has changed its value
  /// </summary>
  /// <param name="e">The event data</param>
  protected virtual void OnItemsTypeChanged(DependencyPropertyChangedEventArgs e)
    {
    NotifyFilterFunctionChanged();
    }

  /// <summary>
  ///   Called when a specified dependency property has changed its value
  /// </summary>
  /// <param name="e">The event data</param>
  protected virtual void OnPropertyNameChanged(DependencyPropertyChangedEventArgs e)
    {
    NotifyFilterFunctionChanged();
    }

  /// <summary>
  ///   Called when a specified dependency property has changed its value
  /// </summary>
  /// <param name="e">The event data</param>
  protected virtual void OnValueChanged(DependencyPropertyChangedEventArgs e)
    {
    NotifyFilterFunctionChanged();
    }

  /// <summary>
  ///   Gets the filter function.
  /// </summary>
  /// <returns>The filter predicate.</returns>
  public override Func<object, bool> GetFilterFunction(CollectionViewSource source)
    {
    // Current property values are passed in, so the returned predicate is a snapshot that later
    // changes do not affect.
    return CreateFunction(PropertyName, Value, IgnoreCasing, ItemsType, source);
    }

  /// <summary>
  ///   Creates the function.
  /// </summary>
  /// <returns>The filter predicate.</returns>
  protected virtual Func<object, bool> CreateFunction(string propertyName, string value,
    bool ignoreCase, Type comparandsType, CollectionViewSource source)
    {
    // Without ItemsType the reflection-based filter is used; with it, the compiled expression is
    // used.
    if (comparandsType == null)
      return item => Filter(item, propertyName, value, ignoreCase);
    return CreateFunctionFromExpression(propertyName, comparandsType, value, ignoreCase);
    }

  /// <summary>
  ///   Creates the triggers.
  /// </summary>
  /// <returns>The triggers refreshing the filter.</returns>
  public override IEnumerable<IFilterTrigger> CreateTriggers(CollectionViewSource source)
    {
    // One trigger per source refreshes items whose filtered property changes.
    yield return new Trigger(this, source);
    }

  /// <summary>
  ///   Creates a new object that is a copy of the current instance.
  /// </summary>
  /// <returns>
  ///   A new object that is a copy of this instance.
  /// </returns>
  protected override Freezable CreateInstanceCore()
    {
    // Freezable cloning needs a fresh instance of the same type; the base Freezable copies the
    // dependency property values onto it.
    return new TextPropertyFilterDescription();
    }

  /// <summary>
  ///   Requests a refresh when the filtered property of an item changes.
  /// </summary>
  protected class Trigger : FilterTriggerBase
    {
    /// <summary>
    ///   Initializes a new instance of the <see cref="FilterTriggerBase" /> class
    /// </summary>
    /// <param name="description">The description.</param>
    /// <param name="collectionViewSource">The collection view source.</param>
    public Trigger(IFilterDescription description, CollectionViewSource collectionViewSource) : base(description,
      collectionViewSource)
      {
      }

    /// <summary>
    ///   When implemented in a derived class, this method is called
    ///   when a listener is added and an event is delivered to the manager.
    /// </summary>
    /// <param name="managerType">The type of the <see cref="T:System.Windows.WeakEventManager" /> calling this method.</param>
    /// <param name="sender">Object that originated the event.</param>
    /// <param name="e">Event data.</param>
    /// <returns>
    ///   true if the listener handled the event; otherwise,
    ///   it should return false.
    /// </returns>
    protected override bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
      {
      // Only property-change events are handled here; other weak events go to the base trigger.
      if (managerType == typeof(PropertyChangedEventManager))
        {
        OnItemPropertyChanged(sender, (PropertyChangedEventArgs)e);
        return true;
        }

      return base.ReceiveWeakEvent(managerType, sender, e);
      }

    /// <summary>
    ///   When derived, stops listening to item events
    /// </summary>
    /// <param name="item">The item.</param>
    protected override void StopListenToItemEvents(object item)
      {
      // Must use the same empty property name as the AddListener call, or the listener stays
      // registered.
      if (item is INotifyPropertyChanged pcItem) PropertyChangedEventManager.RemoveListener(pcItem, this, string.Empty);
      }

    /// <summary>
    ///   When derived, starts listening to item events
    /// </summary>
    /// <param name="item">The item.</param>
    protected override void StartListenToItemEvents(object item)
      {
      // An empty property name subscribes to every property change; the name is compared in
      // OnItemPropertyChanged.
      if (item is INotifyPropertyChanged pcItem) PropertyChangedEventManager.AddListener(pcItem, this, string.Empty);
      }

    /// <summary>
    ///   Called when one of the items has its property changed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
    protected virtual void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
      // Only a change to the filtered property refreshes the item. An event naming all properties
      // (empty name) matches only when PropertyName is also empty.
      if (string.Equals(e.PropertyName, ((TextPropertyFilterDescription)Description).PropertyName))
        NotifyRefreshRequired(sender);
      }
    }
  }
