using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PublicaPDF.Tests
{
    /// <summary>
    /// Test helpers: PDFs made on the fly and batch runs through Proceso.
    /// </summary>
    static class Ayuda
    {
        /// <summary>
        /// A PDF of A4 pages. Line i of each page has its baseline at 20 mm from the left and
        /// 30 + 10 i mm from the top, in Helvetica 12.
        /// </summary>
        public static string CreaPDF(params string[] paginas)
        {
            string archivo = Path.Combine(Carpeta(), "recibos.pdf");
            Document documento = new Document(PageSize.A4);
            using (FileStream salida = new FileStream(archivo, FileMode.Create))
            {
                PdfWriter escritor = PdfWriter.GetInstance(documento, salida);
                documento.Open();
                foreach (string pagina in paginas)
                {
                    string[] lineas = pagina.Split('\n');
                    for (int i = 0; i < lineas.Length; i++)
                    {
                        ColumnText.ShowTextAligned(escritor.DirectContent, Element.ALIGN_LEFT, new Phrase(lineas[i], FontFactory.GetFont("Helvetica", 12)), Mm(20), PageSize.A4.Height - Mm(30 + 10 * i), 0);
                    }
                    escritor.PageEmpty = false;
                    documento.NewPage();
                }
                documento.Close();
            }
            return archivo;
        }

        public static float Mm(float mm)
        {
            return mm * 72f / 25.4f;
        }

        public static string Carpeta()
        {
            string carpeta = Path.Combine(Path.GetTempPath(), "PublicaPDFTest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(carpeta);
            return carpeta;
        }

        /// <summary>
        /// Runs a batch ini through Proceso.Iniciar: the given keys first, then defaults for the
        /// rest (rectangle 15, 25, 100, 8 around line 0, BuscarAPartirDe=Funcionario:, publishing
        /// off). Returns the run's new TempSubirFTP folder, or null.
        /// </summary>
        public static string Lote(string pdf, params string[] claves)
        {
            string ini = Path.Combine(Path.GetDirectoryName(pdf), "lote.ini");
            File.WriteAllLines(ini, new[] { "[Parms]" }.Concat(claves).Concat(new[] {
                "Empresa=ACME", "Usuario=ana", "Password=secreto", "FechaLote=2026/11/30",
                "DescripcionLote=Sueldos noviembre", "ArchivoRecibos=" + pdf, "URL=http://localhost/portal",
                "RectanguloIdFuncCoordX=15", "RectanguloIdFuncCoordY=25", "RectanguloIdFuncAncho=100",
                "RectanguloIdFuncAlto=8", "BuscarAPartirDe=Funcionario:", "DividirPDFsinPublicar=S" }));
            return Corre(() => new Proceso().Iniciar(ini));
        }

        /// <summary>
        /// Runs a start of Proceso in its own second (the output folder is named by the second)
        /// with no console input, and returns the TempSubirFTP folder it made, or null.
        /// </summary>
        public static string Corre(Action inicio)
        {
            Console.SetIn(new StringReader(""));
            List<string> antes = Directory.GetDirectories(Path.GetTempPath(), "TempSubirFTP*").ToList();
            Thread.Sleep(1000);
            inicio();
            return Directory.GetDirectories(Path.GetTempPath(), "TempSubirFTP*").Except(antes).SingleOrDefault();
        }

        /// <summary>
        /// Once the form of that name is open and idle, hands it to accion.
        /// </summary>
        public static void AlAbrir(string formulario, Action<Form> accion)
        {
            EventHandler alInactivo = null;
            alInactivo = (s, e) =>
            {
                Form abierto = Application.OpenForms[formulario];
                if (abierto != null)
                {
                    Application.Idle -= alInactivo;
                    accion(abierto);
                }
            };
            Application.Idle += alInactivo;
        }

        public static T Control<T>(Form formulario, string nombre) where T : System.Windows.Forms.Control
        {
            return (T)formulario.Controls.Find(nombre, true).Single();
        }

        public static string UltimaLineaDelLog()
        {
            return File.ReadAllLines(Path.Combine(Varios.GetAppPath(), "PublicaPDF.log")).Last();
        }

        public static int Paginas(string pdf)
        {
            using (UglyToad.PdfPig.PdfDocument documento = UglyToad.PdfPig.PdfDocument.Open(pdf))
            {
                return documento.NumberOfPages;
            }
        }
    }
}
