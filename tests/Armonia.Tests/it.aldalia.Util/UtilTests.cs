using System.ComponentModel;
using System.Net.Mail;
using System.Xml;
using it.aldalia.Util;
using it.aldalia.Util.Collection;
using it.aldalia.Util.Xml.Xsl;
using Xunit;

namespace Armonia.Tests.ItAldaliaUtil
{
    public class Row { public string Name { get; set; } public int? Qty { get; set; } public Row Inner { get; set; } }

    public class UtilTests
    {
        [Fact]
        public void XslTransformRendersDataSourcesWithStdPadding()
        {
            var xsl = new XmlDocument();
            xsl.LoadXml($@"<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform' xmlns:std='{TypeXslTransform.STD_EXTENSION_NAMESPACE}'>
<xsl:output method='text'/><xsl:param name='sep'/>
<xsl:template match='/'><xsl:for-each select='//Row'><xsl:value-of select=""std:Padding(Name, 'Center', 5, '*')""/><xsl:value-of select='$sep'/><xsl:value-of select=""std:Padding(Name, 'Right', 2)""/><xsl:value-of select='$sep'/><xsl:value-of select='std:Padding(Name, 4)'/>|</xsl:for-each></xsl:template></xsl:stylesheet>");
            var t = new TypeXslTransform { XslDocument = xsl };
            t.Parameters.Add(new TypeXslTransformParam("sep", "", "/"));
            t.DataSources.Add(new TypeXslTransformDataSource(new[] { new Row { Name = "ab" }, new Row { Name = "abcdef" } }));
            var sw = new StringWriter();
            t.Transform(sw);
            Assert.Equal("*ab**/ab/ab  |abcde/ef/abcd|", sw.ToString());
        }

        [Fact]
        public void EmittedProxyForwardsDottedPathsAndEmittedClassComparesByValue()
        {
            var id = Guid.NewGuid().ToString("N");
            var proxyType = ClassGenerator.EmitProxy(new[] { new ClassGeneratorPropertyDescriptor("Inner.Name", typeof(string)) }, "P" + id);
            var row = new Row { Inner = new Row { Name = "x" } };
            var proxy = (BaseProxyObject)Activator.CreateInstance(proxyType);
            proxy.WrappedObject = row;
            var prop = proxyType.GetProperty("Inner_Name");
            Assert.Equal("x", prop.GetValue(proxy));
            prop.SetValue(proxy, "y");
            Assert.Equal("y", row.Inner.Name);
            row.Inner = null;
            Assert.Null(prop.GetValue(proxy));
            Assert.Same(proxyType, ClassGenerator.GetEmittedType("P" + id));

            var cls = ClassGenerator.EmitClass(new[] { new ClassGeneratorPropertyDescriptor("A", typeof(object)) }, "C" + id);
            object a = Activator.CreateInstance(cls), b = Activator.CreateInstance(cls);
            cls.GetProperty("A").SetValue(a, 1); cls.GetProperty("A").SetValue(b, 1);
            Assert.Equal(a, b);
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            cls.GetProperty("A").SetValue(b, 2);
            Assert.NotEqual(a, b);
        }

        [Fact]
        public void EmittedProxyUnboxesAndBoxesValueTypedProperties()
        {
            var proxyType = ClassGenerator.EmitProxy(new[] { new ClassGeneratorPropertyDescriptor("Qty", typeof(int?)) }, "V" + Guid.NewGuid().ToString("N"));
            var row = new Row { Qty = 5 };
            var proxy = (BaseProxyObject)Activator.CreateInstance(proxyType);
            proxy.WrappedObject = row;
            var prop = proxyType.GetProperty("Qty");
            Assert.Equal(5, prop.GetValue(proxy));
            prop.SetValue(proxy, 7);
            Assert.Equal(7, row.Qty);
        }

        [Fact]
        public void RemovedElementsLoseTheirParentAndMovedOnesKeepIt()
        {
            var doc = new TextFlowXslDocument();
            TextFlowXslSection a = new TextFlowXslSection(), b = new TextFlowXslSection();
            doc.Elements.Add(a);
            doc.Elements.Add(b);
            doc.Elements.Add(a); // a bound list moves a: added at its new place, then removed from the old one
            doc.Elements.RemoveAt(0);
            Assert.Same(doc, a.ParentDocument);
            doc.Elements.Remove(b);
            Assert.Null(b.ParentDocument);

            var field = new TextFlowXslField();
            a.Elements.Add(field);
            a.Elements.Remove(field);
            Assert.Null(field.ParentSection);
        }

        [Theory]
        [InlineData(ListSortDirection.Ascending, new[] { -1, 1, 3 })]
        [InlineData(ListSortDirection.Descending, new[] { 3, 1, -1 })]
        public void SortableBindingListSortsByPropertyWithNullFirst(ListSortDirection dir, int[] expected)
        {
            var list = new SortableBindingList<Row>(new List<Row> { new Row { Qty = 3 }, new Row(), new Row { Qty = 1 } });
            ((IBindingList)list).ApplySort(TypeDescriptor.GetProperties(typeof(Row))["Qty"], dir);
            Assert.Equal(expected, list.Select(r => r.Qty ?? -1));
        }

        [Fact]
        public void MailMessageSplitsAddressListsAndRejectsBadFrom()
        {
            var mm = MailHelper.CreateMailMessage("a@x.it", "b@x.it; c@x.it,", "d@x.it", null, "s\r\nt", true, "<b>h</b>", "p", null);
            Assert.Equal(2, mm.To.Count);
            Assert.Single(mm.CC);
            Assert.Equal("s  t", mm.Subject);
            var ex = Assert.Throws<Exception>(() => MailHelper.CreateMailMessage("a@x.it,e@x.it", "b@x.it", null, null, "s", false, "", "", null));
            Assert.Contains("a@x.it,e@x.it", ex.Message);
            Assert.Throws<Exception>(() => MailHelper.CreateMailMessage("a@x.it", null, null, null, "s", false, "", "", null));
        }

        [Fact]
        public void AssemblyIsFoundOnlyInThePathHoldingIt()
        {
            string empty = Directory.CreateTempSubdirectory().FullName, dir = Directory.CreateTempSubdirectory().FullName;
            File.Copy(typeof(AssemblyHelper).Assembly.Location, Path.Combine(dir, "it.aldalia.Util.dll"));
            Assert.Equal(Path.Combine(dir, "it.aldalia.Util.dll"), AssemblyHelper.FindAssemblyLocationInPaths("it.aldalia.Util", empty, dir));
            Assert.Equal(Path.Combine(dir, "it.aldalia.Util.dll"), AssemblyHelper.FindAssemblyLocationInPaths("it.aldalia.Util.dll", empty, dir));
            Assert.Null(AssemblyHelper.FindAssemblyLocationInPaths("it.aldalia.Util", empty));
            Assert.Equal(typeof(XmlDocument).Assembly.Location, AssemblyHelper.FindAssemblyLocationInPath("System.Private.Xml", dir));
        }
    }
}
