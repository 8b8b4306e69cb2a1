/*
 * Row counts from 3 to 12, each member's value equal to its count.
 */
namespace DalroVio.Controls.Designer
{
    public enum Rows
    {
        row3 = 3,
        row4 = 4,
        row5 = 5,
        row6 = 6,
        row7 = 7,
        row8 = 8,
        row9 = 9,
        row10 = 10,
        row11 = 11,
        row12 = 12
    }
}
