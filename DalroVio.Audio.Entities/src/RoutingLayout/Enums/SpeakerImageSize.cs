/*
 * Lists the fixed speaker image sizes. Each member carries width and height values through
 * WidthHeight, and its name repeats those two numbers. Order gives a rank that sorts by width,
 * then height: _50x40 is 0, _55x70 is 2, _110x40 is 4 and _220x110 is 8.
 */
using DalroVio.CustomAttributes;
using DalroVio.Serialization;

namespace DalroVio.Audio.Entities.RoutingLayout.Enums;

[VersionAgnosticSerializable]
[TypeMigratedFrom("DalroVio.Audio.Windows", "DalroVio.Audio.Windows.Enums.SpeakerImageSize")]
public enum SpeakerImageSize
{
    /// <summary>
    /// Numeric values follow declaration position, not Order, so _110x40 and the Medium alias are
    /// both 0.
    /// </summary>
    [global::DalroVio.Controls.Attributes.WidthHeight(110d, 40d, 2d)]
    [Order(4)]
    _110x40,
    [global::DalroVio.Controls.Attributes.WidthHeight(110d, 70d, 2d)]
    [Order(6)]
    _110x70,
    [global::DalroVio.Controls.Attributes.WidthHeight(55d, 70d, 2d)]
    [Order(2)]
    _55x70,
    [global::DalroVio.Controls.Attributes.WidthHeight(55d, 100d, 2d)]
    [Order(3)]
    _55x100,
    [global::DalroVio.Controls.Attributes.WidthHeight(110d, 55d, 2d)]
    [Order(5)]
    _110x55,
    [global::DalroVio.Controls.Attributes.WidthHeight(110d, 165d, 2d)]
    [Order(7)]
    _110x165,
    [global::DalroVio.Controls.Attributes.WidthHeight(50d, 40d, 2d)]
    [Order(0)]
    _50x40,
    [global::DalroVio.Controls.Attributes.WidthHeight(50d, 160d, 2d)]
    [Order(1)]
    _50x160,
    [global::DalroVio.Controls.Attributes.WidthHeight(220d, 110d, 2d)]
    [Order(8)]
    _220x110,

    /// <summary>
    /// The middle size (Order 4 of 0..8).
    /// </summary>
    Medium = _110x40
}
