namespace DalroVio.Audio.Common.Adau
{
    /// <summary>
    /// Input routing of a module; the value is the byte stored in the UI parameters.
    /// </summary>
    public enum ModuleInputSource : byte
    {
        Stereo = 0,
        First = 1,
        Second = 2,
        MonoMix = 3,
    }
}
