/*
 * Checks ImportarFichadas against a database rebuilt before every test, since xUnit builds a new
 * instance of the class for each test. The constructor takes the connection string from
 * WinClient's Global, deletes fichadas.mdb and recreates it with sqlite3 from the schema script
 * plus seed rows. Consultar reads tables back through ODBC with that same string, and Abrir opens
 * the screen and ticks employees once they are listed. The tests cover importing only new punches,
 * an import that fails, and the employee filter.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Data.Odbc;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    [Collection("WinClient")]
    public class ImportarFichadasTests
    {
        private readonly Entorno entorno;
        private readonly string cadena;

        /// <summary>
        /// Makes the database that WinClient.exe.config names from stubs/AccessDb/schema.sql, with
        /// Gomez, Perez and Ruiz in LEGAJO and two clocks; Sosa's document is not there.
        /// </summary>
        public ImportarFichadasTests(Entorno entorno)
        {
            this.entorno = entorno;
            // The same connection string the application uses, so the queries here read the very
            // file the screen writes.
            cadena = ((AppSettingsSection)Entorno.Global("myDllConfigAppSettings")).Settings["connectionString"].Value;
            // Deleting the file first means every test starts from the seed rows alone.
            File.Delete(Path.Combine(Entorno.Carpeta, "fichadas.mdb"));
            // sqlite3 reads its statements from standard input and runs in Carpeta, so the
            // relative file name lands in the test folder.
            Process sqlite = Entorno.Ejecutar("sqlite3", "fichadas.mdb");
            sqlite.StandardInput.Write(File.ReadAllText(Path.Combine(Entorno.Raiz, "stubs/AccessDb/schema.sql")) +
                "INSERT INTO RELOJ VALUES (1, 'Entrada'), (3, 'Salida');" +
                "INSERT INTO LEGAJO VALUES (101, 'Gomez, Ana', 20111222), (102, 'Perez, Juan', 20333444), (103, 'Ruiz, Eva', 20555666);" +
                "INSERT INTO TARJACCE VALUES (101, 0), (102, 0), (103, 0);");
            // Closing standard input ends the script, so sqlite3 exits; waiting for it ensures the
            // file is complete before a screen opens.
            sqlite.StandardInput.Close();
            sqlite.WaitForExit();
        }

        /// <summary>
        /// Each row becomes one string of its columns joined by spaces, for example "101 6" for a
        /// TARJACCE row.
        /// </summary>
        private List<string> Consultar(string sql)
        {
            using (OdbcConnection conexion = new OdbcConnection(cadena))
            {
                conexion.Open();
                List<string> filas = new List<string>();
                OdbcDataReader lector = new OdbcCommand(sql, conexion).ExecuteReader();
                while (lector.Read())
                    filas.Add(string.Join(" ", Enumerable.Range(0, lector.FieldCount).Select(i => lector[i].ToString())));
                return filas;
            }
        }

        private Form Abrir(params string[] marcados)
        {
            Form form = entorno.Iniciar("ImportarFichadas");
            CheckedListBox empleados = Entorno.Campo<CheckedListBox>(form, "ChkLegajos");
            // Waits for the filtered list of three before ticking, as ticks set earlier would find
            // no items.
            Entorno.Esperar(() => empleados.Items.Count == 3);
            Entorno.En(form, () => Entorno.Marcar(empleados, marcados));
            return form;
        }

        [Fact]
        public void ImportaSoloLasFichadasNuevas()
        {
            Form form = Abrir("Gomez, Ana");
            Entorno.Clic(form, "BtnImportar_Click");
            entorno.EsperarMensaje("El proceso ha finalizado con éxito.");

            // The six punches of the ticked employee get consecutive ids, and its TARJACCE value
            // matches the highest imported id, 6, while the other employees stay at 0.
            Assert.Equal(new[] { "1 101 08:25:00 E 3 M", "2 101 16:00:00 S 3 M", "3 101 07:58:00 E 3 M", "4 101 16:01:00 S 3 M", "5 101 09:00:00 E 3 M", "6 101 13:00:00 S 3 M" },
                Consultar("SELECT FIC_ID, LEG_LEGAJO, FIC_HORA, FIC_ENTSAL, FIC_RELOJ, FIC_ORIGEN FROM FICHADA ORDER BY FIC_ID"));
            Assert.Equal(new[] { "101 6", "102 0", "103 0" }, Consultar("SELECT * FROM TARJACCE ORDER BY LEG_LEGAJO"));

            JObject datos = JObject.Parse(File.ReadAllText(entorno.Datos));
            ((JArray)datos["Fichadas"]).Add(JObject.Parse("{ 'FicId': 20, 'LegId': 11, 'FicFechora': '2026-12-10T08:00:00', 'FicFecha': '2026-12-10T00:00:00', 'FicEntsal': 'E' }"));
            File.WriteAllText(entorno.Datos, datos.ToString());
            // A second import from the same open screen must add only the new punch, not the first
            // six again.
            Entorno.Clic(form, "BtnImportar_Click");
            entorno.EsperarMensaje("El proceso ha finalizado con éxito.");
            Entorno.En(form, form.Close);

            Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "20" }, Consultar("SELECT FIC_ID FROM FICHADA ORDER BY FIC_ID"));
            // The stored value follows the highest imported id, now 20.
            Assert.Equal(new[] { "101 20" }, Consultar("SELECT * FROM TARJACCE WHERE LEG_LEGAJO = 101"));
        }

        [Fact]
        public void UnaImportacionQueFallaNoSeDaPorTerminada()
        {
            Form form = Abrir("Gomez, Ana");
            // ConFichada puts the data file back even if the wait throws, so the punch with a null
            // time never reaches other tests.
            entorno.ConFichada("{ 'FicId': 21, 'LegId': 11, 'FicFechora': null, 'FicFecha': '2026-12-11T00:00:00', 'FicEntsal': 'E' }", () =>
            {
                Entorno.Clic(form, "BtnImportar_Click");
                entorno.EsperarMensaje("Error importar las fichadas.");
                // The label back at its resting text shows that the import has stopped after the
                // error.
                Entorno.Esperar(() => Entorno.Campo<Label>(form, "LblEmpleado").Text == "Empleado");
            });
            Entorno.En(form, form.Close);

            // Once the error is taken off Mensajes nothing else may remain, so no success message
            // was shown after it.
            Assert.Empty(entorno.Mensajes);
        }

        [Fact]
        public void FiltroYEmpleadoQueNoEstaEnLegajo()
        {
            // This employee is listed by the API but has no LEGAJO row.
            Form form = Abrir("Sosa, Leo");
            CheckedListBox empleados = Entorno.Campo<CheckedListBox>(form, "ChkLegajos");
            Assert.Equal(new[] { "Gomez, Ana", "Ruiz, Eva", "Sosa, Leo" }, empleados.Items.Cast<object>().Select(e => e.ToString()));

            // Sosa's document is not in LEGAJO: nothing is imported and no error is shown.
            Entorno.Clic(form, "BtnImportar_Click");
            entorno.EsperarMensaje("El proceso ha finalizado con éxito.");
            Assert.Empty(Consultar("SELECT * FROM FICHADA"));
            Assert.Empty(entorno.Mensajes);

            // Without the filter, Perez (MobileFlags 0) is listed too. Of loads that overlap, only
            // the last one fills the list.
            CheckBox filtro = Entorno.Campo<CheckBox>(form, "ChkFiltro");
            // Three toggles start overlapping loads, and the last state is unchecked.
            Entorno.En(form, () => { filtro.Checked = false; filtro.Checked = true; filtro.Checked = false; });
            Entorno.Esperar(() => empleados.Items.Count == 4 && form.Cursor == Cursors.Default);
            // The extra second gives a late earlier load time to change the list, which the next
            // assertion would then catch.
            Thread.Sleep(1000);
            Assert.Equal(4, empleados.Items.Count);
            Entorno.En(form, form.Close);
        }
    }
}
