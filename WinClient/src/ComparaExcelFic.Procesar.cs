/*
 * Compares recorded clock times fetched from a web service with the scheduled times on a
 * workbook's "Horarios" sheet, and writes the outcome into its "Comparada" sheet. The click
 * handler opens the workbook through Excel interop, gets a bearer token silently and then walks
 * the rows from row 4. For each row it requests one daily summary list for the whole date range,
 * clears and refills two columns per day, and marks absences, late entries and early exits with
 * cell comments. It also tallies them in the form fields ausente, tarde and antes to score columns
 * E and F. The sheet is then locked, reprotected, saved and shown. Row layout depends on the form
 * fields doble and cantLegs, read as they stand.
 */
using Microsoft.Office.Interop.Excel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using WinClient.Models;
using WinClient.Utilidades;

namespace WinClient
{
    public partial class ComparaExcelFic : Form
    {
        /// <summary>
        /// Runs the whole comparison on one click. Because it is async void, each exception must be
        /// caught here, and the catch below does this for the whole flow. The awaits resume on the
        /// UI thread, so the Excel and control calls between them stay on that thread.
        /// </summary>
        private async void btnProcesar_Click(object sender, EventArgs e)
        {
            try
            {
                // This culture drives DateTime.Parse on the two date boxes, with the day before
                // the month, and the text of every ToShortTimeString below, whose first five
                // characters are taken as the 24-hour time.
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("es-AR");
                Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortTimePattern = "HH:mm";

                // The wait cursor stays until the finally block restores it, on success or
                // failure.
                Cursor = Cursors.WaitCursor;
                // A new Excel instance is started on every click and kept in the App field. The
                // catch or the finally block must close and release it.
                App = new Microsoft.Office.Interop.Excel.Application();

                // Opens the chosen file read-write with the read and write passwords. Later edits
                // and the Save below go to this same file.
                Book = App.Workbooks.Open(txtArchivo.Text, 0, false, 5, "WORKBOOK_PASSWORD", "WORKBOOK_PASSWORD", true, Microsoft.Office.Interop.Excel.XlPlatform.xlWindows, "", true, false, 0, true, false, false);

                // Finds the two sheets by exact name. If either is absent, its field keeps
                // whatever it held before, and the first use of that sheet fails into the catch.
                foreach (Worksheet Item in Book.Worksheets)
                {
                    switch (Item.Name)
                    {
                        case "Horarios":
                            Sheet = Item;
                            break;
                        case "Comparada":
                            Sheet2 = Item;
                            break;
                    }
                }

                // The token is taken from the cached account for the sign-up/sign-in policy
                // without prompting. If silent acquisition throws, the catch closes the workbook
                // before any cell is touched.
                var accounts = await Global.PublicClientApp.GetAccountsAsync();
                var utils = new Utilities();
                var authResult = await Global.PublicClientApp.AcquireTokenSilent(Global.ApiScopes, utils.GetAccountByPolicy(accounts, Global.PolicySignUpSignIn))
                    .ExecuteAsync();

                // Sets the header on the form's shared client, so every request in the loop below,
                // and any later one through this client, carries this token.
                this.httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", authResult.AccessToken);

                // Parsed with the es-AR culture set above, so "05/03" means 5 March. Text that
                // does not parse throws into the catch.
                DateTime desde = DateTime.Parse(textDesde.Text);
                DateTime hasta = DateTime.Parse(textHasta.Text);

                // The comparison sheet must be unprotected before any cell, comment or format is
                // written. It is protected again after the loop.
                Sheet2.Unprotect("WORKBOOK_PASSWORD");

                // In double mode each employee takes two rows, row i for the first shift and row
                // i+1 for the second. For example, cantLegs 10 gives 20 rows, rows 4 to 23.
                int cantLeg = doble ? cantLegs * 2 : cantLegs;

                // The bar counts rows, not employees, so that the progress step at the end of the
                // loop can use the row number directly.
                pbAvance.Value = 0;
                pbAvance.Minimum = 0;
                pbAvance.Maximum = cantLeg;

                // Data starts at row 4 because rows 1 to 3 are headers, and the freeze at the end
                // keeps those rows in view.
                for (int i = 4; i < cantLeg + 4; i++)
                {
                    // Column A holds the number that is sent to the service. The cast expects a
                    // numeric cell or an empty one, which gives null.
                    double? Legajo = (double?)(Sheet.Cells[i, 1] as Range).Value;
                    double? LegajoSiguiente = (double?)(Sheet.Cells[i + 1, 1] as Range).Value;

                    // A null, zero or negative value fails this test. The else branch then ends
                    // the loop, so the first blank number cell stops processing even when cantLeg
                    // rows were expected.
                    if (Legajo > 0)
                    {
                        // Shows the name from column C on the form while this row is processed.
                        textEmpleado.Text = (String)(Sheet.Cells[i, 3] as Range).Value;
                        // These are form fields, not locals, so they must be reset for each
                        // employee. Otherwise the scores below would count the previous employee's
                        // marks.
                        ausente = 0;
                        tarde = 0;
                        antes = 0;

                        // SerializeObject wraps the date in quotes as ISO 8601 text. The Replace
                        // calls turn those quotes, and any backslash, into spaces, so the value
                        // sent has a space at each end.
                        string _desde = JsonConvert.SerializeObject(desde).Replace('\\', ' ').Replace('"', ' ');
                        string _hasta = JsonConvert.SerializeObject(hasta).Replace('\\', ' ').Replace('"', ' ');

                        // Legajo is a double, and a whole value prints without a decimal part, for
                        // example 1234.0 becomes "1234".
                        string sUrl = "/api/ResumenDiario?LegId=" + Legajo + "&Desde=" + _desde + "&Hasta=" + _hasta;

                        HttpResponseMessage response = await httpClient.GetAsync(Global.ApiEndpoint + sUrl);

                        // Only a successful response clears and rewrites the row. On failure the
                        // row keeps the values from any earlier run.
                        if (response.IsSuccessStatusCode)
                        {
                            string content = await response.Content.ReadAsStringAsync();
                            List<ResumenDiario> resumenDiario = JsonConvert.DeserializeObject<List<ResumenDiario>>(content);

                            // The range is inclusive of both ends. For example, hasta three days
                            // after desde gives 4 days, which are columns 7 to 14.
                            int cantDias = (hasta - desde).Days + 1;

                            // Each day uses two adjacent columns, entry then exit, starting at
                            // column G (7). A 31-day range ends with j = 67, so its exit lands in
                            // column 68 (BP), the last column of the G to BP range locked below.
                            for (int j = 7; j < (cantDias * 2) + 7; j += 2)
                            {
                                // Every day cell is reset to empty, white, black and not bold
                                // before it is written. This way a re-run over the same sheet
                                // leaves no value, comment or colour from the previous run.
                                if (Sheet2.Cells[i, j].Comment != null) Sheet2.Cells[i, j].Comment.Delete();
                                if (Sheet2.Cells[i, j + 1].Comment != null) Sheet2.Cells[i, j + 1].Comment.Delete();
                                Sheet2.Cells[i, j] = "";
                                Sheet2.Cells[i, j + 1] = "";
                                Sheet2.Cells[i, j].Interior.Color = ColorTranslator.ToOle(Color.White);
                                Sheet2.Cells[i, j + 1].Interior.Color = ColorTranslator.ToOle(Color.White);
                                Sheet2.Cells[i, j].Font.Bold = false;
                                Sheet2.Cells[i, j + 1].Font.Bold = false;
                                Sheet2.Cells[i, j].Font.Color = ColorTranslator.ToOle(Color.Black);
                                Sheet2.Cells[i, j + 1].Font.Color = ColorTranslator.ToOle(Color.Black);
                                // In double mode the second-shift row for the same day gets the
                                // same reset.
                                if (doble)
                                {
                                    if (Sheet2.Cells[i + 1, j].Comment != null) Sheet2.Cells[i + 1, j].Comment.Delete();
                                    if (Sheet2.Cells[i + 1, j + 1].Comment != null) Sheet2.Cells[i + 1, j + 1].Comment.Delete();
                                    Sheet2.Cells[i + 1, j] = "";
                                    Sheet2.Cells[i + 1, j + 1] = "";
                                    Sheet2.Cells[i + 1, j].Interior.Color = ColorTranslator.ToOle(Color.White);
                                    Sheet2.Cells[i + 1, j + 1].Interior.Color = ColorTranslator.ToOle(Color.White);
                                    Sheet2.Cells[i + 1, j].Font.Bold = false;
                                    Sheet2.Cells[i + 1, j + 1].Font.Bold = false;
                                    Sheet2.Cells[i + 1, j].Font.Color = ColorTranslator.ToOle(Color.Black);
                                    Sheet2.Cells[i + 1, j + 1].Font.Color = ColorTranslator.ToOle(Color.Black);
                                }

                                // Maps the column back to its day. For example, j = 11 gives (11 -
                                // 7) / 2 = 2, so fecha is desde plus two days.
                                var fecha = desde.AddDays((j - 7) / 2);

                                // Matches on full DateTime equality, so the service's Fecha must
                                // carry the same time of day as desde, which is midnight when
                                // textDesde holds only a date. First() throws when a day in the
                                // range has no entry, and the catch block then closes the workbook
                                // without reaching the Save below.
                                var fregDia = resumenDiario.Where(rd => rd.Fecha == fecha).First();

                                // Missing punches become a year-1900 placeholder. Every later test
                                // uses Year > 1900 for "present" or Year == 1900 for "missing".
                                DateTime entra = fregDia.Entra.HasValue ? (DateTime)fregDia.Entra : new DateTime(1900, 1, 1);
                                DateTime sal = fregDia.Sale.HasValue ? (DateTime)fregDia.Sale : new DateTime(1900, 1, 1);

                                // Entra1/Sale1 and Entra2/Sale2 are used only in double mode, for
                                // the first and the second shift.
                                DateTime entra0 = fregDia.Entra1.HasValue ? (DateTime)fregDia.Entra1 : new DateTime(1900, 1, 1);
                                DateTime sal0 = fregDia.Sale1.HasValue ? (DateTime)fregDia.Sale1 : new DateTime(1900, 1, 1);

                                DateTime entra1 = fregDia.Entra2.HasValue ? (DateTime)fregDia.Entra2 : new DateTime(1900, 1, 1);
                                DateTime sal1 = fregDia.Sale2.HasValue ? (DateTime)fregDia.Sale2 : new DateTime(1900, 1, 1);

                                #region labels
                                if (!doble)
                                {
                                    // The text is first filled with the raw recorded times. The
                                    // comparison below may overwrite a cell with "S/D" or with
                                    // another time, and it adds comments.
                                    if (entra.Year > 1900) Sheet2.Cells[i, j] = entra.ToShortTimeString().Substring(0, 5);
                                    if (sal.Year > 1900) Sheet2.Cells[i, j + 1] = sal.ToShortTimeString().Substring(0, 5);
                                }
                                else
                                {
                                    // In double mode the first pair goes to row i and the second
                                    // pair to row i+1.
                                    if (entra0.Year > 1900) Sheet2.Cells[i, j] = entra0.ToShortTimeString().Substring(0, 5);
                                    if (sal0.Year > 1900) Sheet2.Cells[i, j + 1] = sal0.ToShortTimeString().Substring(0, 5);
                                    if (entra1.Year > 1900) Sheet2.Cells[i + 1, j] = entra1.ToShortTimeString().Substring(0, 5);
                                    if (sal1.Year > 1900) Sheet2.Cells[i + 1, j + 1] = sal1.ToShortTimeString().Substring(0, 5);
                                }
                                #endregion

                                // The scheduled times are read from the "Horarios" sheet at the
                                // same row and column as the result cell. Both sheets must
                                // therefore share the same layout. A missing schedule value
                                // becomes the year-1900 placeholder.
                                DateTime hentra = GetDatetimeCell(Sheet, fecha, i, j).HasValue ? (DateTime)GetDatetimeCell(Sheet, fecha, i, j) : new DateTime(1900, 1, 1);
                                DateTime hsal = GetDatetimeCell(Sheet, fecha, i, j + 1).HasValue ? (DateTime)GetDatetimeCell(Sheet, fecha, i, j + 1) : new DateTime(1900, 1, 1);
                                DateTime hentra0 = (doble && GetDatetimeCell(Sheet, fecha, i + 1, j).HasValue) ? (DateTime)GetDatetimeCell(Sheet, fecha, i + 1, j) : new DateTime(1900, 1, 1);
                                DateTime hsal0 = (doble && GetDatetimeCell(Sheet, fecha, i + 1, j + 1).HasValue) ? (DateTime)GetDatetimeCell(Sheet, fecha, i + 1, j + 1) : new DateTime(1900, 1, 1);
                                // A day is compared only when both the scheduled entry and the
                                // scheduled exit are present. Otherwise the else branch at the end
                                // only tags the recorded times.
                                if (hentra.Year > 1900 && hsal.Year > 1900)
                                {
                                    // Schedule text appended to every comment on this day, so that
                                    // each mark shows the expected times.
                                    string detalle = "\n\rEntra: " + hentra.ToShortTimeString().Substring(0, 5) + "\n\rSale:  " + hsal.ToShortTimeString().Substring(0, 5);

                                    // Either single mode or a day with only the first shift
                                    // scheduled. Both use the one-shift rules that follow.
                                    if (hentra0.Year == 1900 || hsal0.Year == 1900)
                                    {
                                        // Registros selects the rule. This switch has no default,
                                        // so counts other than 0, 1 or 2 leave only the raw times
                                        // written above, with no comment and no count.
                                        switch (fregDia.Registros)
                                        {
                                            // No punches at all: both cells show "S/D", and the
                                            // day counts as one absence, not as a late entry or an
                                            // early exit.
                                            case 0:
                                                Sheet2.Cells[i, j] = "S/D";
                                                Sheet2.Cells[i, j + 1] = "S/D";
                                                AddCellComment("AUSENTE" + detalle, Sheet2, i, j, System.Drawing.Color.Yellow, true);
                                                AddCellComment("AUSENTE" + detalle, Sheet2, i, j + 1, System.Drawing.Color.Yellow, true);
                                                ausente++;
                                                break;
                                            // With a single punch, the punch is taken as the entry
                                            // or the exit, whichever scheduled time it is nearer
                                            // to. For example, with a schedule of 08:00 to 16:00,
                                            // a punch at 08:20 is 20 minutes from the entry and
                                            // 460 from the exit, so it is treated as the entry.
                                            case 1:
                                                DateTime compara = (entra.Year > 1900 ? entra : sal);
                                                if (Math.Abs(compara.Subtract(hentra).TotalMinutes) < Math.Abs(compara.Subtract(hsal).TotalMinutes))
                                                {
                                                    // Late only when strictly beyond the tolerance. With
                                                    // puntTolerEnt 5 and an entry at 08:00, 08:05 passes
                                                    // and 08:06 is marked as 6 minutes late.
                                                    if (compara > hentra.AddMinutes(Global.puntTolerEnt))
                                                    {
                                                        Sheet2.Cells[i, j] = compara.ToShortTimeString().Substring(0, 5);
                                                        AddCellComment("ENT.TARDE (" + (compara - hentra).TotalMinutes + " min)" + detalle, Sheet2, i, j, System.Drawing.Color.Yellow, true);
                                                        tarde++;
                                                    }
                                                    // The exit is then absent, so it counts as an early
                                                    // exit in any case. This single-punch day therefore
                                                    // adds 1 or 2 marks.
                                                    Sheet2.Cells[i, j + 1] = "S/D";
                                                    AddCellComment("SAL.ANTES" + detalle, Sheet2, i, j + 1, System.Drawing.Color.Yellow, true);
                                                    antes++;
                                                }
                                                else
                                                {
                                                    // Early only when strictly before the scheduled exit
                                                    // minus puntTolerSal. For example, with tolerance 5
                                                    // and an exit at 16:00, 15:54 is marked as 6 minutes
                                                    // early.
                                                    if (compara < hsal.AddMinutes(-Global.puntTolerSal))
                                                    {
                                                        Sheet2.Cells[i, j + 1] = compara.ToShortTimeString().Substring(0, 5);
                                                        AddCellComment("SAL.ANTES (" + (hsal - compara).TotalMinutes + " min)" + detalle, Sheet2, i, j + 1, System.Drawing.Color.Yellow, true);
                                                        antes++;
                                                    }
                                                    // The mirror case: the punch is taken as the exit,
                                                    // and the missing entry always counts as late.
                                                    Sheet2.Cells[i, j] = "S/D";
                                                    AddCellComment("ENT.TARDE" + detalle, Sheet2, i, j, System.Drawing.Color.Yellow, true);
                                                    tarde++;
                                                }
                                                break;
                                            // With two punches, entra and sale are compared with
                                            // the schedule in place. The cells keep the raw times
                                            // and only get comments.
                                            case 2:
                                                if (entra > hentra.AddMinutes(Global.puntTolerEnt))
                                                {
                                                    AddCellComment("ENT.TARDE (" + (entra - hentra).TotalMinutes + " min)" + detalle, Sheet2, i, j, System.Drawing.Color.Yellow, true);
                                                    tarde++;
                                                }
                                                if (sal < hsal.AddMinutes(-Global.puntTolerSal))
                                                {
                                                    AddCellComment("SAL.ANTES (" + (hsal - sal).TotalMinutes + " min)" + detalle, Sheet2, i, j + 1, System.Drawing.Color.Yellow, true);
                                                    antes++;
                                                }
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // In double mode the second shift's schedule is added, so
                                        // the comments show both shifts.
                                        detalle += "\n\rEntra: " + hentra0.ToShortTimeString().Substring(0, 5) + "\n\rSale:  " + hsal0.ToShortTimeString().Substring(0, 5);

                                        switch (fregDia.Registros)
                                        {
                                            // No punches: all four cells show "S/D", yet the day
                                            // still counts as a single absence.
                                            case 0:
                                                Sheet2.Cells[i, j] = "S/D";
                                                Sheet2.Cells[i, j + 1] = "S/D";
                                                Sheet2.Cells[i + 1, j] = "S/D";
                                                Sheet2.Cells[i + 1, j + 1] = "S/D";
                                                AddCellComment("AUSENTE" + detalle, Sheet2, i, j, System.Drawing.Color.Yellow, true);
                                                AddCellComment("AUSENTE" + detalle, Sheet2, i, j + 1, System.Drawing.Color.Yellow, true);
                                                AddCellComment("AUSENTE" + detalle, Sheet2, i + 1, j, System.Drawing.Color.Yellow, true);
                                                AddCellComment("AUSENTE" + detalle, Sheet2, i + 1, j + 1, System.Drawing.Color.Yellow, true);
                                                ausente++;
                                                break;
                                            // The single punch is matched against the first shift
                                            // as in one-shift mode. The whole second shift is then
                                            // marked missing, so this case always adds 3 or 4
                                            // marks.
                                            case 1:
                                                DateTime compara1 = (entra.Year > 1900 ? entra : sal);
                                                if (Math.Abs(compara1.Subtract(hentra).TotalMinutes) < Math.Abs(compara1.Subtract(hsal).TotalMinutes))
                                                {
                                                    if (compara1 > hentra.AddMinutes(Global.puntTolerEnt))
                                                    {
                                                        Sheet2.Cells[i, j] = compara1.ToShortTimeString().Substring(0, 5);
                                                        AddCellComment("ENT.TARDE (" + (compara1 - hentra).TotalMinutes + " min)" + detalle, Sheet2, i, j, System.Drawing.Color.Yellow, true);
                                                        tarde++;
                                                    }
                                                    Sheet2.Cells[i, j + 1] = "S/D";
                                                    AddCellComment("SAL.ANTES" + detalle, Sheet2, i, j + 1, System.Drawing.Color.Yellow, true);
                                                    antes++;
                                                }
                                                else
                                                {
                                                    if (compara1 < hsal.AddMinutes(-Global.puntTolerSal))
                                                    {
                                                        Sheet2.Cells[i, j + 1] = compara1.ToShortTimeString().Substring(0, 5);
                                                        AddCellComment("SAL.ANTES (" + (hsal - compara1).TotalMinutes + " min)" + detalle, Sheet2, i, j + 1, System.Drawing.Color.Yellow, true);
                                                        antes++;
                                                    }
                                                    Sheet2.Cells[i, j] = "S/D";
                                                    AddCellComment("ENT.TARDE" + detalle, Sheet2, i, j, System.Drawing.Color.Yellow, true);
                                                    tarde++;
                                                }
                                                Sheet2.Cells[i + 1, j] = "S/D";
                                                AddCellComment("ENT.TARDE" + detalle, Sheet2, i + 1, j, System.Drawing.Color.Yellow, true);
                                                tarde++;

                                                Sheet2.Cells[i + 1, j + 1] = "S/D";
                                                AddCellComment("SAL.ANTES" + detalle, Sheet2, i + 1, j + 1, System.Drawing.Color.Yellow, true);
                                                antes++;
                                                break;
                                            // With two punches, the pair is assigned to whichever
                                            // shift's scheduled entry is nearer to entra0. For
                                            // example, with entries scheduled at 08:00 and 14:00,
                                            // entra0 at 13:55 is 5 minutes from the second entry,
                                            // so the pair moves to the second shift.
                                            case 2:
                                                if (Math.Abs((entra0 - hentra).TotalMinutes) < Math.Abs((entra0 - hentra0).TotalMinutes))
                                                {
                                                    // The pair belongs to the first shift: it is checked
                                                    // against that shift's schedule, and the second
                                                    // shift is marked missing.
                                                    if (entra0 > hentra.AddMinutes(Global.puntTolerEnt))
                                                    {
                                                        AddCellComment("ENT.TARDE (" + (entra0 - hentra).TotalMinutes + " min)" + detalle, Sheet2, i, j, System.Drawing.Color.Yellow, true);
                                                        tarde++;
                                                    }
                                                    if (sal0 < hsal.AddMinutes(-Global.puntTolerSal))
                                                    {
                                                        AddCellComment("SAL.ANTES (" + (hsal - sal0).TotalMinutes + " min)" + detalle, Sheet2, i, j + 1, System.Drawing.Color.Yellow, true);
                                                        antes++;
                                                    }
                                                    Sheet2.Cells[i + 1, j] = "S/D";
                                                    AddCellComment("ENT.TARDE" + detalle, Sheet2, i + 1, j, System.Drawing.Color.Yellow, true);
                                                    tarde++;

                                                    Sheet2.Cells[i + 1, j + 1] = "S/D";
                                                    AddCellComment("SAL.ANTES" + detalle, Sheet2, i + 1, j + 1, System.Drawing.Color.Yellow, true);
                                                    antes++;
                                                }
                                                else
                                                {
                                                    DateTime hentra1 = entra0;
                                                    DateTime hsal1 = sal0;
                                                    Sheet2.Cells[i + 1, j] = hentra1.ToShortTimeString().Substring(0, 5);
                                                    Sheet2.Cells[i + 1, j + 1] = hsal1.ToShortTimeString().Substring(0, 5);

                                                    Sheet2.Cells[i, j] = "S/D";
                                                    AddCellComment("ENT.TARDE" + detalle, Sheet2, i, j, System.Drawing.Color.Yellow, true);
                                                    tarde++;

                                                    Sheet2.Cells[i, j + 1] = "S/D";
                                                    AddCellComment("SAL.ANTES" + detalle, Sheet2, i, j + 1, System.Drawing.Color.Yellow, true);
                                                    antes++;

                                                    // The moved pair is checked against the second
                                                    // shift's schedule with the same tolerances.
                                                    if (hentra1 > hentra0.AddMinutes(Global.puntTolerEnt))
                                                    {
                                                        AddCellComment("ENT.TARDE (" + (hentra1 - hentra0).TotalMinutes + " min)" + detalle, Sheet2, i + 1, j, System.Drawing.Color.Yellow, true);
                                                        tarde++;
                                                    }

                                                    if (hsal1 < hsal0.AddMinutes(-Global.puntTolerSal))
                                                    {
                                                        AddCellComment("SAL.ANTES (" + (hsal0 - hsal1).TotalMinutes + " min)" + detalle, Sheet2, i + 1, j + 1, System.Drawing.Color.Yellow, true);
                                                        antes++;
                                                    }
                                                }
                                                break;
                                            // Three punches: the first entry is always checked,
                                            // and each other punch is checked if present or marked
                                            // "S/D" if it is the one missing.
                                            case 3:
                                                if (entra0 > hentra.AddMinutes(Global.puntTolerEnt))
                                                {
                                                    AddCellComment("ENT.TARDE (" + (entra0 - hentra).TotalMinutes + " min)" + detalle, Sheet2, i, j, System.Drawing.Color.Yellow, true);
                                                    tarde++;
                                                }
                                                if (sal0.Year > 1900)
                                                {
                                                    if (sal0 < hsal.AddMinutes(-Global.puntTolerSal))
                                                    {
                                                        AddCellComment("SAL.ANTES (" + (hsal - sal0).TotalMinutes + " min)" + detalle, Sheet2, i, j + 1, System.Drawing.Color.Yellow, true);
                                                        antes++;
                                                    }
                                                }
                                                else
                                                {
                                                    Sheet2.Cells[i, j + 1] = "S/D";
                                                    AddCellComment("SAL.ANTES" + detalle, Sheet2, i, j + 1, System.Drawing.Color.Yellow, true);
                                                    antes++;
                                                }
                                                if (entra1.Year > 1900)
                                                {
                                                    if (entra1 > hentra0.AddMinutes(Global.puntTolerEnt))
                                                    {
                                                        AddCellComment("ENT.TARDE (" + (entra1 - hentra0).TotalMinutes + " min)" + detalle, Sheet2, i + 1, j, System.Drawing.Color.Yellow, true);
                                                        tarde++;
                                                    }
                                                }
                                                else
                                                {
                                                    Sheet2.Cells[i + 1, j] = "S/D";
                                                    AddCellComment("ENT.TARDE" + detalle, Sheet2, i + 1, j, System.Drawing.Color.Yellow, true);
                                                    tarde++;
                                                }
                                                // The second exit is compared without a presence
                                                // test.
                                                if (sal1 < hsal0.AddMinutes(-Global.puntTolerSal))
                                                {
                                                    AddCellComment("SAL.ANTES (" + (hsal0 - sal1).TotalMinutes + " min)" + detalle, Sheet2, i + 1, j + 1, System.Drawing.Color.Yellow, true);
                                                    antes++;
                                                }
                                                break;
                                            // Four or more punches, or any other count: all four
                                            // times are checked against their own shift's
                                            // schedule, and nothing is set to "S/D".
                                            default:
                                                if (sal0 < hsal.AddMinutes(-Global.puntTolerSal))
                                                {
                                                    AddCellComment("SAL.ANTES (" + (hsal - sal0).TotalMinutes + " min)" + detalle, Sheet2, i, j + 1, System.Drawing.Color.Yellow, true);
                                                    antes++;
                                                }
                                                if (sal1 < hsal0.AddMinutes(-Global.puntTolerSal))
                                                {
                                                    AddCellComment("SAL.ANTES (" + (hsal0 - sal1).TotalMinutes + " min)" + detalle, Sheet2, i + 1, j + 1, System.Drawing.Color.Yellow, true);
                                                    antes++;
                                                }
                                                if (entra0 > hentra.AddMinutes(Global.puntTolerEnt))
                                                {
                                                    AddCellComment("ENT.TARDE (" + (entra0 - hentra).TotalMinutes + " min)" + detalle, Sheet2, i, j, System.Drawing.Color.Yellow, true);
                                                    tarde++;
                                                }
                                                if (entra1 > hentra0.AddMinutes(Global.puntTolerEnt))
                                                {
                                                    AddCellComment("ENT.TARDE (" + (entra1 - hentra0).TotalMinutes + " min)" + detalle, Sheet2, i + 1, j, System.Drawing.Color.Yellow, true);
                                                    tarde++;
                                                }
                                                break;
                                        }
                                    }
                                }
                                else
                                {
                                    // Without a full first-shift schedule, any recorded time is
                                    // tagged "SIN TURNO", in both rows when in double mode.
                                    // Nothing is counted for this day.
                                    if (entra.Year > 1900)
                                    {
                                        AddCellComment("SIN TURNO", Sheet2, i, j, System.Drawing.Color.Yellow, true);
                                        if (doble) AddCellComment("SIN TURNO", Sheet2, i + 1, j, System.Drawing.Color.Yellow, true);
                                    }

                                    if (sal.Year > 1900)
                                    {
                                        AddCellComment("SIN TURNO", Sheet2, i, j + 1, System.Drawing.Color.Yellow, true);
                                        if (doble) AddCellComment("SIN TURNO", Sheet2, i + 1, j + 1, System.Drawing.Color.Yellow, true);
                                    }
                                }
                            }

                            // Column E scores punctuality. It starts at 0 in bold red, and each
                            // later test can raise it. The 1.0 test runs last, so when both tests
                            // pass it wins.
                            if (Global.hayPuntualidad)
                            {
                                Sheet2.Cells[i, 5] = 0;
                                Sheet2.Cells[i, 5].Font.Bold = true;
                                Sheet2.Cells[i, 5].Interior.Color = ColorTranslator.ToOle(Color.Red);
                                // For example, with punt50maxAuse 1 and punt50maxIncum 3, an
                                // employee with no absences and 2 marks gets 0.5 unless the 1.0
                                // limits also allow 2 marks. The cell stays bold at 0.5.
                                if (ausente <= Global.punt50maxAuse && tarde + antes <= Global.punt50maxIncum)
                                {
                                    Sheet2.Cells[i, 5] = .5;
                                    Sheet2.Cells[i, 5].Interior.Color = ColorTranslator.ToOle(Color.Yellow);
                                }
                                if (ausente <= Global.punt100maxAuse && tarde + antes <= Global.punt100maxIncum)
                                {
                                    Sheet2.Cells[i, 5] = 1;
                                    Sheet2.Cells[i, 5].Font.Bold = false;
                                    Sheet2.Cells[i, 5].Interior.Color = ColorTranslator.ToOle(Color.White);
                                }
                            }

                            // Column F scores presence on absences alone: 1 in white within
                            // pres100maxAuse, otherwise 0 in bold red.
                            if (Global.hayPresentismo)
                            {
                                Sheet2.Cells[i, 6] = 0;
                                Sheet2.Cells[i, 6].Font.Bold = true;
                                Sheet2.Cells[i, 6].Interior.Color = ColorTranslator.ToOle(Color.Red);
                                if (ausente <= Global.pres100maxAuse)
                                {
                                    Sheet2.Cells[i, 6] = 1;
                                    Sheet2.Cells[i, 6].Font.Bold = false;
                                    Sheet2.Cells[i, 6].Interior.Color = ColorTranslator.ToOle(Color.White);
                                }
                            }

                        }
                        else
                        {
                            // The failure is shown and the loop moves on to the next employee, so
                            // one bad response does not stop the run.
                            MessageBox.Show("Error al contactarse con el servidor de ZentaDor: " + response.ReasonPhrase);
                        }

                        // Skips the employee's second-shift row, which belongs to row i whether or
                        // not its summary came back.
                        if (doble) i++;
                    }
                    else
                    {
                        // Setting i past the bound makes the loop condition fail after the
                        // increment, so the first blank number cell ends the scan.
                        i = cantLeg + 4;
                    }
                    // Row 4 is step 1, so i - 3 counts the rows done. In double mode i already
                    // points at the second-shift row, so both rows are counted. Min keeps the
                    // value inside the bar's range when the loop has been cut short.
                    pbAvance.Value = Math.Min(i - 3, pbAvance.Maximum);
                }
                // The header, day columns, employee and score columns, and column BQ are marked
                // locked, so that the protection applied next keeps them read-only.
                Sheet2.Range["A1", "BQ3" + (cantLeg + 4)].Locked = true;
                Sheet2.Range["G4", "BP" + (cantLeg + 4)].Locked = true;
                Sheet2.Range["A4", "F" + (cantLeg + 4)].Locked = true;
                Sheet2.Range["BQ4", "BQ" + (cantLeg + 4)].Locked = true;

                // Locked cells can still be selected and read, just not edited.
                Sheet2.EnableSelection = XlEnableSelection.xlNoRestrictions;
                // Reprotects with the same password. The sixth argument, AllowFormattingCells, is
                // false, so formatting is also blocked.
                Sheet2.Protect("WORKBOOK_PASSWORD", Type.Missing, Type.Missing, Type.Missing, Type.Missing, false, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

                // Saves while still hidden, so the protected sheet and all comments are written to
                // the file before Excel is shown.
                Book.Save();
                pbAvance.Value = pbAvance.Maximum;
                MessageBox.Show("Planilla actualizada !");
                // Hands the running Excel over to the user with the result sheet active. Freezing
                // at row 3 and column 6 keeps the headers and columns A to F in view while
                // scrolling through the days.
                Sheet2.Visible = XlSheetVisibility.xlSheetVisible;
                Sheet2.Activate();
                App.ActiveWindow.SplitRow = 3;
                App.ActiveWindow.SplitColumn = 6;
                App.ActiveWindow.FreezePanes = true;
                App.ActiveWindow.WindowState = Microsoft.Office.Interop.Excel.XlWindowState.xlMaximized;
                // On this path Excel is neither closed nor quit. The finally block below only
                // releases the references held by this form.
                App.Visible = true;
            }
            catch (Exception ex)
            {
                // The COM or Win32 exception may arrive directly or wrapped once.
                ExternalException win32 = ex as ExternalException ?? ex.InnerException as ExternalException;
                // The code treats this COM error code as a wrong sheet name and adds a specific
                // message. The general message with the exception text follows in every case.
                if (win32 != null && win32.ErrorCode == -2147352565)
                {
                    MessageBox.Show("ERROR: Nombre de hoja incorrecto.\n", "Generar planilla.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                MessageBox.Show("ERROR: Al generar template.\n" + ex.Message, "Generar planilla.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Cursor = Cursors.Default;
                // Closes without an explicit save. Any failure here is ignored so that Quit still
                // runs.
                try
                {
                    ((_Workbook)Book).Close();
                }
                catch { }
                // Excel was not shown: it is quit, so no hidden instance stays behind.
                try
                {
                    App.Quit();
                }
                catch { }
            }
            finally
            {
                // Each release has its own try, so a failure on one still lets the others, and the
                // cursor reset, run.
                try
                {
                    releaseObject(Sheet);
                }
                catch { }
                try
                {
                    releaseObject(Book);
                }
                catch { }
                try
                {
                    releaseObject(App);
                }
                catch { }
                Cursor = Cursors.Default;
            }
        }
    }
}
