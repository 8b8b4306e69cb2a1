namespace DalroVio.Mathematics
{
    /// <summary>
    /// A reversible function of a value: Reverse(Apply(x)) gives x back.
    /// </summary>
    public interface IMathematicalFormula
    {
        double Apply(double value);

        double Reverse(double value);
    }
}
