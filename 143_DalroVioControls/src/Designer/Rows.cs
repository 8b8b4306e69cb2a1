namespace DalroVio.Controls.Designer
{
    /// <summary>
    /// Values equal the row count, from 3 to 12.
    /// </summary>
    public enum Rows
    {
        Three = 3,
        Four = 4,
        Five = 5,
        Six = 6,
        Seven = 7,
        Eight = 8,
        Nine = 9,
        Ten = 10,
        Eleven = 11,
        Twelve = 12
    }
}
