/*
 * Names the averaging modes that SetCurveAverage applies and GetCurveStatusResult reports.
 */
namespace DalroVio.CurvesAnalyzer.Enums {
  public enum AverageEnum {
    None,
    FIFO2,
    FIFO4,
    FIFO8,
    FIFO16,
    Var1,
    Var2,
    Var3,
    Var4,
    Var5,
    Var6,
    Var7,
    Var8,
    Var9,
    Var10,
    Fast,
    Slow,
    Infinite,
  }
}
