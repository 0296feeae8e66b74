using System;
using System.IO;

namespace PublicaPDF
{
    static class Log
    {
        /// <summary>
        /// Appends one line, date and time then the text, to PublicaPDF.log in the program's folder.
        /// </summary>
        public static void GrabaLinea(string texto)
        {
            File.AppendAllText(Varios.GetAppPath() + "\\PublicaPDF.log", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " " + texto + Environment.NewLine);
        }
    }
}
