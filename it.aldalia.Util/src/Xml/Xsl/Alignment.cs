/*
 * Lists three alignment values, Left, Center and Right, usable only within this assembly.
 */
namespace it.aldalia.Util.Xml.Xsl
{
    internal enum Alignment
    {
        Left,
        Center,
        Right
    }
}
