using System;
using DalroVio.Audio.Extensions.OperatorView.ViewModels;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool that carries a note tool as its caption, placed under it and saved with it.
    /// </summary>
    public interface IHaveNoteSlave
    {
        ViewModels.NoteTool NoteTool { get; }

        Guid SlaveGuid { get; set; }

        bool IsHidden { get; set; }

        bool IsHiddenSaved { get; set; }

        void SetNoteTool(ViewModels.NoteTool noteTool);
    }
}
