using System;
using System.Diagnostics;
using System.IO;

namespace PublicaPDF
{
    static class Varios
    {
        /// <summary>
        /// The program's folder, without a trailing separator.
        /// </summary>
        public static string GetAppPath()
        {
            return Path.GetDirectoryName(typeof(Varios).Assembly.Location);
        }
        /// <summary>
        /// The system temp folder, with its trailing separator.
        /// </summary>
        public static string GetTempPath()
        {
            return Path.GetTempPath();
        }
        /// <summary>
        /// Starts the program and waits until it ends.
        /// </summary>
        public static void EjecutaProcesoModal(string programa, string argumentos)
        {
            Process proceso = Process.Start(new ProcessStartInfo(programa, argumentos) { UseShellExecute = false });
            proceso.WaitForExit();
        }
        /// <summary>
        /// Starts the program and returns.
        /// </summary>
        public static void EjecutaProcesoNoModal(string programa, string argumentos)
        {
            Process.Start(new ProcessStartInfo(programa, argumentos) { UseShellExecute = false });
        }
    }
}
