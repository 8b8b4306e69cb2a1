using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace DalroVio.Audio.Extensions.HealthPlus.Helpers
{
    /// <summary>
    /// The exporter's entry: writes the event history as one sheet of an .xlsx file, a bold header
    /// row then one row per event (a parent with children gives its children).
    /// </summary>
    internal static partial class EventsExcelExporter
    {
        /// <summary>
        /// Writes <paramref name="events"/> to a new workbook at <paramref name="fileName"/>
        /// (overwritten when it exists) under <paramref name="headers"/> (date, type, priority,
        /// description), on a sheet named <paramref name="sheetName"/>.
        /// </summary>
        public static void Export(string fileName, IEnumerable<Models.ArmoniaEvent> events, string[] headers, string sheetName = "Events")
        {
            List<string[]> rows = explode(events).Select(toRow).ToList();

            using SpreadsheetDocument document = SpreadsheetDocument.Create(fileName, SpreadsheetDocumentType.Workbook);
            WorkbookPart workbookPart = document.AddWorkbookPart();
            workbookPart.Workbook = new Workbook();

            WorkbookStylesPart stylesPart = workbookPart.AddNewPart<WorkbookStylesPart>();
            stylesPart.Stylesheet = buildStylesheet();

            SheetData sheetData = new();
            sheetData.Append(buildRow(1u, headers, HEADER_STYLE_INDEX));
            uint rowIndex = 2u;
            foreach (string[] row in rows)
                sheetData.Append(buildRow(rowIndex++, row));

            WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
            // The columns must come before the sheet data in a worksheet.
            worksheetPart.Worksheet = new Worksheet(buildColumns(headers, rows), sheetData);

            Sheets sheets = workbookPart.Workbook.AppendChild(new Sheets());
            sheets.Append(new Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = 1u, Name = sheetName });

            workbookPart.Workbook.Save();
        }
    }
}
