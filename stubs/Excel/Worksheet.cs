// Stand-in for an Excel worksheet, kept in ClosedXML (see Application.cs).

using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet
    {
        internal readonly Workbook Libro;
        internal readonly IXLWorksheet Hoja;

        internal Worksheet(Workbook libro, IXLWorksheet hoja)
        {
            Libro = libro;
            Hoja = hoja;
        }

        public string Name
        {
            get { return Hoja.Name; }
            set { Hoja.Name = value; }
        }

        public XlSheetVisibility Visible
        {
            get { return Hoja.Visibility == XLWorksheetVisibility.Visible ? XlSheetVisibility.xlSheetVisible : XlSheetVisibility.xlSheetHidden; }
            set { Hoja.Visibility = value == XlSheetVisibility.xlSheetVisible ? XLWorksheetVisibility.Visible : XLWorksheetVisibility.Hidden; }
        }

        /// <summary>
        /// Every cell of the sheet: Cells[fila, columna] is one cell.
        /// </summary>
        public Range Cells => new Range(this, Hoja.Range(1, 1, XLHelper.MaxRowNumber, XLHelper.MaxColumnNumber));

        /// <summary>
        /// Range["A1", "B2"] is the block between both cells.
        /// </summary>
        public Range Range => Cells;

        /// <summary>
        /// Column A of the whole sheet, so Rows.Count is the number of rows in a sheet.
        /// </summary>
        public Range Rows => new Range(this, Hoja.Range(1, 1, XLHelper.MaxRowNumber, 1));

        public XlEnableSelection EnableSelection { get; set; }

        public Range get_Range(object Cell1, object Cell2)
        {
            return Cells[Cell1, Cell2];
        }

        public void Activate()
        {
            Hoja.SetTabActive();
            Libro.Activa = this;
            Libro.App.ActiveWindow.Hoja = this;
        }

        /// <summary>
        /// Only the password is taken; locked cells are then protected.
        /// </summary>
        public void Protect(object Password, params object[] opciones)
        {
            Hoja.Protect((string)Password);
        }

        /// <summary>
        /// Throws when the password is not the one the sheet was protected with.
        /// </summary>
        public void Unprotect(object Password)
        {
            Hoja.Unprotect((string)Password);
        }
    }
}
