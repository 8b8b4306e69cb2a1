using Syncfusion.Data;
using System;

namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// An extension class which includes extension methods of <see cref="SfTreeGrid"/>.
    /// </summary>
    public static class TreeGridExcelExportExtension
    {
        /// <summary>
        /// Extension method to export the <see cref="SfTreeGrid"/> to Excel.
        /// </summary>
        /// <param name="treeGrid"> <see cref="SfTreeGrid"/>.</param>
        /// <param name="excelExportingOptions"> <see cref="TreeGridExcelExportingOptions"/> to control the Excel exporting options.</param>
        /// <returns>Returns the <see cref="Syncfusion.XlsIO.ExcelEngine"/>.</returns>
        public static Syncfusion.XlsIO.ExcelEngine ExportToExcel(this SfTreeGrid treeGrid, TreeGridExcelExportingOptions excelExportingOptions)
        {
            // Each call uses a new converter, so the cached column formats are never shared
            // between exports.
            TreeGridToExcelConverter excelExpport = new TreeGridToExcelConverter();
            return excelExpport.ExportToExcel(treeGrid, excelExportingOptions);
        }

        /// <summary>
        /// Extension method to export the <see cref="SfTreeGrid"/> to Excel.
        /// </summary>
        /// <param name="treeGrid"> <see cref="SfTreeGrid"/>.</param>
        /// <param name="worksheet"><see cref="Syncfusion.XlsIO.IWorksheet"/>.</param>
        /// <param name="excelExportingOptions"> <see cref="TreeGridExcelExportingOptions"/> to control the Excel exporting options.</param>
        public static void ExportToExcel(this SfTreeGrid treeGrid, TreeGridExcelExportingOptions excelExportingOptions, Syncfusion.XlsIO.IWorksheet worksheet)
        {
            // This overload leaves the workbook version as the worksheet's workbook already has
            // it.
            TreeGridToExcelConverter excelExpport = new TreeGridToExcelConverter();
            excelExpport.ExportToExcel(treeGrid, worksheet, excelExportingOptions);
        }

        /// <summary>
        /// Extension method to export the <see cref="SfTreeGrid"/> to Excel.
        /// </summary>
        /// <param name="treeGrid"> <see cref="SfTreeGrid"/>.</param>
        /// <param name="workbook"><see cref="Syncfusion.XlsIO.IWorkbook"/>.</param>
        /// <param name="excelExportingOptions"> <see cref="TreeGridExcelExportingOptions"/> to control the Excel exporting options.</param>
        public static void ExportToExcel(this SfTreeGrid treeGrid, Syncfusion.XlsIO.IWorkbook workbook, TreeGridExcelExportingOptions excelExportingOptions)
        {
            TreeGridToExcelConverter excelExpport = new TreeGridToExcelConverter();
            // The version is set here because the workbook overload of the converter does not set
            // it.
            workbook.Version = excelExportingOptions.ExcelVersion;
            excelExpport.ExportToExcel(treeGrid, workbook, excelExportingOptions);
        }
    }
}
