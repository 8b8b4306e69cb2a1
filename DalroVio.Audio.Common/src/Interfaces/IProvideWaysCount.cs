namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Base contract for providers whose per-way lists are sized by the number of ways.
    /// </summary>
    public interface IProvideWaysCount
    {
        /// <summary>
        /// The way count
        /// </summary>
        int WayCount { get; }
    }
}
