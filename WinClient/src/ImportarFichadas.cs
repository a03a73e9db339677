/*
 * Imports cloud time punches ("fichadas") into a local SQL Server or Access/ODBC database for
 * employees picked from a list. On load the company combo is filled, and each company selection
 * (or filter toggle) loads that company's employees from the web API into a checked list, guarded
 * by a load counter so only the latest response fills it. The import button walks every ticked
 * employee with a document number, finds the local employee record and its last imported punch id,
 * fetches newer punches from the API and inserts each one through a schema-specific punch class.
 * After each insert the employee's last-imported id is written back, so a later run resumes after
 * it. The shared HttpClient carries whichever Bearer token was set last.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Identity.Client;
using Newtonsoft.Json;
using WinClient.Models;
using WinClient.Utilidades;

namespace WinClient
{
    public partial class ImportarFichadas : Form
    {
        /// <summary>
        /// Assigned by the caller before the import runs; its text decides the branch, since any
        /// string containing "ACCESS" (case-insensitive) goes through ODBC instead of SqlClient.
        /// </summary>
        public string connectionString;
        public int usrcodigo = 0;
        public string lusrsector;
        /// <summary>
        /// Company code of the current combo selection, sent as empCodigo when employees are
        /// loaded.
        /// </summary>
        private int empActual;
        /// <summary>
        /// Counter bumped by each employee load; a load whose captured number no longer matches
        /// discards its response.
        /// </summary>
        private int ultimaCarga;
        /// <summary>
        /// One client reused by both the employee load and GetFichadas; each call replaces its
        /// default Authorization header before sending.
        /// </summary>
        private HttpClient httpClient = new HttpClient();

        public ImportarFichadas()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the combo with the user's companies and selects the first by text, which raises
        /// SelectedIndexChanged and so triggers the first employee load.
        /// </summary>
        private void ImportarFichadas_Load(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            // DropDownList makes assigning Text select the matching item rather than just setting
            // editable text.
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.Items.Clear();
            foreach (var row in Global.usrEmpresas)
            {
                DualComboboxItem itemEmpresa = new DualComboboxItem();
                itemEmpresa.Text = row.EmpDescrip.Trim();
                itemEmpresa.Value = row.EmpCodigo;
                comboBox1.Items.Add(itemEmpresa);
            }
            // Needs at least one company in Global.usrEmpresas; with none, Items[0] throws
            // ArgumentOutOfRangeException.
            comboBox1.Text = comboBox1.Items[0].ToString();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Reloads the employee list for the chosen company, replacing the Bearer token on the
        /// shared httpClient each time. Any ticks changed by hand are reset from LegActivo. Only
        /// the last load started fills the list.
        /// </summary>
        private async void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            DualComboboxItem selectedEmp = (DualComboboxItem)comboBox1.SelectedItem;
            empActual = (int)selectedEmp.Value;
            // Captures this load's number; if the user switches company before the response
            // arrives, the earlier load sees a different ultimaCarga and drops its result.
            int carga = ++ultimaCarga;
            ChkLegajos.Items.Clear();

            try
            {
                var app = Global.PublicClientApp;
                var accounts = await Global.PublicClientApp.GetAccountsAsync();
                var u = new Utilities();

                // Silent acquisition uses the cached account matching the sign-up/sign-in policy;
                // any failure here lands in the catch below.
                AuthenticationResult authResult = await app.AcquireTokenSilent(Global.ApiScopes, u.GetAccountByPolicy(accounts, Global.PolicySignUpSignIn)).ExecuteAsync();

                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", authResult.AccessToken); 

                HttpResponseMessage response = await httpClient.GetAsync(Global.ApiEndpoint + "/api/Legajos?empCodigo=" + empActual.ToString());

                if (response.IsSuccessStatusCode)
                {
                    string content2 = await response.Content.ReadAsStringAsync();
                    // A later load (another company, or the filter) owns the list now.
                    if (carga != ultimaCarga)
                        return;
                    List<Legajo> legArray = JsonConvert.DeserializeObject<List<Legajo>>(content2);
                    foreach (var leg in legArray)
                    {
                        MultiCheckedListBoxItem item = new MultiCheckedListBoxItem();
                        item.Id = leg.LegId;
                        item.Text = leg.LegApynom.Trim();
                        item.Value = leg.LegLegajo;
                        item.Value2 = leg.LegDocum;
                        // The item keeps its own Checked copy, which BtnImportar reads;
                        // SetItemCheckState below only mirrors it in the visible box.
                        item.Checked = leg.LegActivo == "SI" ? CheckState.Checked : CheckState.Unchecked;
                        if (ChkFiltro.Checked)
                        {
                            int mobileFlags;
                            // A missing or non-numeric MobileFlags counts as 0, which fails the
                            // filter test below.
                            mobileFlags = (int.TryParse(leg.MobileFlags, out mobileFlags) ? mobileFlags : 0);
                            // With the filter on, an employee is listed only when it has a mobile
                            // id, a positive flag value and an email; all three must hold.
                            if (!string.IsNullOrEmpty(leg.MobileID) && mobileFlags > 0 && !string.IsNullOrEmpty(leg.TarEmail))
                            {
                                ChkLegajos.Items.Add(item);
                                ChkLegajos.SetItemCheckState(ChkLegajos.Items.Count - 1, item.Checked);
                            }
                        }
                        else
                        {
                            ChkLegajos.Items.Add(item);
                            ChkLegajos.SetItemCheckState(ChkLegajos.Items.Count - 1, item.Checked);
                        }
                    }
                }
                else
                    MessageBox.Show("Error al contactarse con el servidor de Bot For Jobs: " + response.ReasonPhrase);
            }
            catch (Exception ex)
            {
                // No token or no server: the user is told, and the screen stays open.
                MessageBox.Show("Error al contactarse con el servidor de Bot For Jobs: " + ex.Message);
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// ItemCheck fires before the box changes, so the stored Checked is set to the opposite of
        /// the current visual state, keeping it equal to what the box is about to show. Returns
        /// without change when no row is selected.
        /// </summary>
        private void ChkLegajos_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (ChkLegajos.SelectedIndex < 0)
                return;
            CheckState checkState = ChkLegajos.GetItemCheckState(ChkLegajos.SelectedIndex);
            MultiCheckedListBoxItem selLeg = (MultiCheckedListBoxItem)ChkLegajos.Items[ChkLegajos.SelectedIndex];
            selLeg.Checked = checkState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Imports punches for every ticked employee that has a document number, one employee and
        /// one punch at a time. Progress bars track employees overall and punches per employee. An
        /// insert error stops the whole run after showing the message.
        /// </summary>
        private async void BtnImportar_Click(object sender, EventArgs e)
        {
            int ficReloj = 0;
            // Schema version assumed when CONFIG has no NDBVERSION value; it selects both the
            // queries and the punch class.
            int BDActual = 60;

            if (this.connectionString.ToUpper().IndexOf("ACCESS") == -1)
            {
                // The readers below are not closed before the next command runs on the same
                // connection, which SQL Server allows only with MultipleActiveResultSets.
                using (SqlConnection connection = new SqlConnection(connectionString + ";MultipleActiveResultSets=True"))
                {
                    connection.Open();
                    try
                    {
                        PbGeneral.Maximum = ChkLegajos.Items.Count;
                        for (int i = 0; i < ChkLegajos.Items.Count; i++)
                        {
                            var leg = (MultiCheckedListBoxItem)ChkLegajos.Items[i];
                            if (leg.Checked == CheckState.Checked && leg.Value2 != null)
                            {
                                LblEmpleado.Text = leg.Text.Trim();
                                // The version is re-read for each ticked employee; an empty
                                // CFG_VALOR keeps the previous value.
                                SqlCommand command = new SqlCommand("SELECT CFG_VALOR FROM CONFIG WHERE CFG_VARIABLE='NDBVERSION'", connection);
                                SqlDataReader reader = command.ExecuteReader();
                                if (reader.Read() && !string.IsNullOrEmpty(reader["CFG_VALOR"].ToString().Trim()))
                                    BDActual = int.Parse(reader["CFG_VALOR"].ToString().Trim());

                                // Versions 45, 50 and 60 keep LEG_ID and TAR_NIVELEXI on LEGAJO;
                                // other versions join TARJACCE by LEG_LEGAJO, aliased LEG_ID so
                                // the code below reads one column name.
                                if (BDActual == 60 || BDActual == 45 || BDActual == 50)
                                    command = new SqlCommand("SELECT LEG_ID, TAR_NIVELEXI FROM LEGAJO WHERE LEG_DOCUM=@DOCUM", connection);
                                else
                                    command = new SqlCommand("SELECT L.LEG_LEGAJO AS LEG_ID, TAR_NIVELEXI FROM LEGAJO L LEFT JOIN TARJACCE T ON  L.LEG_LEGAJO=T.LEG_LEGAJO WHERE LEG_DOCUM=@DOCUM", connection);
                                command.Parameters.AddWithValue("@DOCUM", leg.Value2);

                                reader = command.ExecuteReader();
                                if (reader.Read())
                                {
                                    // TAR_NIVELEXI holds the FicId of the last punch imported for
                                    // this employee (written by the update below); a NULL or
                                    // non-numeric value gives 0.
                                    int ultFicid = int.TryParse(reader["TAR_NIVELEXI"].ToString(), out ultFicid) ? ultFicid : 0;
                                    int legId = int.Parse(reader["LEG_ID"].ToString());
                                    // The highest clock code is used as the clock for every punch
                                    // of this employee; an empty RELOJ gives DBNull, which fails
                                    // TryParse and leaves 0.
                                    command = new SqlCommand("SELECT MAX(REL_CODIGO) AS REL_CODIGO FROM RELOJ", connection);
                                    reader = command.ExecuteReader();
                                    if (reader.Read())
                                        ficReloj = int.TryParse(reader["REL_CODIGO"].ToString(), out ficReloj) ? ficReloj : 0;

                                    // Uses Global.AccessToken, and GetFichadas puts it on the
                                    // shared client in place of the token set during the employee
                                    // load.
                                    List<Fichada> ficArray = await this.GetFichadas(Global.AccessToken, leg.Id, ultFicid);
                                    PbEmpleado.Value = 0;
                                    PbEmpleado.Maximum = ficArray.Count();
                                    foreach (Fichada f in ficArray)
                                    {
                                        string msg = "La fichada fué creada correctamente";
                                        DateTime ficFechora = DateTime.Parse(f.FicFechora.ToString());
                                        // Seconds are dropped: a punch at 08:05:47 gives
                                        // TimeSpan(8, 5, 0), whose ToString is "08:05:00".
                                        string ficHora = new TimeSpan(ficFechora.Hour, ficFechora.Minute, 0).ToString();

                                        // 45 uses FICHADA45; 50, 60 and 61 use FICHADA, which also
                                        // takes location, price, cost and ticket fields; any other
                                        // version uses FICHADA39 with card 0 and no timestamp or
                                        // notes.
                                        switch(BDActual)
                                        {
                                            case 45:
                                                FICHADA45 fic45 = new FICHADA45(f.FicId, legId, f.FicTarjeta, f.FicFechora, f.FicFecha, ficHora,
                                                f.FicEntsal, ficReloj, f.FicOrigen, f.FicNovedad, f.FicEquipo, f.FicNotas, connectionString);
                                                msg = fic45.Alta();
                                                break;
                                            case 50:
                                            case 60:
                                            case 61:
                                                FICHADA fic = new FICHADA(f.FicId, legId, f.FicTarjeta, f.FicFechora, f.FicFecha, ficHora,
                                                f.FicEntsal, ficReloj, f.FicOrigen, f.FicNovedad, f.FicEquipo, f.FicNotas, f.FicLatitud, f.FicLongitud, f.FicLugar,
                                                f.FicPrecio, f.FicCosto, f.FicTxtnov, f.FicTicket, connectionString);
                                                msg = fic.Alta();
                                                break;
                                            default:
                                                FICHADA39 fic39 = new FICHADA39(f.FicId, legId, 0, f.FicFecha, ficHora,
                                                f.FicEntsal, ficReloj, f.FicOrigen, f.FicNovedad, f.FicEquipo, f.FicTxtnov, connectionString);
                                                msg = fic39.Alta();
                                                break;
                                        }

                                        // Alta reports failure by a message starting with "ERROR";
                                        // a message shorter than five characters makes Substring
                                        // throw, which the catch reports. Returning here still
                                        // runs the finally.
                                        if (msg.Substring(0, 5) == "ERROR")
                                        {
                                            MessageBox.Show(msg, "Importar fichada", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                            return;
                                        }

                                        // The marker is updated only after a successful insert, so
                                        // a run stopped by an error resumes from the last punch
                                        // actually stored.
                                        command = connection.CreateCommand();

                                        // Same split as the lookup query: the marker lives on
                                        // LEGAJO for 45, 50 and 60 and on TARJACCE otherwise;
                                        // legId is an int, so concatenating it keeps the SQL
                                        // numeric.
                                        if (BDActual == 60 || BDActual == 45 || BDActual == 50)
                                            command.CommandText = "UPDATE LEGAJO SET TAR_NIVELEXI=@NIVELEXI WHERE LEG_ID=" + legId.ToString();
                                        else
                                            command.CommandText = "UPDATE TARJACCE SET TAR_NIVELEXI=@NIVELEXI WHERE LEG_LEGAJO=" + legId.ToString();

                                        command.Parameters.Add("@NIVELEXI", SqlDbType.Int);
                                        command.Parameters["@NIVELEXI"].Value = f.FicId;
                                        command.Prepare();
                                        command.ExecuteNonQuery();
                                        PbEmpleado.Value +=1;
                                    }
                                }
                            }
                            // Advances for every row, ticked or not, so it reaches the Maximum of
                            // Items.Count set before the loop.
                            PbGeneral.Value += 1;
                        }
                        MessageBox.Show("El proceso ha finalizado con éxito.");
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Error importar las fichadas. " + ex.Message);
                    }
                    finally
                    {
                        // The finally block runs on every exit, including the early return above
                        // and after the catch; success was told only when every employee was done.
                        PbGeneral.Value = 0;
                        PbEmpleado.Value = 0;
                        LblEmpleado.Text = "Empleado";
                    }
                }
            }
            else
            {
                // Takes the second ';'-separated segment, strips "Dbq=" and keeps its folder; for
                // "Driver=...;Dbq=C:\Datos\base.mdb" the folder is C:\Datos and the workgroup file
                // becomes C:\Datos\cc2000.mdw.
                string folder = Path.GetDirectoryName(this.connectionString.Split(new char[1] { ';' })[1].Replace("Dbq=", ""));
                string systemdb = Path.Combine(folder, "cc2000.mdw");
                // Appended to the connectionString field itself, so FICHADA39 below receives this
                // extended string too.
                connectionString = connectionString + " SystemDB=" + systemdb + "; Uid=Master; Pwd=PASSWORD_PLACEHOLDER; ";
                using (OdbcConnection connectionODBC = new OdbcConnection(connectionString))
                {
                    try
                    {
                        connectionODBC.Open();
                        
                        PbGeneral.Maximum = ChkLegajos.Items.Count;
                        for (int i = 0; i < ChkLegajos.Items.Count; i++)
                        {
                            var leg = (MultiCheckedListBoxItem)ChkLegajos.Items[i];
                            if (leg.Checked == CheckState.Checked && leg.Value2 != null)
                            {
                                LblEmpleado.Text = leg.Text.Trim();
                                // ODBC binds parameters by position in place of each ?, so the
                                // name given below is not matched against the text.
                                OdbcCommand commandODBC = new OdbcCommand("SELECT L.LEG_LEGAJO AS LEG_ID, TAR_NIVELEXI FROM LEGAJO L LEFT JOIN TARJACCE T ON  L.LEG_LEGAJO=T.LEG_LEGAJO WHERE LEG_DOCUM=?", connectionODBC);
                                commandODBC.Parameters.AddWithValue("@DOCUM", leg.Value2);
                                                  
                                OdbcDataReader readerODBC = commandODBC.ExecuteReader();
                                if (readerODBC.Read())
                                {
                                    int ultFicid = int.TryParse(readerODBC["TAR_NIVELEXI"].ToString(), out ultFicid) ? ultFicid : 0;
                                    int legId = int.Parse(readerODBC["LEG_ID"].ToString());
                                    // No column alias here, so the value is read by ordinal 0; an
                                    // empty table gives 0 as in the SQL branch.
                                    commandODBC = new OdbcCommand("SELECT MAX(REL_CODIGO) FROM RELOJ", connectionODBC);
                                    readerODBC = commandODBC.ExecuteReader();
                                    if (readerODBC.Read())
                                        ficReloj = int.TryParse(readerODBC[0].ToString(), out ficReloj) ? ficReloj : 0;

                                    List<Fichada> ficArray = await this.GetFichadas(Global.AccessToken, leg.Id, ultFicid);
                                    PbEmpleado.Value = 0;
                                    PbEmpleado.Maximum = ficArray.Count();
                                    foreach (Fichada f in ficArray)
                                    {
                                        string msg = "La fichada fué creada correctamente";
                                        DateTime ficFechora = DateTime.Parse(f.FicFechora.ToString());
                                        string ficHora = new TimeSpan(ficFechora.Hour, ficFechora.Minute, 0).ToString();
                                        // The Access path always uses the FICHADA39 layout, with
                                        // card 0, whatever the schema version.
                                        FICHADA39 fic = new FICHADA39(f.FicId, legId, 0, f.FicFecha, ficHora,
                                           f.FicEntsal, ficReloj, f.FicOrigen, f.FicNovedad, f.FicEquipo, f.FicTxtnov, connectionString);
                                        msg = fic.Alta();
                                        
                                        if (msg.Substring(0, 5) == "ERROR")
                                        {
                                            MessageBox.Show(msg, "Importar fichada", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                            return;
                                        }

                                        commandODBC = connectionODBC.CreateCommand();
                                        // Access keeps the last-imported marker only on TARJACCE;
                                        // it is written after each successful insert so a rerun
                                        // continues from there.
                                        commandODBC.CommandText = "UPDATE TARJACCE SET TAR_NIVELEXI=? WHERE LEG_LEGAJO=" + legId.ToString();
                                        commandODBC.Parameters.Add("@NIVELEXI", OdbcType.Int);
                                        commandODBC.Parameters["@NIVELEXI"].Value = f.FicId;
                                        commandODBC.Prepare();
                                        commandODBC.ExecuteNonQuery();
                                        PbEmpleado.Value += 1;
                                    }
                                }
                            }
                            // Advances once per list row, matching the Maximum set before the
                            // loop.
                            PbGeneral.Value += 1;
                        }
                        MessageBox.Show("El proceso ha finalizado con éxito.");
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Error importar las fichadas. " + ex.Message);
                    }
                    finally
                    {
                        PbGeneral.Value = 0;
                        PbEmpleado.Value = 0;
                        LblEmpleado.Text = "Empleado";
                    }
                }
            }
        }

        /// <summary>
        /// Sends legId and the last imported id to the API and returns the deserialized punches. A
        /// non-success status shows the reason and returns an empty list, so the caller's loop runs
        /// zero times; exceptions from the request propagate to the caller's catch.
        /// </summary>
        private async Task<List<Fichada>> GetFichadas(string accessToken, int legid, int ultficid)
        {
            this.Cursor = Cursors.WaitCursor;
            List<Fichada> ficArray = new List<Fichada>();

            // Replaces the header on the shared client, which affects any later request through it
            // until it is set again.
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

            HttpResponseMessage response = await httpClient.GetAsync(Global.ApiEndpoint + "/api/Fichadas?legId=" + legid.ToString().Trim() + "&ficId=" + ultficid.ToString().Trim());

            if (response.IsSuccessStatusCode)
            {
                string content2 = await response.Content.ReadAsStringAsync();
                ficArray = JsonConvert.DeserializeObject<List<Fichada>>(content2);
            }
            else
                MessageBox.Show("Error al conectarse con el servidor de Bot For Jobs" + response.ReasonPhrase);

            this.Cursor = Cursors.Default;
            return ficArray;
        }

        /// <summary>
        /// Reruns the full employee load for the current company so the filter is applied to fresh
        /// data; the load counter discards any load still in progress.
        /// </summary>
        private void ChkFiltro_CheckedChanged(object sender, EventArgs e)
        {
            comboBox1_SelectedIndexChanged(sender,e);
        }
    }
}
