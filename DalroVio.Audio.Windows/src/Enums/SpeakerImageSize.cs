namespace DalroVio.Audio.Windows.Enums
{
    /// <summary>
    /// Speaker image sizes. The numeric values are not in display order: the Order attribute sets
    /// the sorting, from 0 to 8. The values must stay stable because they may be stored.
    /// </summary>
    public enum SpeakerImageSize
    {
        /// <summary>
        /// The _50 x 40
        /// </summary>
        [Controls.Attributes.WidthHeightAttribute(50, 40, 2)]
        [CustomAttributes.OrderAttribute(Order = 0)]
        _50x40 = 6,
        /// <summary>
        /// The _50 x 160
        /// </summary>
        [Controls.Attributes.WidthHeightAttribute(50, 160, 2)]
        [CustomAttributes.OrderAttribute(Order = 1)]
        _50x160 = 7,
        /// <summary>
        /// The _55 x 70
        /// </summary>
        [Controls.Attributes.WidthHeightAttribute(55, 70, 2)]
        [CustomAttributes.OrderAttribute(Order = 2)]
        _55x70 = 2,
        /// <summary>
        /// The _55 x 100
        /// </summary>
        [Controls.Attributes.WidthHeightAttribute(55, 100, 2)]
        [CustomAttributes.OrderAttribute(Order = 3)]
        _55x100 = 3,
        /// <summary>
        /// The _110 x 40
        /// </summary>
        [Controls.Attributes.WidthHeightAttribute(110, 40, 2)]
        [CustomAttributes.OrderAttribute(Order = 4)]
        _110x40 = 0,
        /// <summary>
        /// The _110 x 55
        /// </summary>
        [Controls.Attributes.WidthHeightAttribute(110, 55, 2)]
        [CustomAttributes.OrderAttribute(Order = 5)]
        _110x55 = 4,
        /// <summary>
        /// The _110 x 70
        /// </summary>
        [Controls.Attributes.WidthHeightAttribute(110, 70, 2)]
        [CustomAttributes.OrderAttribute(Order = 6)]
        _110x70 = 1,
        /// <summary>
        /// The _110 x 165
        /// </summary>
        [Controls.Attributes.WidthHeightAttribute(110, 165, 2)]
        [CustomAttributes.OrderAttribute(Order = 7)]
        _110x165 = 5,
        /// <summary>
        /// The _220 x 110
        /// </summary>
        [Controls.Attributes.WidthHeightAttribute(220, 110, 2)]
        [CustomAttributes.OrderAttribute(Order = 8)]
        _220x110 = 8
    }
}
