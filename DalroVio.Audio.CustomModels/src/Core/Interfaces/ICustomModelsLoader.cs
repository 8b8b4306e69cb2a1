namespace DalroVio.Audio.CustomModels.Core.Interfaces
{
    /// <summary>
    /// Adds a custom model, described by its XML details, to the running system.
    /// </summary>
    public interface ICustomModelsLoader
    {
        /// <summary>
        /// Adds the model; relative paths in the details resolve against basePath.
        /// </summary>
        bool AddCustomModel(CustomModelInfo modelDetails, string basePath);
    }
}
