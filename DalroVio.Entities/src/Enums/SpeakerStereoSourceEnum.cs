namespace DalroVio.Entities.Enums
{
    /// <summary>
    /// How a speaker plays a stereo source: off, left, right or mixed to mono.
    /// </summary>
    public enum SpeakerStereoSourceEnum
    {
        StereoO,
        StereoL,
        StereoR,
        StereoM,

        // The names the workspace and the Flexa zones give to the same four choices.
        Off = StereoO,
        L = StereoL,
        R = StereoR,
        Mix = StereoM,
        Left = StereoL,
        Right = StereoR,
        StereoMonoMix = StereoM
    }
}
