/*
 * Controls which types BinaryFormatter may write or read by checking each one against an
 * allow-list of primitive types, generic-type name prefixes and types marked
 * VersionAgnosticSerializable. It also maps renamed types between old and current names through
 * SerializationBinderHelper. A single shared instance is used, and the Add methods extend its
 * lists for every later caller.
 */
using System.Collections.Generic;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using System.Runtime.Serialization;
using System;
using System.Reflection;
using System.Linq;

namespace DalroVio.Serialization {
  public sealed class VersionAgnosticSerializationBinder : SerializationBinder {
    private readonly HashSet<Type> m_validTypes;
    private readonly List<string> m_validTypeStarting;
    public static VersionAgnosticSerializationBinder Default => Instancer._Instance;

    private VersionAgnosticSerializationBinder() {
      m_validTypes = new HashSet<Type>() {
        typeof(byte),
        typeof(sbyte),
        typeof(short),
        typeof(ushort),
        typeof(int),
        typeof(uint),
        typeof(long),
        typeof(ulong),
        typeof(float),
        typeof(double),
        typeof(decimal),
        typeof(char),
        typeof(string),
        typeof(object),
        typeof(bool),
        typeof(Guid),
        typeof(Uri),
      };

      m_validTypeStarting = new List<string>() {
        "System.Collections.Generic.Dictionary`",
        "System.Collections.Generic.List`",
        "System.Collections.Generic.KeyValuePair`",
        "System.Tuple`",
        "System.Nullable`",
        "System.Collections.Generic.HashSet`",
        "System.Collections.Generic.GenericEqualityComparer`",
      };
    }

    /// <summary>
    /// Generic arguments are checked first and recursively. So List&lt;Foo&gt; is rejected when Foo
    /// is not allowed, even though its name starts with an allowed prefix, while
    /// Dictionary&lt;string, int&gt; passes because both arguments are in the set and its name
    /// matches the Dictionary prefix. Arrays such as int[] match neither the set nor a prefix and
    /// are rejected.
    /// </summary>
    private bool canBeSerialized(Type typeToSerialize) {

      // If there is at least one generic type that's prevented then the type won't be serialized
      if(typeToSerialize.IsGenericType && typeToSerialize.GenericTypeArguments.Any(genericTypeArgument => !canBeSerialized(genericTypeArgument))) {
        return false;
      }

      // The attribute is not inheritable, so a derived type must carry it itself.
      if(typeToSerialize.GetCustomAttribute<VersionAgnosticSerializableAttribute>() != null) {
        return true;
      }

      if(m_validTypes.Contains(typeToSerialize)) {
        return true;
      }

      // Prefix matching is ordinal and case-sensitive, and a null FullName, as with generic
      // parameters, counts as no match.
      if (typeToSerialize.FullName?.StartsWithAny(StringComparison.Ordinal, m_validTypeStarting) == true) {
        return true;
      }      

      return false;
    }

    public void AddValidStartName(string name) {

      if(m_validTypeStarting.Contains(name)) {
        return;
      }
      m_validTypeStarting.Add(name);
    }

    public void AddValidType(Type type) {
      if(m_validTypes.Contains(type)) {
        return;
      }
      m_validTypes.Add(type);
    }
    public override void BindToName(Type serializedType, out string? assemblyName, out string? typeName) {
      // .NET writes a string-keyed dictionary's default comparer as StringEqualityComparer, which
      // it cannot read back; it is written as the comparer .NET Framework wrote, which both read.
      if (serializedType.FullName == "System.Collections.Generic.StringEqualityComparer") {
        serializedType = typeof(EqualityComparer<>).Assembly.GetType("System.Collections.Generic.GenericEqualityComparer`1").MakeGenericType(typeof(string));
      }
      // A disallowed type aborts the whole Serialize call with SerializationException.
      if(!canBeSerialized(serializedType)) {
        throw new SerializationException($"The type {serializedType} can't be serialized");
      }

      // A type mapped to an older name is written under that old assembly and type name; otherwise
      // the type's current full names are written.
      if (SerializationBinderHelper.TryGetOldTypeFromNewTypeName(serializedType, out var oldAssemblyName, out var oldTypeName)) {
        assemblyName = oldAssemblyName;
        typeName = oldTypeName;
      }
      else {
        assemblyName = serializedType.Assembly.FullName ?? string.Empty;
        typeName = serializedType.FullName ?? string.Empty;
      }
    }

    public override Type BindToType(string assemblyName, string typeName) {
      // Lookup order is the exact qualified name first, then the helper's mapping from old names,
      // then a search of already loaded assemblies by simple name.
      var type = Type.GetType(Assembly.CreateQualifiedName(assemblyName, typeName)) ?? SerializationBinderHelper.TryGetNewTypeFromOldTypeName(assemblyName, typeName);
      if(type == null) {
        var simpleAssemblyName = assemblyName.Split(',').FirstOrDefault();

        if (string.IsNullOrEmpty(simpleAssemblyName)) {
          throw new InvalidOperationException("Cannot retrieve assembly name from string '" + assemblyName + "'");
        }

        var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(assembly => assembly.GetName().Name?.Equals(simpleAssemblyName) ?? false);

        if (assembly == null) {
          throw new InvalidOperationException("The requested assembly '" + simpleAssemblyName + "' was not found");
        }

        type = assembly.GetType(typeName);
      }

      if (type == null)
      {
        LogManager.WriteError($"Cannot bind requested type '{assemblyName}, {typeName}'");
        throw new SerializationException($"Cannot bind requested type '{assemblyName}, {typeName}'");
      }

      // Deserialized types pass the same allow-list as written ones, and each failure is logged
      // before throwing.
      if (!canBeSerialized(type)) {
        LogManager.WriteError($"The type '{assemblyName}, {typeName}' can't be deserialized");
        throw new SerializationException($"The type '{assemblyName}, {typeName}' can't be deserialized");
      }

      return type;
    }

    /// <summary>
    /// The nested holder makes the runtime's type initializer create the shared instance, and only
    /// once.
    /// </summary>
    private static class Instancer {
      internal static readonly VersionAgnosticSerializationBinder _Instance = new VersionAgnosticSerializationBinder();
    }
  }
}
