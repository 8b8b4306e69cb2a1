/*
 * Declares a nested class whose only member is a constant Description string.
 */
namespace DalroVio.Audio.Test.Measurement
{
    public class APxFunctions
    {

        public class APxMains
        {
            public const string Description = "APxMains";
        }
    }
}
