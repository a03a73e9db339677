/*
 * Starts the desktop client. It chooses one of three forms from the first command-line argument,
 * signs the user in, loads the list of companies from the web API into Global, and then shows the
 * form modally. Sign-in and loading happen before the form is displayed, so any failure there
 * shows an error and exits without showing it.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows.Forms;
using Microsoft.Identity.Client;
using Newtonsoft.Json;
using WinClient.Models;
using WinClient.Utilidades;

namespace WinClient
{
    static class Program
    {
        /// <summary>
        /// Inicia sesión, trae las empresas y abre la pantalla indicada en el primer argumento.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Form pantalla;
            // With no arguments the empty string falls to default; matching is exact and
            // case-sensitive.
            switch (args.Length > 0 ? args[0] : "")
            {
                case "ImportarFichadas":
                    ImportarFichadas importar = new ImportarFichadas();
                    importar.connectionString = Global.myDllConfigAppSettings.Settings["connectionString"].Value;
                    pantalla = importar;
                    break;
                case "GeneraExcelFic":
                    pantalla = new GeneraExcelFic();
                    break;
                case "ComparaExcelFic":
                    pantalla = new ComparaExcelFic();
                    break;
                default:
                    MessageBox.Show("Indique la pantalla: ImportarFichadas, GeneraExcelFic o ComparaExcelFic.", "WinClient");
                    return;
            }

            try
            {
                // Main is synchronous, so each async call is blocked on with GetResult.
                var accounts = Global.PublicClientApp.GetAccountsAsync().GetAwaiter().GetResult();
                AuthenticationResult authResult;
                try
                {
                    // Uses the cached account for the sign-up/sign-in policy first;
                    // MsalUiRequiredException triggers the interactive prompt instead.
                    authResult = Global.PublicClientApp.AcquireTokenSilent(Global.ApiScopes, new Utilities().GetAccountByPolicy(accounts, Global.PolicySignUpSignIn))
                        .ExecuteAsync().GetAwaiter().GetResult();
                }
                catch (MsalUiRequiredException)
                {
                    authResult = Global.PublicClientApp.AcquireTokenInteractive(Global.ApiScopes).ExecuteAsync().GetAwaiter().GetResult();
                }
                // Kept in Global for later API calls.
                Global.AccessToken = authResult.AccessToken;

                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Global.AccessToken);
                string response_string = httpClient.GetStringAsync(Global.ApiEndpoint + "/api/Empresas").GetAwaiter().GetResult();
                Global.usrEmpresas = JsonConvert.DeserializeObject<List<Empresa>>(response_string);
            }
            catch (Exception ex)
            {
                MessageBox.Show("ERROR: Al iniciar sesión.\n" + ex.Message, "WinClient", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Disposes the form once the modal dialog closes.
            using (pantalla)
                pantalla.ShowDialog();
        }
    }
}
