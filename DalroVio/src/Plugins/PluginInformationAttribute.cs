using System;

namespace DalroVio.Plugins
{
   /// <summary>
   /// Attribute used to define an internal plugin
   /// </summary>
   [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
   public class PluginInformationAttribute : Attribute
   {
      private string m_version = string.Empty;

      public string Name { get; }

      public string Description { get; set; } = string.Empty;

      public Guid Guid { get; }

      public string Author { get; set; } = string.Empty;

      public string Version
      {
         get { return m_version; }
         set
         {
            // Constructing a Version validates the format and throws before the field is assigned,
            // so an invalid value leaves the previous version in place.
            new Version(value);
            m_version = value;
         }
      }

      public string Signature { get; set; } = string.Empty;

      /// <summary>
      /// Gets the type (must inherit Plugin class)
      /// </summary>
      public Type BaseType { get; }

      /// <summary>
      /// Gets or sets the plugin's load priority
      /// </summary>
      public int LoadPriority { get; set; }

      /// <summary>
      /// Creates the attribute
      /// </summary>
      /// <param name="guid">The guid of the plugin</param>
      /// <param name="name">The display name of the plugin</param>
      /// <param name="baseType">Type base (must inherit Plugin)</param>
      /// <exception cref="ArgumentException">If the name is empty</exception>
      /// <exception cref="ArgumentNullException">If the baseType is empty</exception>
      public PluginInformationAttribute(string guid, string name, Type baseType)
      {
         // Description, Author and Signature default to empty, but Name has no default and must be
         // given.
         if (string.IsNullOrEmpty(name))
         {
            throw new ArgumentException("The string cannot be null or empty", nameof(name));
         }

         if (baseType == null)
         {
            throw new ArgumentNullException(nameof(baseType));
         }

         // Also accepts Plugin itself and any deeper descendant, not only direct subclasses.
         if (!typeof(Plugin).IsAssignableFrom(baseType))
         {
            throw new ArgumentException("The base type should inherit from " + typeof(Plugin), nameof(baseType));
         }

         // Parsed last, so name and type errors are reported first; a null or malformed guid
         // throws here.
         Guid = new Guid(guid);
         Name = name;
         BaseType = baseType;
      }
   }
}
