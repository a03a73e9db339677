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
    }
}
