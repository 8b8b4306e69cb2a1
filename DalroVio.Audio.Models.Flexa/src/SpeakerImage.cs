/*
 * Holds editable display settings for a custom speaker image (a temporary file path, an image
 * name, a size, a division orientation, a text-readability flag and an opacity) and carries the
 * image itself through status snapshots. InnerInitialize creates and registers each component
 * under its name constant. GetStatus embeds the bytes of the file at TempFilePath under the key
 * ImageBytes. SetStatus hands those bytes to the image cache and stores the returned file path, so
 * the picture travels inside the status as bytes and the receiving block gets a path from the
 * cache.
 */
using DalroVio.Audio.Common;


using DalroVio.Audio.Components.Details;

using DalroVio.Audio.Entities.RoutingLayout.Enums;

using DalroVio.Audio.Entities.RoutingLayout.Interfaces;

using DalroVio.BaseImplementations;

using DalroVio.Entities;

using DalroVio.Entities.Components;

using DalroVio.Entities.Components.Base;

using DalroVio.Graphics.Enums;

using DalroVio.Globalization;

using DalroVio.Utilities;



using System.IO;





namespace DalroVio.Audio.Models.Flexa
{
    public class SpeakerImage : BlockBase, IHaveSpeakerImageInfo
    {
        /// <summary>
        /// These are the component names set in InnerInitialize, and lookups by name must use these
        /// exact strings.
        /// </summary>
        public const string TEMP_FILE_PATH_NAME = "tempfilepath";
        public const string CUSTOM_IMAGENAME_NAME = "customimagename";
        public const string CUSTOM_IMAGE_SIZE_NAME = "customimagesize";
        public const string DIVISION_NAME = "division";
        public const string IMPROVE_TEXT_READABILITY_NAME = "improvetextreadability";
        public const string OPACITY_NAME = "opacity";


        /// <summary>
        /// The interface members expose the current values of the components; they read properties
        /// that are null until InnerInitialize has run.
        /// </summary>
        string IHaveSpeakerImageInfo.TempFilePath => TempFilePath.EditableState;
        string IHaveSpeakerImageInfo.CustomImageName => CustomImageName.EditableState;
        SpeakerImageSize IHaveSpeakerImageInfo.CustomImageSize => CustomImageSize.EditableState;
        Orientation IHaveSpeakerImageInfo.Division => Division.EditableState;
        bool IHaveSpeakerImageInfo.ImproveTextReadability => ImproveTextReadability.EditableState;
        double IHaveSpeakerImageInfo.Opacity => Opacity.EditableState;


        public EditableComponent<string> TempFilePath { get; private set; }

        public EditableComponent<string> CustomImageName { get; private set; }

        public EditableComponent<SpeakerImageSize> CustomImageSize { get; private set; }

        public EditableComponent<Orientation> Division { get; private set; }

        public EditableComponent<bool> ImproveTextReadability { get; private set; }

        public EditableComponent<double> Opacity { get; private set; }


        public SpeakerImage(string blockId, IComponentContainer parent) : base(blockId, parent) { }

        protected override void InnerInitialize()
        {
            base.InnerInitialize();

            // Both string settings start from null, and GetStatus skips embedding while the path
            // is null or blank.
            EditableComponent<string> fp = new EditableComponent<string>(this,
                                                                         new StateDetails<string>(null))
            {
                Name = TEMP_FILE_PATH_NAME
            };

            TempFilePath = fp;


            this.AddComponent(TempFilePath);



            EditableComponent<string> ic = new EditableComponent<string>(this, new StateDetails<string>(null))
            {
                Name = CUSTOM_IMAGENAME_NAME
            };

            CustomImageName = ic;


            this.AddComponent(CustomImageName);



            // The defaults for size, division and readability come straight from their state
            // details: Medium, Horizontal and true.
            EditableComponent<SpeakerImageSize> sic = new EditableComponent<SpeakerImageSize>(this, new StateDetails<SpeakerImageSize>(SpeakerImageSize.Medium))
            {
                Name = CUSTOM_IMAGE_SIZE_NAME
            };

            CustomImageSize = sic;


            this.AddComponent(CustomImageSize);



            EditableComponent<Orientation> ed = new EditableComponent<Orientation>(this, new StateDetails<Orientation>(Orientation.Horizontal))
            {
                Name = DIVISION_NAME
            };

            Division = ed;


            this.AddComponent(Division);



            EditableComponent<bool> irc = new EditableComponent<bool>(this, new StateDetails<bool>(true))
            {
                Name = IMPROVE_TEXT_READABILITY_NAME
            };

            ImproveTextReadability = irc;



            this.AddComponent(ImproveTextReadability);


            // Opacity uses numeric details in Percentage units, and its numbers are passed by
            // position to that constructor.
            EditableComponent<double> oc = new EditableComponent<double>(this, new NumericalChangeableStateDetails(1d, 0d, 1d, .01d, .1d, UnitMeasure.Percentage))
            {
                Name = OPACITY_NAME
            };

            Opacity = oc;



            this.AddComponent(Opacity);
        }



        /// <summary>
        /// Builds the base status first and then adds the image bytes to it.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.Default)
        {
            var status = base.GetStatus(operation);

            var tfp = TempFilePath.EditableState;
            
            // Embedding is skipped for EditorSaveFile operations, for a null or blank path, and
            // when the file does not exist. In every other case the whole file is read into memory
            // on each call.
            if (operation != StatusOperation.EditorSaveFile &&
                !string.IsNullOrWhiteSpace(tfp) && 
                File.Exists(tfp))
            {
                status.Registry.Add("ImageBytes", File.ReadAllBytes(tfp));
            }


            return status;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Default)
        {
            // Base state is restored before the image, so the path derived from the bytes is the
            // last write to TempFilePath in this method.
            base.SetStatus(status, operation);

            // Uses the same ImageBytes key that GetStatus writes. The callback asks
            // ImagesCacheManager for a file path for the bytes and makes that path the new
            // TempFilePath.
            status.RestoreProperty<byte[]>("ImageBytes", value => TempFilePath.EditableState = ImagesCacheManager.Instance.GetImageFilePath(value));
        }
    }
}
