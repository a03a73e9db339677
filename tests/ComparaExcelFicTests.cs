using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using Microsoft.Office.Interop.Excel;
using Xunit;

namespace Tests
{
    [Collection("WinClient")]
    public class ComparaExcelFicTests
    {
        private static readonly DateTime Desde = new DateTime(2026, 12, 1);
        /// <summary>
        /// Path of Simple's workbook, null until first built; static because xUnit makes a new
        /// instance of the class for each test.
        /// </summary>
        private static string simple;
        private readonly Entorno entorno;

        public ComparaExcelFicTests(Entorno entorno)
        {
            this.entorno = entorno;
        }

        /// <summary>
        /// A workbook from GeneraExcelFic whose scheduled times are typed into Horarios, one
        /// (entrada, salida) pair per row and day, then compared through ComparaExcelFic.
        /// </summary>
        private string Comparar(DateTime hasta, bool doble, string[] marcados, string[,] horarios)
        {
            string archivo = GeneraExcelFicTests.Planilla(Desde, hasta);
            Form genera = GeneraExcelFicTests.Generar(entorno, Desde, hasta, doble, marcados);
            // The workbook is opened only after the generating screen is disposed.
            Entorno.Esperar(() => genera.IsDisposed);

            Microsoft.Office.Interop.Excel.Application excel = new Microsoft.Office.Interop.Excel.Application();
            Workbook libro = excel.Workbooks.Open(archivo);
            Worksheet hoja = libro.Sheets["Horarios"];
            for (int fila = 0; fila < horarios.GetLength(0); fila++)
                for (int dia = 0; dia < horarios.GetLength(1) / 2; dia++)
                {
                    hoja.Cells[fila + 4, 7 + dia * 2] = horarios[fila, dia * 2];
                    hoja.Cells[fila + 4, 8 + dia * 2] = horarios[fila, dia * 2 + 1];
                }
            // Close does not save, so Save must come first.
            libro.Save();
            libro.Close();

            Form form = entorno.Iniciar("ComparaExcelFic");
            // Set before the click: the fixture answers the open dialog with Archivo.
            entorno.Archivo = archivo;
            Entorno.Clic(form, "btnAbrir_Click_1");
            // The count equals the number of ticked employees once the workbook is loaded;
            // processing earlier would find no rows.
            Entorno.Esperar(() => Entorno.Campo<TextBox>(form, "textCantidad").Text == marcados.Length.ToString());
            Entorno.Clic(form, "btnProcesar_Click");
            entorno.EsperarMensaje("Planilla actualizada !");
            Entorno.En(form, form.Close);
            return archivo;
        }

        /// <summary>
        /// Gomez and Ruiz from 1 to 4 December, scheduled 08:00 to 16:00 for the first three days.
        /// </summary>
        private string Simple()
        {
            return simple ?? (simple = Comparar(new DateTime(2026, 12, 4), false, new[] { "Gomez, Ana", "Ruiz, Eva" }, new[,]
            {
                { "08:00", "16:00", "08:00", "16:00", "08:00", "16:00" },
                { "08:00", "16:00", "08:00", "16:00", "08:00", "16:00" }
            }));
        }

        private static string Celda(IXLWorksheet hoja, string celda)
        {
            IXLCell c = hoja.Cell(celda);
            // The formatted value plus only the first line of its comment, e.g. "08:25" and
            // "ENT.TARDE (25 min)" give "08:25 ENT.TARDE (25 min)".
            return c.GetFormattedString() + (c.HasComment ? " " + c.GetComment().Text.Split('\n')[0] : "");
        }

        [Fact]
        public void MarcaTardanzasAusenciasYPremios()
        {
            using (XLWorkbook libro = new XLWorkbook(Simple()))
            {
                IXLWorksheet comparada = libro.Worksheet("Comparada");
                // Row 4 is Gomez and G/H are 1 December; day 2 is I/J, day 3 K/L, day 4 M/N.
                Assert.Equal("08:25 ENT.TARDE (25 min)", Celda(comparada, "G4"));
                Assert.Equal("16:00", Celda(comparada, "H4"));
                Assert.Equal("S/D AUSENTE", Celda(comparada, "I4"));
                Assert.Equal("S/D AUSENTE", Celda(comparada, "J4"));
                // Gomez: one late entry and one absence; Ruiz: one lone punch, so one late entry
                // and one early leaving, and no absence.
                Assert.Equal(new[] { 0.5, 0, 0.5, 1 }, new[] { "E4", "F4", "E5", "F5" }.Select(c => comparada.Cell(c).Value.GetNumber()));
                // The compared sheet is left protected.
                Assert.True(comparada.IsProtected);
            }
        }

