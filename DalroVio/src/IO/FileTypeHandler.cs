using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DalroVio.Extensions;

namespace DalroVio.IO
{
    /// <summary>
    /// Define an abstraction file type handler that can
    /// read and write files to and from the .NET object
    /// model.
    /// </summary>
    ///
    /// <remarks>
    /// <para>
    /// Each supported file type <a href="AF076543-E604-4EE6-AE22-6A677DCF8A51">File Type</a>, an instance of this type,
    /// is added to <see cref="FileTypeManager"/>,
    /// by calling <see cref="FileTypeManager.Add"/>, to be
    /// resolved for export and import opperations.
    /// </para>
    ///
    /// <para>
    /// This class does not directly handle IO and is designed
    /// to support being implemented by other types in support
    /// of a particular file type.
    /// </para>
    /// </remarks>
    public class FileTypeHandler : IFileTypeHandler
    {
        private readonly FileTypeExportHandler        m_export;
        private readonly FilterDialogExtractor        m_filterDialogExtractor;
        private readonly FileTypeImportHandler        m_import;
        private readonly Type[]                       m_supportedDataTypes;

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="FileTypeHandler"/> type.
        /// </summary>
        ///
        /// <param name="extension"><paramref name="extension"/> The file name extension that matches files of this
        /// type, ex: ".MAF".</param>
        /// <param name="name"><paramref name="name"/> The name of the file type, ex "Metadata".</param>
        /// <param name="import"><paramref name="import"/>The <see cref="FileTypeImportHandler"/> used to handle import.</param>
        /// <param name="export"><paramref name="export"/>The <see cref="FileTypeExportHandler"/> used to handle export.</param>
        /// <param name="supportedTypes"><paramref name="supportedTypes"/>The time types supported by this instance.</param>
        ///
        /// <exception cref="ArgumentException"><paramref name="extension"/> is null or string.Empty.</exception>
        /// <exception cref="ArgumentException"><paramref name="name"/> is null or string.Empty.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="supportedTypes"/> is null.</exception>
        public FileTypeHandler(string extension, string name, FileTypeImportHandler import, FileTypeExportHandler export,
                               params Type[] supportedTypes) : this(extension, name, import, export, null, supportedTypes) {}

        /// <summary>
        /// Initializes a new instance of the <see cref="FileTypeHandler"/> type.
        /// </summary>
        ///
        /// <param name="extension"><paramref name="extension"/> The file name extension that matches files of this
        /// type, ex: ".MAF".</param>
        /// <param name="name"><paramref name="name"/> The name of the file type, ex "Metadata".</param>
        /// <param name="import"><paramref name="import"/>The <see cref="FileTypeImportHandler"/> used to handle import.</param>
        /// <param name="export"><paramref name="export"/>The <see cref="FileTypeExportHandler"/> used to handle export.</param>
        /// <param name="filterDialogExtractor">The <see cref="FilterDialogExtractor"/> used to extract the file dialog prompt filter, given a <see cref="FileDialogType"/>.</param>
        /// <param name="supportedTypes"><paramref name="supportedTypes"/>The time types supported by this instance.</param>
        ///
        /// <exception cref="ArgumentException"><paramref name="extension"/> is null or string.Empty.</exception>
        /// <exception cref="ArgumentException"><paramref name="name"/> is null or string.Empty.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="supportedTypes"/> is null.</exception>
        public FileTypeHandler(string extension, string name, FileTypeImportHandler import, FileTypeExportHandler export,
                               FilterDialogExtractor filterDialogExtractor, params Type[] supportedTypes)
        {
            if(string.IsNullOrEmpty(extension))
            {
                throw new ArgumentException("The extension cannot be null or empty", nameof(extension));
            }
            if(string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("The name cannot be null or empty", nameof(name));
            }
            // Runs before any field is assigned, so a bad type list fails construction with
            // nothing partly set; the purged array, not the caller's, is what gets stored.
            supportedTypes = FileTypeManager._ValidateAndPurgeSupportedTypes(supportedTypes);
            Extension = extension;
            Name = name;
            m_import = import;
            m_export = export;
            // Without an extractor the filter is built from Name and Extension and ignores the
            // dialog type, so open and save get the same text.
            m_filterDialogExtractor = filterDialogExtractor ?? defaultGetDialogFilter;
            m_supportedDataTypes = supportedTypes;
        }

        private string defaultGetDialogFilter(FileDialogType dialogType)
        {
            // With Name "Metadata" and Extension ".MAF" this yields "Metadata (*.MAF)|*.MAF", the
            // label|pattern pair used by file dialog filters.
            return $"{Name} (*{Extension})|*{Extension}";
        }

        #endregion // Construction

        #region Protected Methods

        /// <summary>
        /// Delegates the export opperation to the <see cref="m_export"/>
        /// handler.
        /// </summary>
        ///
        /// <param name="path">The path to be exported to.</param>
        /// <param name="data">The data to export.</param>
        ///
        /// <returns>True of exported, false if not.</returns>
        protected bool Export(string path, object data)
        {
            // The data type is checked before the handler is consulted, so unsupported or null
            // data returns false even when an export handler exists and is never passed to it.
            return IsExportInputValid(data) && m_export != null && m_export(path, data);
        }

