namespace DanteBox.LocalService
{
    using System;
    using System.Diagnostics;

    public static class IPAddressHelper
    {
        /// <summary>
        /// Clears the ARP cache with the system's arp command, so a device whose address changed
        /// is found again; nothing happens where there is no such command.
        /// </summary>
        public static void ClearArp()
        {
            try
            {
                var info = new ProcessStartInfo("arp", "-d *") { CreateNoWindow = true, UseShellExecute = false };
                Process.Start(info)?.WaitForExit(2000);
            }
            catch (Exception)
            {
            }
        }
    }
}
