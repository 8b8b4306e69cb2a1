namespace DalroVio.Audio.Entities.AutoTests
{
    /// <summary>
    /// Implemented by an entity (or its main view) that runs the automated tests itself: the test
    /// runner casts each entity to it and calls ExecuteAutoTest for the current test type.
    /// </summary>
    public interface IMainAutoTesets
    {
        /// <summary>
        /// Runs the test of the given type with its parameter; false when the test fails.
        /// </summary>
        bool ExecuteAutoTest(AutoTestType testType, object parameter);
    }
}
