/*
 * Covers the screens' start: the company list filled from the API, the notice and recovery when
 * the API cannot be reached, and reading the settings when started from another folder. The
 * endpoint test changes WinClient's static Global field and puts it back in a finally block,
 * because every later test in the collection reads that same field.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    [Collection("WinClient")]
    public class InicioTests
    {
        private readonly Entorno entorno;

        public InicioTests(Entorno entorno)
        {
            this.entorno = entorno;
        }

        [Fact]
        public void LaPantallaAbreConLasEmpresasDeLaApi()
        {
            Form form = entorno.Iniciar("ImportarFichadas");
            ComboBox empresas = Entorno.Campo<ComboBox>(form, "comboBox1");

            // The companies are already present when Iniciar returns.
            Assert.Equal(new[] { "Empresa Test", "Otra Empresa" }, empresas.Items.Cast<object>().Select(e => e.ToString()));
            // The employee list loads afterwards and is awaited before the screen is closed.
            Entorno.Esperar(() => Entorno.Campo<CheckedListBox>(form, "ChkLegajos").Items.Count == 3);
            Entorno.En(form, form.Close);
        }

        /// <summary>
        /// With the cloud API gone, choosing another company tells the user, and the screen stays
        /// open and usable.
        /// </summary>
        [Theory]
        [InlineData("GeneraExcelFic", "checkedListBox1")]
        [InlineData("ImportarFichadas", "ChkLegajos")]
        public void SinServidorLaPantallaAvisaYSigue(string pantalla, string lista)
        {
            Form form = entorno.Iniciar(pantalla);
            // Waits for the first load to finish before the endpoint is swapped.
            Entorno.Esperar(() => Entorno.Campo<CheckedListBox>(form, lista).Items.Count > 0);
            FieldInfo endpoint = Entorno.CampoGlobal("ApiEndpoint");
            object api = endpoint.GetValue(null);
            endpoint.SetValue(null, "http://127.0.0.1:9");
            try
            {
                // Choosing the second company starts a reload against the unreachable endpoint.
                Entorno.En(form, () => Entorno.Campo<ComboBox>(form, "comboBox1").SelectedIndex = 1);
                entorno.EsperarMensaje("Error al contactarse con el servidor de Bot For Jobs: ");
            }
            finally
            {
                endpoint.SetValue(null, api);
            }
            // The cursor back at its default shows the screen has left its busy state and can be
            // used again.
            Entorno.Esperar(() => form.Cursor == Cursors.Default);
            Entorno.En(form, form.Close);
        }

        /// <summary>
        /// Started from another folder, as a shortcut would, WinClient still finds its settings:
        /// a new AppDomain initialises Global afresh there.
        /// </summary>
        [Fact]
        public void LeeSuConfiguracionDesdeOtraCarpeta()
        {
            // ApplicationBase is the test folder, so WinClient's assemblies and configuration
            // resolve from there.
            AppDomain dominio = AppDomain.CreateDomain("otra carpeta", null, new AppDomainSetup { ApplicationBase = Entorno.Carpeta });
            try
            {
                // The current directory is moved away before Global is first read in the new
                // domain, and reset before the domain is unloaded.
                Environment.CurrentDirectory = Path.GetTempPath();
                dominio.DoCallBack(LeerApiEndpoint);
                // The value read in the other domain comes back through SetData and GetData.
                Assert.Equal(Entorno.Global("ApiEndpoint"), dominio.GetData("ApiEndpoint"));
            }
            finally
            {
                Environment.CurrentDirectory = Entorno.Carpeta;
                AppDomain.Unload(dominio);
            }
        }

        private static void LeerApiEndpoint()
        {
            AppDomain.CurrentDomain.SetData("ApiEndpoint", Entorno.Global("ApiEndpoint"));
        }
    }
}
