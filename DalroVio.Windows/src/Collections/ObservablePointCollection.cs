using System.Collections.Generic;
using System.Windows;

using DalroVio.Extensions;

namespace DalroVio.Windows.Collections
{
  /// <summary>
  /// A simple, observable point collection.
  /// </summary>
  public class ObservablePointCollection : DalroVio.Collections.ObjectModel.SimpleObservableCollection<Point>
    {
    /// <summary>
    /// Initializes a new instance of the <see cref="ObservablePointCollection"/> class.
    /// </summary>
    public ObservablePointCollection()
      {
      }

    /// <summary>
    /// Initializes a new instance of the <see cref="ObservablePointCollection"/> class.
    /// </summary>
    /// <param name="collection">The initial points.</param>
    public ObservablePointCollection(IEnumerable<Point> collection) : base(collection.AsList(), true)
      {
      }

    /// <summary>
    /// Initializes a new instance of the <see cref="ObservablePointCollection"/> class.
    /// </summary>
    /// <param name="list">The initial points.</param>
    public ObservablePointCollection(IList<Point> list) : base(list, true)
      {
      }
    }
  }
