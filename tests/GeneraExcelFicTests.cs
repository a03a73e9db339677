/*
 * Drives the GeneraExcelFic screen through the shared Entorno fixture and reads the workbook it
 * writes with ClosedXML. Generar opens the screen, waits for its employee list, sets the period,
 * the checkbox and the ticks on the screen's own thread, then starts the generate handler without
 * waiting. Planilla gives the expected output path and deletes any earlier copy, so the file
 * exists afterwards only if this run wrote it. The success test waits for the screen to close
 * itself before opening the file; the rejection test waits for the message instead.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using Xunit;

namespace Tests
{
    [Collection("WinClient")]
    public class GeneraExcelFicTests
    {
        private readonly Entorno entorno;

        public GeneraExcelFicTests(Entorno entorno)
        {
            this.entorno = entorno;
        }

        /// <summary>
        /// Opens GeneraExcelFic for "Empresa Test", sets the period, ticks exactly the named
        /// employees as a user would, and presses "Generar Planilla". Returns the screen.
        /// </summary>
        public static Form Generar(Entorno entorno, DateTime desde, DateTime hasta, bool doble, params string[] marcados)
        {
            // Iniciar returns only once the screen is visible, but its employee list fills in
            // afterwards.
            Form form = entorno.Iniciar("GeneraExcelFic");
            CheckedListBox empleados = Entorno.Campo<CheckedListBox>(form, "checkedListBox1");
            // Waits until all four employees are listed, so Marcar sees every name it has to tick.
            Entorno.Esperar(() => empleados.Items.Count == 4);
            // The controls belong to the screen's thread, so every change goes through Invoke.
            Entorno.En(form, () =>
            {
                Entorno.Campo<DateTimePicker>(form, "Desde").Value = desde;
                Entorno.Campo<DateTimePicker>(form, "Hasta").Value = hasta;
                Entorno.Campo<CheckBox>(form, "checkBox1").Checked = doble;
                Entorno.Marcar(empleados, marcados);
            });
            // Clic does not wait for the handler, so each caller must then wait for its own sign
            // of the result: the screen closing, or a message.
            Entorno.Clic(form, "MakeExcel_Click");
            return form;
        }

        public static string Planilla(DateTime desde, DateTime hasta)
        {
            // Both dates are written as yyyy_MM_dd, joined by _AL_, after a fixed prefix and
            // before an upper-case extension.
            string archivo = Path.Combine(Entorno.Carpeta, "Empresa_Test_" + desde.ToString("yyyy_MM_dd") + "_AL_" + hasta.ToString("yyyy_MM_dd") + ".XLSX");
            // File.Delete does nothing when the file is absent, and removing a leftover here makes
            // the later checks depend on this run alone.
            File.Delete(archivo);
            return archivo;
        }

        [Fact]
        public void GeneraLaPlanillaDeLosEmpleadosMarcados()
        {
            DateTime desde = new DateTime(2026, 11, 2), hasta = new DateTime(2026, 11, 4);
            string archivo = Planilla(desde, hasta);
            Form form = Generar(entorno, desde, hasta, false, "Gomez, Ana", "Ruiz, Eva");
            // The screen disposes of itself after a successful run, which is the signal that the
            // file is complete.
            Entorno.Esperar(() => form.IsDisposed);

            using (XLWorkbook libro = new XLWorkbook(archivo))
            {
                // Two helper sheets come first and are hidden; only Horarios stays visible.
                Assert.Equal(new[] { "Auxiliar:Hidden", "Comparada:Hidden", "Horarios:Visible" },
                    libro.Worksheets.Select(h => h.Name + ":" + h.Visibility));
                IXLWorksheet horarios = libro.Worksheet("Horarios");
                Assert.Equal("Empresa Test", horarios.Cell("B1").GetString());
                Assert.Equal("LUNES 02/11", horarios.Cell("G2").GetString());
                // Numeric cells are compared as doubles and the rest as text; the second
                // employee's fourth column holds a single space.
                Assert.Equal(new object[] { 11.0, 101.0, "GOMEZ, ANA", "ADMINISTRATIVO", 13.0, 103.0, "RUIZ, EVA", " " },
                    new[] { "A4", "B4", "C4", "D4", "A5", "B5", "C5", "D5" }.Select(c => horarios.Cell(c).Value.IsNumber ? (object)horarios.Cell(c).Value.GetNumber() : horarios.Cell(c).Value.ToString()));
                // D4 is a formula that looks up column BQ in the Auxiliar table, so that table
                // must hold the expected text.
                Assert.Equal("VLOOKUP(BQ4, Auxiliar!$A$2:$B$4, 2, 0)", horarios.Cell("D4").FormulaA1);
                // Only two employees were ticked, so the row after them stays empty.
                Assert.True(horarios.Cell("A6").IsEmpty());
                // G4 is unlocked while the sheet is protected, so that cell can still be edited.
                Assert.False(horarios.Cell("G4").Style.Protection.Locked);
                Assert.True(horarios.IsProtected);

                IXLWorksheet auxiliar = libro.Worksheet("Auxiliar");
                Assert.Equal(new[] { "ADMINISTRATIVO", "OPERARIO" }, new[] { "B3", "B4" }.Select(c => auxiliar.Cell(c).GetString()));
                // 23/24 + 59/1440 is 23 hours 59 minutes as a fraction of a day, compared to 9
                // decimal places.
                Assert.Equal(23 / 24.0 + 59 / 1440.0, auxiliar.Cell("D1440").Value.GetNumber(), 9);
            }
        }

        [Theory]
        [InlineData(2026, 11, 10, 2026, 11, 9, "Período incorrecto")]
        [InlineData(2026, 11, 1, 2026, 12, 2, "El período a generar no puede tener mas de 31 días")]
        public void RechazaUnPeriodoInvalido(int a1, int m1, int d1, int a2, int m2, int d2, string mensaje)
        {
            DateTime desde = new DateTime(a1, m1, d1), hasta = new DateTime(a2, m2, d2);
            string archivo = Planilla(desde, hasta);
            Form form = Generar(entorno, desde, hasta, false, "Gomez, Ana");

            // EsperarMensaje takes the matched text off Mensajes, so it cannot satisfy a later
            // wait.
            entorno.EsperarMensaje(mensaje);
            Assert.False(File.Exists(archivo));
            // A rejected period leaves the screen open; it is closed here because Iniciar picks
            // the first visible form of that type, and a leftover would be picked instead.
            Assert.False(form.IsDisposed);
            Entorno.En(form, form.Close);
        }
    }
}
