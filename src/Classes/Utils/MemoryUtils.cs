/*
 * Reports installed physical memory in gigabytes; for example, 17179869184 bytes gives 16.0.
 */
namespace DalraTra.Classes.Utils
{
    using Microsoft.VisualBasic.Devices;

    internal class MemoryUtils
    {
        public static double GetInstalledRamSizeInGb()
        {
            ComputerInfo ci = new ComputerInfo();
            return ci.TotalPhysicalMemory / (double)(1024 * 1024 * 1024);
        }
    }
}
