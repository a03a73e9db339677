using System;
using WCFProxy;

namespace ProxyExample
{
    // Ejemplo: muestra el nombre y el precio de cada producto indicado.
    public class Program
    {
        public static void Main(string[] args)
        {
            Proxy proxy = new Proxy();
            foreach (string id in args)
            {
                int ProductID = int.Parse(id);
                Console.WriteLine(proxy.GetProductName(ProductID) + ": " + proxy.GetPrice(ProductID));
            }
            proxy.Close();
        }
    }
}
