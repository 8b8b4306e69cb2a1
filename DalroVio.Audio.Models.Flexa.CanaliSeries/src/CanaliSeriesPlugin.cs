/*
 * Publishes a fixed catalog of Canali Series entity models to the plugin system through the Models
 * override. The list is built once, in a static initializer, so every plugin instance returns the
 * same model objects instead of creating new ones. Entries are grouped by family (Ottocanali,
 * Quattrocanali, Duecanali), and each hardware variant, such as NoDante or DspPlus, is a separate
 * class with its own entry. AsReadOnly wraps the list, so callers that cast it back to a list
 * cannot add or remove models.
 */
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;
using System.Collections.Generic;
using Ottocanali = DalroVio.Audio.Models.Flexa.CanaliSeries.Ottocanali;
using Quattrocanali = DalroVio.Audio.Models.Flexa.CanaliSeries.Quattrocanali;
using Duecanali = DalroVio.Audio.Models.Flexa.CanaliSeries.Duecanali;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries
{
    /// <summary>
    /// Plugin used to store Canali Series models.
    /// </summary>
    [PluginInformation(
        guid: "CAE83513-DC79-493A-905A-3C8D35D8D1F8",
        name: "CanaliSeries models",
        baseType: typeof(EntityModelPlugin),
        Version = "1.0.3.16",
        Description = "Plugin used to store Canali Series models",
        LoadPriority = 90,
        Author = "John Smith",
        Signature = "2F864FBB9A223B58165CD03DEA06CD9D7159513F8B2B275FC73F1E855C6ECB4B0ED1C74D9BD3219563E8AC725CEC4A555E988F9691D7868C37D0E224609116159618C96A538F58B9584C13BC676D03F0B0A770AE6746784611A422F94E903E239BD91E19A9B54C2908939C6E7E40007E1D5694F88CBA6652609622E8B9C9624E")]
    public sealed class CanaliSeriesPlugin : EntityModelPlugin
    {
        /// <summary>
        /// Gets the models instances.
        /// </summary>
        public static IEnumerable<IEntityModel> CanaliSeriesModels { get; } = new List<IEntityModel>()
        {
            #region Ottocanali
            new Ottocanali.Ottocanali12K4NoDante(),
            new Ottocanali.Ottocanali8K4NoDante(),
            new Ottocanali.Ottocanali4K4NoDante(),
            new Ottocanali.Ottocanali12K4(),
            new Ottocanali.Ottocanali8K4(),
            new Ottocanali.Ottocanali4K4(),
            #endregion Ottocanali
            #region Quattrocanali
            new Quattrocanali.Quattrocanali1204(),
            new Quattrocanali.Quattrocanali2404(),
            new Quattrocanali.Quattrocanali4804(),
            new Quattrocanali.Quattrocanali8804(),
            new Quattrocanali.Quattrocanali1204NoDante(),
            new Quattrocanali.Quattrocanali2404NoDante(),
            new Quattrocanali.Quattrocanali4804NoDante(),
            new Quattrocanali.Quattrocanali8804NoDante(),
            new Quattrocanali.Quattrocanali1204DspPlus(),
            new Quattrocanali.Quattrocanali2404DspPlus(),
            new Quattrocanali.Quattrocanali4804DspPlus(),
            new Quattrocanali.Quattrocanali8804DspPlus(),
            #endregion Quattrocanali
            #region Duecanali
            new Duecanali.Duecanali0804(),
            new Duecanali.Duecanali1604(),
            new Duecanali.Duecanali4804(),
            new Duecanali.Duecanali6404(),
            new Duecanali.Duecanali0804NoDante(),
            new Duecanali.Duecanali1604NoDante(),
            new Duecanali.Duecanali4804NoDante(),
            new Duecanali.Duecanali6404NoDante(),
            new Duecanali.Duecanali0804DspPlus(),
            new Duecanali.Duecanali1604DspPlus(),
            new Duecanali.Duecanali4804DspPlus(),
            new Duecanali.Duecanali6404DspPlus()
            #endregion Duecanali
        }.AsReadOnly();

        /// <inheritdoc/>
        override public IEnumerable<IEntityModel> Models => CanaliSeriesModels;

        #region Constructors
        /// <summary>
        /// Being private, the constructor cannot be called by outside code with new, so an instance
        /// can only come from inside the class or through reflection. The host argument is handed
        /// unchanged to EntityModelPlugin, and the class adds no per-instance state of its own: all
        /// of its data lives in the static model list.
        /// </summary>
        private CanaliSeriesPlugin(IEntityModelPluginHost host) : base(host) { }
        #endregion Constructors
    }
}
