namespace DalroVio.Audio.Common.DSP4
{
    /// <summary>
    /// Template a code generator uses for a command marked with <see cref="GeneratorTemplateAttribute"/>.
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// A read of a memory area at an offset.
        /// </summary>
        WithOffset,
    }
}
