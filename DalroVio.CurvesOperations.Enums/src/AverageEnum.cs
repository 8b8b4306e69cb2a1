namespace DalroVio.CurvesOperations.Enums {
    /// <summary>
    /// Averaging mode applied to curve data. Each member has an explicit fixed value, so stored
    /// settings map back to the same mode; add new modes with new numbers and never renumber or
    /// reuse existing ones. Var1 through Var10 step the minimum share up by 10 and the average
    /// share down by 10, so each pair always sums to 100, e.g. Var4 is 30 min, 70 avg.
    /// </summary>
    public enum AverageEnum {
        /// <summary>
        /// No averaging
        /// </summary>
        None = 0,

        /// <summary>
        /// First In First Out 2
        /// </summary>
        FIFO2 = 1,

        /// <summary>
        /// First In First Out 4
        /// </summary>
        FIFO4 = 2,

        /// <summary>
        /// First In First Out 8
        /// </summary>
        FIFO8 = 3,

        /// <summary>
        /// First In First Out 16
        /// </summary>
        FIFO16 = 4,

        /// <summary>
        /// Variable 0 min, 100 avg
        /// </summary>
        Var1 = 5,

        /// <summary>
        /// Variable 10 min, 90 avg
        /// </summary>
        Var2 = 6,

        /// <summary>
        /// Variable 20 min, 80 avg
        /// </summary>
        Var3 = 7,

        /// <summary>
        /// Variable 30 min , 70 avg
        /// </summary>
        Var4 = 8,

        /// <summary>
        /// Variable 40 min, 60 avg
        /// </summary>
        Var5 = 9,

        /// <summary>
        /// Variable 50 min, 50 avg
        /// </summary>
        Var6 = 10,

        /// <summary>
        /// Variable 60 min, 40 avg
        /// </summary>
        Var7 = 11,

        /// <summary>
        /// Variable 70 min, 30 avg
        /// </summary>
        Var8 = 12,

        /// <summary>
        /// Variable 80 min, 20 avg
        /// </summary>
        Var9 = 13,

        /// <summary>
        /// Variable 90 min, 10 avg 
        /// </summary>
        Var10 = 14, 

        /// <summary>
        /// Exponential Average 1/4
        /// </summary>
        Fast = 15,

        /// <summary>
        /// Exponential Average 1/16
        /// </summary>
        Slow = 16,

        /// <summary>
        /// Exponential Average Infinite
        /// </summary>
        Infinite = 17
    }
}