        /// <summary>
        /// Delegates the import opperation to the <see cref="m_import"/>
        /// handler.
        /// </summary>
        ///
        /// <param name="path">The path to be imported from.</param>
        /// <param name="dataType">The type of data to import.</param>
        /// <param name="data">The imported data.</param>
        ///
        /// <returns>True if imported, false if not.</returns>
        protected bool Import(string path, Type dataType, [MaybeNullWhen(false)] out object? data)
        {
            // Set first so data is null on every false path, including the ones that stop before
            // the handler runs.
            data = null;
            // The handler's output is checked again after it returns true, so a handler that
            // reports success but yields null or an unassignable object still makes the import
            // fail.
            return IsImportInputValid(dataType) && m_import != null && m_import(path, dataType, out data) &&
                   IsImportOutputValid(dataType, data);
        }

        /// <summary>
        /// Check it the specified <paramref name="dataType"/> is assignable
        /// to any of the supported types in <see cref="m_supportedDataTypes"/>,
        /// returning true if so.
        /// </summary>
        ///
        /// <param name="dataType">The data type to check.</param>
        ///
        /// <returns>True if the specified <paramref name="dataType"/> is supported,
        /// false if not.</returns>
        protected bool IsDataTypeSupported(Type dataType)
        {
            // The check runs from supported type to requested type: with a supported base type,
            // any derived type passes, but asking for a base of a supported type does not. An
            // empty list rejects everything.
            return m_supportedDataTypes.Any(type => type.IsAssignableFrom(dataType));
        }

        /// <summary>
        /// Check if the specified <paramref name="data"/> is
        /// of a supported type via <see cref="IsDataTypeSupported"/>.<br/>
        /// </summary>
        ///
        /// <param name="data">The data to validate before export.</param>
        ///
        /// <returns>True if the specified <paramref name="data"/> input is valid,
        /// false if not.</returns>
        protected bool IsExportInputValid([NotNullWhen(true)] object? data)
        {
            // The runtime type of the object is checked, not its static type, so a derived
            // instance passed through a base-typed variable is judged by what it actually is.
            return data != null && IsDataTypeSupported(data.GetType());
        }

        /// <summary>
        /// Check if the specified <paramref name="dataType"/> is
        /// a supported type via <see cref="IsDataTypeSupported"/>.<br/>
        /// </summary>
        ///
        /// <param name="dataType">The type of data to validate.</param>
        ///
        /// <returns>True if the specified <paramref name="dataType"/> input is valid,
        /// false if not.</returns>
        protected bool IsImportInputValid(Type dataType)
        {
            return IsDataTypeSupported(dataType);
        }

        /// <summary>
        /// Check it the specified <paramref name="data"/> is
        /// a valid output for the specified <paramref name="dataType"/>.<br/>
        /// </summary>
        ///
        /// <param name="dataType">The type of data to validate.</param>
        /// <param name="data">The data to validate.</param>
        ///
        /// <returns>True if the specified <paramref name="dataType"/> input is valid,
        /// false if not.</returns>
        protected static bool IsImportOutputValid(Type dataType, object? data)
        {
            // Null is never a valid import result, even when the requested type is nullable.
            return data != null
                && dataType.IsAssignableFrom(data.GetType());
        }

        #endregion // Protected Methods

        #region Public Methods

        /// <inheritdoc cref="Export(string,object)"/>
        ///
        /// <typeparam name="T">The type of data to export.</typeparam>
        ///
        /// <param name="path"><inheritdoc cref="Export(string,object)"/></param>
        /// <param name="data"><inheritdoc cref="Export(string,object)"/></param>
        ///
        /// <returns><inheritdoc cref="Export(string,object)"/></returns>
        public bool Export<T>(string path, T data)
        {
            // A value type is boxed here. A null reference type becomes null and is rejected by
            // the export check.
            return Export(path, (object)data);
        }

        /// <summary>
        /// Get the filter to use for the specified file type.
        /// </summary>
        ///
        /// <param name="dialogType"></param>
        ///
        /// <returns>A string representing the dialog filter.</returns>
        public string GetDialogFilter(FileDialogType dialogType)
        {
            // Never null, since the constructor falls back to the default extractor.
            return m_filterDialogExtractor(dialogType);
        }

        /// <inheritdoc cref="Import(string,Type,out object?)"/>
        ///
        /// <typeparam name="T"><inheritdoc cref="Import(string,Type,out object?)"/></typeparam>
        ///
        /// <param name="path"><inheritdoc cref="Import(string,Type,out object?)"/></param>
        /// <param name="data"><inheritdoc cref="Import(string,Type,out object?)"/></param>
        ///
        /// <returns><inheritdoc cref="Import(string,Type,out object?)"/></returns>
        public bool Import<T>(string path, [MaybeNullWhen(false)] out T? data)
        {
            // The extra pattern match guards the cast from the boxed result to T. The base Import
            // has already checked assignability to typeof(T).
            if(Import(path, typeof(T), out var box) && box is T t)
            {
                data = t;
                return true;
            }
            // The failure path gives default(T), so for value types data holds zero or an empty
            // struct and not null.
            data = default;
            return false;
        }

        #endregion // Public Methods

        #region Public Properties

        /// <inheritdoc cref="IFileTypeHandler.CanExport"/>
        public bool               CanExport => m_export != null;

        /// <inheritdoc cref="IFileTypeHandler.CanImport"/>
        public bool               CanImport => m_import != null;

        /// <inheritdoc cref="IFileTypeHandler.Extension"/>
        public string Extension { get; }

        /// <inheritdoc cref="IFileTypeHandler.Name"/>
        public string Name { get; }

        /// <inheritdoc cref="IFileTypeHandler.SupportedDataTypes"/>
        public IEnumerable<Type>  SupportedDataTypes => m_supportedDataTypes.AsReadOnly();

        #endregion // Public Properties
    }
}
