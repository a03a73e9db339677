using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using WinClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// What WinClient needs to run in this process: the test folder as current directory (the
    /// workbooks and fichadas.mdb go there), a signed-in user, and the cloud API stand-in serving a copy
    /// of datos.json. It closes every MessageBox, keeping its text, and answers an OpenFileDialog
    /// with Archivo in Archivo's folder: Mono's dialog opens in the last folder it kept, which may be gone.
    /// </summary>
    public sealed class Entorno : IDisposable
    {
        public static readonly string Carpeta = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string Raiz = Path.GetFullPath(Path.Combine(Carpeta, "..", "..", "..", ".."));
        public readonly string Datos = Path.Combine(Path.GetTempPath(), "datos-" + Guid.NewGuid() + ".json");
        public readonly List<string> Mensajes = new List<string>();
        public string Archivo;

        private readonly Process api;
        private readonly HashSet<Form> atendidos = new HashSet<Form>();
        private readonly BlockingCollection<string> pantallas = new BlockingCollection<string>();
        private volatile bool fin;

        public Entorno()
        {
            Environment.CurrentDirectory = Carpeta;
            File.Copy(Path.Combine(Carpeta, "datos.json"), Datos);
            Ejecutar("mono", "\"" + Path.Combine(Raiz, "stubs/B2CSignIn/bin/Debug/net48/B2CSignIn.exe") + "\" \"" + Carpeta + "\" prueba@example.com").WaitForExit();
            string endpoint = (string)Global("ApiEndpoint");
            api = Ejecutar("dotnet", "\"" + Path.Combine(Raiz, "stubs/CloudApi/bin/Debug/net10.0/CloudApi.dll") + "\" --urls " + endpoint + " --data \"" + Datos + "\" --Logging:LogLevel:Default=Warning");
            Esperar(() =>
            {
                try { return new HttpClient().GetAsync(endpoint + "/api/Empresas").Result.StatusCode == System.Net.HttpStatusCode.Unauthorized; }
                catch { return false; }
            });
            new Thread(Vigilar) { IsBackground = true }.Start();
            Thread hilo = new Thread(() =>
            {
                foreach (string pantalla in pantallas.GetConsumingEnumerable())
                    typeof(GeneraExcelFic).Assembly.EntryPoint.Invoke(null, new object[] { new[] { pantalla } });
            });
            hilo.SetApartmentState(ApartmentState.STA);
            hilo.IsBackground = true;
            hilo.Start();
        }

        public void Dispose()
        {
            fin = true;
            api.Kill();
            File.Delete(Datos);
        }

        /// <summary>
        /// Runs accion while the API's data holds one more punch, then puts the data back.
        /// </summary>
        public void ConFichada(string fichada, Action accion)
        {
            string original = File.ReadAllText(Datos);
            JObject datos = JObject.Parse(original);
            ((JArray)datos["Fichadas"]).Add(JObject.Parse(fichada));
            File.WriteAllText(Datos, datos.ToString());
            try
            {
                accion();
            }
            finally
            {
                File.WriteAllText(Datos, original);
            }
        }

        public static Process Ejecutar(string programa, string argumentos)
        {
            return Process.Start(new ProcessStartInfo(programa, argumentos)
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = Carpeta
            });
        }

        public static object Global(string campo)
        {
            return CampoGlobal(campo).GetValue(null);
        }

        public static FieldInfo CampoGlobal(string campo)
        {
            return typeof(GeneraExcelFic).Assembly.GetType("WinClient.Global").GetField(campo);
        }

        /// <summary>
        /// Starts WinClient as its start does, for that screen, and returns the screen once shown.
        /// Every start runs on one thread: Mono posts the continuations of all async handlers to
        /// the first thread that showed a form.
        /// </summary>
        public Form Iniciar(string pantalla)
        {
            lock (Mensajes) Mensajes.Clear();
            pantallas.Add(pantalla);
            Form form = null;
            Esperar(() => (form = Abiertos().FirstOrDefault(f => f.GetType().Name == pantalla && f.Visible)) != null);
            return form;
        }

        /// <summary>
        /// Runs the screen's own handler on its thread, without waiting: it may open a dialog.
        /// </summary>
        public static void Clic(Form form, string handler)
        {
            MethodInfo metodo = form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            form.BeginInvoke(new Action(() => metodo.Invoke(form, new object[] { form, EventArgs.Empty })));
        }

        public static void En(Form form, Action accion)
        {
            form.Invoke(accion);
        }

        /// <summary>
        /// Ticks exactly the named employees as a click would: the screen's ItemCheck handler
        /// keeps each item's own state for the row that is selected.
        /// </summary>
        public static void Marcar(CheckedListBox empleados, string[] marcados)
        {
            for (int i = 0; i < empleados.Items.Count; i++)
            {
                bool marcar = marcados.Contains(empleados.Items[i].ToString());
                if (empleados.GetItemChecked(i) == marcar) continue;
                empleados.SelectedIndex = i;
                empleados.SetItemChecked(i, marcar);
            }
        }

        public static T Campo<T>(object objeto, string nombre)
        {
            for (Type tipo = objeto.GetType(); tipo != null; tipo = tipo.BaseType)
            {
                FieldInfo campo = tipo.GetField(nombre, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (campo != null) return (T)campo.GetValue(objeto);
            }
            throw new MissingFieldException(objeto.GetType().Name, nombre);
        }

        public static void Esperar(Func<bool> condicion)
        {
            for (DateTime limite = DateTime.Now.AddSeconds(60); !condicion(); Thread.Sleep(100))
                if (DateTime.Now > limite) throw new TimeoutException(string.Join(" | ", Abiertos().Select(f => f.GetType().Name)));
        }

        /// <summary>
        /// Waits for a MessageBox that starts with texto and takes it off Mensajes.
        /// </summary>
        public void EsperarMensaje(string texto)
        {
            try
            {
                Esperar(() => { lock (Mensajes) return Mensajes.Remove(Mensajes.FirstOrDefault(m => m.StartsWith(texto))); });
            }
            catch (TimeoutException)
            {
                throw new TimeoutException("Mensajes: " + string.Join(" | ", Mensajes));
            }
        }

        private static Form[] Abiertos()
        {
            try { return Application.OpenForms.Cast<Form>().ToArray(); }
            catch (InvalidOperationException) { return new Form[0]; }
        }

        private void Vigilar()
        {
            for (; !fin; Thread.Sleep(100))
            {
                foreach (Form f in Abiertos().Where(f => f.Visible && !atendidos.Contains(f)))
                {
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        atendidos.Add(f);
                        lock (Mensajes) Mensajes.Add(Campo<string>(f, "msgbox_text"));
                        f.BeginInvoke(new Action(f.Close));
                    }
                    else if (f.GetType().Name == "DialogForm" && Archivo != null)
                    {
                        atendidos.Add(f);
                        object dialogo = Campo<object>(f, "owner");
                        string archivo = Archivo;
                        f.BeginInvoke(new Action(() =>
                        {
                            typeof(FileDialog).GetMethod("SetFileAndDirectory", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialogo, new object[] { archivo });
                            Campo<Button>(dialogo, "openSaveButton").PerformClick();
                        }));
                    }
                }
            }
        }
    }

    [CollectionDefinition("WinClient")]
    public class WinClientCollection : ICollectionFixture<Entorno>
    {
    }
}
