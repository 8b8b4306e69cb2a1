namespace DalroVio.Entities
{
    /// <summary>
    /// Marks a model that detects alarms on its inputs.
    /// </summary>
    public interface ISupportAlarmDetection
    {
    }
}
