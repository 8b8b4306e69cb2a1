using System.Xml.Serialization;
using DalroVio.Collections;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;
using Xunit;

namespace Armonia.Tests.CoreLibrary
{
    public class CollectionsAndConversionsTests
    {
        public class ColumnSettings
        {
            public XmlSerializableDictionary<string, string> Widths { get; set; }
            public string Layout { get; set; }
        }

        public class Row
        {
            public int? Id { get; set; }
        }

        [Fact]
        public void ObservableDictionary_RemovingAPairWithAnotherValue_KeepsTheEntry()
        {
            ICollection<KeyValuePair<string, int>> gains = new ObservableDictionary<string, int> { { "out1", 3 } };

            Assert.False(gains.Remove(new KeyValuePair<string, int>("out1", 5)));
            Assert.Contains(new KeyValuePair<string, int>("out1", 3), gains);
        }

        [Fact]
        public void XmlSerializableDictionary_AsAProperty_LeavesTheNextPropertyReadable()
        {
            var serializer = new XmlSerializer(typeof(ColumnSettings));
            ColumnSettings RoundTrip(ColumnSettings settings)
            {
                var text = new StringWriter();
                serializer.Serialize(text, settings);
                return (ColumnSettings)serializer.Deserialize(new StringReader(text.ToString()));
            }

            var full = RoundTrip(new ColumnSettings { Widths = new() { { "Name", "120" } }, Layout = "grid" });
            var empty = RoundTrip(new ColumnSettings { Widths = new(), Layout = "grid" });

            Assert.Equal(("120", "grid"), (full.Widths["Name"], full.Layout));
            Assert.Equal((0, "grid"), (empty.Widths.Count, empty.Layout));
        }

        [Fact]
        public void ToSingleArray_LeavesOutATrailingPartialValue()
        {
            var data = BitConverter.GetBytes(1.5f).Concat(new byte[2]).ToArray();

            Assert.Equal(new[] { 1.5f }, BitConverterEx.ToSingleArray(data, 0));
        }

        [Fact]
        public void ToAnyEqualsExpression_MatchesNullableValues()
        {
            var rows = new[] { new Row { Id = 1 }, new Row { Id = 2 }, new Row() };

            var matches = new int?[] { 2, 3 }.ToAnyEqualsExpression((Row r) => r.Id).Compile();

            Assert.Equal(new int?[] { 2 }, rows.Where(matches).Select(r => r.Id));
        }
    }
}
