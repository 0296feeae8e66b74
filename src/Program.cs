using System;

namespace PublicaPDF
{
    static class Program
    {
        /// <summary>
        /// With no argument the dialog Principal collects the batch. The one argument is the path of a
        /// batch ini.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            new Proceso().Iniciar(args.Length > 0 ? args[0] : "");
        }
    }
}
