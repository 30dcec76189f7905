// Stand-in for the DSP device: a console program that answers the panel's UDP messages for every
// device listed in a devices file. Usage: DspDevice.exe <devices file> <port>
using System;
using System.IO;
using System.Threading;

namespace DspDevice
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new DspDeviceServer(File.ReadAllLines(args[0]), int.Parse(args[1])) { Log = Console.Out };
            server.Start();
            Console.WriteLine("Answering for {0} devices on UDP port {1}", server.Devices.Count, args[1]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
