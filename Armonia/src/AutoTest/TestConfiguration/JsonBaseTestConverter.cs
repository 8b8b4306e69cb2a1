/*
 * Turns a JSON object into the BaseTest subclass named by its "Type" property, then fills that
 * instance from the same JSON. ReadJson loads the whole object first so the type can be read
 * before population. The parameterless Create throws, so construction goes through the JObject
 * overload.
 */
using System;
using Armonia.AutoTest.Tests;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using DalroVio.Audio.Windows;

namespace Armonia.AutoTest.TestConfiguration
{
    public class JsonBaseTestConverter : CustomCreationConverter<BaseTest>
    {
        public override BaseTest Create(Type objectType)
        {
            throw new NotSupportedException();
        }

        public BaseTest Create(Type objectType, JObject jObject)
        {
            // Enum.Parse here is case-sensitive; a missing Type or a name outside AutoTestType
            // throws before the switch.
            var testType = (AutoTestType)Enum.Parse(typeof(AutoTestType), (string)jObject.Property("Type"));

            switch (testType)
            {
                case AutoTestType.Discovery:
                    return new DiscoveryTest();
                case AutoTestType.AddEntities:
                    return new AddEntitiesTest();
                case AutoTestType.ShowHideDetails:
                    return new ShowHideDetailsTest();
                case AutoTestType.SaveSettings:
                // Both types build the same class; the Type property, set during population,
                // records which was requested.
                case AutoTestType.RestoreDefault:
                    return new EditableStateTest();
                case AutoTestType.RemoveEntities:
                    return new RemoveEntitiesTest();
                case AutoTestType.ResetEntities:
                    return new ResetEntitiesTest();
                default:
                    throw new ApplicationException($"The given test type {testType} is not supported!");
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jObject = JObject.Load(reader);

            var target = Create(objectType, jObject);

            // Reading the loaded object a second time lets the serializer set Type, Repeat and the
            // other properties on the chosen instance.
            serializer.Populate(jObject.CreateReader(), target);

            return target;
        }
    }
}
