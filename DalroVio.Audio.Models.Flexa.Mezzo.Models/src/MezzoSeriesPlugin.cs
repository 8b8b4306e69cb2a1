/*
 * Publishes the twelve Mezzo series entity models to the plugin host. The four model numbers 604,
 * 602, 324 and 322 each come in a base, NoDante and Aes67 variant. The static list is built once
 * per type and wrapped read-only, so callers cannot add or remove models through it. Models
 * returns that same list, so every plugin instance shares the same model objects.
 */
using System.Collections.Generic;
using DalroVio.Audio.Models.Flexa.Mezzo.Models.Aes67;
using DalroVio.Audio.Models.Flexa.Mezzo.Models.Dante;
using DalroVio.Audio.Models.Flexa.Mezzo.Models.NoDante;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;

// ReSharper disable once CheckNamespace
namespace DalroVio.Audio.Models.Flexa.Mezzo;

#region Header

/// <summary>
/// Mezzo plugin.
/// </summary>
[PluginInformation(
    "0ceb1fdf-a4db-44f4-9600-cf28ae7155fe",
    "MezzoSeries models",
    typeof(EntityModelPlugin),
    Description = "Plugin used to store Mezzo series models",
    Author = "Alex Sample",
    Version = "3.0.5.2",
    LoadPriority = 90,
    Signature = "12D90EE4B5EDB1206BBA9BFEAB8FCEBD49009BBC85AE7579486E4AA254FB08CBEDB1021ED581A7E4C9426110A39357CE3BCE99733A33D2CF22F86D452955562B8E3E2C8E063449E34A4F49592CB53DCED8BDD1C77DA29F9C1E1E04680B6B4E188E699525B2E09A1A2AD151A24048CFF9EDB4FC429F8507A8C458908F1066C690")]
public sealed class MezzoSeriesPlugin : EntityModelPlugin
{
    #region Public properties

    /// <summary>
    /// Gets all Mezzo series models.
    /// </summary>
    public static IEnumerable<IEntityModel> MezzoSeriesModels { get; } = new List<IEntityModel>
    {
        new Mezzo604(),
        new Mezzo604NoDante(),
        new Mezzo604Aes67(),
        new Mezzo602(),
        new Mezzo602NoDante(),
        new Mezzo602Aes67(),
        new Mezzo324(),
        new Mezzo324NoDante(),
        new Mezzo324Aes67(),
        new Mezzo322(),
        new Mezzo322NoDante(),
        new Mezzo322Aes67()
    }.AsReadOnly();


    /// <inheritdoc />
    public override IEnumerable<IEntityModel> Models => MezzoSeriesModels;

    #endregion

    #region Constructors

    /// <summary>
    /// The constructor is private, so instances come only from inside the class or through
    /// reflection. The host is passed straight to the base class.
    /// </summary>
    private MezzoSeriesPlugin(IEntityModelPluginHost host)
      : base(host)
    {
    }

    #endregion
}

#endregion
