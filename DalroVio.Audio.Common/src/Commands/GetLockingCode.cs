namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Get the Device Locking Code
    /// </summary>
    public class GetLockingCode : BaseGetCommand
    {
        /// <summary>
        ///  Constructor of GetLockingCode
        /// </summary>
        /// <param name="path">Locking Path</param>
        public GetLockingCode(string path) : base(path)
        {
        }
    }
}
