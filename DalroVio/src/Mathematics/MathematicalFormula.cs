namespace DalroVio.Mathematics
{
    /// <summary>
    /// Ready-made formulas.
    /// </summary>
    public static class MathematicalFormula
    {
        /// <summary>
        /// The identity: Apply and Reverse return the value unchanged.
        /// </summary>
        public static IMathematicalFormula Nothing { get; } = new FormulaWrapper(value => value, value => value);
    }
}
