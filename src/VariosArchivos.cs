using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace PublicaPDF
{
    class VariosArchivos
    {
        string archivoIni = "";

        /// <summary>
        /// The ini file that IniRead and IniWrite work on.
        /// </summary>
        public void IniFile(string ruta)
        {
            archivoIni = ruta;
        }
        /// <summary>
        /// The key's value without the spaces around it, or "" when the file, section or key is
        /// missing. Section and key names match without regard to case.
        /// </summary>
        public string IniRead(string clave, string seccion)
        {
            if (!File.Exists(archivoIni))
            {
                return "";
            }
            List<string> lineas = new List<string>(File.ReadAllLines(archivoIni));
            int finSeccion;
            int linea = BuscaClave(lineas, clave, seccion, out finSeccion);
            if (linea < 0)
            {
                return "";
            }
            return lineas[linea].Substring(lineas[linea].IndexOf('=') + 1).Trim();
        }
        /// <summary>
        /// Replaces the key's line, or adds it at the end of its section, creating the section and
        /// the file when missing. Every other line stays as it was.
        /// </summary>
        public void IniWrite(string clave, string valor, string seccion)
        {
            List<string> lineas = new List<string>();
            if (File.Exists(archivoIni))
            {
                lineas.AddRange(File.ReadAllLines(archivoIni));
            }
            int finSeccion;
            int linea = BuscaClave(lineas, clave, seccion, out finSeccion);
            if (linea >= 0)
            {
                lineas[linea] = clave + "=" + valor;
            }
            else if (finSeccion >= 0)
            {
                lineas.Insert(finSeccion, clave + "=" + valor);
            }
            else
            {
                lineas.Add("[" + seccion + "]");
                lineas.Add(clave + "=" + valor);
            }
            File.WriteAllLines(archivoIni, lineas);
        }
        /// <summary>
        /// The index of the key's line in the section, or -1. finSeccion is the index after the
        /// section's last non-empty line, or -1 when there is no such section.
        /// </summary>
        private static int BuscaClave(List<string> lineas, string clave, string seccion, out int finSeccion)
        {
            finSeccion = -1;
            bool enSeccion = false;
            for (int i = 0; i < lineas.Count; i++)
            {
                string lin = lineas[i].Trim();
                if (lin.StartsWith("[") && lin.EndsWith("]"))
                {
                    if (enSeccion)
                    {
                        return -1;
                    }
                    enSeccion = string.Equals(lin.Substring(1, lin.Length - 2).Trim(), seccion, StringComparison.OrdinalIgnoreCase);
                    if (enSeccion)
                    {
                        finSeccion = i + 1;
                    }
                }
                else if (enSeccion && lin != "")
                {
                    int igual = lin.IndexOf('=');
                    if (igual > 0 && string.Equals(lin.Substring(0, igual).Trim(), clave, StringComparison.OrdinalIgnoreCase))
                    {
                        return i;
                    }
                    finSeccion = i + 1;
                }
            }
            return -1;
        }
        /// <summary>
        /// The file chosen with that filter, starting in that folder, or null on cancel.
        /// </summary>
        public static string SelFile(string filtro, string carpetaInicial)
        {
            OpenFileDialog dialogo = new OpenFileDialog();
            dialogo.Filter = filtro;
            dialogo.InitialDirectory = carpetaInicial;
            if (dialogo.ShowDialog() != DialogResult.OK)
            {
                return null;
            }
            return dialogo.FileName;
        }
        /// <summary>
        /// Reads the bank-account table, a row a line, fields separated by ';': employee number;
        /// account; local-currency account (may be missing). monedaExtranjera counts the rows whose
        /// local-currency account is filled.
        /// </summary>
        public static void getLineasCSV(string archivo, ArrayList funcionarios, ArrayList cuentas, ArrayList cuentasMonedaUru, out string error, out double monedaExtranjera)
        {
            error = "";
            monedaExtranjera = 0;
            string[] lineas;
            try
            {
                lineas = File.ReadAllLines(archivo);
            }
            catch (Exception ex)
            {
                error = "No se pudo leer la tabla de cuentas bancarias '" + archivo + "': " + ex.Message;
                return;
            }
            foreach (string lin in lineas)
            {
                string[] campos = lin.Split(';');
                funcionarios.Add(campos[0]);
                cuentas.Add(campos.Length > 1 ? campos[1] : "");
                string cuentaMonedaUru = campos.Length > 2 ? campos[2] : "";
                cuentasMonedaUru.Add(cuentaMonedaUru);
                if (cuentaMonedaUru.Trim() != "")
                {
                    monedaExtranjera++;
                }
            }
        }
    }
}
