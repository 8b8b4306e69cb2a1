using System;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Windows.Data
{
  /// <summary>
  /// Class TypeFilterDescription.
  /// </summary>
  public class TypeFilterDescription : FilterDescriptionBase
    {
    private static void OnTypeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
      {
      ((TypeFilterDescription)obj).OnTypeChanged(e);
      }

    /// <summary>
    ///   Defines the <see cref="Type" /> property
    /// </summary>
    public static readonly DependencyProperty TypeProperty =
      DependencyProperty.Register(nameof(Type), typeof(Type),
        typeof(TypeFilterDescription), new FrameworkPropertyMetadata(typeof(object), OnTypeChanged));

    /// <summary>
    ///   Gets or sets the type.
    /// </summary>
    /// <value>
    ///   The type.
    /// </value>
    public Type Type
      {
      get => (Type)GetValue(TypeProperty);
      set => SetValue(TypeProperty, value);
      }

    /// <summary>
    ///   Initializes a new instance of the <see cref="TypeFilterDescription" /> class.
    /// </summary>
    public TypeFilterDescription()
      {
      }

    /// <summary>
    ///   Initializes a new instance of the <see cref="TypeFilterDescription" /> class.
    /// </summary>
    /// <param name="type">The type.</param>
    public TypeFilterDescription(Type type)
      {
      Type = type;
      }

    /// <summary>
    ///   Called when a specified dependency property has changed its value
    /// </summary>
    /// <param name="e">The event data</param>
    protected virtual void OnTypeChanged(DependencyPropertyChangedEventArgs e)
      {
      NotifyFilterFunctionChanged();
      }

    /// <summary>
    ///   Gets the filter function.
    /// </summary>
    /// <returns>The filter predicate.</returns>
    public override Func<object, bool> GetFilterFunction(CollectionViewSource source)
      {
      // A null Type keeps every item. The default, typeof(object), keeps every non-null item.
      if (Type == null)
        return x => true;
      // Type is read each time the predicate runs, not captured. IsAssignableFrom keeps derived
      // types and implementers, e.g. Type = Shape keeps a Rectangle.
      return x => x != null && Type.IsAssignableFrom(x.GetType());
      }

    /// <summary>
    ///   Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>
    ///   A new object that is a copy of this instance.
    /// </returns>
    protected override Freezable CreateInstanceCore()
      {
      // Freezable cloning requires an instance of the concrete type; the Type value is copied by
      // the base.
      return new TypeFilterDescription();
      }
    }
  }
