using System.IO;
using DalroVio.Audio.Entities.Status.Proto;
using ProtoBuf;
using Xunit;

namespace Armonia.Tests.AudioEntities
{
    public class StatusProtoTests
    {
        private static T roundTrip<T>(T value)
        {
            using var stream = new MemoryStream();
            Serializer.Serialize(stream, value);
            stream.Position = 0;
            return Serializer.Deserialize<T>(stream);
        }

        [Fact]
        public void EntityStatus_RegistryValuesKeepTheirCase_ThroughTheWire()
        {
            var status = new pbAudioEntityStatus { Version = 2, Id = "amp", Status = new pbBlockStatus { Id = "root" } };
            var routing = new pbInt32Int32Dictionary();
            routing.Items[1] = 4;
            routing.Items[2] = 3;
            status.Status.Registry["routing"] = new pbValue { DictionaryValue = new pbDictionary { IntIntDictionary = routing } };
            status.Status.Registry["gain"] = new pbValue { DoubleValue = -3.5 };
            status.Status.Registry["name"] = new pbValue { StringValue = "Left" };
            status.Speakers.Add(new pbStringPair { First = "s1", Second = "w1" });

            var read = roundTrip(status);

            Assert.Equal("root", read.Status.Id);
            Assert.Equal(pbValue.ValueOneofCase.DictionaryValue, read.Status.Registry["routing"].ValueCase);
            Assert.Equal(pbDictionary.ItemsOneofCase.IntIntDictionary, read.Status.Registry["routing"].DictionaryValue.ItemsCase);
            Assert.Equal(3, read.Status.Registry["routing"].DictionaryValue.IntIntDictionary.Items[2]);
            Assert.Equal(-3.5, read.Status.Registry["gain"].DoubleValue);
            Assert.Null(read.Status.Registry["gain"].DictionaryValue);
            Assert.Equal("Left", read.Status.Registry["name"].StringValue);
            Assert.Equal("w1", Assert.Single(read.Speakers).Second);
        }

        [Fact]
        public void Dictionary_SettingAnotherCase_ReplacesTheFirst()
        {
            var dictionary = new pbDictionary { StringStringDictionary = new pbStringStringDictionary() };
            dictionary.StringStringDictionary.Items["a"] = "b";
            dictionary.GuidIntDictionary = new pbStringInt32Dictionary();

            var read = roundTrip(dictionary);

            Assert.Equal(pbDictionary.ItemsOneofCase.GuidIntDictionary, read.ItemsCase);
            Assert.Null(read.StringStringDictionary);
        }
    }
}
