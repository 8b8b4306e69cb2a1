namespace DalroVio.Audio.Extensions.EQCurves.Curves
{
    using CurvesOperations.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using DalroVio.Extensions;
    using Graphics;


    /// <summary>
    ///   The Imported Custom EQ Curve.
    /// </summary>
    public class ImportedEQCurve : CustomEQCurve
    {
        private string m_name;
        private string m_storedFilePath;

        public string StoredFilePath
        {
            get
            {
                return m_storedFilePath;
            }

            set
            {
                if (m_storedFilePath == value)
                {
                    return;
                }
                m_storedFilePath = value;
                OnPropertyChanged(nameof(StoredFilePath));
                OnPropertyChanged(nameof(Name));
            }
        }

        public override string Name
        {
            get
            {
                // While a file is stored, the name comes from the file name, and m_name is used
                // only when no file path is set.
                if (!string.IsNullOrEmpty(StoredFilePath))
                {
                    return Path.GetFileNameWithoutExtension(StoredFilePath);
                }
                return m_name;
            }

            set
            {
                // Renaming is possible only when the curve has a backing file; blank names are
                // ignored.
                if (string.IsNullOrEmpty(StoredFilePath) || string.IsNullOrWhiteSpace(value))
                {
                    return;
                }
                var fileInfo = new FileInfo(StoredFilePath);
                var name = DalroVio.IO.Path.EnsureValidFileName(value);
                // When the cleaned name equals the empty Guid string, or the file has no
                // directory, the rename is refused and the change is re-raised so the UI shows the
                // old name again.
                if (fileInfo.Directory == null || name == Guid.Empty.ToString())
                {
                    OnPropertyChanged(nameof(Name));
                    return;
                }
                var tmpPath = Path.Combine(fileInfo.Directory!.FullName, name + fileInfo.Extension);
                if (StoredFilePath.Equals(tmpPath))
                {
                    return;
                }
                // A free path is found so that an existing file of the same name is not
                // overwritten; the result may end up differing from the name requested.
                tmpPath = DalroVio.IO.Path.FindFreeFilePath(tmpPath);
                // The path is updated even when the file is missing, so the name still changes.
                if (File.Exists(StoredFilePath))
                {
                    File.Move(StoredFilePath, tmpPath);
                }
                StoredFilePath = tmpPath;
                m_name = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportedEQCurve"/> class.
        /// </summary>
        public ImportedEQCurve()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportedEQCurve"/> class.
        /// </summary>
        /// <param name="name">The name of the curve.</param>
        public ImportedEQCurve(string name)
            : base(name)
        {
            m_name = name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportedEQCurve"/> class.
        /// </summary>
        /// <param name="name">The name of the curve.</param>
        /// <param name="magnitudePoints">The magnitude points.</param>
        /// <param name="phasePoints">The phase points.</param>
        /// <param name="coherencePoints">The coherence points.</param>
        public ImportedEQCurve(string name, IEnumerable<Point> magnitudePoints, IEnumerable<Point> phasePoints, IEnumerable<Point> coherencePoints)
            : base(name, magnitudePoints, phasePoints, coherencePoints)
        {
            m_name = name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportedEQCurve"/> class. Constructor used to convert the
        /// standard curve into a curve with all the extended curves properties.
        /// </summary>
        /// <param name="curve">The base curve</param>
        /// <param name="name">The name of the curve</param>
        public ImportedEQCurve(IBaseCurve curve, string name = "Imported EQ Curve")
            : base(curve, name)
        {
            m_name = name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportedEQCurve"/> class.
        /// </summary>
        /// <param name="curve">The curve.</param>
        public ImportedEQCurve(IDetailedCurve curve)
            : base(curve)
        {
            m_name = curve.Name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportedEQCurve"/> class.
        /// </summary>
        /// <param name="curve">The curve.</param>
        public ImportedEQCurve(ICustomCurve curve)
            : base(curve)
        {
            m_name = curve.Name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportedEQCurve"/> class.
        /// </summary>
        /// <param name="dictionary">The dictionary.</param>
        public ImportedEQCurve(IDictionary<string, string> dictionary)
            : base(dictionary)
        {
            // Only these two keys are read here; the base class supplies everything else.
            dictionary.TryGetValueAndConvert("StoredFilePath", out m_storedFilePath, null);
            dictionary.TryGetValueAndConvert("Name", out m_name, null);
        }

        /// <summary>
        /// Creates a new object with the same properties as the current one.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override IBaseCurve Clone()
        {
            return new ImportedEQCurve(this);
        }

        /// <summary>
        /// Exports the curve as dictionary.
        /// </summary>
        /// <returns>The Dictionary.</returns>
        public override Dictionary<string, string> ToDictionary()
        {
            var dictionary = base.ToDictionary();
            dictionary.Add("StoredFilePath", StoredFilePath);
            // Name is removed because StoredFilePath already carries the name, and a leftover key
            // would clash on re-import.
            if (dictionary.ContainsKey("Name"))
            {
                dictionary.Remove("Name");
            }
            return dictionary;
        }
    }
}
