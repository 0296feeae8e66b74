/*
 * Reads and stamps one PDF whose path is kept from construction: PdfPig reads its text, and
 * iTextSharp counts, copies and stamps its pages. getIdFuncionario turns a millimetre rectangle
 * into text, extraerPagina copies a page range to a new file, dibujarRectangulo stamps a rectangle
 * into a fresh temp file and AgregaLinea stamps a line of text over the file itself. These four
 * catch any exception into an MError with codigo 1 and leave codigo at 0 on success. Each opens
 * the file anew, so they need no particular order of calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Util;

namespace PublicaPDF
{
    /// <summary>
    /// Operations on one PDF file. Millimetres are measured from the top-left corner of the page
    /// as it is seen.
    /// </summary>
    class PDF
    {
        /// <summary>
        /// codigo keeps its default 0 and descripcion stays null on success; the catch blocks set 1
        /// and a message naming the page or file.
        /// </summary>
        public class MError
        {
            public int codigo;
            public string descripcion;
        }

        string archivo;

        public PDF(string archivo)
        {
            this.archivo = archivo;
        }

        /// <summary>
        /// Exceptions reach the caller here; no MError is returned.
        /// </summary>
        public int cantPaginas()
        {
            PdfReader lector = new PdfReader(archivo);
            int cant = lector.NumberOfPages;
            lector.Close();
            return cant;
        }
        /// <summary>
        /// The text of the letters whose centre lies in the rectangle, line by line from the top.
        /// Points per mm come from the side of the sheet that anchoHoja measures: the page's width
        /// when "Vertical", its height when "Horizontal".
        /// </summary>
        public MError getIdFuncionario(int pagina, int x, int y, int ancho, int alto, string orientacion, int anchoHoja, string buscarAPartirDe, int cantCaracteres, out string idFunc)
        {
            MError Error = new MError();
            idFunc = "";
            try
            {
                using (UglyToad.PdfPig.PdfDocument documento = UglyToad.PdfPig.PdfDocument.Open(archivo))
                {
                    Page pag = documento.GetPage(pagina);
                    // Points per mm: a 595-point-wide portrait page with anchoHoja 210 gives about
                    // 2.83.
                    double escala = (orientacion == "Horizontal" ? pag.Height : pag.Width) / anchoHoja;
                    double izquierda = x * escala;
                    // PDF y grows upward from the bottom, so the top edge is the height less the
                    // offset: 842 - 25 × 2.83 ≈ 771 points.
                    double arriba = pag.Height - y * escala;
                    // A letter counts when its centre is inside the rectangle or on an edge.
                    List<Letter> letras = pag.Letters.Where(l => l.BoundingBox.Centroid.X >= izquierda && l.BoundingBox.Centroid.X <= izquierda + ancho * escala
                        && l.BoundingBox.Centroid.Y <= arriba && l.BoundingBox.Centroid.Y >= arriba - alto * escala).ToList();
                    // A word whose baseline lies more than half its height lower starts a new line.
                    List<List<Word>> lineas = new List<List<Word>>();
                    foreach (Word palabra in DefaultWordExtractor.Instance.GetWords(letras).OrderByDescending(p => p.Letters[0].StartBaseLine.Y))
                    {
                        List<Word> linea = lineas.LastOrDefault();
                        if (linea == null || linea[0].Letters[0].StartBaseLine.Y - palabra.Letters[0].StartBaseLine.Y > palabra.BoundingBox.Height / 2)
                        {
                            linea = new List<Word>();
                            lineas.Add(linea);
                        }
                        linea.Add(palabra);
                    }
                    // Words in a line run left to right joined by spaces, and lines join with
                    // "\n"; no letters gives "".
                    string texto = string.Join("\n", lineas.Select(l => string.Join(" ", l.OrderBy(p => p.BoundingBox.Left).Select(p => p.Text))));
                    // When set, only what follows its first ordinal match is kept, or "" when it
                    // is absent: "Funcionario: 101" with "Funcionario:" gives " 101".
                    if (buscarAPartirDe != "")
                    {
                        int pos = texto.IndexOf(buscarAPartirDe, StringComparison.Ordinal);
                        texto = pos < 0 ? "" : texto.Substring(pos + buscarAPartirDe.Length);
                    }
                    // Zero or less means no limit. Leading spaces go first so they don't use up
                    // the count: " 202-A" with 4 gives "202-"; a "\n" counts as one character.
                    if (cantCaracteres > 0)
                    {
                        texto = texto.TrimStart(' ');
                        if (texto.Length > cantCaracteres)
                        {
                            texto = texto.Substring(0, cantCaracteres);
                        }
                    }
                    // Only the ends are trimmed, so "101\nA" keeps its inner break.
                    idFunc = texto.Trim();
                }
            }
            catch (Exception ex)
            {
                Error.codigo = 1;
                Error.descripcion = "Error al leer la página " + pagina + " del archivo '" + archivo + "': " + ex.Message;
            }
            return Error;
        }
        /// <summary>
        /// Writes pages pagInic to pagFin, both included, to the new PDF archivoDestino.
        /// </summary>
        public MError extraerPagina(string archivoDestino, int pagInic, int pagFin)
        {
            MError Error = new MError();
            try
            {
                PdfReader lector = new PdfReader(archivo);
                // Pages count from 1; an empty, reversed or too-long range ends in the catch
                // below.
                if (pagInic < 1 || pagFin > lector.NumberOfPages || pagInic > pagFin)
                {
                    throw new ArgumentOutOfRangeException("pagInic", "El archivo no tiene las páginas " + pagInic + " a " + pagFin);
                }
                Document documento = new Document(lector.GetPageSizeWithRotation(pagInic));
                // Replaces any file already at archivoDestino.
                using (FileStream salida = new FileStream(archivoDestino, FileMode.Create))
                {
                    // The writer is attached before Open, as iTextSharp requires.
                    PdfCopy copia = new PdfCopy(documento, salida);
                    documento.Open();
                    for (int i = pagInic; i <= pagFin; i++)
                    {
                        copia.AddPage(copia.GetImportedPage(lector, i));
                    }
                    documento.Close();
                }
                lector.Close();
            }
            catch (Exception ex)
            {
                Error.codigo = 1;
                Error.descripcion = "Error al grabar las páginas " + pagInic + " a " + pagFin + " en '" + archivoDestino + "': " + ex.Message;
            }
            return Error;
        }
        /// <summary>
        /// Draws the rectangle on every page into a new file in the temp folder, whose path comes
        /// back in archivoSalida. The source file stays as it is.
        /// </summary>
        public MError dibujarRectangulo(int x, int y, int ancho, int alto, bool borde, bool relleno, out string archivoSalida)
        {
            MError Error = new MError();
            // 72 points per inch over 25.4 mm per inch: about 2.835 points per mm, fixed rather
            // than taken from the page size.
            float puntos = 72f / 25.4f;
            // Set before the try, so the path comes back even on failure; the GUID makes the name
            // unique per call.
            archivoSalida = Varios.GetTempPath() + Guid.NewGuid().ToString("N") + ".pdf";
            try
            {
                PdfReader lector = new PdfReader(archivo);
                using (FileStream salida = new FileStream(archivoSalida, FileMode.Create))
                {
                    PdfStamper estampador = new PdfStamper(lector, salida);
                    for (int i = 1; i <= lector.NumberOfPages; i++)
                    {
                        PdfContentByte contenido = estampador.GetOverContent(i);
                        contenido.SetColorFill(BaseColor.White);
                        contenido.SetColorStroke(BaseColor.Black);
                        // Rectangle takes the lower-left corner: y 60 and alto 20 on an 842-point
                        // page give a bottom edge at 842 - 80 × 2.835 ≈ 615.
                        contenido.Rectangle(x * puntos, lector.GetPageSizeWithRotation(i).Height - (y + alto) * puntos, ancho * puntos, alto * puntos);
                        if (borde && relleno)
                        {
                            contenido.FillStroke();
                        }
                        else if (relleno)
                        {
                            contenido.Fill();
                        }
                        else if (borde)
                        {
                            contenido.Stroke();
                        }
                        else
                        {
                            // With neither flag the path is discarded unpainted.
                            contenido.NewPath();
                        }
                    }
                    // Closing the stamper writes the output before the stream is disposed.
                    estampador.Close();
                }
                lector.Close();
            }
            catch (Exception ex)
            {
                Error.codigo = 1;
                Error.descripcion = "Error al dibujar el rectángulo en '" + archivo + "': " + ex.Message;
            }
            return Error;
        }
        /// <summary>
        /// Writes the text on every page, its baseline starting at x, y, and saves the file under
        /// its own name.
        /// </summary>
        public MError AgregaLinea(string texto, string nomFuente, int tamFuente, int x, int y)
        {
            MError Error = new MError();
            float puntos = 72f / 25.4f;
            try
            {
                // Read into memory first because the FileMode.Create stream below truncates the
                // same path.
                PdfReader lector = new PdfReader(File.ReadAllBytes(archivo));
                Font fuente = new Font(GetFont(nomFuente).BaseFont, tamFuente);
                using (FileStream salida = new FileStream(archivo, FileMode.Create))
                {
                    PdfStamper estampador = new PdfStamper(lector, salida);
                    for (int i = 1; i <= lector.NumberOfPages; i++)
                    {
                        // y places the baseline from the top: y 100 on an 842-point page gives 842
                        // - 283.5 ≈ 558.5 points from the bottom. Left-aligned, no rotation.
                        ColumnText.ShowTextAligned(estampador.GetOverContent(i), Element.ALIGN_LEFT, new Phrase(texto, fuente), x * puntos, lector.GetPageSizeWithRotation(i).Height - y * puntos, 0);
                    }
                    estampador.Close();
                }
            }
            catch (Exception ex)
            {
                Error.codigo = 1;
                Error.descripcion = "Error al agregar la línea en '" + archivo + "': " + ex.Message;
            }
            return Error;
        }
        /// <summary>
        /// The font of that name, or null when there is none. The system's fonts are registered
        /// when a name is not registered yet.
        /// </summary>
        public static Font GetFont(string nombre)
        {
            // Scanning the system font folders fills FontFactory's shared registry, so later calls
            // find those names; a name that stays unknown rescans on every call.
            if (!FontFactory.IsRegistered(nombre))
            {
                FontFactory.RegisterDirectories();
            }
            Font fuente = FontFactory.GetFont(nombre);
            // An unknown name comes back without a BaseFont and is reported as null.
            if (fuente.BaseFont == null)
            {
                return null;
            }
            return fuente;
        }
    }
}
