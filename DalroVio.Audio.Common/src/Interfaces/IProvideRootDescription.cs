
/*
 * Exposes a root description string together with an integer offset.
 */
namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideRootDescription
    {
        #region Properties

        string RootDescription { get; }

        int DescriptionOffset { get; }

        #endregion
    }
}
