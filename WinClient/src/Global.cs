/*
 * Loads settings once from the .config file beside WinClient.exe into static fields that other
 * code reads directly. Static field initializers run first, in textual order, so the appSettings
 * section exists before any key is read, and the B2C authority strings are built from tenant,
 * hostname and policy values. The static constructor then parses the attendance-pay settings and
 * builds one MSAL public client whose token cache is bound to TokenCacheHelper. A missing key or
 * non-numeric value makes first use of Global throw TypeInitializationException.
 */
using Microsoft.Identity.Client;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using WinClient.Models;

namespace WinClient
{
    internal static class Global
    {
        /// <summary>
        /// OpenExeConfiguration reads this path plus ".config", in the folder of the executable,
        /// wherever the process was started from.
        /// </summary>
        public static string exePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WinClient.exe");   // Tiene el path del .EXE
        public static Configuration myDllConfig = ConfigurationManager.OpenExeConfiguration(exePath);
        /// <summary>
        /// The Settings collection returns null for an absent key, so each .Value read below throws
        /// instead of giving a default.
        /// </summary>
        public static AppSettingsSection myDllConfigAppSettings = (AppSettingsSection)myDllConfig.GetSection("appSettings");

        // Azure AD B2C Coordinates
        private static readonly string TenantB2C = myDllConfigAppSettings.Settings["ida:TenantB2C"].Value;
        private static readonly string AzureAdB2CHostname = myDllConfigAppSettings.Settings["ida:AzureAdB2CHostname"].Value;
        public static string PolicySignUpSignIn = myDllConfigAppSettings.Settings["ida:PolicySignUpSignIn"].Value;
        public static string PolicyEditProfile = myDllConfigAppSettings.Settings["ida:PolicyEditProfile"].Value;
        public static string PolicyResetPassword = myDllConfigAppSettings.Settings["ida:PolicyResetPassword"].Value;
        private static string AuthorityBase = $"https://{AzureAdB2CHostname}/tfp/{TenantB2C}/";
        public static string AuthoritySignUpSignIn = $"{AuthorityBase}{PolicySignUpSignIn}";
        public static string AuthorityEditProfile = $"{AuthorityBase}{PolicyEditProfile}";
        public static string AuthorityResetPassword = $"{AuthorityBase}{PolicyResetPassword}";
        private static readonly string RedirectUri = $"https://b2ctenant.example/oauth2/nativeclient";
        public static readonly string ClientIdB2C = myDllConfigAppSettings.Settings["ida:ClientIdB2C"].Value;

        // Web API Coordinates
        public static string[] ApiScopes = { myDllConfigAppSettings.Settings["bfj:ApiScopes"].Value };
        public static string ApiEndpoint = myDllConfigAppSettings.Settings["bfj:ApiEndpoint"].Value;
        /// <summary>
        /// AccessToken starts empty and nothing in this class assigns it.
        /// </summary>
        public static string AccessToken = "";

        // MSAL PublicClientApplication
        public static IPublicClientApplication PublicClientApp { get; private set; }

        public static string userLoged;
        public static string userLogedName;
        public static int usrId;

        /// <summary>
        /// Starts as an empty list rather than null, so it can be iterated before any Empresa is
        /// added.
        /// </summary>
        public static List<Empresa> usrEmpresas = new List<Empresa>();

        public static bool hayPuntualidad;
        public static int puntTolerEnt;
        public static int puntTolerSal;
        public static int punt100maxIncum;
        public static int punt100maxAuse;
        public static int punt50maxIncum;
        public static int punt50maxAuse;

        public static bool hayPresentismo;
        public static int pres100maxAuse;

        // Constructor estático de la clase.
        static Global()
        {
            // Only SI, after trimming and upper-casing, gives true: " si " gives true, while "Yes"
            // or an empty value gives false.
            hayPuntualidad = myDllConfigAppSettings.Settings["Pagar_Puntualidad"].Value.ToString().Trim().ToUpper() == "SI";
            // int.Parse throws FormatException on text such as "10 min", so each tolerance and
            // limit key must hold a plain integer.
            puntTolerEnt = int.Parse(myDllConfigAppSettings.Settings["Tolerancia_Entrada_Tarde"].Value);
            puntTolerSal = int.Parse(myDllConfigAppSettings.Settings["Tolerancia_Salida_Antes"].Value);
            punt100maxIncum = int.Parse(myDllConfigAppSettings.Settings["Puntualidad_100_Maximo_Incumplimientos"].Value);
            punt100maxAuse = int.Parse(myDllConfigAppSettings.Settings["Puntualidad_100_Maximo_Ausencias"].Value);
            punt50maxIncum = int.Parse(myDllConfigAppSettings.Settings["Puntualidad_50_Maximo_Incumplimientos"].Value);
            punt50maxAuse = int.Parse(myDllConfigAppSettings.Settings["Puntualidad_50_Maximo_Ausencias"].Value);

            hayPresentismo = myDllConfigAppSettings.Settings["Pagar_Presentismo"].Value.ToString().Trim().ToUpper() == "SI";
            pres100maxAuse = int.Parse(myDllConfigAppSettings.Settings["Presentismo_Maximo_Ausencias"].Value);

            // The client uses the sign-up/sign-in authority; the edit-profile and reset-password
            // authorities exist only as strings. Binding right after Build routes the first token
            // lookup through the file-backed cache.
            PublicClientApp = PublicClientApplicationBuilder.Create(ClientIdB2C)
                .WithB2CAuthority(AuthoritySignUpSignIn)
                .WithRedirectUri(RedirectUri)
                .Build();
            TokenCacheHelper.Bind(PublicClientApp.UserTokenCache);
        }
    }
}
