/*
 * Hosts the AWService type in a console process, which keeps serving until a line of input
 * arrives.
 */
using System;
using System.ServiceModel;
using WCFService;

namespace WCFHost
{
    public class Host
    {
        public static void Main()
        {
            ServiceHost host = new ServiceHost(typeof(WCFService.AWService),
            new Uri[] {});
            host.Open();
            Console.ForegroundColor = ConsoleColor.DarkGreen;
            Console.WriteLine("Service is running...");
            // Blocks on input so that Main does not return and the process stays up.
            Console.ReadLine();
        }
    }
}