        [Fact]
        public void ReglasDeLaComparacion()
        {
            using (XLWorkbook libro = new XLWorkbook(Simple()))
            {
                IXLWorksheet comparada = libro.Worksheet("Comparada");
                // A lone punch at 15:30 is nearer the 16:00 exit: the entry is missing.
                Assert.Equal("S/D ENT.TARDE", Celda(comparada, "K5"));
                Assert.Equal("15:30 SAL.ANTES (30 min)", Celda(comparada, "L5"));
                // Punches on a day with no schedule are only marked.
                Assert.Equal("09:00 SIN TURNO", Celda(comparada, "M4"));
                Assert.Equal("13:00 SIN TURNO", Celda(comparada, "N4"));
            }

            // Doble turno: the server fails on Gomez (a punch of hers has no time); Perez, on the two
            // rows after hers, works 08:00-12:00 and 14:20-18:00 against 08:00-12:00 and 14:00-18:00.
            string doble = null;
            // ConFichada writes the original data back after Comparar, even when it throws.
            entorno.ConFichada("{ 'FicId': 30, 'LegId': 11, 'FicFechora': '', 'FicFecha': '2026-12-01T00:00:00' }", () =>
                doble = Comparar(Desde, true, new[] { "Gomez, Ana", "Perez, Juan" }, new[,] { { "08:00", "12:00" }, { "14:00", "18:00" }, { "08:00", "12:00" }, { "14:00", "18:00" } }));
            // The server error reaches the user as a MessageBox, which must be taken off Mensajes.
            entorno.EsperarMensaje("Error al contactarse con el servidor de ZentaDor: Internal Server Error");
            using (XLWorkbook libro = new XLWorkbook(doble))
            {
                IXLWorksheet comparada = libro.Worksheet("Comparada");
                Assert.Equal(new[] { "08:00", "12:00", "14:20 ENT.TARDE (20 min)", "18:00" },
                    new[] { "G6", "H6", "G7", "H7" }.Select(c => Celda(comparada, c)));
                Assert.Equal(new[] { 0.5, 1 }, new[] { "E6", "F6" }.Select(c => comparada.Cell(c).Value.GetNumber()));
            }
        }

        /// <summary>
        /// A workbook whose period Excel keeps as dates, not as text.
        /// </summary>
        [Fact]
        public void AbreUnaPlanillaConFechasDeExcel()
        {
            string archivo = Path.Combine(Entorno.Carpeta, "fechas.xlsx");
            using (XLWorkbook libro = new XLWorkbook())
            {
                IXLWorksheet hoja = libro.AddWorksheet("Horarios");
                // A1 and B1 hold the company, E1 and F1 the period, stored as dates rather than
                // text.
                hoja.Cell("A1").Value = 1;
                hoja.Cell("B1").Value = "Empresa Test";
                hoja.Cell("E1").Value = Desde;
                hoja.Cell("F1").Value = new DateTime(2026, 12, 14);
                // One employee id from row 4 on, so the screen counts 1.
                hoja.Cell("A4").Value = 11;
                libro.SaveAs(archivo);
            }

            Form form = entorno.Iniciar("ComparaExcelFic");
            entorno.Archivo = archivo;
            Entorno.Clic(form, "btnAbrir_Click_1");
            Entorno.Esperar(() => Entorno.Campo<TextBox>(form, "textCantidad").Text == "1");
            // Dates read back as day/month/year without leading zeros.
            Assert.Equal(new[] { "1/12/2026", "14/12/2026" }, new[] { "textDesde", "textHasta" }.Select(t => Entorno.Campo<TextBox>(form, t).Text));
            Entorno.En(form, form.Close);
        }
    }
}
