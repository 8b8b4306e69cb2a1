/*
 * Edits opacity and image path for the PictureControl items of a selection. EditItemsProperties
 * seeds both values from the first control and flags a mismatch when any other control differs.
 * The setters then write the new value to every selected control and clear that flag. ChangeImage
 * asks for a file through a dialog resolved from the IoC container and routes the result through
 * ImageSource.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls;
using DalroVio.IO;
using DalroVio.MVVM;
using DalroVio.MVVM.SelectPathDialog;
using File = System.IO.File;
using Path = System.IO.Path;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Properties
{
    /// <summary>
    /// Allows to modify the properties of the PictureControl items
    /// </summary>
    public class PictureControlEditor : BaseProprtiesEditor
    {
        #region fields

        private static PictureControlEditor m_instance;
        private readonly List<PictureControl> m_selectedItems;

        private double m_opacity;
        private bool m_opacityMismatch;

        private string m_imageSource;
        private bool m_imageSourceMismatch;

        #endregion fields

        #region Properties

        public double Opacity
        {
            get => m_opacity;
            set
            {
                // The comparison is an exact double match. A new value is written to each selected
                // control at once, since this editor has no m_raiseChanges gate.
                if (m_opacity == value) return;
                m_opacity = value;

                foreach (var control in m_selectedItems)
                {
                    control.Opacity = value;
                }

                NotifyOfPropertyChange(() => Opacity);
                OpacityMismatch = false;
            }
        }

        public string ImageSource
        {
            get => m_imageSource;
            set
            {
                // String equality compares contents, so reassigning the same path does nothing.
                if (m_imageSource == value) return;
                m_imageSource = value;
                foreach (var control in m_selectedItems)
                {
                    control.Path = m_imageSource;
                }

                NotifyOfPropertyChange(() => ImageSource);
                ImageSourceMismatch = false;
            }
        }

        public bool OpacityMismatch
        {
            get => m_opacityMismatch;
            set
            {
                if (m_opacityMismatch == value) return;
                m_opacityMismatch = value;
                NotifyOfPropertyChange(() => OpacityMismatch);
            }
        }

        public bool ImageSourceMismatch
        {
            get => m_imageSourceMismatch;
            set
            {
                if (m_imageSourceMismatch == value) return;
                m_imageSourceMismatch = value;
                NotifyOfPropertyChange(() => ImageSourceMismatch);
            }
        }
        #endregion

        #region Singleton

        public static PictureControlEditor Instance => m_instance ?? (m_instance = new PictureControlEditor());

        public PictureControlEditor()
        {
            m_selectedItems = new List<PictureControl>();
        }

        #endregion Singleton
        public void ChangeImage()
        {
            // The dialog is resolved from Caliburn.Micro's IoC container on each call.
            var result = IoC.Get<ShowSelectPathDialog>().Invoke(new SelectPathDialogOptions(SelectPathDialogMode.Open)
            {
                Filter = "Images (*.BMP;*.JPG;*.GIF;*.PNG)|*.BMP;*.JPG;*.JPEG;*.GIF;*.PNG|All files (*.*)|*.*",
                Title = "Select an Image"
            });

            if (!result.WasCanceled)
            {
                // The chosen file is copied to a new temp file with the same extension,
                // overwriting any existing file of that name. The controls are then pointed at the
                // copy rather than the user's own file.
                var tempPath = TempManager.GetUniqueTempFileName(Path.GetExtension(result.SelectedPath));
                File.Copy(result.SelectedPath, tempPath, true);
                ImageSource = tempPath;
            }
        }

        #region overrides of BaseProprtiesEditor
        /// <inheritdoc />
        public override void EditItemsProperties(IEnumerable items)
        {
            // Clearing first keeps items from an earlier selection out of the setters' reach.
            m_selectedItems.Clear();
            if (items != null)
            {
                var controls = items.OfType<PictureControl>().ToList();
                m_selectedItems.AddRange(controls);

                OpacityMismatch = false;
                ImageSourceMismatch = false;

                // The fields are set directly, so the first control's values are not pushed onto
                // the others.
                m_opacity = m_selectedItems[0].Opacity;
                m_imageSource = m_selectedItems[0].Path;
                // The first control matches itself; for example, opacities 0.5, 0.5, 0.8 leave
                // OpacityMismatch false until the third control sets it.
                foreach (var appearanceControl in m_selectedItems)
                {
                    OpacityMismatch |= m_opacity != appearanceControl.Opacity;
                    ImageSourceMismatch |= m_imageSource != appearanceControl.Path;
                }

                // This runs after the mismatch check and changes only the shown value: a NaN
                // opacity is displayed as 1 while the controls keep NaN.
                if (double.IsNaN(m_opacity))
                {
                    m_opacity = 1;
                }

                NotifyOfPropertyChange(() => Opacity);
                NotifyOfPropertyChange(() => ImageSource);
            }
        }

        #endregion
    }
}
