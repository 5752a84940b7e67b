// Stands in for the phone's host: runs the app on the device stand-in, which reads the user's commands from standard
// input and prints to standard output. The app's storage stays in the user's local data folder between starts.
using System;
using System.IO;
using System.Text;
using Phone;

namespace PhoneHost
{
    public static class Program
    {
        public static int Main()
        {
            Console.InputEncoding = Encoding.UTF8;
            Console.OutputEncoding = Encoding.UTF8;
            string storage = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PhoneHost", "Hearts");
            return new Device(typeof(Hearts.App).Assembly, storage, Console.Out).Run(Console.In);
        }
    }
}
