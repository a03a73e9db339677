/*
 * A Windows Forms dialog that builds an Excel timesheet for one company and a period of up to 31
 * days. Picking a company gets a token silently through MSAL, sets it as the bearer header on the
 * shared httpClient, and fills the list with that company's employees. Generating reuses that same
 * header to fetch the categories. It then drives Excel through COM interop. A hidden "Auxiliar"
 * sheet holds the category codes and the list of allowed times, and FillSheet lays out the
 * "Comparada" and "Horarios" sheets from the checked employees. Because the categories request
 * relies on the header set during the employee load, a company load must have run before
 * generating.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using System.Globalization;
using System.Reflection;

using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Net.Http;
using Microsoft.Identity.Client;
using WinClient.Models;

namespace WinClient
{
    /// <summary>
    /// Form with no owned state beyond its controls, one HttpClient and the load counter;
    /// MakeExcel_Click produces the workbook and then closes the form.
    /// </summary>
    public class GeneraExcelFic : Form
    {
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.CheckedListBox checkedListBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker Desde;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DateTimePicker Hasta;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button MakeExcel;
        private System.Windows.Forms.PictureBox pictureBox1;
        internal System.Windows.Forms.Label lblTitulo;
        internal System.Windows.Forms.PictureBox picTitulo;
        private System.Windows.Forms.Button btnCancelar;
        /// <summary>
        /// Read only when generating: when checked, FillSheet gives each employee two rows instead
        /// of one.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBox1;

        /// <summary>
        /// One client for the whole form; its Authorization header is replaced on every company
        /// load and left in place for the categories request.
        /// </summary>
        HttpClient httpClient = new HttpClient();
        /// <summary>
        /// Sequence number of the most recent employee load; each load takes the next value so a
        /// slower, older response can recognise it is stale.
        /// </summary>
        int ultimaCarga;

        private System.ComponentModel.IContainer components = null;

        public GeneraExcelFic()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults the period to the current calendar month: on any day of a month, Desde becomes
        /// the 1st and Hasta is the 1st of the next month minus one day, the month's last day.
        /// </summary>
        private void GeneraExcelFic_Load(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            Desde.Value = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            Hasta.Value = Desde.Value.AddMonths(1).AddDays(-1);

            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;

            comboBox1.Items.Clear();
            foreach (var emp in Global.usrEmpresas)
            {
                DualComboboxItem dc = new DualComboboxItem();
                dc.Text = emp.EmpDescrip.Trim();
                dc.Value = emp.EmpCodigo;
                comboBox1.Items.Add(dc);
            }
            // Setting Text on a DropDownList combo selects the item with that text, which raises
            // SelectedIndexChanged and starts the first employee load. Items[0] needs
            // Global.usrEmpresas to hold at least one company, or it throws
            // ArgumentOutOfRangeException.
            comboBox1.Text = comboBox1.Items[0].ToString();

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// async void event handler: the awaits return control to the UI, so the user can switch
        /// company while a request is still in flight, which is why the load counter exists.
        /// </summary>
        private async void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

            this.Cursor = Cursors.WaitCursor;

            DualComboboxItem selectedEmp = (DualComboboxItem)comboBox1.SelectedItem;
            int empActual = (int)selectedEmp.Value;

            // Reset data. Only the last load started fills the list.
            int carga = ++ultimaCarga;
            checkedListBox1.Items.Clear();

            #region GET

            try
            {
                IPublicClientApplication app = Global.PublicClientApp;
                var accounts = await Global.PublicClientApp.GetAccountsAsync();


                Utilidades.Utilities u = new Utilidades.Utilities();

                // AcquireTokenSilent uses only cached tokens for the account picked by policy; if
                // interaction would be needed it throws, and the catch below reports it.
                var authResult = await app.AcquireTokenSilent(Global.ApiScopes, u.GetAccountByPolicy(accounts, Global.PolicySignUpSignIn)).ExecuteAsync();

                // Setting the header on DefaultRequestHeaders means later requests from this form,
                // including the categories fetch in MakeExcel_Click, carry the same token.
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", authResult.AccessToken);
                HttpResponseMessage response = await httpClient.GetAsync(Global.ApiEndpoint + "/api/Legajos?empCodigo=" + empActual.ToString());



                if (response.IsSuccessStatusCode)
                {
                    string response_string = await response.Content.ReadAsStringAsync();
                    // A later load owns the list now.
                    if (carga != ultimaCarga)
                        return;
                    List<Legajo> legArray = JsonConvert.DeserializeObject<List<Legajo>>(response_string);

                    foreach (Legajo leg in legArray)
                    {
                        MultiCheckedListBoxItem item = new MultiCheckedListBoxItem();
                        item.Id = leg.LegId;
                        item.Text = leg.LegApynom.Trim();
                        item.Value = leg.LegLegajo;
                        item.Value2 = leg.CatCodigo;
                        // Employees flagged active ("SI") start checked, so by default the sheet
                        // lists only active staff.
                        item.Checked = (leg.LegActivo == "SI") ? CheckState.Checked : CheckState.Unchecked;

                        checkedListBox1.Items.Add(item);
                        // Adding an object leaves its box unchecked, so the visible check state is
                        // copied from item.Checked to keep the two in step.
                        checkedListBox1.SetItemCheckState(checkedListBox1.Items.Count - 1, item.Checked);
                    }
                }
                else
                {
                    MessageBox.Show("Error al contactarse con el servidor de Bot For Jobs: " + response.ReasonPhrase);
                }
            }
            catch (Exception ex)
            {
                // No token or no server: the user is told, and the screen stays open.
                MessageBox.Show("Error al contactarse con el servidor de Bot For Jobs: " + ex.Message);
            }
            #endregion

            this.Cursor = Cursors.Default;

        }

        /// <summary>
        /// ItemCheck fires before the new state is applied, so GetItemCheckState returns the old
        /// state and the inverse is stored. For example, clicking a checked row stores Unchecked.
        /// FillSheet reads item.Checked, not the box's state.
        /// </summary>
        private void checkedListBox1_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (checkedListBox1.SelectedIndex >= 0)
            {
                CheckState stat;
                stat = checkedListBox1.GetItemCheckState(checkedListBox1.SelectedIndex);
                MultiCheckedListBoxItem item = (MultiCheckedListBoxItem)checkedListBox1.Items[checkedListBox1.SelectedIndex];
                item.Checked = (stat == CheckState.Checked) ? CheckState.Unchecked : CheckState.Checked;

            }

        }

        /// <summary>
        /// Validates the period, downloads the categories, builds the workbook, shows Excel and
        /// saves. Validation or categories failures jump to Retorno and keep the form open; once
        /// Excel work starts, the finally block always closes the form.
        /// </summary>
        private async void MakeExcel_Click(object sender, EventArgs e)
        {
            List<Categor> CategorList = new List<Categor>();

            DualComboboxItem dc = (DualComboboxItem)comboBox1.SelectedItem;

            HttpResponseMessage response = null;


            // Setting es-AR on the UI thread affects how the pickers' texts and date strings are
            // formatted; the separate culture object supplies the Spanish day names in FillSheet.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-AR");
            CultureInfo culture = new CultureInfo("es-AR");
            Double lang = 1;
            String worksheetname = "Sheet";
            String vlookup = "VLOOKUP";
            Boolean doble = (checkBox1.Checked == true) ? true : false;
            // conf starts at 1 and grows once per category, ending at categories + 1. FillSheet
            // uses it as catCount to size the lookup range.
            int conf = 1;
            int empCodigo = (int)dc.Value;
            // Spaces become underscores and both dates use yyyy_MM_dd. A company "Empresa Uno"
            // gives "Empresa_Uno_<desde>_AL_<hasta>", and ".XLSX" is appended when saving.
            string filename = dc.Text.Replace(" ", "_") + "_" + Desde.Value.ToString("yyyy_MM_dd") + "_AL_" + Hasta.Value.ToString("yyyy_MM_dd");
            object misValue = System.Reflection.Missing.Value;
            this.Cursor = Cursors.WaitCursor;

            if (Desde.Value > Hasta.Value)
            {
                MessageBox.Show("Período incorrecto");
                this.Cursor = Cursors.Default;
                goto Retorno;
            }

            // Limits the period to 31 days inclusive: from the 1st, the 31st passes because 1 + 30
            // is not less than 31, while any later day is rejected. FillSheet has exactly 31 day
            // column pairs.
            if (Desde.Value.AddDays(30) < Hasta.Value)
            {
                MessageBox.Show("El período a generar no puede tener mas de 31 días");
                this.Cursor = Cursors.Default;
                goto Retorno;
            }


            try
            {
                #region Categorías

                // No header is set here; the request relies on the bearer token left on httpClient
                // by the last company load.
                response = await httpClient.GetAsync(Global.ApiEndpoint + "/api/Categorias?empCodigo=" + empCodigo.ToString());

                if (response.IsSuccessStatusCode)
                {
                    String responseString = await response.Content.ReadAsStringAsync();
                    CategorList = JsonConvert.DeserializeObject<List<Categor>>(responseString);

                    responseString = null;
                }
                else
                {
                    MessageBox.Show("Error al contactarse con el servidor de Bot For Jobs: " + response.ReasonPhrase);
                    this.Cursor = Cursors.Default;
                    goto Retorno;
                }

                #endregion
            }
            catch (Exception Ex_catego)
            {
                // A non-null response means the request completed but reading or deserialising
                // failed, so its reason phrase is shown instead of the exception text.
                MessageBox.Show("Error al contactarse con el servidor de Bot For Jobs: " + (response != null ? response.ReasonPhrase : Ex_catego.Message));
                this.Cursor = Cursors.Default;
                goto Retorno;
            }

            #region makeExcel
            // Declared outside the try and set to null so the finally block can release whatever
            // was created before any failure.
            Microsoft.Office.Interop.Excel.Application xlApp = null;
            Workbook xlWorkBook = null;
            Worksheet xlWorkSheetX = null;
            Worksheet xlWorkSheetY = null;
            Worksheet xlWorkSheetA = null;
            Worksheet xlWorkSheetP = null;
            try
            {
                xlApp = new Microsoft.Office.Interop.Excel.Application();

                xlWorkBook = xlApp.Workbooks.Add(misValue);

                // The country code of Excel's UI picks the localized default sheet base name, used
                // to look sheets up by name, and the VLOOKUP function name, needed because the
                // formulas are written through FormulaLocal. Any code other than 34 falls back to
                // English.
                lang = xlApp.International[XlApplicationInternational.xlCountryCode];

                int _lang = Convert.ToInt32(lang);
                switch (_lang)
                {
                    case 1: //USA
                        worksheetname = "Sheet";
                        vlookup = "VLOOKUP";
                        break;
                    case 34: //ESP
                        worksheetname = "Hoja";
                        vlookup = "BUSCARV";
                        break;
                    default: //USA
                        worksheetname = "Sheet";
                        vlookup = "VLOOKUP"; //Idioma predeterminado USA
                        break;
                }

                // Makes sure the workbook has at least three sheets. Each Add takes the next
                // default name, so a one-sheet workbook gains the 2 and 3 sheets. The name lookups
                // below need those default names, and a missing one throws into the catch.
                if (xlWorkBook.Sheets.Count == 1)
                {
                    xlWorkSheetX = (Worksheet)xlWorkBook.Sheets.Add();
                    xlWorkSheetX = (Worksheet)xlWorkBook.Sheets.Add();
                }
                else
                {
                    if (xlWorkBook.Sheets.Count == 2)
                    {
                        xlWorkSheetX = (Worksheet)xlWorkBook.Sheets.Add();
                    }
                }

                xlWorkSheetY = (Worksheet)xlWorkBook.Sheets[worksheetname + "3"];
                xlWorkSheetY.Cells[1, 1] = "CODIGO";
                xlWorkSheetY.Cells[1, 2] = "CATEGORIA";

                // Row 2 is a placeholder with code "0" and a blank description; employees without
                // a category get "0" in column BQ, so their level lookup lands on this row.
                xlWorkSheetY.Cells[2, 1] = "0";
                xlWorkSheetY.Cells[2, 2] = " ";

                xlWorkSheetY.Name = "Auxiliar";

                int j = 3;

                foreach (Categor cat in CategorList)
                {
                    xlWorkSheetY.Cells[j, 1] = cat.CatCodigo;
                    xlWorkSheetY.Cells[j, 2] = cat.CatDescrip.Trim().ToUpper();
                    conf++;
                    j++;
                }
                xlWorkSheetY.Visible = XlSheetVisibility.xlSheetHidden;


                TimeSpan s_time = new TimeSpan(0, 0, 0);
                TimeSpan e_time = new TimeSpan(0, 1, 0);
                // Column D, rows 1 to 1440, gets one entry per minute. TimeSpan.ToString gives
                // hh:mm:ss and the substring keeps hh:mm, so row 1 is 00:00 and row 1440 is 23:59.
                // FillSheet uses this column as the validation list for the time cells.
                for (int i = 1; i <= 1440; i++)
                {
                    xlWorkSheetY.Cells[i, 4] = s_time.ToString().Substring(0, 5);
                    s_time = s_time.Add(e_time);
                }

                xlWorkSheetP = (Worksheet)xlWorkBook.Sheets[worksheetname + "1"];
                xlWorkSheetA = (Worksheet)xlWorkBook.Sheets[worksheetname + "2"];

                // Sheet 2 becomes "Comparada" and is hidden after setup. Sheet 1 is filled last
                // and stays active, so it is the sheet shown when Excel becomes visible.
                FillSheet(xlWorkSheetA, empCodigo, dc.Text, culture, vlookup, worksheetname, checkedListBox1, conf, "Comparada", true, doble);
                xlWorkSheetA.Activate();
                // Freezing works on the active window, hence Activate first; splitting at row 3
                // and column 6 keeps the three header rows and columns A–F in view while
                // scrolling.
                xlApp.ActiveWindow.SplitRow = 3;
                xlApp.ActiveWindow.SplitColumn = 6;
                xlApp.ActiveWindow.FreezePanes = true;
                xlApp.ActiveWindow.WindowState = XlWindowState.xlMaximized;
                xlWorkSheetA.Visible = XlSheetVisibility.xlSheetHidden;

                FillSheet(xlWorkSheetP, empCodigo, dc.Text, culture, vlookup, worksheetname, checkedListBox1, conf, "Horarios", true, doble);
                xlWorkSheetP.Activate();
                xlApp.ActiveWindow.SplitRow = 3;
                xlApp.ActiveWindow.SplitColumn = 6;
                xlApp.ActiveWindow.FreezePanes = true;
                xlApp.ActiveWindow.WindowState = XlWindowState.xlMaximized;

                // Excel is made visible before SaveAs, so the user is left with the open workbook.
                xlApp.Visible = true;
                xlWorkBook.SaveAs(filename + ".XLSX", XlFileFormat.xlOpenXMLWorkbook, misValue, misValue, false, false, XlSaveAsAccessMode.xlNoChange, XlSaveConflictResolution.xlUserResolution, true, misValue, misValue, misValue);
            }
            catch (Exception ex)
            {
                // COM failures arrive as ExternalException or wrapped inside another exception;
                // both places are checked to obtain the HRESULT.
                int errCode = 0;
                if (ex as ExternalException != null)
                    errCode = (ex as ExternalException).ErrorCode;
                else if ((ex.InnerException as ExternalException) != null)
                    errCode = (ex.InnerException as ExternalException).ErrorCode;

                // This one error code gets an extra sheet-name message; the general message with
                // ex.Message is shown in every case.
                if (errCode == -2147352565)
                    System.Windows.Forms.MessageBox.Show("ERROR: Nombre de hoja incorrecto.\n", "Generar planilla.", MessageBoxButtons.OK, MessageBoxIcon.Error);

                System.Windows.Forms.MessageBox.Show("ERROR: Al generar template.\n" + ex.Message, "Generar planilla.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                try
                {
                    // Close may itself throw, for example when the workbook was never created; the
                    // error is swallowed so the finally block still runs.
                    xlWorkBook.Close();
                }
                catch { }
            }
            finally
            {
                // Each release has its own try so a failure on one reference does not skip the
                // others.
                try
                {
                    releaseObject(xlWorkSheetP);
                }
                catch { }
                try
                {
                    releaseObject(xlWorkBook);
                }
                catch { }
                //we got to release excel to close it
                try
                {
                    releaseObject(xlApp);
                }
                catch { }

                this.Cursor = Cursors.Default;

                // Runs on success and failure alike, so after any Excel attempt the dialog closes.
                this.Close();
            }
            #endregion makeexcel


        // Target of the early exits; reaching it this way skips the Excel block and leaves the
        // form open so the period or company can be changed.
        Retorno:;

        }

        /// <summary>
        /// Lays out one sheet. Rows 1–3 are headers, and employees start at row 4. Columns A–F hold
        /// ID, file number, name, level and two percentages. G to BP (7 to 68) are 31 entry/exit
        /// pairs, and BQ (69) is a zero-width category code column that feeds the level lookup.
        /// Afterwards only the time grid is left editable.
        /// </summary>
        void FillSheet(Worksheet Sheet, int empCodigo, string empDescrip, CultureInfo culture, String vlookup, String hojaText, CheckedListBox checkedListBox1, int catCount, string sheetName, Boolean sheetVisible, Boolean doble)
        {
            Range r;

            r = Sheet.get_Range("A1", "BP1");
            r.Interior.Color = ColorTranslator.ToOle(Color.FromArgb(237, 125, 49));
            r.HorizontalAlignment = XlHAlign.xlHAlignCenter;
            r.EntireRow.Font.Bold = true;
            r = Sheet.get_Range("E1", "F1");
            r.NumberFormat = "dd/MM/yyyy";
            Sheet.Cells[1, 1] = empCodigo.ToString();
            Sheet.Cells[1, 2] = empDescrip;
            Sheet.Cells[1, 4] = "PERIODO";
            // The pickers' display texts are written, so the cell contents follow the current
            // thread culture set by the caller.
            Sheet.Cells[1, 5] = Desde.Text;
            Sheet.Cells[1, 6] = Hasta.Text;
            r = Sheet.get_Range("B1", "C1");
            r.MergeCells = true;

            r = Sheet.get_Range("A2", "BP2");
            r.Interior.Color = ColorTranslator.ToOle(Color.FromArgb(255, 255, 0));
            r.EntireRow.Font.Bold = true;
            r = Sheet.get_Range("E2", "E2");
            r.Interior.Color = ColorTranslator.ToOle(Color.FromArgb(91, 155, 213));
            r = Sheet.get_Range("F2", "F2");
            r.Interior.Color = ColorTranslator.ToOle(Color.FromArgb(112, 173, 71));

            Sheet.Cells[2, 2] = ((doble == true) ? "CON DOBLE TURNO" : "JORNADA SIMPLE");
            Sheet.Cells[2, 5] = "PUNTUALIDAD";
            Sheet.Cells[2, 6] = "PRESENTISMO";
            r = Sheet.get_Range("B2", "C2");
            r.MergeCells = true;

            r = Sheet.get_Range("A3", "BP3");
            r.Interior.Color = ColorTranslator.ToOle(Color.FromArgb(217, 217, 217));
            r = Sheet.get_Range("A1", "BP3");
            r.BorderAround2();
            r.HorizontalAlignment = XlHAlign.xlHAlignCenter;

            // One label per day of the period, every second column from G. A Monday gives "LUNES
            // dd/MM" with the es-AR day name. The 31-day limit keeps the last label at column 67
            // (BO).
            int k = 7;
            for (DateTime loopDate = Desde.Value; loopDate <= Hasta.Value; loopDate = loopDate.AddDays(1))
            {
                Sheet.Cells[2, k] = culture.DateTimeFormat.GetDayName(loopDate.DayOfWeek).ToUpper() + " " + loopDate.ToString("dd/MM");
                k = k + 2;
            }
            // Always writes all 31 pairs, k2 = 7, 9, …, 67, whatever the period length, so unused
            // days still have headers.
            for (int k2 = 7; k2 < 68; k2 = k2 + 2)
            {
                Sheet.Cells[3, k2] = "ENTRADA";
                Sheet.Cells[3, k2 + 1] = "SALIDA";
            }

            Sheet.Cells[3, 1] = "ID";
            Sheet.Cells[3, 2] = "LEGAJO";
            Sheet.Cells[3, 3] = "EMPLEADO";
            Sheet.Cells[3, 4] = "NIVEL";
            Sheet.Cells[3, 5] = "%";
            Sheet.Cells[3, 6] = "%";

            int j = 4;
            for (int checkedItems = 0; checkedItems < checkedListBox1.Items.Count; checkedItems++)
            {
                MultiCheckedListBoxItem item = (MultiCheckedListBoxItem)checkedListBox1.Items[checkedItems];

                if (item.Checked == CheckState.Checked)
                {
                    Sheet.Cells[j, 1] = item.Id;
                    Sheet.Cells[j, 2] = item.Value;
                    Sheet.Cells[j, 3] = item.Text.Trim().ToUpper();
                    // A null category code is written as "0", matching the placeholder row 2 of
                    // Auxiliar.
                    Sheet.Cells[j, 69] = (item.Value2 == null) ? "0" : item.Value2;

                    r = Sheet.get_Range("D" + j.ToString().Trim(), "D" + j.ToString().Trim());
                    // Exact-match lookup of the BQ code in Auxiliar A2:B(catCount+1). For example,
                    // 5 categories make catCount 6, so for row 4: "=BUSCARV(BQ4;
                    // Auxiliar!$A$2:$B$7; 2; 0)", covering the placeholder row plus the five
                    // categories. The semicolons are written as-is through FormulaLocal.
                    r.FormulaLocal = "=" + vlookup + "(BQ" + j.ToString().Trim() + "; Auxiliar!$A$2:$B$" + (catCount + 1).ToString().Trim() + "; 2; 0)";
                    r.HorizontalAlignment = XlHAlign.xlHAlignLeft;

                    // In double-shift mode each employee takes two rows, the second blank, boxed
                    // together. With two employees that means rows 4–5 and 6–7; with single rows,
                    // 4 and 5.
                    if (doble == true)
                    {
                        j = j + 1;
                        Sheet.Cells[j, 1] = "";
                        Sheet.Cells[j, 2] = "";
                        Sheet.Cells[j, 3] = "";
                        Sheet.Cells[j, 69] = "";
                        r = Sheet.get_Range("A" + (j - 1).ToString().Trim(), "BP" + j.ToString().Trim());
                        r.BorderAround2();
                    }
                    else
                    {
                        r = Sheet.get_Range("A" + j.ToString().Trim(), "BP" + j.ToString().Trim());
                        r.BorderAround2();
                    }

                    j = j + 1;
                }
            }
            // The loop leaves j one past the last used row; after this it is the last employee
            // row, used as the bottom of every range below. With no checked employees it is 3.
            j = j - 1;

            r = Sheet.get_Range("A4", "B" + j.ToString().Trim());
            r.HorizontalAlignment = XlHAlign.xlHAlignCenter;
            r = Sheet.get_Range("E4", "BP" + j.ToString().Trim());
            r.HorizontalAlignment = XlHAlign.xlHAlignCenter;

            r = Sheet.get_Range("A4", "BP" + j.ToString().Trim());
            r.BorderAround2();

            r = Sheet.get_Range("A1", "A" + j.ToString().Trim());
            r.ColumnWidth = 8;
            r = Sheet.get_Range("B1", "B" + j.ToString().Trim());
            r.ColumnWidth = 10;
            r = Sheet.get_Range("C1", "C" + j.ToString().Trim());
            r.ColumnWidth = 25;
            r = Sheet.get_Range("D1", "D" + j.ToString().Trim());
            r.ColumnWidth = 18;
            r = Sheet.get_Range("E1", "E" + j.ToString().Trim());
            r.ColumnWidth = 13;
            r = Sheet.get_Range("F1", "F" + j.ToString().Trim());
            r.ColumnWidth = 13;
            r = Sheet.get_Range("G1", "BP" + j.ToString().Trim());
            r.ColumnWidth = 8;
            r = Sheet.get_Range("BQ1", "BQ" + j.ToString().Trim());
            // Zero width hides column BQ while keeping the codes for the level formulas.
            r.ColumnWidth = 0;

            r = Sheet.get_Range("A3", "D" + j.ToString().Trim());
            r.BorderAround2();
            r = Sheet.get_Range("E3", "E" + j.ToString().Trim());
            r.BorderAround2();
            r = Sheet.get_Range("F3", "F" + j.ToString().Trim());
            r.BorderAround2();

            // Column letters are padded to two characters with a leading space so single- and
            // double-letter names share the stepping code; Trim removes the pad before building
            // addresses.
            string desde = " G";
            string hasta = " H";
            for (int qt = 0; qt < 31; qt++)
            {
                r = Sheet.get_Range(desde.Trim() + "2", hasta.Trim() + "2");
                r.MergeCells = true;

                r = Sheet.get_Range(desde.Trim() + "2", hasta.Trim() + j.ToString().Trim());
                r.BorderAround2();

                // Adding 2 to 'Y' would leave the alphabet, so the pair after Y/Z jumps to AA/AB,
                // and after AY/AZ to BA/BB. The sequence runs 10 single-letter, 13 A-prefixed and
                // 8 B-prefixed pairs, 31 in all, from G/H to BO/BP.
                if (desde == " Y" || desde == "AY")
                {
                    if (desde == " Y")
                    {
                        desde = "AA";
                        hasta = "AB";
                    }
                    else
                    {
                        desde = "BA";
                        hasta = "BB";
                    }
                }
                else
                {
                    // Moves both letters forward by two in their last character, e.g. " G"/" H" to
                    // " I"/" J".
                    desde = String.Concat(desde.Substring(0, 1), ((char)((int)desde.Substring(1, 1)[0] + 2)).ToString());
                    hasta = String.Concat(hasta.Substring(0, 1), ((char)((int)hasta.Substring(1, 1)[0] + 2)).ToString());
                }
            }




            r = Sheet.get_Range("E4", "F" + j.ToString().Trim());
            r.NumberFormat = "0%";
            r = Sheet.get_Range("G4", "BP" + j.ToString().Trim());
            r.NumberFormat = "hh:mm";


            // r still holds G4:BP(j) from the line above, so the list validation applies to the
            // whole time grid: only the minute values in Auxiliar D1:D1440 are accepted, and
            // anything else is rejected.
            r.Validation.Add(XlDVType.xlValidateList, XlDVAlertStyle.xlValidAlertStop,
                XlFormatConditionOperator.xlBetween, "=Auxiliar!$D$1:$D$1440");

            r = Sheet.get_Range("A1", "BQ3" + j.ToString().Trim());
            r.Locked = true;
            // Locked only takes effect once the sheet is protected below; unlocking G4:BP(j)
            // leaves the entry/exit times as the only editable cells.
            r = Sheet.get_Range("G4", "BP" + j.ToString().Trim());
            r.Locked = false;
            r = Sheet.get_Range("A4", "F" + j.ToString().Trim());
            r.Locked = true;
            r = Sheet.get_Range("BQ4", "BQ" + j.ToString().Trim());
            r.Locked = true;

            // Users may still select locked cells, though not change them.
            Sheet.EnableSelection = Microsoft.Office.Interop.Excel.XlEnableSelection.xlNoRestrictions;

            // The sixth argument, AllowFormattingCells, is false, so cell formatting is also
            // blocked while protected.
            Sheet.Protect("WORKBOOK_PASSWORD", Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                false, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

            Sheet.Name = "Original";
            Sheet.Name = sheetName;

            // Both callers pass true; the caller hides "Comparada" itself.
            if (!sheetVisible)
                Sheet.Visible = XlSheetVisibility.xlSheetHidden;
        }

        /// <summary>
        /// Escape closes the dialog, unlike Cancel, which only hides it.
        /// </summary>
        private void GeneraExcelFic_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                this.Close();
        }

        /// <summary>
        /// Releases the runtime wrapper of one COM object and always forces a garbage collection
        /// afterwards; any failure is reported to the user instead of propagating.
        /// </summary>
        private void releaseObject(object obj)
        {
            try
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
                obj = null;
            }
            catch (Exception ex)
            {
                obj = null;
                System.Windows.Forms.MessageBox.Show("Errore: No se pudieron cerrar algunas ventanas." + ex.ToString());
            }
            finally
            {
                GC.Collect();
            }
        }

        private void lblTitulo_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Hide keeps the form instance alive with its selections and loaded list.
        /// </summary>
        private void btnCancelar_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; besides control placement it wires the handlers used above: Load,
        /// KeyDown, company selection, ItemCheck and both buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.Desde = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.Hasta = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.lblTitulo = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.btnCancelar = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.picTitulo = new System.Windows.Forms.PictureBox();
            this.MakeExcel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTitulo)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBox1
            // 
            this.comboBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(64, 63);
            this.comboBox1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(466, 21);
            this.comboBox1.TabIndex = 0;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // checkedListBox1
            // 
            this.checkedListBox1.FormattingEnabled = true;
            this.checkedListBox1.Location = new System.Drawing.Point(9, 124);
            this.checkedListBox1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.Size = new System.Drawing.Size(519, 244);
            this.checkedListBox1.TabIndex = 3;
            this.checkedListBox1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox1_ItemCheck);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 66);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Empresa:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 98);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(62, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Empleados:";
            // 
            // Desde
            // 
            this.Desde.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.Desde.Location = new System.Drawing.Point(122, 94);
            this.Desde.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Desde.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.Desde.Name = "Desde";
            this.Desde.Size = new System.Drawing.Size(98, 20);
            this.Desde.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(77, 98);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Desde:";
            // 
            // Hasta
            // 
            this.Hasta.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.Hasta.Location = new System.Drawing.Point(278, 94);
            this.Hasta.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Hasta.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.Hasta.Name = "Hasta";
            this.Hasta.Size = new System.Drawing.Size(98, 20);
            this.Hasta.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(240, 98);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Hasta";
            // 
            // lblTitulo
            // 
            this.lblTitulo.AutoSize = true;
            this.lblTitulo.BackColor = System.Drawing.Color.SteelBlue;
            this.lblTitulo.Font = new System.Drawing.Font("Verdana", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitulo.ForeColor = System.Drawing.Color.White;
            this.lblTitulo.Location = new System.Drawing.Point(74, 7);
            this.lblTitulo.Name = "lblTitulo";
            this.lblTitulo.Size = new System.Drawing.Size(436, 32);
            this.lblTitulo.TabIndex = 46;
            this.lblTitulo.Text = "Generar planilla de horarios";
            this.lblTitulo.Click += new System.EventHandler(this.lblTitulo_Click);
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(414, 96);
            this.checkBox1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(81, 17);
            this.checkBox1.TabIndex = 3;
            this.checkBox1.Text = "Doble turno";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // btnCancelar
            // 
            this.btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancelar.Image = global::WinClient.Properties.Resources.ClrUsr;
            this.btnCancelar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancelar.Location = new System.Drawing.Point(298, 381);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Padding = new System.Windows.Forms.Padding(4);
            this.btnCancelar.Size = new System.Drawing.Size(82, 40);
            this.btnCancelar.TabIndex = 5;
            this.btnCancelar.Text = "Cancelar";
            this.btnCancelar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCancelar.UseVisualStyleBackColor = true;
            this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.SteelBlue;
            this.pictureBox1.Image = global::WinClient.Properties.Resources.ClockCalendar;
            this.pictureBox1.Location = new System.Drawing.Point(6, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(54, 50);
            this.pictureBox1.TabIndex = 47;
            this.pictureBox1.TabStop = false;
            // 
            // picTitulo
            // 
            this.picTitulo.BackColor = System.Drawing.Color.SteelBlue;
            this.picTitulo.Dock = System.Windows.Forms.DockStyle.Top;
            this.picTitulo.Location = new System.Drawing.Point(0, 0);
            this.picTitulo.Name = "picTitulo";
            this.picTitulo.Size = new System.Drawing.Size(536, 57);
            this.picTitulo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picTitulo.TabIndex = 45;
            this.picTitulo.TabStop = false;
            // 
            // MakeExcel
            // 
            this.MakeExcel.Image = global::WinClient.Properties.Resources.exportexcel;
            this.MakeExcel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.MakeExcel.Location = new System.Drawing.Point(157, 381);
            this.MakeExcel.Margin = new System.Windows.Forms.Padding(2);
            this.MakeExcel.Name = "MakeExcel";
            this.MakeExcel.Padding = new System.Windows.Forms.Padding(4);
            this.MakeExcel.Size = new System.Drawing.Size(128, 40);
            this.MakeExcel.TabIndex = 4;
            this.MakeExcel.Text = "Generar Planilla";
            this.MakeExcel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.MakeExcel.UseVisualStyleBackColor = true;
            this.MakeExcel.Click += new System.EventHandler(this.MakeExcel_Click);
            // 
            // GeneraExcelFic
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(536, 431);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.btnCancelar);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblTitulo);
            this.Controls.Add(this.picTitulo);
            this.Controls.Add(this.MakeExcel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.Hasta);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.Desde);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkedListBox1);
            this.Controls.Add(this.comboBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.MaximizeBox = false;
            this.Name = "GeneraExcelFic";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.GeneraExcelFic_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GeneraExcelFic_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTitulo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
