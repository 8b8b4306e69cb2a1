/*
 * Carries one plugin's metadata as a serializable value, so PluginToken can pass it across
 * AppDomain calls such as the instancer's creation. Every field is readonly and set once by the
 * constructor.
 */
using System;

namespace DalroVio.Plugins
{
    [Serializable]
    internal class _PluginTokenProxy
    {
        #region Constructors
        /// <summary>
        /// The baseTypeFullName argument is stored as the assembly-qualified name, and PluginToken
        /// resolves it with Type.GetType, which fails unless the name can be found.
        /// </summary>
        public _PluginTokenProxy(string assemblyFile, string assemblyFullName, string typeFullName, Guid guid, string name, string baseTypeFullName, string description, string author, Version version, string signature, int loadPriority)
        {
            m_AssemblyFile = assemblyFile;
            m_AssemblyFullName = assemblyFullName;
            m_TypeFullName = typeFullName;
            m_Guid = guid;
            m_BaseTypeAssemblyQualifiedName = baseTypeFullName;
            m_Name = name;
            m_Version = version;
            m_Description = description;
            m_Author = author;
            m_Signature = signature;
            m_LoadPriority = loadPriority;
        }
        #endregion
        #region Fields
        private readonly string m_AssemblyFile;
        private readonly string m_AssemblyFullName;
        private readonly string m_Author;
        private readonly string m_BaseTypeAssemblyQualifiedName;
        private readonly string m_Description;
        private readonly Guid m_Guid;
        private readonly string m_Name;
        private readonly string m_Signature;
        private readonly string m_TypeFullName;
        private readonly Version m_Version;
private readonly int m_LoadPriority;
        #endregion
        #region Properties
        public string AssemblyFile => m_AssemblyFile;

        public string AssemblyFullName => m_AssemblyFullName;

        public string TypeFullName => m_TypeFullName;

        public string BaseTypeAssemblyQualifiedName => m_BaseTypeAssemblyQualifiedName;

        public Guid Guid => m_Guid;

        public string Name => m_Name;

        public string Description => m_Description;

        public string Author => m_Author;

        public Version Version => m_Version;

        public string Signature => m_Signature;

        public int LoadPriority => m_LoadPriority;
        #endregion
        #region Methods
        public override string ToString()
        {
            // Gives the assembly full name in brackets, then the GUID, the name in parentheses and
            // the version, e.g. "(Demo) ver.1.0" for a plugin named Demo at version 1.0.
            return @"[" + m_AssemblyFullName + @"] " + m_Guid + @" (" + m_Name + @") ver." + m_Version;
        }
        #endregion
    }
}
