/*
 * Splits one multi-page PDF into one file per ID read from a rectangle on each page, and then
 * either hands the folder of files to an external reuploader.exe or opens it in Explorer. Settings
 * arrive in one of two ways: GuardaParametros combines a dialog form with PublicaPDF.ini, and
 * LeeIni reads a given ini. Both fill the shared fields that Iniciar reads afterwards. Iniciar
 * groups consecutive pages by ID and extracts each group to a temporary folder. For each group
 * file it can stamp a line of transfer text (GeneraLinea) and then cover up to two rectangles
 * (RectanguloBorra). Settings must be loaded before the page loop runs.
 */
using System;
using System.Collections.Specialized;
using System.Collections;
using System.IO;
using System.Text;

namespace PublicaPDF
{
    /// <summary>
    /// One instance drives one run; all settings live in the fields below and are read by the
    /// processing methods after Iniciar has loaded them.
    /// </summary>
    class Proceso
    {
        //Variables de archivo Ini:
        string archivoPDF = "";
        /// <summary>
        /// Descripcion, Empresa, Password, URL, Usuario and Fecha are read only by EjecutaUploader,
        /// which writes them into reuploader.ini.
        /// </summary>
        string Descripcion = "";
        string Empresa = "";
        string Password = "";
        string URL = "";
        string Usuario = "";
        string pdfOrientacion = "";
        /// <summary>
        /// When this is empty, GeneraLinea stamps numTransf alone and does not look anything up.
        /// </summary>
        string archivoCSV = "";
        string numTransf = "";
        /// <summary>
        /// Iniciar checks this font name with PDF.GetFont before any page is processed, so a bad
        /// name stops the run before files are written.
        /// </summary>
        string lineaNomFuente = "";
        /// <summary>
        /// Passed to getIdFuncionario on every page; when the configured value is wrapped as
        /// #|#text#|#, only the inner text is kept.
        /// </summary>
        string buscarAPartirDe = "";
        DateTime Fecha;
        /// <summary>
        /// When true, the split files stay in the temp folder, which is opened in Explorer, and
        /// nothing is uploaded.
        /// </summary>
        bool noSubirPDF;
        bool agregaDatosTrans;

        /// <summary>
        /// Position and font size for the text line that GeneraLinea passes to AgregaLinea.
        /// </summary>
        int lineaPosX;
        int lineaPosY;
        int lineaTamanioFuente;
        /// <summary>
        /// ID rectangle used on every page, except page 1 when all four _ph values are non-zero.
        /// </summary>
        int recFuncPosX;
        int recFuncPosY;
        int recFuncAncho;
        int recFuncAlto;
        /// <summary>
        /// First-page ID rectangle; a zero in any of the four values means page 1 uses the normal
        /// rectangle.
        /// </summary>
        int recFuncPosX_ph;
        int recFuncPosY_ph;
        int recFuncAncho_ph;
        int recFuncAlto_ph;
        /// <summary>
        /// Two cover rectangles drawn on each output file; RectanguloBorra skips a rectangle whose
        /// width or height is zero.
        /// </summary>
        int recBorrarPosX1;
        int recBorrarPosY1;
        int recBorrarAncho1;
        int recBorrarAlto1;
        int recBorrarPosX2;
        int recBorrarPosY2;
        int recBorrarAncho2;
        int recBorrarAlto2;
        /// <summary>
        /// 210 when the sheet type is blank or A4, 216 for any other value; passed to
        /// getIdFuncionario.
        /// </summary>
        int anchoHojaPDF;
        /// <summary>
        /// When true, only the leading digits of the ID read from the page are kept.
        /// </summary>
        bool soloNumEnIdEmpleado;
        /// <summary>
        /// Stays 0 when CantDeCaracteres is not configured; passed through to getIdFuncionario.
        /// </summary>
        int cantCaracteres;

        /// <summary>
        /// Used by GuardaParametros; LeeIni creates and uses its own local instance instead.
        /// </summary>
        VariosArchivos variosArch = new VariosArchivos();

