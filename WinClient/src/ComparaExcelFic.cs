/*
 * A form that reads a work-schedule workbook through Excel interop, sends its per-day planned and
 * executed times to a local web API, and writes the strings that come back into column C. The open
 * handler must run first. It finds the "Horarios" and "Comparada" sheets, fills the company,
 * date-range and count text boxes, sets the doble flag, enables the compare button, and then
 * closes Excel. The import handler parses those text boxes, reopens the same file, builds one
 * request URL holding every day's row, writes the answer, saves, and quits Excel.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Net.Http;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Identity.Client;
using System.Security.Claims;
using Newtonsoft.Json;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace WinClient
{
    public partial class ComparaExcelFic : Form
    {
        private System.Windows.Forms.PictureBox pictureBox1;
        internal System.Windows.Forms.Label lblTitulo;
        internal System.Windows.Forms.PictureBox picTitulo;
        private System.Windows.Forms.Button btnCancelar;
        private System.Windows.Forms.Button btnAbrir;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnComparar;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ProgressBar pbAvance;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtArchivo;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textEmpleado;
        private System.Windows.Forms.TextBox textHasta;
        private System.Windows.Forms.TextBox textDesde;
        private System.Windows.Forms.TextBox textCantidad;
        private System.Windows.Forms.TextBox textEmpresa;
        private System.Windows.Forms.Label label7;
        private ReadOnlyCheckBox readOnlyCheckBox1;

        /// <summary>
        /// Excel interop objects shared by both handlers: each handler assigns them when it opens
        /// the workbook and closes or releases them before it returns, so no handler finds them
        /// ready to use.
        /// </summary>
        Excel.Application App = null;
        Excel.Workbook Book = null;
        Excel.Worksheet Sheet = null;
        Excel.Worksheet Sheet2 = null;
        /// <summary>
        /// One client serves every API call; UpdateTimeColumn sets its bearer header before each
        /// request.
        /// </summary>
        private HttpClient httpClient = new HttpClient();

        /// <summary>
        /// Number of schedule rows counted by the open handler; it is shown in textCantidad.
        /// </summary>
        int cantLegs = 0;
        int tarde = 0;
        int antes = 0;
        int ausente = 0;
        /// <summary>
        /// True when cell B2 of "Horarios" contains "DOBLE"; each day then takes two rows (ida on
        /// row i, vuelta on row i+1), both when counting and when building the URL.
        /// </summary>
        bool doble = false;

        /// <summary>
        /// Variable del diseñador requerida.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ComparaExcelFic()
        {
            InitializeComponent();
            // The one-minute limit applies to each GetStringAsync in UpdateTimeColumn; a request
            // that exceeds it throws, and the attempt counts as a failure in the import retry
            // loop.
            httpClient.Timeout = TimeSpan.FromMinutes(1);
        }

        private void ComparaExcelFic_Load(object sender, EventArgs e)
        {            
            // Comparing stays disabled until the open handler has read a workbook, because the
            // import handler parses the text boxes that handler fills.
            btnComparar.Enabled = false;
        }


        private void btnAbrir_Click_1(object sender, EventArgs e)
        {
            // The es-AR culture stays on the UI thread, so later ToShortDateString and
            // DateTime.Parse calls, including those in the import handler and in the URL it
            // builds, use day/month/year order.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("es-AR");
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Archivos de Excel (*.xls;*.xlsx)|*.xls;*.xlsx";
            dlg.Title = "Seleccione el archivo de Excel";
            dlg.FileName = string.Empty;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    txtArchivo.Text = dlg.FileName;
                    App = new Excel.Application();
                    
                    // The file is opened only to read its header and count rows; the finally block
                    // closes it and quits Excel again.
                    Book = App.Workbooks.Open(txtArchivo.Text);

                    // Sheets are matched by exact name; if "Horarios" is absent, Sheet stays null
                    // and the reads below throw into the catch.
                    foreach (Excel.Worksheet s in Book.Worksheets)
                    {
                        switch (s.Name)
                        {
                            case "Horarios":
                                Sheet = s;
                                break;
                            case "Comparada":
                                Sheet2 = s;
                                break;
                        }
                    }

                    // Header layout read here: A1 holds the numeric company code, B1 its
                    // description, and B2 the type text checked for "DOBLE".
                    double empCodigo = (Double)(Sheet.Cells[1, 1] as Excel.Range).Value;
                    string empDescrip = (string)(Sheet.Cells[1, 2] as Excel.Range).Value;

                    string tipo = (string)(Sheet.Cells[2, 2] as Excel.Range).Value;
                    // Contains is case-sensitive, so "doble" in lower case yields a simple
                    // schedule.
                    doble = !string.IsNullOrEmpty(tipo) && tipo.Contains("DOBLE") ? true : false;
                    readOnlyCheckBox1.Checked = doble;

                    // E1 and F1 hold the start and end dates; GetDateCell returns them as short
                    // date strings in the current culture.
                    textDesde.Text = GetDateCell(Sheet, 1, 5);
                    textHasta.Text = GetDateCell(Sheet, 1, 6);

                    // The import handler later recovers the code by taking the text before " -",
                    // so this "code - description" shape must be kept.
                    textEmpresa.Text = empCodigo.ToString() + " - " + empDescrip.Trim() ;

                    cantLegs = 0;
                    // Rows.Count is the sheet's full grid size; the loop actually ends when the
                    // code sets i to it.
                    for (int i = 4; i < Sheet.Rows.Count; i++)
                    {
                        

                        double? ida = (Sheet.Cells[i, 1] as Excel.Range).Value;
                        double? vuelta = (Sheet.Cells[i + 1, 1] as Excel.Range).Value;
                        
                        // A positive value in column A counts a row. An empty or zero value stops
                        // a simple sheet. A double sheet stops only if the next row's column A is
                        // also empty or zero. Example, double: A4=1, A5=1, A6 empty, A7 empty
                        // gives cantLegs 2, because the vuelta row is counted as well.
                        if (ida != null && ida > 0)
                            cantLegs++;
                        else if (!doble || (doble && (vuelta == null || vuelta == 0)))
                        {
                            i = Sheet.Rows.Count;
                        }

                    }
                    textCantidad.Text = cantLegs.ToString()  ;
                    
                    btnComparar.Enabled = true;
                }
                catch (Exception ex)
                {
                    // The COM error code is taken from the exception itself or from its inner
                    // exception; hr stays 0 when neither is an ExternalException.
                    ExternalException evt = ex as ExternalException;
                    int hr = 0;
                    if (evt == null)
                    {
                        evt = ex.InnerException as ExternalException;
                    }
                    if (evt != null)
                    {
                        hr = evt.ErrorCode;
                    }
                    // For this code, a sheet-name message is shown first; the general message
                    // below is shown in every case.
                    if (hr == -2147352565)
                    {
                        MessageBox.Show("ERROR: Nombre de hoja incorrecto.\n", "Generar planilla.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    MessageBox.Show("ERROR: Al generar template.\n" + ex.Message, "Generar planilla.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // Each cleanup step has its own try, so a failing Close or release still lets
                    // the later releases and the cursor reset run. The workbook is closed and Excel
                    // quit on success as well as on failure.
                    try
                    {
                        Book.Close();
                    }
                    catch
                    {
                    }
                    try
                    {
                        releaseObject(Sheet);
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        releaseObject(Book);
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        App.Quit();
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        releaseObject(App);
                    }
                    catch (Exception)
                    {
                    }
                    this.Cursor = Cursors.Default;

                }
            }
        }

        /// <summary>
        /// The dates and company code come from the text boxes the open handler filled, so that
        /// handler must have run first. With an empty access token, nothing is read or sent.
        /// </summary>
        private void btnImportar_Click(object sender, EventArgs e)
        {
            this.pbAvance.Value = 0;
            DateTime desde = DateTime.Parse(this.textDesde.Text);
            DateTime hasta = DateTime.Parse(this.textHasta.Text);
            // Example: "12 - Empresa" gives colect 12.
            int colect = Int32.Parse(this.textEmpresa.Text.Substring(0, this.textEmpresa.Text.IndexOf(" -")).Trim());
            try
            {
                if (!Global.AccessToken.Equals(""))
                {
                    // Abrir closed the workbook: it is opened again, to be written and saved.
                    App = new Excel.Application();
                    Book = App.Workbooks.Open(txtArchivo.Text);
                    foreach (Excel.Worksheet s in Book.Worksheets)
                        if (s.Name == "Horarios") Sheet = s; else if (s.Name == "Comparada") Sheet2 = s;
                    var success = false;
                    int count = 0;
                    // The URL is rebuilt from the sheet on each of up to five attempts.
                    while (!success && count < 5)
                    {
                        count++;
                        string apiURL = "http://localhost:25500/api/BuscarLegsComparativoFic/";
                        
                        // The DOBLE/SIMPLE path segment comes from the checkbox, but the row
                        // reading below uses the doble field; the open handler sets both from the
                        // same value.
                        apiURL += readOnlyCheckBox1.Checked ? "DOBLE" : "SIMPLE";
                        apiURL += "?colect=" + colect;
                        apiURL += "&employee=" + textEmpleado.Text;
                        apiURL += "&desde=" + desde.ToShortDateString();
                        apiURL += "&hasta=" + hasta.ToShortDateString();

                        string ficTxt = "";

                        DateTime dia = desde;
                        // rows ends as the count that sets how many write chunks run; it starts at
                        // 5 and is reassigned in the loop.
                        int rows = 5;
                        // A simple schedule reads one row per day; a double one reads two rows,
                        // and i skips the vuelta row at the end of the step. Each day's entry
                        // carries the date dia, which advances one day per entry starting from
                        // desde.
                        for (int i = 4; i < Sheet.Rows.Count; i++)
                        {
                            // ---------------------------------------------------
                            // TURNOS PLANIFICADOS
                            // ---------------------------------------------------
                            int? ficPlanHD = null, ficPlanHH = null, ficPlanHO = null, ficPlanHS = null,
                                ficPlanVD = null, ficPlanVH = null, ficPlanVO = null, ficPlanVS = null;

                            // Planned times are in columns A–D (S, D, H, O order) and executed
                            // times in F–I. An empty or non-numeric cell leaves its value null and
                            // prints as an empty field.
                            try { ficPlanHS = (int?)(double?)(Sheet.Cells[i, 1] as Excel.Range).Value; } catch { }
                            try { ficPlanHD = (int?)(double?)(Sheet.Cells[i, 2] as Excel.Range).Value; } catch { }
                            try { ficPlanHH = (int?)(double?)(Sheet.Cells[i, 3] as Excel.Range).Value; } catch { }
                            try { ficPlanHO = (int?)(double?)(Sheet.Cells[i, 4] as Excel.Range).Value; } catch { }

                            if (doble)
                            {
                                try { ficPlanVS = (int?)(double?)(Sheet.Cells[i + 1, 1] as Excel.Range).Value; } catch { }
                                try { ficPlanVD = (int?)(double?)(Sheet.Cells[i + 1, 2] as Excel.Range).Value; } catch { }
                                try { ficPlanVH = (int?)(double?)(Sheet.Cells[i + 1, 3] as Excel.Range).Value; } catch { }
                                try { ficPlanVO = (int?)(double?)(Sheet.Cells[i + 1, 4] as Excel.Range).Value; } catch { }
                            }
                            // ---------------------------------------------------
                            // TURNOS EJECUTADOS
                            // ---------------------------------------------------
                            int? ficEjeHD = null, ficEjeHH = null, ficEjeHO = null, ficEjeHS = null, 
                                 ficEjeVD = null, ficEjeVH = null, ficEjeVO = null, ficEjeVS = null;

                            try { ficEjeHS = (int?)(double?)(Sheet.Cells[i, 6] as Excel.Range).Value; } catch { }
                            try { ficEjeHD = (int?)(double?)(Sheet.Cells[i, 7] as Excel.Range).Value; } catch { }
                            try { ficEjeHH = (int?)(double?)(Sheet.Cells[i, 8] as Excel.Range).Value; } catch { }
                            try { ficEjeHO = (int?)(double?)(Sheet.Cells[i, 9] as Excel.Range).Value; } catch { }

                            if (doble)
                            {
                                try { ficEjeVS = (int?)(double?)(Sheet.Cells[i + 1, 6] as Excel.Range).Value; } catch { }
                                try { ficEjeVD = (int?)(double?)(Sheet.Cells[i + 1, 7] as Excel.Range).Value; } catch { }
                                try { ficEjeVH = (int?)(double?)(Sheet.Cells[i + 1, 8] as Excel.Range).Value; } catch { }
                                try { ficEjeVO = (int?)(double?)(Sheet.Cells[i + 1, 9] as Excel.Range).Value; } catch { }
                            }

                            // An empty column B on the ida row marks the end of the data. Setting
                            // i to Rows.Count plus continue ends the loop. Example: a simple sheet
                            // with data in rows 4–6 stops at i=7 with rows=6.
                            if (ficPlanHD == null)
                            {
                                rows = i - 1;
                                i = Sheet.Rows.Count;
                                continue;
                            }

                            // The group box caption picks the entry format: "Fichas Fic" sends
                            // date, planned and executed times, and leg number 1 or 2. Any other
                            // caption sends the company code and planned times only.
                            if (this.groupBox1.Text.Equals("Fichas Fic"))
                            {
                                ficTxt = dia.ToShortDateString() + ";" + ficPlanHS + ";" + ficPlanHD + ";" + ficPlanHH + ";" + ficPlanHO;
                                ficTxt += ";" + ficEjeHS + ";" + ficEjeHD + ";" + ficEjeHH + ";" + ficEjeHO + ";" + (1).ToString();
                                if (doble)
                                {
                                    ficTxt += "," + ficPlanVS + ";" + ficPlanVD + ";" + ficPlanVH + ";" + ficPlanVO;
                                    ficTxt += ";" + ficEjeVS + ";" + ficEjeVD + ";" + ficEjeVH + ";" + ficEjeVO + ";" + (2).ToString();
                                }
                            }
                            else // Fichas Colect
                            {
                                // The Colect format puts the S time after a dash, then adds the
                                // day of week (Sunday = 0) and the date after the vuelta part.
                                ficTxt = colect + ";" + ficPlanHD + ";" + ficPlanHH + ";" + ficPlanHO + "-" + ficPlanHS;
                                if (doble)
                                {
                                    ficTxt += "," + ficPlanVD + ";" + ficPlanVH + ";" + ficPlanVO + "-" + ficPlanVS;
                                }
                                ficTxt += ";" + (int)dia.DayOfWeek + ";" + dia.ToShortDateString() ;
                            }

                            // Every day after the first is preceded by a comma; in double mode a
                            // day's ida and vuelta parts are also separated by a comma.
                            if (!dia.Date.Equals(desde.Date)) apiURL += ",";
                            apiURL += ficTxt;
                            dia = dia.AddDays(1);
                            rows = i + 1;
                            if (doble) i++;
                        }
                        // The chunk step is maxRows-1 = 32766, matching the per-call limit in
                        // UpdateTimeColumn.
                        const int maxRows = 32767;
                        // A failed attempt is tried again, up to five; the last failure goes to the
                        // message below.
                        try
                        {
                            // Each chunk makes its own API call with the same URL. Example: rows=6
                            // runs only j=0; rows=40000 runs j=0 and j=32766.
                            for (int j = 0; j < rows; j += maxRows - 1) // -1 porque la columna C no se pisa
                            {
                                // Rows.Count is the sheet's full grid size, not the number of used
                                // rows. Writing goes to "Comparada" when that sheet exists and has
                                // more than j+1 rows, and to "Horarios" otherwise.
                                if (Sheet2 != null && Sheet2.Rows.Count > j + 1)
                                {
                                    UpdateTimeColumn(Sheet2, 3, j, apiURL);
                                }
                                else
                                {
                                    UpdateTimeColumn(Sheet, 3, j, apiURL);
                                }
                            }

                            // Saving happens only after every chunk is written; an exception
                            // before this line skips the save and counts as a failed attempt.
                            Book.Save();
                            success = true;
                        }
                        catch (Exception) when (count < 5)
                        {
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                // This catch is reached by the fifth failed attempt, which the retry filter no
                // longer catches, and by errors raised while opening the file or reading cells.
                MessageBox.Show(ex.Message + "\n" + ex.ToString());
            }
            finally
            {
                // When no workbook was opened (empty token) or it is already closed, the empty
                // catches absorb the failing calls.
                try { Book.Close(); } catch { }
                try { App.Quit(); } catch { }
            }
            // Only Sheet is passed to releaseObject here; Book and App are closed and quit but not
            // released.
            releaseObject(Sheet);
        }

        /// <summary>
        /// Pide a apiURL los valores de la columna y escribe el bloque de filas que empieza en j,
        /// desde la fila 4 de la hoja.
        /// </summary>
        private void UpdateTimeColumn(Excel.Worksheet sheet, int col, int j, string apiURL)
        {
            // The token is read on every call, so a renewed Global.AccessToken takes effect on the
            // next request.
            httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Global.AccessToken);
            // Result blocks the calling thread until the response arrives. The body must be a JSON
            // array of strings; value k goes to sheet row k+4.
            string[] valores = JsonConvert.DeserializeObject<string[]>(httpClient.GetStringAsync(apiURL).Result);
            // This chunk covers indexes j through j+32765, stopping early at the end of the array;
            // so the array length, not rows, decides how many cells are written.
            for (int k = j; k < valores.Length && k < j + 32766; k++)
                sheet.Cells[k + 4, col] = valores[k];
        }

        /// <summary>
        /// Releases the COM reference held by the object's runtime wrapper and then forces a
        /// garbage collection, whether or not the release threw.
        /// </summary>
        private void releaseObject(object obj)
        {
            try
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
                obj = null;
            }
            catch
            {
                obj = null;
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// Hides the form without closing it; the instance and its HttpClient are kept.
        /// </summary>
        private void btnCancelar_Click(object sender, EventArgs e)
        {
            this.Hide();

        }
        // setting cell background color
        private void AddCellComment(string text, Excel.Worksheet sheet, int row, int col, System.Drawing.Color color, bool bold)
        {
            // The color argument sets only the font; the cell fill is always set to LightCoral.
            sheet.Cells[row, col].AddComment(text);
            sheet.Cells[row, col].Interior.Color = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.LightCoral);
            sheet.Cells[row, col].Font.Color = System.Drawing.ColorTranslator.ToOle(color);
            sheet.Cells[row, col].Font.Bold = bold;
        }

        /// <summary>
        /// Returns the cell's date as a short date string with the time part removed. A cell that
        /// is not a date is read as text and parsed; if it is neither, the exception reaches the
        /// caller.
        /// </summary>
        private string GetDateCell(Excel.Worksheet sheet, int row, int col)
        {
            try
            {
                // Excel interop returns date-formatted cells as DateTime, so this cast succeeds
                // for real date cells.
                DateTime dia = (DateTime)(sheet.Cells[row, col] as Excel.Range).Value;
                dia = new DateTime(dia.Year, dia.Month, dia.Day);

                return dia.ToShortDateString();
            }
            catch
            {
                string dia = (string)(sheet.Cells[row, col] as Excel.Range).Value;

                return DateTime.Parse(dia).ToShortDateString();
            }
        }


        /// <summary>
        /// Combines the date of dia with an Excel time-of-day cell, which stores a fraction of a
        /// day. Example: 0.5 × 24 × 60 = 720 minutes, giving 12:00. An empty or non-numeric cell
        /// returns null.
        /// </summary>
        private DateTime? GetDatetimeCell(Excel.Worksheet sheet, DateTime dia, int row, int col)
        {
            try
            {
                DateTime fechaBase = new DateTime(dia.Year, dia.Month, dia.Day);
                double horaMinutos = (double)(sheet.Cells[row, col] as Excel.Range).Value * 24 * 60;

                return fechaBase.AddMinutes(horaMinutos);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Limpiar los recursos que se estén usando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben desechar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components and is disposed only on an explicit
            // Dispose, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
