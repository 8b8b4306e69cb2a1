using DalroVio.Audio.Windows.Speakers;
using DalroVio.Entities.Firmware;
using System.Collections.Generic;
using System.ComponentModel;
using System.Numerics;
using System.Threading;
using System.Threading.Tasks;

namespace DalroVio.Audio.Entities.SpeakerMates
{
    /// <summary>
    /// A SpeakerMate: a module on an amplifier's output line, at a speaker, that the amplifier reaches
    /// through the line. It reports what it reads (voltages, temperature, orientation), can blink,
    /// run a diagnosis, take a position on the line and be updated by its amplifier.
    /// It stands in this folder, beside <see cref="ISpeakerable"/>, because its channel is one.
    /// </summary>
    public interface ISpeakerMate : INotifyPropertyChanged
    {
        /// <summary>
        /// The amplifier that reaches the mate.
        /// </summary>
        ICanSupportSpeakerMate Amplifier { get; }

        /// <summary>
        /// The amplifier output whose line the mate sits on.
        /// </summary>
        ISpeakerable Channel { get; }

        ISpeakerMateModel Model { get; }

        /// <summary>
        /// The id of the mate on its line.
        /// </summary>
        uint Id { get; }

        string Name { get; }

        string BrandName { get; }

        string ModelName { get; }

        string SerialNumber { get; }

        /// <summary>
        /// The serial number of the speaker the mate is fitted to.
        /// </summary>
        string SpeakerSerialNumber { get; }

        /// <summary>
        /// The speaker preset the mate proposes for its speaker.
        /// </summary>
        string SpeakerPresetId { get; }

        FirmwareVersion FirmwareVersion { get; }

        /// <summary>
        /// The position set on the line (0 when none is set).
        /// </summary>
        uint Position { get; }

        /// <summary>
        /// The distance of the mate from the amplifier along the line.
        /// </summary>
        double Distance { get; }

        /// <summary>
        /// The carrier voltage the mate measured (peak).
        /// </summary>
        double VoltageMeasured { get; }

        double Temperature { get; }

        Vector3 OrientationVector { get; }

        bool IsInitialized { get; }

        bool IsInitializing { get; }

        bool IsLost { get; }

        bool IsBlinking { get; }

        bool IsUpdating { get; }

        /// <summary>
        /// The progress of a firmware update, 0 to 100.
        /// </summary>
        double UpdateProgress { get; }

        /// <summary>
        /// Reads the mate's informations; false when it cannot be reached.
        /// </summary>
        Task<bool> Initialize(CancellationToken cancellationToken = default);

        Task<bool> Blink(bool turnOn, CancellationToken cancellationToken = default);

        /// <summary>
        /// Runs a diagnosis with one tone, or two; null when it failed.
        /// </summary>
        Task<List<DiagnosisResult>> ExecuteDiagnosis(DiagnosisTone tone1, DiagnosisTone tone2 = default, CancellationToken cancellationToken = default);

        Task<bool> SetPosition(uint value, CancellationToken cancellationToken = default);

        /// <summary>
        /// Reads temperature, orientation and the other meters in one request.
        /// </summary>
        Task<bool> UpdateMeters(CancellationToken cancellationToken = default);

        Task<bool> UpdateOrientation(CancellationToken cancellationToken = default);

        Task<bool> UpdateTemperature(CancellationToken cancellationToken = default);
    }
}
