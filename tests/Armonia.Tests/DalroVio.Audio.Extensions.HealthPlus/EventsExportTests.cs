using System;
using System.Globalization;
using System.IO;
using System.Linq;
using DalroVio.Audio.Extensions.HealthPlus.Helpers;
using DalroVio.Audio.Extensions.HealthPlus.Models;
using DalroVio.Events.Enums;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Xunit;

namespace Armonia.Tests.HealthPlus
{
    // The event history written to an .xlsx sheet.
    public class EventsExportTests
    {
        [Fact]
        public void HistoryIsWrittenAsHeaderThenOneRowPerEventWithChildrenInPlaceOfTheirParent()
        {
            var date = new DateTime(2024, 6, 1, 8, 15, 0);
            var child1 = new ArmoniaEvent { Date = date, Priority = "High", EventType = EventType.None, Description = "Line open", ArmoniaEventModel = new ArmoniaEventModel { Name = "Amp1" } };
            var child2 = new ArmoniaEvent { Priority = "Low", EventType = EventType.None, Description = "Line closed" };
            var parent = new ArmoniaEvent { Description = "group", EventType = EventType.None, Children = new[] { child1, child2 } };
            var single = new ArmoniaEvent { Date = date, Priority = " ", EventType = EventType.None, Description = "Started", OnlyDescription = true, Children = new[] { child1 } };
            var path = Path.Combine(Path.GetTempPath(), $"health-events-{Guid.NewGuid():N}.xlsx");

            try
            {
                EventsExcelExporter.Export(path, new[] { parent, single }, new[] { "Date", "Type", "Priority", "Description" });

                using var document = SpreadsheetDocument.Open(path, false);
                var sheet = document.WorkbookPart.WorksheetParts.Single().Worksheet;
                var rows = sheet.GetFirstChild<SheetData>().Elements<Row>()
                    .Select(r => r.Elements<Cell>().Select(c => c.InlineString.Text.Text).ToArray()).ToList();

                Assert.Equal(4, rows.Count);
                Assert.Equal(new[] { "Date", "Type", "Priority", "Description" }, rows[0]);
                Assert.Equal(new[] { date.ToString(CultureInfo.CurrentCulture), "", "High", "Amp1 Line open" }, rows[1]);
                Assert.Equal(new[] { "", "", "Low", "Line closed" }, rows[2]);
                Assert.Equal(new[] { date.ToString(CultureInfo.CurrentCulture), "", " ", "Started" }, rows[3]);
                Assert.Equal(1u, sheet.GetFirstChild<SheetData>().Elements<Row>().First().Elements<Cell>().First().StyleIndex.Value);
                Assert.Equal(4, sheet.GetFirstChild<Columns>().Elements<Column>().Count());
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
