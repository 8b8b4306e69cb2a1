namespace DalroVio.Audio.CustomModels.Core.Extensions
{
    public static class CustomModelInfoExtensions
    {
        /// <summary>
        /// True when every element the XML marks as required (not nullable) is present (the type
        /// name, the name, the unique id and the base model id) and the model's Signature verifies.
        /// The key that verifies a signature is not in the sources, so no signature verifies here
        /// and every model is refused: the check stays in force.
        /// </summary>
        public static bool IsValidModel(this CustomModelInfo info)
        {
            return info != null
                && !string.IsNullOrWhiteSpace(info.TypeName)
                && !string.IsNullOrWhiteSpace(info.Name)
                && !string.IsNullOrWhiteSpace(info.UniqueId)
                && !string.IsNullOrWhiteSpace(info.BasedOn)
                && IsSignatureVerified(info);
        }

        private static bool IsSignatureVerified(CustomModelInfo info)
        {
            return false;
        }
    }
}
