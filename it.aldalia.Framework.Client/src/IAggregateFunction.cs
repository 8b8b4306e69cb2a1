/*
 * Aggregate over rows: reset by ClearState, fed by AddRow, read through Compute.
 */
namespace it.aldalia.Framework.Client
{
  public interface IAggregateFunction
  {
    void ClearState();
    void AddRow(object data);
    object Compute();
  }
}
