/*
 * Builds spreadsheet content for a list of events with the Open XML SDK. Each event is flattened
 * into its children where it has them, turned into a four-text row by toRow, and written as
 * inline-string cells by buildRow. buildColumns sizes each column from the longest text in that
 * column. The stylesheet's second cell format (bold, centred) is the one HEADER_STYLE_INDEX points
 * at.
 */
namespace DalroVio.Audio.Extensions.HealthPlus.Helpers
{
    internal static partial class EventsExcelExporter
    {
        private const double COLUMN_PADDING = 2.0;
        private const double MIN_COLUMN_WIDTH = 10.0;
        private const double MAX_COLUMN_WIDTH = 80.0;
        /// <summary>
        /// Index 1 is the second CellFormat in buildStylesheet. Index 0 is the default format, so
        /// reordering those formats changes how the header looks.
        /// </summary>
        private const uint HEADER_STYLE_INDEX = 1u;
        private const double ROW_HEIGHT = 22.5;

        /// <summary>
        /// Produces the columns date, localized type, priority, and model name plus description.
        /// string.Format writes a null name as empty, so with no name and description "X" the text
        /// " X" is trimmed to "X". The date uses the current culture.
        /// </summary>
        private static string[] toRow(Models.ArmoniaEvent armoniaEvent) =>
        [
            armoniaEvent.Date?.ToString(System.Globalization.CultureInfo.CurrentCulture) ?? string.Empty,
            localizeEventType(armoniaEvent.EventType),
            armoniaEvent.Priority ?? string.Empty,
            string.Format("{0} {1}", armoniaEvent.ArmoniaEventModel?.Name, armoniaEvent.Description).Trim()
        ];

        /// <summary>
        /// Each row must have at least headers.Length entries or row[c] throws. Width is the
        /// longest text plus 2, clamped to 10..80. For example, 3 chars gives 5 and is raised to
        /// 10, while 100 chars is capped at 80. Min and Max are 1-based column numbers.
        /// </summary>
        private static DocumentFormat.OpenXml.Spreadsheet.Columns buildColumns(string[] headers, IReadOnlyCollection<string[]> rows)
        {
            DocumentFormat.OpenXml.Spreadsheet.Columns columns = new();
            for (int c = 0; c < headers.Length; c++)
            {
                int max = (headers[c] ?? string.Empty).Length;
                foreach (string[] row in rows)
                    max = Math.Max(max, (row[c] ?? string.Empty).Length);

                double width = Math.Min(Math.Max(max + COLUMN_PADDING, MIN_COLUMN_WIDTH), MAX_COLUMN_WIDTH);
                columns.Append(new DocumentFormat.OpenXml.Spreadsheet.Column()
                {
                    Min = (uint)(c + 1),
                    Max = (uint)(c + 1),
                    Width = width,
                    CustomWidth = true,
                    BestFit = true
                });
            }
            return columns;
        }

        /// <summary>
        /// Cells get references such as "B3" from columnLetter, and store text inline rather than
        /// in a shared string table. Preserve keeps leading and trailing spaces. A null styleIndex
        /// leaves cells on format 0.
        /// </summary>
        private static DocumentFormat.OpenXml.Spreadsheet.Row buildRow(uint rowIndex, string[] values, uint? styleIndex = null)
        {
            DocumentFormat.OpenXml.Spreadsheet.Row row = new() { RowIndex = rowIndex, Height = ROW_HEIGHT, CustomHeight = true };
            for (int i = 0; i < values.Length; i++)
            {
                DocumentFormat.OpenXml.Spreadsheet.Cell cell = new()
                {
                    CellReference = columnLetter(i + 1) + rowIndex,
                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.InlineString,
                    InlineString = new DocumentFormat.OpenXml.Spreadsheet.InlineString(
                        new DocumentFormat.OpenXml.Spreadsheet.Text(values[i] ?? string.Empty) { Space = DocumentFormat.OpenXml.SpaceProcessingModeValues.Preserve })
                };
                if (styleIndex.HasValue)
                    cell.StyleIndex = styleIndex.Value;
                row.Append(cell);
            }
            return row;
        }

