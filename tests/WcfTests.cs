/*
 * Starts WCFHost under mono, waits for its ready line on standard output, then calls it through
 * Proxy; the host is killed in a finally block even when an assertion fails.
 */
using System.Diagnostics;
using System.IO;
using WCFProxy;
using Xunit;

namespace Tests
{
    public class WcfTests
    {
        [Fact]
        public void ElProxyObtieneNombreYPrecioDelHost()
        {
            Process host = Entorno.Ejecutar("mono", "\"" + Path.Combine(Entorno.Carpeta, "WCFHost.exe") + "\"");
            try
            {
                // ReadLine blocks until the host prints, so the proxy is only created once the
                // host reports it is running.
                Assert.Equal("Service is running...", host.StandardOutput.ReadLine());
                Proxy proxy = new Proxy();

                Assert.Equal("Product7", proxy.GetProductName(7));
                int precio = int.Parse(proxy.GetPrice(7));
                // The price must be a multiple of 7 no greater than 7 times 9; the failure message
                // shows the value received.
                Assert.True(precio % 7 == 0 && precio / 7 <= 9, precio.ToString());
                proxy.Close();
            }
            finally
            {
                host.Kill();
            }
        }
    }
}
