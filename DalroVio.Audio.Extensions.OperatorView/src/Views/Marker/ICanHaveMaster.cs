using DalroVio.Audio.Extensions.OperatorView.ViewModels;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool that can be the caption of another tool, its master.
    /// </summary>
    public interface ICanHaveMaster
    {
        GenericTool MasterGenericTool { get; }

        void SetMasterTool(GenericTool genericTool);
    }
}