        /// <summary>
        /// Font 1 is bold, and CellFormat 1 points at it through FontId = 1 and centres the text
        /// both ways. The two fills are None and Gray125, the pair the spreadsheet format reserves
        /// at fill indices 0 and 1.
        /// </summary>
        private static DocumentFormat.OpenXml.Spreadsheet.Stylesheet buildStylesheet()
        {
            return new DocumentFormat.OpenXml.Spreadsheet.Stylesheet(
                new DocumentFormat.OpenXml.Spreadsheet.Fonts(
                    new DocumentFormat.OpenXml.Spreadsheet.Font(),
                    new DocumentFormat.OpenXml.Spreadsheet.Font(new DocumentFormat.OpenXml.Spreadsheet.Bold())
                ),
                new DocumentFormat.OpenXml.Spreadsheet.Fills(
                    new DocumentFormat.OpenXml.Spreadsheet.Fill(new DocumentFormat.OpenXml.Spreadsheet.PatternFill { PatternType = DocumentFormat.OpenXml.Spreadsheet.PatternValues.None }),
                    new DocumentFormat.OpenXml.Spreadsheet.Fill(new DocumentFormat.OpenXml.Spreadsheet.PatternFill { PatternType = DocumentFormat.OpenXml.Spreadsheet.PatternValues.Gray125 })
                ),
                new DocumentFormat.OpenXml.Spreadsheet.Borders(new DocumentFormat.OpenXml.Spreadsheet.Border()),
                new DocumentFormat.OpenXml.Spreadsheet.CellFormats(
                    new DocumentFormat.OpenXml.Spreadsheet.CellFormat(),
                    new DocumentFormat.OpenXml.Spreadsheet.CellFormat
                    {
                        FontId = 1,
                        ApplyFont = true,
                        Alignment = new DocumentFormat.OpenXml.Spreadsheet.Alignment
                        {
                            Horizontal = DocumentFormat.OpenXml.Spreadsheet.HorizontalAlignmentValues.Center,
                            Vertical = DocumentFormat.OpenXml.Spreadsheet.VerticalAlignmentValues.Center
                        },
                        ApplyAlignment = true
                    }
                )
            );
        }

        /// <summary>
        /// Converts a 1-based number into letters in bijective base 26. For 28, remainder 1 gives
        /// 'B' and the number becomes 1, then remainder 0 gives 'A', so the result is "AB". For 26
        /// the result is "Z". Zero or negative input returns an empty string.
        /// </summary>
        private static string columnLetter(int columnNumber)
        {
            string result = string.Empty;
            while (columnNumber > 0)
            {
                int remainder = (columnNumber - 1) % 26;
                result = (char)('A' + remainder) + result;
                columnNumber = (columnNumber - remainder) / 26;
            }
            return result;
        }

        /// <summary>
        /// Runs lazily, one level deep. A parent with children is replaced by its children and not
        /// emitted itself, unless OnlyDescription is set.
        /// </summary>
        private static IEnumerable<Models.ArmoniaEvent> explode(IEnumerable<Models.ArmoniaEvent> events)
        {
            foreach (Models.ArmoniaEvent e in events)
            {
                if (e.OnlyDescription || e.Children is null || !e.Children.Any())
                    yield return e;
                else
                    foreach (Models.ArmoniaEvent child in e.Children)
                        yield return child;
            }
        }

        private static string localizeEventType(Events.Enums.EventType eventType)
        {
            // None and a missing resource both produce an empty cell.
            if (eventType == Events.Enums.EventType.None)
                return string.Empty;
            string key = Globalization.LocalizationManager.GetEnumLocalizationKey(eventType);
            return Globalization.LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource, key) ?? string.Empty;
        }
    }
}
