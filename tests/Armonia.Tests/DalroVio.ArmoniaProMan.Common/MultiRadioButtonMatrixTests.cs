using DalroVio.ArmoniaProMan.Common.Model;
using Xunit;

namespace Armonia.Tests.ProManCommon;

public class MultiRadioButtonMatrixTests
{
    [Fact]
    public void ExclusiveMatrixGivesEachRowItsOwnColumnAndNoMoreRowsThanColumns()
    {
        var matrix = new MultiRadioButtonMatrix(true);
        matrix.Header.AddRange(new[] { "Out 1", "Out 2" });
        matrix.AddRow(new MultiRadioButtonRow { Content = "A" });
        matrix.AddRow(new MultiRadioButtonRow { Content = "B" });

        Assert.Equal(new ushort[] { 0, 1 }, matrix.Rows.Select(r => r.SelectedIndex));
        Assert.Throws<ArgumentOutOfRangeException>(() => matrix.AddRow(new MultiRadioButtonRow()));
        Assert.Equal(2, matrix.Rows.Count);
    }

    [Fact]
    public void SharedMatrixStartsEveryRowAtTheFirstColumn()
    {
        var matrix = new MultiRadioButtonMatrix(false);
        matrix.AddRow(new MultiRadioButtonRow { SelectedIndex = 3 });

        Assert.Equal(0, matrix.Rows.Single().SelectedIndex);
    }
}
