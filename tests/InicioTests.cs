using System;
using System.IO;
using System.Linq;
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

            Assert.Equal(new[] { "Empresa Test", "Otra Empresa" }, empresas.Items.Cast<object>().Select(e => e.ToString()));
            Entorno.Esperar(() => Entorno.Campo<CheckedListBox>(form, "ChkLegajos").Items.Count == 3);
            Entorno.En(form, form.Close);
        }

        /// <summary>
        /// Started from another folder, as a shortcut would, WinClient still finds its settings:
        /// a new AppDomain initialises Global afresh there.
        /// </summary>
        [Fact]
        public void LeeSuConfiguracionDesdeOtraCarpeta()
        {
            AppDomain dominio = AppDomain.CreateDomain("otra carpeta", null, new AppDomainSetup { ApplicationBase = Entorno.Carpeta });
            try
            {
                Environment.CurrentDirectory = Path.GetTempPath();
                dominio.DoCallBack(LeerApiEndpoint);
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
