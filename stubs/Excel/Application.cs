// Stand-in for Microsoft Excel (COM), which cannot run here: only the members that WinClient
// calls, keeping each workbook in ClosedXML and reading and writing real .xlsx files. It answers
// as an English Excel (country code 1).

using System.Collections.Generic;
using System.IO;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public Workbooks Workbooks { get; }

        public Window ActiveWindow { get; } = new Window();

        /// <summary>
        /// There is no window to show: the workbook lives only in memory and in its file.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// There is no Excel process to end: each workbook is let go by its own Close.
        /// </summary>
        public void Quit()
        {
        }

        public dynamic International { get; } = new Dictionary<XlApplicationInternational, object>
        {
            { XlApplicationInternational.xlCountryCode, 1 }
        };
    }

    public class Workbooks
    {
        private readonly Application app;

        internal Workbooks(Application app)
        {
            this.app = app;
        }

        /// <summary>
        /// A new workbook holds one sheet, "Sheet1".
        /// </summary>
        public Workbook Add(object Template)
        {
            XLWorkbook libro = new XLWorkbook();
            libro.AddWorksheet("Sheet1");
            return new Workbook(app, libro, null);
        }

        /// <summary>
        /// The other arguments (read-only, passwords, format...) do not apply to an unencrypted .xlsx.
        /// </summary>
        public Workbook Open(string Filename, params object[] opciones)
        {
            string ruta = Path.GetFullPath(Filename);
            return new Workbook(app, new XLWorkbook(ruta), ruta);
        }
    }

    /// <summary>
    /// Split and freeze settings apply to the sheet activated last.
    /// </summary>
    public class Window
    {
        internal Worksheet Hoja;

        public int SplitRow { get; set; }
        public int SplitColumn { get; set; }
        public XlWindowState WindowState { get; set; }

        public bool FreezePanes
        {
            set
            {
                if (value)
                    Hoja.Hoja.SheetView.Freeze(SplitRow, SplitColumn);
                else
                    Hoja.Hoja.SheetView.Freeze(0, 0);
            }
        }
    }

    public enum XlApplicationInternational { xlCountryCode }
    public enum XlSheetVisibility { xlSheetVisible, xlSheetHidden, xlSheetVeryHidden }
    public enum XlWindowState { xlMaximized, xlMinimized, xlNormal }
    public enum XlFileFormat { xlOpenXMLWorkbook }
    public enum XlSaveAsAccessMode { xlNoChange }
    public enum XlSaveConflictResolution { xlUserResolution }
    public enum XlPlatform { xlWindows }
    public enum XlHAlign { xlHAlignCenter, xlHAlignLeft }
    public enum XlDVType { xlValidateList }
    public enum XlDVAlertStyle { xlValidAlertStop }
    public enum XlFormatConditionOperator { xlBetween }
    public enum XlEnableSelection { xlNoRestrictions }
}
