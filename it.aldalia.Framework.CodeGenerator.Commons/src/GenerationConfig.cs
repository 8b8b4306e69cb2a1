using System;
using System.Collections.Generic;

namespace it.aldalia.Framework.CodeGenerator.Commons {
  /// <summary>
  /// Configuration to be used to generate code, so that a fine grained
  /// selection can be done in the generation of entities.
  /// <code>
  /// GenerationConfig c = new GenerationConfig(new [] {typeof(Foo).FullName, typeof(Bar).FullName});
  /// c.ToBeGenerated[typeof(Foo).FullName, Layer.BIZ] = true;
  /// c.ToBeGenerated[typeof(Foo).FullName, Layer.DAO] = true;
  /// c.ToBeGenerated[typeof(Bar).FullName, Layer.DTO] = true;
  /// c.ToBeGenerated[typeof(Foo).FullName, Layer.Proxy] = true;
  /// _dao.Generate(c);
  /// </code>
  /// </summary>
  public class GenerationConfig : System.MarshalByRefObject {
    private ToBeGeneratedSettings _toBeGenerated;
    private List<string> _typeNames;
    /// <summary>
    /// Constructs an instance of the class targeting the classes passed as inputs.
    /// The <see cref="ToBeGenerated" /> property can then be used to specify for a
    /// specific layer if to generate the layer class for this type.
    /// </summary>
    public GenerationConfig(IEnumerable<string> typeNames) {
      // The names are copied into a new list, so later changes to the caller's sequence do not
      // affect this configuration.
      _typeNames = new List<string>(typeNames);
      // Every type gets an empty layer map up front; the indexer only accepts these names.
      _toBeGenerated = new ToBeGeneratedSettings(_typeNames);
    }
    /// <summary>
    /// Contains a series of dictionaries :
    /// The key of the dictionary is tyoe name of a domain class.
    /// The content of the dictionary is a map with key, the layer, and
    /// the value is a falg telling if the class with that type should or
    /// might not be generated.
    /// </summary>
    public ToBeGeneratedSettings ToBeGenerated {
      get { return _toBeGenerated; }
    }
    /// <summary>
    /// The readonly list of types affected by this configuration
    /// </summary>
    public IList<string> TypeNames {
      // A read-only wrapper over the same list is returned on every call, so callers cannot add or
      // remove types.
      get { return _typeNames.AsReadOnly(); }
    }
    /// <summary>
    /// Structure used to configure a series of properties of this object on a per type and per
    /// layer basis.
    /// The index operator allows to access a call level into the structure.
    /// First succesive access at the level of the types (so that
    /// the right element of the fist level can be selected)
    /// and then to the layer level (so that the right element of the second level
    /// can be selected).
    /// <code>
    /// GenerationConfig.ToBeGeneratedSettings ts = ...;
    /// bool shouldIDoThis = ts[typeof(Foo).FullName, Layer.BIZ];
    /// bool shouldNotIDoThat = ts[typeof(Bar).FullName, Layer.DAO];
    /// bool shouldIDoThatInNoCase = ts[typeof(Car).FullName, Layer.ServiceProxy];
    /// ts[typeof(Foo).FullName, Layer.BIZ] = true;
    /// ts[typeof(Bar).FullName, Layer.DAO] = false;
    /// ts[typeof(Car).FullName, Layer.ServiceProxy] = true;
    /// </code>
    /// </summary>
    public class ToBeGeneratedSettings : System.MarshalByRefObject {
      /// <summary>
      /// A layer absent from a type's inner map means false; only true values are ever stored.
      /// </summary>
      private Dictionary<string, Dictionary<Layer, bool>> _settings = new Dictionary<string, Dictionary<Layer, bool>>();
      internal ToBeGeneratedSettings(IEnumerable<string> typeNames) {
        foreach (string e in typeNames) {
          _settings.Add(e, new Dictionary<Layer, bool>());
        }
      }
      /// <summary>
      /// The value for the specified type name for the specified layer
      /// </summary>
      public bool this[string typeName, Layer layer] {
        get {
          bool output;
          // An unknown type name throws KeyNotFoundException, while an unset layer for a known
          // type reads as false.
          return _settings[typeName].TryGetValue(layer, out output) ? output : false;
        }
        set {
          // Assigning false removes the entry instead of storing it, which keeps the inner maps
          // holding only enabled layers.
          if (value) {
            _settings[typeName][layer] = value;
          } else {
            // Removing a layer that was never set does nothing, so assigning false twice is
            // harmless.
            _settings[typeName].Remove(layer);
          }
        }
      }
      /// <summary>
      /// All the layers
      /// </summary>
      public List<Layer> Layers {
        // The list is rebuilt on every read and holds each layer that is enabled for at least one
        // type, once, in first-seen order. For example, Foo with BIZ and Bar with BIZ and DTO
        // gives [BIZ, DTO].
        get {
          List<Layer> l = new List<Layer>();
          foreach (Dictionary<Layer, bool> d in this._settings.Values) {
            foreach (KeyValuePair<Layer, bool> layerBool in d) {
              if (layerBool.Value && !l.Contains(layerBool.Key)) {
                l.Add(layerBool.Key);
              }
            }
          }
          return l;
        }
      }
    }
  }

}
