using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    /// <summary>
    /// Common filter contract; Enable, Frequency and Slope are editable components, while Id and
    /// IsAvailable are plain settable values.
    /// </summary>
    public interface IEqualizerFilter : IFilter
    {
        #region Properties

        int Id { get; set; }

        IEditableComponent<bool> Enable { get; }

        IEditableComponent<double> Frequency { get; }

        IEditableComponent<double> Slope { get; }

        bool IsAvailable { get; set; }

        #endregion Properties
    }
}
