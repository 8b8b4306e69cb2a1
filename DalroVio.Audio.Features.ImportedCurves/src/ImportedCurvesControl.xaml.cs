/*
 * Lets the user import filter curves from .txt or .xml files into the ImportedCurvesFeature bound
 * as DataContext, remove the selected curve, and export the selected curve to XML. The feature
 * arrives through DataContextChanged and is cached in m_Feature. Import and remove do nothing
 * until it is set, while export relies only on the list box's selected item. Files ending in .xml
 * go through FileImportedCurve.ReadXml, and any other chosen file goes through ReadText with its
 * name taken from the file name.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using DalroVio.Audio.Features.ImpedanceMonitor;
using DalroVio.Windows;
using DalroVio.Windows.Dialogs;

namespace DalroVio.Audio.Features.ImportedCurves
{
    /// <summary>
    /// Interaction logic for ImportedCurvesControl.xaml
    /// </summary>
    public partial class ImportedCurvesControl : UserControl
    {
        /// <summary>
        /// Null whenever the DataContext is not an ImportedCurvesFeature, because the as cast in
        /// OnDataContextChanged then yields null.
        /// </summary>
        private ImportedCurvesFeature m_Feature;



        #region Construction
        public ImportedCurvesControl()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent so that every later DataContext change replaces
            // m_Feature.
            DataContextChanged += OnDataContextChanged;
        }
        #endregion


        #region Event handlers
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OnFeatureChanged(e.NewValue as ImportedCurvesFeature);
        }
        #endregion



        private void OnFeatureChanged(ImportedCurvesFeature feature)
        {
            m_Feature = feature;
        }

        private void OnImportCurveClicked(object sender, RoutedEventArgs e)
        {
            if (m_Feature != null)
            {
                var openFileDialog = new OpenFileDialog();

                // At run time the entry assembly's folder is used, and in design mode the
                // executing assembly's folder. A SampleData subfolder there becomes the starting
                // folder only if it exists; otherwise the dialog keeps its default.
                var exeFolder = Path.GetDirectoryName((VisualTreeHelper.IsInDesignMode ? Assembly.GetExecutingAssembly() : Assembly.GetEntryAssembly()).Location);
                if (Directory.Exists(exeFolder + "\\SampleData"))
                    openFileDialog.InitialDirectory = exeFolder + "\\SampleData";
                              
                // Each filter is a label|pattern pair, so this offers two choices: Text file and
                // XML file.
                openFileDialog.Filter = "Text file|*.txt|XML file|*.xml";
                var dialogResult = openFileDialog.ShowDialog();
                // ShowDialog returns a nullable bool, and only an explicit true (the user
                // confirmed a file) proceeds.
                if (dialogResult.HasValue && (dialogResult.Value))
                {
                    var curve = new FileImportedCurve();
                    // Lowering the extension makes the test case-insensitive, so curve.XML counts
                    // as XML, while .txt and every other extension fall to the text branch.
                    if (Path.GetExtension(openFileDialog.FileName).ToLower().Equals(".xml"))
                    {
                        using (var reader = new XmlTextReader(openFileDialog.FileName))
                        {
                            // With no resolver, the reader does not fetch external DTDs or
                            // entities that the file references.
                            reader.XmlResolver = null;
                            curve.ReadXml(reader);
                        }
                    }
                    else
                    {
                        // Only the text branch sets Name here, taking it from the file name; for
                        // example, ...\woofer.txt gives woofer.
                        curve.Name = Path.GetFileNameWithoutExtension(openFileDialog.FileName);
                        using (var reader = File.OpenText(openFileDialog.FileName))
                        {
                            curve.ReadText(reader);
                        }
                    }
                    // Each import builds a new FileImportedCurve, so importing one file twice adds
                    // two entries unless FileImportedCurve's equality treats them as equal.
                    m_Feature.Add(curve);
                }
            }
        }

        private void OnRemoveSelectedClicked(object sender, RoutedEventArgs e)
        {
            if (m_Feature != null)
            {
                // The as cast gives null when nothing is selected or the item is not a
                // FileImportedCurve, and then nothing is removed.
                var curve = listBoxCurves.SelectedItem as FileImportedCurve;
                if (curve != null)
                {
                    m_Feature.Remove(curve);
                }
            }
        }

        private void OnExportCurveClicked(object sender, RoutedEventArgs e)
        {
            var curve = listBoxCurves.SelectedItem as FileImportedCurve;
            if (curve != null)
            {
                var saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "XML file|*.xml";
                var dialogResult = saveFileDialog.ShowDialog();
                if (dialogResult.HasValue && (dialogResult.Value))
                {
                    // Indentation makes the saved XML readable, and the using block disposes the
                    // writer so its output is flushed to the file.
                    var readerSettings = new XmlWriterSettings();
                    readerSettings.Indent = true;
                    using (var writer = XmlWriter.Create(saveFileDialog.FileName, readerSettings))
                    {
                        curve.WriteXml(writer);
                    }
                }
            }
        }
    }

}
