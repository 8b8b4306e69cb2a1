/*
 * View model for an image widget on a designer canvas. Setting ImageUri substitutes a bundled
 * NoImage resource when a local file is missing and builds a WPF Image. When a designer box is
 * present, it sizes the box to keep the picture's aspect ratio at the box's current width and
 * moves any linked NoteTool just below it. SelectedDefaultImage and ImageUri keep each other in
 * step with the list from DefaultImagesHandler. GetStatus and SetStatus save the URI, opacity, Min
 * and Max; GetElementDto sends the raw file bytes of local images.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using DalroVio.Audio.Extensions.OperatorView.Services;
using DalroVio.Audio.Extensions.OperatorView.ViewModels.ToolsProperties;
using DalroVio.Audio.Extensions.OperatorView.Web.Dto;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Controls.Designer;
using DalroVio.Diagnostics.Logging;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;
using DalroVio.Entities;
using DalroVio.Extensions;
using Caliburn.Micro;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ImageTool : GenericTool, IHaveOpacity, IAmToolProperty, IHaveNoteSlave, IHaveListOfDefaultImages
    {
        /// <summary>
        /// Height given to the linked note's box when it is placed under the image.
        /// </summary>
        private const int DefaultImageHeight = 100;
        private DefaultImageItem _selectedDefaultImage;

        private object m_imageContent;
        private Uri m_imageUri;
        private double m_opacityValue;

        [ImportingConstructor]
        public ImageTool()
        {
            // Assigned through the setter, so ImageContent is built for the placeholder as well.
            ImageUri = new Uri($"pack://application:,,,/{typeof(ImageTool).Assembly.GetName().Name};component/Resources/{"NoImage.png"}");
            // Max and Min start at 1.0 and 0.2 and are saved and restored alongside OpacityValue.
            Max = 1.0;
            Min = 0.2;
            m_opacityValue = 1.0;
        }
        public Uri ImageUri
        {
            get => m_imageUri;
            set
            {
                // URIs whose LocalPath starts with "/", such as pack resources, skip the disk
                // check; any other path must exist as a file or is replaced by the NoImage
                // resource.
                if (!value.LocalPath.StartsWith("/") && !File.Exists(value.LocalPath))
                {
                    value = new Uri($"pack://application:,,,/{typeof(ImageTool).Assembly.GetName().Name};component/Resources/{"NoImage.png"}");
                }

                // Compared after the fallback, so a second missing file does not re-notify when
                // NoImage is already shown.
                if (value == m_imageUri)
                    return;
                m_imageUri = value;
                NotifyOfPropertyChange(() => ImageUri);

                // An image outside the default list clears the default-image selection; paths are
                // compared by AbsolutePath.
                if (!IoC.Get<DefaultImagesHandler>().ImageItems.Select(s => s.FileUri.AbsolutePath)
                    .Contains(value.AbsolutePath))
                {
                    SelectedDefaultImage =  null;
                }

                var img = new Image
                {
                    Source = new BitmapImage(value)
                };

                if (DesignerBoxItem == null)
                {
                    ImageContent = img;
                }
                else
                {

                    //check if the widht and height are set otherwise sets default
                    if (double.IsNaN(DesignerBoxItem.Width))
                    {
                        DesignerBoxItem.Width = 200;
                    }
                    if (double.IsNaN(DesignerBoxItem.Height))
                    {
                        DesignerBoxItem.Height = 200;
                    }

                    // Width is the fixed side and height follows the picture: a 400x300 source in
                    // a 200-wide box gives ratio 0.75 and height 150.
                    var designerBoxItemWidth = DesignerBoxItem.Width;
                    var ratio = img.Source.Height / img.Source.Width;
                    var newHeight = designerBoxItemWidth * ratio;

                    img.Width = designerBoxItemWidth;
                    img.Height = newHeight;
                    DesignerBoxItem.Height = newHeight;

                    // With no linked note box there is nothing to move, so the image is published
                    // here and the method returns early.
                    if (NoteTool == null || NoteTool.DesignerBoxItem == null)
                    {
                        ImageContent = img;
                        return;
                    }
                    // Reads the image box's canvas position so the note can line up under it.
                    var boxItemLeft = (double)DesignerBoxItem.GetValue(DesignerCanvas.LeftProperty);
                    var boxItemTop = (double)DesignerBoxItem.GetValue(DesignerCanvas.TopProperty);

                    NoteTool.DesignerBoxItem.SetValue(DesignerCanvas.LeftProperty, boxItemLeft);
                    // The note keeps the same left edge and sits 2 units below the image: a top of
                    // 50 and height 150 put the note's top at 202.
                    NoteTool.DesignerBoxItem.SetValue(DesignerCanvas.TopProperty, boxItemTop + newHeight + 2);
                    NoteTool.DesignerBoxItem.Width = designerBoxItemWidth;
                    NoteTool.DesignerBoxItem.Height = DefaultImageHeight;
                }

                ImageContent = img;
            }
        }

        public DefaultImageItem SelectedDefaultImage
        {
            get => _selectedDefaultImage;
            set
            {
                if (value == _selectedDefaultImage)
                    return;
                _selectedDefaultImage = value;
                NotifyOfPropertyChange(()=> SelectedDefaultImage);
                // Clearing the selection leaves the current image as it is.
                if (value == null)
                    return;
                // Skips re-setting ImageUri when the chosen default is already shown, which also
                // stops the two setters from calling each other again.
                if(ImageUri.Equals(value.FileUri))
                    return;
                ImageUri = value.FileUri;
            }
        }


        public NoteTool NoteTool
        {
            get;
            private set;

        }

        public Guid SlaveGuid { get; set; }

        public bool IsHidden { get; set; }

        public bool IsHiddenSaved { get; set; }

        public double OpacityValue
        {
            get => m_opacityValue;
            set
            {
                if (m_opacityValue.Equals(value))
                    return;
                m_opacityValue = value;
                NotifyOfPropertyChange(() => OpacityValue);
            }
        }

        public double Max { get; private set; }

        public double Min { get; private set; }

        /// <summary>
        /// Only stores the reference; the note is positioned the next time ImageUri is set with a
        /// designer box present.
        /// </summary>
        public void SetNoteTool(NoteTool noteTool)
        {

            NoteTool = noteTool;
        }

        public object ImageContent
        {
            get => m_imageContent;
            set
            {
                if (Equals(value, m_imageContent))
                    return;
                m_imageContent = value;
                NotifyOfPropertyChange(() => ImageContent);
            }
        }

        protected override bool HandleSystemModification(string propertyName)
        {
            // ImageContent, OpacityValue and ImageUri changes are also treated as system
            // modifications, on top of the base class's set.
            return base.HandleSystemModification(propertyName) || propertyName.Equals(nameof(ImageContent))
                                                               || propertyName.Equals(nameof(OpacityValue))
                                                               || propertyName.Equals(nameof(ImageUri));
        }

        public override OwElementDto GetElementDto()
        {
            var dto = base.GetElementDto();

            // Only files on disk are embedded as bytes; pack resources such as the NoImage
            // placeholder send no StateValue.
            if (!ImageUri.AbsoluteUri.StartsWith("pack") && File.Exists(ImageUri.LocalPath))
            {
                dto.StateValue = File.ReadAllBytes(ImageUri.LocalPath);
            }

            dto.Properties.Add("Opacity", OpacityValue);
            return dto;
        }


        /// <inheritdoc />
        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.ApplyElseRecord)
        {
            var status = base.GetStatus(operation);
            if (ImageUri != null)
            {
                // Stored as a string; SetStatus parses it back with the Uri constructor.
                status.Registry["ImageUri"] = ImageUri.ToString();
            }

            status.Registry["OpacityValue"] = OpacityValue;
            status.Registry["Max"] = Max;
            status.Registry["Min"] = Min;
            return status;
        }

        /// <inheritdoc />
        public override void SetStatus(BaseStatus status,
            StatusOperation operation = StatusOperation.ApplyElseRecord)
        {
            base.SetStatus(status, operation);
            if (status.Registry.ContainsKey("ImageUri"))
            {
                try
                {
                    // A stored value the Uri constructor rejects throws; the exception is logged
                    // as a warning and the current image stays.
                    ImageUri = new Uri(status.Registry["ImageUri"]?.ToString() ?? String.Empty);
                }
                catch (Exception ex)
                {
                    LogManager.WriteWarning(ex.GetLogMessage("Exception on set image uri in OperatorView"));
                }
            }


            if (status.Registry.ContainsKey("OpacityValue"))
            {
                // These casts expect the boxed doubles that GetStatus writes.
                OpacityValue = (double)status.Registry["OpacityValue"];
            }

            if (status.Registry.ContainsKey("Max"))
            {
                Max = (double)status.Registry["Max"];
            }

            if (status.Registry.ContainsKey("Min"))
            {
                Min = (double)status.Registry["Min"];
            }
        }



        /// <summary>
        /// Returning false rejects any value sent from the web, so web clients cannot change the
        /// image.
        /// </summary>
        public override bool SetValueFromWeb(object value)
        {
            return false;
        }
    }
}
