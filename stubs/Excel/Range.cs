// Stand-in for Excel's Range and the objects it hands out, kept in ClosedXML (see Application.cs).

using System;
using System.Drawing;
using System.Globalization;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class Range
    {
        private readonly Worksheet hoja;
        private readonly IXLRange rango;
        private readonly IXLStyle estilo;

        /// <summary>
        /// estilo, when given, takes the formats instead of each cell (whole rows).
        /// </summary>
        internal Range(Worksheet hoja, IXLRange rango, IXLStyle estilo = null)
        {
            this.hoja = hoja;
            this.rango = rango;
            this.estilo = estilo;
        }

        private IXLStyle Estilo => estilo ?? rango.Style;

        /// <summary>
        /// [fila, columna] counts from this range's first cell; ["A1", "B2"] names a block of the
        /// sheet. Assigning to it sets the Value of that cell.
        /// </summary>
        public dynamic this[object RowIndex, object ColumnIndex]
        {
            get
            {
                if (RowIndex is string desde)
                    return new Range(hoja, hoja.Hoja.Range(desde + ":" + ColumnIndex));
                return new Range(hoja, rango.Cell(Convert.ToInt32(RowIndex), Convert.ToInt32(ColumnIndex)).AsRange());
            }
            set { ((Range)this[RowIndex, ColumnIndex]).Value = value; }
        }

        /// <summary>
        /// The first cell's value: null when empty, a double for numbers and times (a time is a
        /// fraction of a day), DateTime for dates, otherwise the text. As in Excel, text that
        /// reads as a number or a time is stored as a number, and "" empties the cell.
        /// </summary>
        public dynamic Value
        {
            get
            {
                XLCellValue valor = rango.FirstCell().Value;
                if (valor.IsBlank) return null;
                if (valor.IsNumber) return valor.GetNumber();
                if (valor.IsTimeSpan) return valor.GetTimeSpan().TotalDays;
                if (valor.IsDateTime) return valor.GetDateTime();
                if (valor.IsBoolean) return valor.GetBoolean();
                return valor.ToString();
            }
            set { rango.FirstCell().Value = Convertir(value); }
        }

        private static XLCellValue Convertir(object valor)
        {
            double numero;
            TimeSpan hora;
            switch (valor)
            {
                case null:
                    return Blank.Value;
                case string texto:
                    if (texto == "") return Blank.Value;
                    if (double.TryParse(texto, NumberStyles.Float, CultureInfo.CurrentCulture, out numero)) return numero;
                    if (TimeSpan.TryParseExact(texto.Trim(), new[] { @"h\:mm", @"h\:mm\:ss" }, CultureInfo.InvariantCulture, out hora)) return hora.TotalDays;
                    return texto;
                case bool logico:
                    return logico;
                case DateTime fecha:
                    return fecha;
                default:
                    return Convert.ToDouble(valor);
            }
        }

        /// <summary>
        /// Cells in the range.
        /// </summary>
        public int Count => rango.RowCount() * rango.ColumnCount();

        public Range EntireRow
        {
            get
            {
                int desde = rango.RangeAddress.FirstAddress.RowNumber, hasta = rango.RangeAddress.LastAddress.RowNumber;
                return new Range(hoja, hoja.Hoja.Range(desde, 1, hasta, XLHelper.MaxColumnNumber), hoja.Hoja.Rows(desde, hasta).Style);
            }
        }

        public Interior Interior => new RangeInterior(Estilo);

        public Font Font => new RangeFont(Estilo);

        public Comment Comment => rango.FirstCell().HasComment ? new Comment(rango.FirstCell()) : null;

        public Validation Validation => new Validation(rango);

        public Comment AddComment(string Text)
        {
            rango.FirstCell().CreateComment().AddText(Text);
            return Comment;
        }

        public XlHAlign HorizontalAlignment
        {
            set { Estilo.Alignment.Horizontal = value == XlHAlign.xlHAlignCenter ? XLAlignmentHorizontalValues.Center : XLAlignmentHorizontalValues.Left; }
        }

        public string NumberFormat
        {
            set { Estilo.NumberFormat.Format = value; }
        }

        public bool MergeCells
        {
            set
            {
                if (value) rango.Merge();
                else rango.Unmerge();
            }
        }

        public bool Locked
        {
            set { Estilo.Protection.Locked = value; }
        }

        /// <summary>
        /// Width of every column of the range; 0 hides them.
        /// </summary>
        public double ColumnWidth
        {
            set
            {
                IXLColumns columnas = hoja.Hoja.Columns(rango.RangeAddress.FirstAddress.ColumnNumber, rango.RangeAddress.LastAddress.ColumnNumber);
                if (value == 0) columnas.Hide();
                else columnas.Width = value;
            }
        }

        /// <summary>
        /// A formula as the user types it: arguments split by the current culture's list separator.
        /// </summary>
        public string FormulaLocal
        {
            set { rango.FormulaA1 = value.Replace(CultureInfo.CurrentCulture.TextInfo.ListSeparator, ","); }
        }

        public void BorderAround2()
        {
            Estilo.Border.OutsideBorder = XLBorderStyleValues.Thin;
        }
    }

    public class RangeInterior : Interior
    {
        private readonly IXLStyle estilo;

        internal RangeInterior(IXLStyle estilo)
        {
            this.estilo = estilo;
        }

        /// <summary>
        /// An OLE colour, as ColorTranslator.ToOle gives it.
        /// </summary>
        public object Color
        {
            get { return ColorTranslator.ToOle(estilo.Fill.BackgroundColor.Color); }
            set { estilo.Fill.BackgroundColor = XLColor.FromColor(ColorTranslator.FromOle(Convert.ToInt32(value))); }
        }
    }

    public class RangeFont : Font
    {
        private readonly IXLStyle estilo;

        internal RangeFont(IXLStyle estilo)
        {
            this.estilo = estilo;
        }

        public object Bold
        {
            get { return estilo.Font.Bold; }
            set { estilo.Font.Bold = Convert.ToBoolean(value); }
        }

        public object Color
        {
            set { estilo.Font.FontColor = XLColor.FromColor(ColorTranslator.FromOle(Convert.ToInt32(value))); }
        }
    }

    public class Comment
    {
        private readonly IXLCell celda;

        internal Comment(IXLCell celda)
        {
            this.celda = celda;
        }

        public void Delete()
        {
            celda.Clear(XLClearOptions.Comments);
        }
    }

    public class Validation
    {
        private readonly IXLRange rango;

        internal Validation(IXLRange rango)
        {
            this.rango = rango;
        }

        /// <summary>
        /// Only lists are called for: Formula1 names the cells that hold the allowed values.
        /// </summary>
        public void Add(XlDVType Type, XlDVAlertStyle AlertStyle, XlFormatConditionOperator Operator, object Formula1)
        {
            IXLDataValidation regla = rango.CreateDataValidation();
            regla.List(((string)Formula1).TrimStart('='), true);
            regla.ErrorStyle = XLErrorStyle.Stop;
        }
    }
}
