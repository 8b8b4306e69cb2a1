/*
 * A nested serializable dictionary: integer key, then amplifier model, then amplifier
 * configuration, leading to a list of OutConfigurationDetailed entries.
 */
using Newtonsoft.Json;
using DalroVio.Audio.Entities.Serialization;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DalroVio.ArmoniaProMan.Common.Model
{
    public class LotoConfigurations : SerializableDictionary<int, SerializableDictionary<LotosAmpModelsEnum, SerializableDictionary<LotosAmpConfigurationsEnum, List<OutConfigurationDetailed>>>>
    {
        public LotoConfigurations()
        {
        }
    }
}