        /// <summary>
        /// An empty archivoIni selects dialog mode; any other value is treated as the path of an
        /// ini file holding all settings. Errors are shown on the console, which waits for Enter
        /// before returning.
        /// </summary>
        public void Iniciar(string archivoIni)
        {
            Log.GrabaLinea("Inicia " + AppDomain.CurrentDomain.FriendlyName + " ...");
            Principal frmVentana;
            // If the form closes with no PDF chosen, the run ends without creating a folder or
            // touching any file.
            if (archivoIni == "")
            {
                frmVentana = new Principal();
                frmVentana.ShowDialog();
                if (frmVentana.pArchivoPDF == "")
                {
                    frmVentana.Dispose();
                    return;
                }
                GuardaParametros(frmVentana, out archivoIni);
                frmVentana.Dispose();
            }
            else
            {
                // LeeIni has already reported which key is missing, so the run simply stops here.
                if (!LeeIni(archivoIni))
                {
                    return;
                }
            }
            iTextSharp.text.Font fuenteLinea;
            // The font is only checked here, not used; this way a missing font fails before the
            // temp folder is created.
            if (agregaDatosTrans)
            {
                fuenteLinea = PDF.GetFont(lineaNomFuente);
                if (fuenteLinea == null)
                {
                    Log.GrabaLinea("No se encontró la fuente '" + lineaNomFuente + "'");
                    Console.WriteLine("No se encontró la fuente '" + lineaNomFuente + "'");
                    Console.ReadLine();
                    return;
                }
            }
            PDF Apdf = new PDF(archivoPDF);
            PDF.MError Error = new PDF.MError();
            int cantPaginas = Apdf.cantPaginas();
            string idFunc = "";
            string idFuncAnt = "";
            int pagInic = 1;
            int pagFin = 0;
            string archGrab = "";
            // The folder name carries a timestamp to the second, so each run writes into a new
            // folder under the temp path.
            string dirGrab = Varios.GetTempPath() + "TempSubirFTP" + DateTime.Now.ToString("yyyyMMddHHmmss");
            if (!Directory.Exists(dirGrab))
            {
                Directory.CreateDirectory(dirGrab);
            }

            // A group runs from pagInic until the page before a different ID appears. Example:
            // pages 1-2 read "12" and pages 3-5 read "34". At page 3 the code sets pagFin = 2 and
            // writes 12.pdf from pages 1-2, then sets pagInic = 3. After the loop, 34.pdf gets
            // pages 3-5.
            for (int pagNum = 1; pagNum <= cantPaginas; pagNum++)
            {
                Log.GrabaLinea("Procesando página nº " + pagNum);
                // The non-short-circuit & still gives the plain logical AND here, so the
                // first-page rectangle is used only when all four values are non-zero.
                if (pagNum == 1 && recFuncPosX_ph != 0 & recFuncPosY_ph != 0 & recFuncAncho_ph != 0 & recFuncAlto_ph != 0)
                {
                    Error = Apdf.getIdFuncionario(pagNum, recFuncPosX_ph, recFuncPosY_ph, recFuncAncho_ph, recFuncAlto_ph, pdfOrientacion, anchoHojaPDF, buscarAPartirDe, cantCaracteres, out idFunc);
                }
                else
                {
                    Error = Apdf.getIdFuncionario(pagNum, recFuncPosX, recFuncPosY, recFuncAncho, recFuncAlto, pdfOrientacion, anchoHojaPDF, buscarAPartirDe, cantCaracteres, out idFunc);
                }
                // Any read error ends the whole run; files already extracted stay in dirGrab and
                // are neither uploaded nor opened.
                if (Error.codigo != 0)
                {
                    Log.GrabaLinea(Error.descripcion);
                    Console.WriteLine(Error.descripcion);
                    Console.ReadLine();
                    return;
                }
                // Keeps the digits up to the first non-digit. For example, " 123A45 " is trimmed
                // to "123A45" and becomes "123". An ID that starts with a non-digit becomes "" and
                // the page counts as having no ID.
                if (soloNumEnIdEmpleado)
                {
                    if (idFunc != "")
                    {
                        string idLeido = idFunc.Trim();
                        idFunc = "";
                        for (int i = 0; i < idLeido.Length; i++)
                        {
                            if (!Int32.TryParse(idLeido.Substring(i, 1), out _))
                            {
                                break;
                            }
                            idFunc += idLeido.Substring(i, 1);
                        }
                    }
                }
                // A page with no ID does not close a group, so it ends up in the file of the ID
                // read before it. Pages before the first ID join the first group because pagInic
                // stays 1.
                if (idFunc != "")
                {
                    if (idFunc != idFuncAnt)
                    {
                        Console.WriteLine("Separando recibo del funcionario \"" + idFunc + "\"");
                        Log.GrabaLinea("Separando recibo del funcionario \"" + idFunc + "\"");
                        pagFin = pagNum - 1;
                        // On the first page that has an ID there is no previous group, so nothing
                        // is written yet, and the group keeps starting on page 1.
                        if (idFuncAnt != "")
                        {
                            // Line breaks are stripped from the ID only for the file name;
                            // GeneraLinea still receives the unstripped ID for its table lookup.
                            archGrab = dirGrab + "\\" + idFuncAnt.Replace("\r\n", "").Replace("\n", "").Replace("\r", "") + ".pdf";
                            Error = Apdf.extraerPagina(archGrab, pagInic, pagFin);
                            if (Error.codigo != 0)
                            {
                                Log.GrabaLinea(Error.descripcion);
                                Console.WriteLine(Error.descripcion);
                                Console.ReadLine();
                                return;
                            }
                            if (agregaDatosTrans)
                            {
                                // GeneraLinea has already shown its message; a non-zero result
                                // stops the run with the remaining groups unwritten.
                                if (GeneraLinea(archGrab, idFuncAnt) != 0)
                                {
                                    return;
                                }
                            }
                            // The cover rectangles are applied after the text line, to the same
                            // file on disk.
                            RectanguloBorra(archGrab);
                            pagInic = pagNum;
                        }
                    }
                    idFuncAnt = idFunc;
                }
                else
                {
                    Log.GrabaLinea("No se encontró nº de funcionario en las coordenadas");
                }
            }
            // Writes the last open group, which always runs to the final page; if no page ever
            // yielded an ID, nothing is written and the folder stays empty.
            if (idFuncAnt != "")
            {
                pagFin = cantPaginas;
                archGrab = dirGrab + "\\" + idFuncAnt.Replace("\r\n", "").Replace("\n", "").Replace("\r", "") + ".pdf";
                Error = Apdf.extraerPagina(archGrab, pagInic, pagFin);
                if (Error.codigo != 0)
                {
                    Log.GrabaLinea(Error.descripcion);
                    Console.WriteLine(Error.descripcion);
                    Console.ReadLine();
                    return;
                }
                if (agregaDatosTrans)
                {
                    if (GeneraLinea(archGrab, idFuncAnt) != 0)
                    {
                        return;
                    }
                }
                RectanguloBorra(archGrab);
            }
            if (!noSubirPDF)
            {
                // The uploader is looked for next to the executable; if it is missing, the split
                // files are left in dirGrab.
                string exePath = Varios.GetAppPath() + "\\reuploader.exe";
                if (File.Exists(exePath))
                {
                    EjecutaUploader(dirGrab);
                }
                else
                {
                    Log.GrabaLinea("No se encontró el archivo reuploader.exe en la carpeta '" + Varios.GetAppPath() + "'");
                    Console.WriteLine("No se encontró el archivo reuploader.exe en la carpeta '" + Varios.GetAppPath() + "'");
                    Console.ReadLine();
                }
            }
            else
            {
                // Opened without waiting, and the folder is not deleted, so the split files remain
                // for manual use.
                Varios.EjecutaProcesoNoModal("explorer.exe", dirGrab);
            }
            return;
        }
        /// <summary>
        /// Each dibujarRectangulo call writes its result to a new file returned in outputFileName.
        /// When both rectangles are set, the second is drawn on the first one's output so that both
        /// accumulate. The last output then replaces the original file. On a drawing error the
        /// whole process exits.
        /// </summary>
        private void RectanguloBorra(string archivo)
        {
            bool dibRec1 = false;
            bool dibRec2 = false;
            if (recBorrarAncho1 != 0 && recBorrarAlto1 != 0)
            {
                dibRec1 = true;
            }
            if (recBorrarAncho2 != 0 && recBorrarAlto2 != 0)
            {
                dibRec2 = true;
            }
            // With both rectangles disabled, the file is left exactly as extracted.
            if (dibRec1 || dibRec2)
            {
                PDF.MError Error = new PDF.MError();
                string SourcePdfPath = archivo;
                string outputFileName = "";
                if (dibRec1)
                {
                    PDF Apdf = new PDF(SourcePdfPath);
                    Error = Apdf.dibujarRectangulo(recBorrarPosX1, recBorrarPosY1, recBorrarAncho1, recBorrarAlto1, false, true, out outputFileName);
                    if (Error.codigo != 0)
                    {
                        Log.GrabaLinea(Error.descripcion);
                        Console.WriteLine(Error.descripcion);
                        Console.ReadLine();
                        Environment.Exit(0);
                    }
                }
                if (dibRec2)
                {
                    if (dibRec1)
                    {
                        SourcePdfPath = outputFileName;
                    }
                    PDF Apdf = new PDF(SourcePdfPath);
                    Error = Apdf.dibujarRectangulo(recBorrarPosX2, recBorrarPosY2, recBorrarAncho2, recBorrarAlto2, false, true, out outputFileName);
                    if (Error.codigo != 0)
                    {
                        Log.GrabaLinea(Error.descripcion);
                        Console.WriteLine(Error.descripcion);
                        Console.ReadLine();
                        Environment.Exit(0);
                    }
                }
                // The original is deleted first because File.Copy without the overwrite flag
                // throws when the destination already exists.
                File.Delete(archivo);
                File.Copy(outputFileName, archivo);
            }
        }
        /// <summary>
        /// Dialog-mode loader. The form supplies the batch data, the PDF path and whether to add
        /// transfer data; everything else comes from PublicaPDF.ini in the application folder. Its
        /// key names differ from those LeeIni reads, and blank optional values get defaults here
        /// instead of being rejected. archivoIni is set to that ini's path.
        /// </summary>
        private void GuardaParametros(Principal principal, out string archivoIni)
        {
            string path = Varios.GetAppPath() + "\\PublicaPDF.ini";
            archivoIni = path;
            variosArch.IniFile(path);
            Empresa = principal.pEmpresa;
            Usuario = principal.pUsuario;
            Password = principal.pPassword;
            Descripcion = principal.pDescripcion;
            Fecha = principal.pFecha;
            archivoPDF = principal.pArchivoPDF;
            // These four keys have no empty-value default, unlike the optional ones below, and
            // must hold integers for Convert.ToInt32 to succeed.
            recFuncPosX = Convert.ToInt32(variosArch.IniRead("RecFunPosX", "Parms"));
            recFuncPosY = Convert.ToInt32(variosArch.IniRead("RecFunPosY", "Parms"));
            recFuncAncho = Convert.ToInt32(variosArch.IniRead("RecFunAncho", "Parms"));
            recFuncAlto = Convert.ToInt32(variosArch.IniRead("RecFunAlto", "Parms"));

            recFuncPosX_ph = 0;
            if (variosArch.IniRead("RecFunPosX_ph", "Parms") != "")
            {
                recFuncPosX_ph = Convert.ToInt32(variosArch.IniRead("RecFunPosX_ph", "Parms"));
            }
            recFuncPosY_ph = 0;
            if (variosArch.IniRead("RecFunPosY_ph", "Parms") != "")
            {
                recFuncPosY_ph = Convert.ToInt32(variosArch.IniRead("RecFunPosY_ph", "Parms"));
            }
            recFuncAncho_ph = 0;
            if (variosArch.IniRead("RecFunAncho_ph", "Parms") != "")
            {
                recFuncAncho_ph = Convert.ToInt32(variosArch.IniRead("RecFunAncho_ph", "Parms"));
            }
            recFuncAlto_ph = 0;
            if (variosArch.IniRead("RecFunAlto_ph", "Parms") != "")
            {
                recFuncAlto_ph = Convert.ToInt32(variosArch.IniRead("RecFunAlto_ph", "Parms"));
            }
            // Only "S" sets the flag; any other value leaves it at its default of false.
            if (variosArch.IniRead("NumIdEmpleado", "Parms") == "S")
            {
                soloNumEnIdEmpleado = true;
            }
            // The raw, untrimmed value is used. Example with markers: "#|#Total#|#" gives IndexOf
            // = 8, and Substring(3, 5) returns "Total". Values are expected to start with the
            // marker when they contain it.
            if (variosArch.IniRead("BuscarAPartirDe", "Parms").Trim() == "")
            {
                buscarAPartirDe = "";
            }
            else
            {
                string buscarA = variosArch.IniRead("BuscarAPartirDe", "Parms");
                if (buscarA.IndexOf("#|#", 1) > 0)
                {
                    int p2 = buscarA.IndexOf("#|#", 1); // al principio del texto recién empieza a partir del segundo caracter porque el texto debe tener al menos un caracter, de lo contrario se estaría buscando una cadena vacía.
                    buscarAPartirDe = buscarA.Substring(3, p2 - 3); //se extrae lo que hay entre '#|#'  y  '#|#' que debe tener mínimo un caracter
                }
                else
                {
                    buscarAPartirDe = variosArch.IniRead("BuscarAPartirDe", "Parms");
                }
            }
            cantCaracteres = string.IsNullOrEmpty(variosArch.IniRead("CantDeCaracteres", "Parms")) ? 0 : Convert.ToInt32(variosArch.IniRead("CantDeCaracteres", "Parms"));

            recBorrarPosX1 = 0;
            if (variosArch.IniRead("RecBorrPosX1", "Parms") != "")
            {
                recBorrarPosX1 = Convert.ToInt32(variosArch.IniRead("RecBorrPosX1", "Parms"));
            }
            recBorrarPosY1 = 0;
            if (variosArch.IniRead("RecBorrPosY1", "Parms") != "")
            {
                recBorrarPosY1 = Convert.ToInt32(variosArch.IniRead("RecBorrPosY1", "Parms"));
            }
            recBorrarAncho1 = 0;
            if (variosArch.IniRead("RecBorrAncho1", "Parms") != "")
            {
                recBorrarAncho1 = Convert.ToInt32(variosArch.IniRead("RecBorrAncho1", "Parms"));
            }
            recBorrarAlto1 = 0;
            if (variosArch.IniRead("RecBorrAlto1", "Parms") != "")
            {
                recBorrarAlto1 = Convert.ToInt32(variosArch.IniRead("RecBorrAlto1", "Parms"));
            }
            recBorrarPosX2 = 0;
            if (variosArch.IniRead("RecBorrPosX2", "Parms") != "")
            {
                recBorrarPosX2 = Convert.ToInt32(variosArch.IniRead("RecBorrPosX2", "Parms"));
            }
            recBorrarPosY2 = 0;
            if (variosArch.IniRead("RecBorrPosY2", "Parms") != "")
            {
                recBorrarPosY2 = Convert.ToInt32(variosArch.IniRead("RecBorrPosY2", "Parms"));
            }
            recBorrarAncho2 = 0;
            if (variosArch.IniRead("RecBorrAncho2", "Parms") != "")
            {
                recBorrarAncho2 = Convert.ToInt32(variosArch.IniRead("RecBorrAncho2", "Parms"));
            }
            recBorrarAlto2 = 0;
            if (variosArch.IniRead("RecBorrAlto2", "Parms") != "")
            {
                recBorrarAlto2 = Convert.ToInt32(variosArch.IniRead("RecBorrAlto2", "Parms"));
            }
            // Unlike LeeIni, a blank URL here falls back to a built-in address instead of stopping
            // the run.
            URL = variosArch.IniRead("URL", "Parms").Trim();
            if (URL == "")
            {
                URL = "https://receipts-portal.example/api";
            }
            if (variosArch.IniRead("noSubirPDF", "Parms") == "S")
            {
                noSubirPDF = true;
            }
            else
            {
                noSubirPDF = false;
            }
            if (variosArch.IniRead("PdfOrientacion", "Parms").Trim() == "")
            {
                pdfOrientacion = "Vertical";
            }
            else
            {
                pdfOrientacion = variosArch.IniRead("PdfOrientacion", "Parms").Trim();
            }
            if ((variosArch.IniRead("TipoHojaPDF", "Parms").Trim() == "") || (variosArch.IniRead("TipoHojaPDF", "Parms").Trim() == "A4"))
            {
                anchoHojaPDF = 210;
            }
            else
            {
                anchoHojaPDF = 216;
            }

            // Transfer settings are read only when the form asks for them; blank values default to
            // position 10,10, font Arial and size 10.
            agregaDatosTrans = principal.pAgregaDatosTrans;
            if (agregaDatosTrans)
            {
                archivoCSV = principal.pArchivoCSV;
                numTransf = principal.pNumTransf;
                if (variosArch.IniRead("TextoPosX", "Parms") == "")
                {
                    lineaPosX = 10;
                }
                else
                {
                    lineaPosX = Convert.ToInt32(variosArch.IniRead("TextoPosX", "Parms"));
                }
                if (variosArch.IniRead("TextoPosY", "Parms") == "")
                {
                    lineaPosY = 10;
                }
                else
                {
                    lineaPosY = Convert.ToInt32(variosArch.IniRead("TextoPosY", "Parms"));
                }
                lineaNomFuente = variosArch.IniRead("TextoNomFuente", "Parms");
                if (lineaNomFuente == "")
                {
                    lineaNomFuente = "Arial";
                }
                if (variosArch.IniRead("TextoTamFuente", "Parms") == "")
                {
                    lineaTamanioFuente = 10;
                }
                else
                {
                    lineaTamanioFuente = Convert.ToInt32(variosArch.IniRead("TextoTamFuente", "Parms"));
                }
            }
        }
        /// <summary>
        /// Returns 0 when the line was stamped and 1 after showing an error; Iniciar stops on 1.
        /// The CSV is parsed again on every call, so once per output file. Each matched row gives
        /// the account column plus either the third column or numTransf. Example: account "A",
        /// numTransf "T" and no foreign-currency value give the line "A T".
        /// </summary>
        private int GeneraLinea(string archivoPDF, string numFunc)
        {
            string textoLinea = "";
            PDF.MError Error = new PDF.MError();
            ArrayList funcCSV = new ArrayList();
            ArrayList ctaBCOCSV = new ArrayList();
            ArrayList ctaBCOMonedaUruCSV = new ArrayList();

            if (archivoCSV != "")
            {
                string errorCSV;
                double monedaExtranjera;
                // getLineasCSV fills the three lists in parallel, so index i refers to the same
                // row in each, and it reports whether foreign currency applies.
                VariosArchivos.getLineasCSV(archivoCSV, funcCSV, ctaBCOCSV, ctaBCOMonedaUruCSV, out errorCSV, out monedaExtranjera);
                if (errorCSV != "")
                {
                    Console.WriteLine(errorCSV);
                    Console.ReadLine();
                    return 1;
                }
                for (int i = 0; i < funcCSV.Count; i++)
                {
                    // Only the table value is trimmed, so numFunc must match it exactly; the first
                    // matching row wins.
                    if (funcCSV[i].ToString().Trim() == numFunc)
                    {
                        textoLinea = ctaBCOCSV[i].ToString();
                        // With foreign currency present, the row's own third column replaces the
                        // transfer number unless that column is blank.
                        if (monedaExtranjera != 0)
                        {
                            if (ctaBCOMonedaUruCSV[i].ToString().Trim() == "")
                            {
                                textoLinea = textoLinea + " " + numTransf;
                            }
                            else
                            {
                                textoLinea += " " + ctaBCOMonedaUruCSV[i];
                            }
                        }
                        else
                        {
                            textoLinea = textoLinea + " " + numTransf;
                        }
                        break;
                    }
                }
                // A matched row always produces a non-empty line, so an empty line here means the
                // ID was not found in the table.
                if (textoLinea == "")
                {
                    Log.GrabaLinea("Falta incluir el funcionario '" + numFunc + "' en la tabla de cuentas bancarias");
                    Console.WriteLine("Falta incluir el funcionario '" + numFunc + "' en la tabla de cuentas bancarias");
                    Console.ReadLine();
                    return 1;
                }
            }
            else
            {
                // Without a table, the line is only the transfer number, and every file gets the
                // same text.
                textoLinea = numTransf;
            }
            PDF Apdf = new PDF(archivoPDF);
            Error = Apdf.AgregaLinea(textoLinea, lineaNomFuente, lineaTamanioFuente, lineaPosX, lineaPosY);
            if (Error.codigo != 0)
            {
                Log.GrabaLinea(Error.descripcion);
                Console.WriteLine(Error.descripcion);
                Console.ReadLine();
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// Writes reuploader.ini in the application folder with sections Conexion, Lotes and
        /// Recibos, then runs reuploader.exe and waits for it to finish. Only after it returns are
        /// the PDF folder and the ini deleted, and reuploader.txt is then opened in Notepad.
        /// </summary>
        private void EjecutaUploader(string carpetaPDFs)
        {
            string ruta = Varios.GetAppPath() + "\\reuploader.ini";
            string rep = Varios.GetAppPath() + "\\reuploader.txt";
            var iniFileContent = "[Conexion]" + Environment.NewLine;
            iniFileContent += "URL=" + URL + Environment.NewLine;
            iniFileContent += "Empresa=" + Empresa + Environment.NewLine;
            iniFileContent += "Usuario=" + Usuario + Environment.NewLine;
            iniFileContent += "Password=" + Password + Environment.NewLine;
            iniFileContent += "[Lotes]" + Environment.NewLine;
            iniFileContent += "Descripcion=" + Descripcion + Environment.NewLine;
            // In a custom format string "/" is the current culture's date separator, so the
            // written date follows that culture rather than always using slashes.
            iniFileContent += "Fecha=" + Fecha.ToString("yyyy/MM/dd") + Environment.NewLine;
            iniFileContent += "[Recibos]" + Environment.NewLine;
            iniFileContent += "Carpeta=" + carpetaPDFs + Environment.NewLine;

            // If the ini cannot be written, the uploader is not started and the PDF folder is
            // kept.
            try
            {
                File.WriteAllText(ruta, iniFileContent, Encoding.UTF8);
                Log.GrabaLinea(ruta + " grabado correctamente.");
            }
            catch (Exception)
            {
                Log.GrabaLinea("Error al escribir en " + ruta);
                Console.WriteLine("Error al escribir en " + ruta);
                Console.ReadLine();
                return;
            }
            var exePath = Varios.GetAppPath() + "\\reuploader.exe";
            // The ini path is quoted so that a folder name containing spaces stays a single
            // argument.
            Varios.EjecutaProcesoModal(exePath, '\"' + ruta + '\"');
            Directory.Delete(carpetaPDFs, true);
            File.Delete(ruta);
            Varios.EjecutaProcesoModal("notepad.exe", '\"' + rep + '\"');
            return;
        }
        /// <summary>
        /// For each line, it finds the first detection word present (case-insensitive), then scans
        /// up to 50 characters after it. Digits are collected and other characters skipped, and a
        /// space ends the scan once digits exist. Example: "Funcionario: 12 34" with word
        /// "FUNCIONARIO" gives "12". The first line yielding digits wins.
        /// </summary>
        private void procesaNumFunc(StringCollection lineas, StringCollection palabrasDetecFunc, out string numFunc)
        {
            int retorno = 0;
            numFunc = "";
            foreach (string lin in lineas)
            {
                int indexOfPalabraDet = 0;
                string palabraDet = "";
                string lin_MAY = lin.ToUpper();
                // With an empty word list, indexOfPalabraDet stays 0 and palabraDet stays "", so
                // each line is scanned from its first character.
                foreach (string p in palabrasDetecFunc)
                {
                    indexOfPalabraDet = lin_MAY.IndexOf(p.ToUpper());
                    if (indexOfPalabraDet != -1)
                    {
                        palabraDet = p;
                        break;
                    }
                }
                if (indexOfPalabraDet != -1)
                {
                    string temp = "";
                    int ue_pd = indexOfPalabraDet + palabraDet.Length;
                    for (int i = ue_pd; i < ue_pd + 50 && i < lin.Length; i++)
                    {
                        temp = lin.Substring(i, 1);
                        if (Int32.TryParse(temp, out retorno))
                        {
                            numFunc += temp;
                        }
                        else
                        {
                            // A space before any digit is skipped; digits split by other
                            // characters join up, so "1-2" gives "12".
                            if (temp == " " && numFunc != "")
                            {
                                break;
                            }
                        }
                    }
                    if (numFunc != "")
                    {
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Ini-file loader for non-interactive runs. Required keys are checked in a fixed order,
        /// and the first one missing is reported and makes the method return false. Optional keys
        /// leave their fields at zero or false. The transfer keys are required only when
        /// AgregaDatosDeTransf is "S".
        /// </summary>
        private bool LeeIni(string archivoIni)
        {
            VariosArchivos variosArch = new VariosArchivos();
            variosArch.IniFile(archivoIni);
            Empresa = variosArch.IniRead("Empresa", "Parms").Trim();
            if (Empresa == "")
            {
                Log.GrabaLinea("No se indicó Empresa en la sección Parms del ini");
                Console.WriteLine("No se indicó Empresa en la sección Parms del ini");
                Console.ReadLine();
                return false;
            }
            Usuario = variosArch.IniRead("Usuario", "Parms").Trim();
            if (Usuario == "")
            {
                Log.GrabaLinea("No se indicó Usuario en la sección Parms del ini");
                Console.WriteLine("No se indicó Usuario en la sección Parms del ini");
                Console.ReadLine();
                return false;
            }
            Password = variosArch.IniRead("Password", "Parms").Trim();
            if (Password == "")
            {
                Log.GrabaLinea("No se indicó Password en la sección Parms del ini");
                Console.WriteLine("No se indicó Password en la sección Parms del ini");
                Console.ReadLine();
                return false;
            }
            string sFecha = variosArch.IniRead("FechaLote", "Parms").Trim();
            if (sFecha == "")
            {
                Log.GrabaLinea("No se indicó FechaLote en la sección Parms del ini");
                Console.WriteLine("No se indicó FechaLote en la sección Parms del ini");
                Console.ReadLine();
                return false;
            }
            // Convert.ToDateTime parses using the current culture, so FechaLote must be written in
            // a form that culture accepts.
            Fecha = Convert.ToDateTime(sFecha);
            Descripcion = variosArch.IniRead("DescripcionLote", "Parms").Trim();
            if (Descripcion == "")
            {
                Log.GrabaLinea("No se indicó DescripcionLote en la sección Parms del ini");
                Console.WriteLine("No se indicó DescripcionLote en la sección Parms del ini");
                Console.ReadLine();
                return false;
            }
            archivoPDF = variosArch.IniRead("ArchivoRecibos", "Parms").Trim();
            if (archivoPDF == "")
            {
                Log.GrabaLinea("No se indicó ArchivoRecibos en la sección Parms del ini");
                Console.WriteLine("No se indicó ArchivoRecibos en la sección Parms del ini");
                Console.ReadLine();
                return false;
            }
            if (variosArch.IniRead("AgregaDatosDeTransf", "Parms").Trim() == "S")
            {
                agregaDatosTrans = true;
            }
            else
            {
                agregaDatosTrans = false;
            }
            archivoCSV = variosArch.IniRead("TablaCtasBancarias", "Parms").Trim();
            numTransf = variosArch.IniRead("NumTransf", "Parms").Trim();
            URL = variosArch.IniRead("URL", "Parms").Trim();
            if (URL == "")
            {
                Log.GrabaLinea("No se indicó URL en la sección Parms del ini");
                Console.WriteLine("No se indicó URL en la sección Parms del ini");
                Console.ReadLine();
                return false;
            }
            if (variosArch.IniRead("RectanguloIdFuncCoordX", "Parms").Trim() == "")
            {
                Log.GrabaLinea("No se indicó RectanguloIdFuncCoordX en la sección Parms del ini");
                Console.WriteLine("No se indicó RectanguloIdFuncCoordX en la sección Parms del ini");
                Console.ReadLine();
                return false;
            }
            recFuncPosX = Convert.ToInt32(variosArch.IniRead("RectanguloIdFuncCoordX", "Parms"));
            if (variosArch.IniRead("RectanguloIdFuncCoordY", "Parms").Trim() == "")
            {
                Log.GrabaLinea("No se indicó RectanguloIdFuncCoordY en la sección Parms del ini");
                Console.WriteLine("No se indicó RectanguloIdFuncCoordY en la sección Parms del ini");
                Console.ReadLine();
                return false;
            }
            recFuncPosY = Convert.ToInt32(variosArch.IniRead("RectanguloIdFuncCoordY", "Parms"));
            if (variosArch.IniRead("RectanguloIdFuncAncho", "Parms").Trim() == "")
            {
                Log.GrabaLinea("No se indicó RectanguloIdFuncAncho en la sección Parms del ini");
                Console.WriteLine("No se indicó RectanguloIdFuncAncho en la sección Parms del ini");
                Console.ReadLine();
                return false;
            }
            recFuncAncho = Convert.ToInt32(variosArch.IniRead("RectanguloIdFuncAncho", "Parms"));
            if (variosArch.IniRead("RectanguloIdFuncAlto", "Parms").Trim() == "")
            {
                Log.GrabaLinea("No se indicó RectanguloIdFuncAlto en la sección Parms del ini");
                Console.WriteLine("No se indicó RectanguloIdFuncAlto en la sección Parms del ini");
                Console.ReadLine();
                return false;
            }
            recFuncAlto = Convert.ToInt32(variosArch.IniRead("RectanguloIdFuncAlto", "Parms"));

            // Optional first-page rectangle; Iniciar uses it only when all four values end up
            // non-zero.
            if (variosArch.IniRead("RectanguloIdFuncCoordX_PH", "Parms").Trim() != "")
            {
                recFuncPosX_ph = Convert.ToInt32(variosArch.IniRead("RectanguloIdFuncCoordX_PH", "Parms"));
            }
            if (variosArch.IniRead("RectanguloIdFuncCoordY_PH", "Parms").Trim() != "")
            {
                recFuncPosY_ph = Convert.ToInt32(variosArch.IniRead("RectanguloIdFuncCoordY_PH", "Parms"));
            }
            if (variosArch.IniRead("RectanguloIdFuncAncho_PH", "Parms").Trim() != "")
            {
                recFuncAncho_ph = Convert.ToInt32(variosArch.IniRead("RectanguloIdFuncAncho_PH", "Parms"));
            }
            if (variosArch.IniRead("RectanguloIdFuncAlto_PH", "Parms").Trim() != "")
            {
                recFuncAlto_ph = Convert.ToInt32(variosArch.IniRead("RectanguloIdFuncAlto_PH", "Parms"));
            }
            // Only "S" enables digit-only IDs; any other value keeps the default false.
            if (variosArch.IniRead("SoloNumerosEnIdFunc", "Parms") == "S")
            {
                soloNumEnIdEmpleado = true;
            }
            if (variosArch.IniRead("BuscarAPartirDe", "Parms").Trim() == "")
            {
                buscarAPartirDe = "";
            }
            else
            {
                string buscarA = variosArch.IniRead("BuscarAPartirDe", "Parms");
                if (buscarA.IndexOf("#|#", 1) > 0)
                {
                    int p2 = buscarA.IndexOf("#|#", 1); // al principio del texto recién empieza a partir del segundo caracter porque el texto debe tener al menos un caracter, de lo contrario se estaría buscando una cadena vacía.
                    buscarAPartirDe = buscarA.Substring(3, p2 - 3); //se extrae lo que hay entre '#|#'  y  '#|#' que debe tener mínimo un caracter
                }
                else
                {
                    buscarAPartirDe = variosArch.IniRead("BuscarAPartirDe", "Parms");
                }
            }
            if (variosArch.IniRead("CantDeCaracteres", "Parms").Trim() != "")
            {
                cantCaracteres = string.IsNullOrEmpty(variosArch.IniRead("CantDeCaracteres", "Parms")) ? 0 : Convert.ToInt32(variosArch.IniRead("CantDeCaracteres", "Parms"));
            }
            // Cover rectangles are optional; keys left blank keep their zero defaults, which
            // disables that rectangle.
            if (variosArch.IniRead("RectanguloBorrar1CoordX", "Parms").Trim() != "")
            {
                recBorrarPosX1 = Convert.ToInt32(variosArch.IniRead("RectanguloBorrar1CoordX", "Parms"));
            }
            if (variosArch.IniRead("RectanguloBorrar1CoordY", "Parms").Trim() != "")
            {
                recBorrarPosY1 = Convert.ToInt32(variosArch.IniRead("RectanguloBorrar1CoordY", "Parms"));
            }
            if (variosArch.IniRead("RectanguloBorrar1Alto", "Parms").Trim() != "")
            {
                recBorrarAlto1 = Convert.ToInt32(variosArch.IniRead("RectanguloBorrar1Alto", "Parms"));
            }
            if (variosArch.IniRead("RectanguloBorrar1Ancho", "Parms").Trim() != "")
            {
                recBorrarAncho1 = Convert.ToInt32(variosArch.IniRead("RectanguloBorrar1Ancho", "Parms"));
            }
            if (variosArch.IniRead("RectanguloBorrar2CoordX", "Parms").Trim() != "")
            {
                recBorrarPosX2 = Convert.ToInt32(variosArch.IniRead("RectanguloBorrar2CoordX", "Parms"));
            }
            if (variosArch.IniRead("RectanguloBorrar2CoordY", "Parms").Trim() != "")
            {
                recBorrarPosY2 = Convert.ToInt32(variosArch.IniRead("RectanguloBorrar2CoordY", "Parms"));
            }
            if (variosArch.IniRead("RectanguloBorrar2Alto", "Parms").Trim() != "")
            {
                recBorrarAlto2 = Convert.ToInt32(variosArch.IniRead("RectanguloBorrar2Alto", "Parms"));
            }
            if (variosArch.IniRead("RectanguloBorrar2Ancho", "Parms").Trim() != "")
            {
                recBorrarAncho2 = Convert.ToInt32(variosArch.IniRead("RectanguloBorrar2Ancho", "Parms"));
            }
            // Unlike dialog mode, there are no defaults here; when transfer data is off and the
            // key is blank, the position stays 0.
            if (variosArch.IniRead("AgregaDatosDeTransfCoordX", "Parms").Trim() == "")
            {
                if (agregaDatosTrans)
                {
                    Log.GrabaLinea("No se indicó AgregaDatosDeTransfCoordX en la sección Parms del ini");
                    Console.WriteLine("No se indicó AgregaDatosDeTransfCoordX en la sección Parms del ini");
                    Console.ReadLine();
                    return false;
                }
            }
            else
            {
                lineaPosX = Convert.ToInt32(variosArch.IniRead("AgregaDatosDeTransfCoordX", "Parms"));
            }
            if (variosArch.IniRead("AgregaDatosDeTransfCoordY", "Parms").Trim() == "")
            {
                if (agregaDatosTrans)
                {
                    Log.GrabaLinea("No se indicó AgregaDatosDeTransfCoordY en la sección Parms del ini");
                    Console.WriteLine("No se indicó AgregaDatosDeTransfCoordY en la sección Parms del ini");
                    Console.ReadLine();
                    return false;
                }
            }
            else
            {
                lineaPosY = Convert.ToInt32(variosArch.IniRead("AgregaDatosDeTransfCoordY", "Parms"));
            }
            lineaNomFuente = variosArch.IniRead("AgregaDatosDeTransfNomFuente", "Parms").Trim();
            if (agregaDatosTrans)
            {
                if (lineaNomFuente == "")
                {
                    Log.GrabaLinea("No se indicó AgregaDatosDeTransfNomFuente en la sección Parms del ini");
                    Console.WriteLine("No se indicó AgregaDatosDeTransfNomFuente en la sección Parms del ini");
                    Console.ReadLine();
                    return false;
                }
            }
            if (variosArch.IniRead("AgregaDatosDeTransfTamFuente", "Parms").Trim() == "")
            {
                if (agregaDatosTrans)
                {
                    Log.GrabaLinea("No se indicó AgregaDatosDeTransfTamFuente en la sección Parms del ini");
                    Console.WriteLine("No se indicó AgregaDatosDeTransfTamFuente en la sección Parms del ini");
                    Console.ReadLine();
                    return false;
                }
            }
            else
            {
                lineaTamanioFuente = Convert.ToInt32(variosArch.IniRead("AgregaDatosDeTransfTamFuente", "Parms"));
            }
            // "S" keeps the split files unpublished and opens their folder instead.
            if (variosArch.IniRead("DividirPDFsinPublicar", "Parms").Trim() == "S")
            {
                noSubirPDF = true;
            }
            else
            {
                noSubirPDF = false;
            }
            if ((variosArch.IniRead("TipoDeHojaPDF", "Parms").Trim() == "") || (variosArch.IniRead("TipoDeHojaPDF", "Parms").Trim() == "A4"))
            {
                anchoHojaPDF = 210;
            }
            else
            {
                anchoHojaPDF = 216;
            }
            if (variosArch.IniRead("PdfOrientacion", "Parms").Trim() == "")
            {
                pdfOrientacion = "Vertical";
            }
            else
            {
                pdfOrientacion = variosArch.IniRead("PdfOrientacion", "Parms").Trim();
            }
            // The ini is deleted only after a complete successful read, so one file drives a
            // single run; on any earlier failure it is left in place.
            File.Delete(archivoIni);
            return true;
        }
    }
}
