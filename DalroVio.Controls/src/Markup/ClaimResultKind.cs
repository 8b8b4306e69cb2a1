namespace DalroVio.Controls.Markup
{
    /// <summary>
    /// Lists available kind of claim result to liberate in .xaml resources.
    /// </summary>
    public enum ClaimResultKind
    {
        /// <summary>
        /// Each kind has an inverse member except HiddenVisibility.
        /// </summary>
        Boolean,
        InverseBoolean,
        Visibility,
        InverseVisibility,
        HiddenVisibility
    }
}
