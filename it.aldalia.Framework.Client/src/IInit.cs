/*
 * Initialization contract with Initialize and a getter for a configuration steps file path.
 */
namespace it.aldalia.Framework.Client
{
    public interface IInit
    {
        void Initialize();
        string GetConfigStepsFilePath();
    }
}
