// Stand-in for Excel's workbooks and sheet collections, kept in ClosedXML (see Application.cs).

using System.Collections;
using System.IO;
using System.Linq;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public interface _Workbook
    {
        void Close();
    }

    public class Workbook : _Workbook
    {
        internal readonly Application App;
        internal readonly XLWorkbook Libro;
        internal Worksheet Activa;
        private string ruta;

        internal Workbook(Application app, XLWorkbook libro, string ruta)
        {
            App = app;
            Libro = libro;
            this.ruta = ruta;
            Activa = new Worksheet(this, libro.Worksheets.First());
        }

        public Sheets Sheets => new Sheets(this);

        public Sheets Worksheets => Sheets;

        /// <summary>
        /// A relative name lands in the current folder; an existing file is replaced.
        /// </summary>
        public void SaveAs(object Filename, params object[] opciones)
        {
            ruta = Path.GetFullPath((string)Filename);
            Libro.SaveAs(ruta);
        }

        public void Save()
        {
            Libro.SaveAs(ruta);
        }

        /// <summary>
        /// Closes without saving.
        /// </summary>
        public void Close()
        {
            Libro.Dispose();
        }
    }

    public class Sheets : IEnumerable
    {
        private readonly Workbook libro;

        internal Sheets(Workbook libro)
        {
            this.libro = libro;
        }

        public int Count => libro.Libro.Worksheets.Count;

        /// <summary>
        /// By name ("Sheet2"). An unknown name throws.
        /// </summary>
        public Worksheet this[object Index] => new Worksheet(libro, libro.Libro.Worksheet((string)Index));

        /// <summary>
        /// As in Excel, the new sheet goes before the active one, takes the next default name and
        /// becomes the active sheet.
        /// </summary>
        public Worksheet Add()
        {
            IXLWorksheet hoja = libro.Libro.Worksheets.Add("Sheet" + (Count + 1), libro.Activa.Hoja.Position);
            libro.Activa = new Worksheet(libro, hoja);
            return libro.Activa;
        }

        public IEnumerator GetEnumerator()
        {
            return libro.Libro.Worksheets.Select(h => new Worksheet(libro, h)).ToList().GetEnumerator();
        }
    }
}
