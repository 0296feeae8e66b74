/*
 * Runs whole batches through Ayuda.Lote, which writes a batch ini beside a generated PDF, runs
 * Proceso on it and returns the new TempSubirFTP folder. Keys a test passes are written before the
 * defaults, and IniRead takes the first matching key, so the test's value wins. The tests cover
 * splitting by employee number, refused runs and their log line, the id rules, the transfer line
 * with an erased area, and publishing.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace PublicaPDF.Tests
{
    public class ProcesoTests
    {
        [Fact]
        public void LoteDivideElPDFPorFuncionario()
        {
            string pdf = Ayuda.CreaPDF("Funcionario: 101", "Funcionario: 101", "Funcionario: 202");
            string carpeta = Ayuda.Lote(pdf);
            Assert.Equal(2, Ayuda.Paginas(Path.Combine(carpeta, "101.pdf")));
            Assert.Equal(1, Ayuda.Paginas(Path.Combine(carpeta, "202.pdf")));
            Assert.Equal(2, Directory.GetFiles(carpeta).Length);
            // After a successful run the test expects the batch ini to be gone.
            Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(pdf), "*.ini"));

            // Pages before the first number go into the first employee's file.
            carpeta = Ayuda.Lote(Ayuda.CreaPDF("Portada", "Funcionario: 101", "Funcionario: 202"));
            Assert.Equal(2, Ayuda.Paginas(Path.Combine(carpeta, "101.pdf")));
        }

        [Fact]
        public void LoteSinEmpresaNoCorreYDejaElIni()
        {
            string pdf = Ayuda.CreaPDF("Funcionario: 101");
            // The empty Empresa comes before the default one and wins, so the run is refused: no
            // folder, a log line and the ini left in place.
            string carpeta = Ayuda.Lote(pdf, "Empresa=");
            Assert.Null(carpeta);
            Assert.EndsWith("No se indicó Empresa en la sección Parms del ini", Ayuda.UltimaLineaDelLog());
            Assert.Single(Directory.GetFiles(Path.GetDirectoryName(pdf), "*.ini"));
        }

        [Fact]
        public void ReglasDelNumeroDeFuncionario()
        {
            // Page 1 reads the _PH rectangle (line 2), page 2 has no number and joins 101, page 3
            // reads the main rectangle (line 0): 4 characters "202-" then only the digits.
            string pdf = Ayuda.CreaPDF("Funcionario: 999\n\nFuncionario: 101-A", "Sin número", "Funcionario: 202-A\n\nFuncionario: 888");
            string carpeta = Ayuda.Lote(pdf, "SoloNumerosEnIdFunc=S", "CantDeCaracteres=4", "RectanguloIdFuncCoordX_PH=15",
                "RectanguloIdFuncCoordY_PH=45", "RectanguloIdFuncAncho_PH=100", "RectanguloIdFuncAlto_PH=8");
            Assert.Equal(new[] { "101.pdf", "202.pdf" }, Directory.GetFiles(carpeta).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(2, Ayuda.Paginas(Path.Combine(carpeta, "101.pdf")));
        }

        [Fact]
        public void NumeroEnDosLineasDaNombresSinSaltos()
        {
            string pdf = Ayuda.CreaPDF("Funcionario: 101\nA", "Funcionario: 202\nB");
            string carpeta = Ayuda.Lote(pdf, "RectanguloIdFuncAlto=18");
            Assert.Equal(new[] { "101A.pdf", "202B.pdf" }, Directory.GetFiles(carpeta).Select(Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void LineaDeTransferenciaYAreaBorrada()
        {
            string pdf = Ayuda.CreaPDF("Funcionario: 101", "Funcionario: 202");
            string tabla = Path.Combine(Path.GetDirectoryName(pdf), "cuentas.csv");
            File.WriteAllLines(tabla, new[] { "101;CTA-101", "202;CTA-202;" });
            string carpeta = Ayuda.Lote(pdf, "AgregaDatosDeTransf=S", "TablaCtasBancarias=" + tabla, "NumTransf=T-77",
                "AgregaDatosDeTransfCoordX=20", "AgregaDatosDeTransfCoordY=100", "AgregaDatosDeTransfNomFuente=Helvetica",
                "AgregaDatosDeTransfTamFuente=10", "RectanguloBorrar1CoordX=10", "RectanguloBorrar1CoordY=60",
                "RectanguloBorrar1Ancho=50", "RectanguloBorrar1Alto=20");
            using (UglyToad.PdfPig.PdfDocument documento = UglyToad.PdfPig.PdfDocument.Open(Path.Combine(carpeta, "202.pdf")))
            {
                UglyToad.PdfPig.Content.Page pagina = documento.GetPage(1);
                // The stamped line gives the employee's account followed by the transfer number.
                Assert.Contains("CTA-202 T-77", pagina.Text);
                // The erase rectangle is the page's only filled path, painted white (1, 1, 1).
                UglyToad.PdfPig.Graphics.PdfPath area = pagina.Paths.Single(p => p.IsFilled);
                Assert.Equal("(1, 1, 1)", area.FillColor.ToRGBValues().ToString());
                UglyToad.PdfPig.Core.PdfRectangle borde = area.GetBoundingRectangle().Value;
                // Left edge at 10 mm, bottom edge at 60 + 20 mm from the top, width 50 mm, each
                // within 0.1 point.
                Assert.Equal(Ayuda.Mm(10), borde.Left, 0.1);
                Assert.Equal(pagina.Height - Ayuda.Mm(80), borde.Bottom, 0.1);
                Assert.Equal(Ayuda.Mm(50), borde.Width, 0.1);
            }
        }

        [Fact]
        public void ErroresDeLaLineaDeTransferencia()
        {
            string pdf = Ayuda.CreaPDF("Funcionario: 101", "Funcionario: 202");
            string tabla = Path.Combine(Path.GetDirectoryName(pdf), "cuentas.csv");
            // The table leaves out 202, so that page's account can't be found.
            File.WriteAllLines(tabla, new[] { "101;CTA-101" });
            string[] transferencia = { "AgregaDatosDeTransf=S", "TablaCtasBancarias=" + tabla, "NumTransf=T-77",
                "AgregaDatosDeTransfCoordX=20", "AgregaDatosDeTransfCoordY=100", "AgregaDatosDeTransfTamFuente=10" };

            string carpeta = Ayuda.Lote(pdf, transferencia.Concat(new[] { "AgregaDatosDeTransfNomFuente=Helvetica" }).ToArray());
            Assert.EndsWith("Falta incluir el funcionario '202' en la tabla de cuentas bancarias", Ayuda.UltimaLineaDelLog());

            // With an unknown font the test expects no new folder.
            carpeta = Ayuda.Lote(pdf, transferencia.Concat(new[] { "AgregaDatosDeTransfNomFuente=NoExiste" }).ToArray());
            Assert.EndsWith("No se encontró la fuente 'NoExiste'", Ayuda.UltimaLineaDelLog());
            Assert.Null(carpeta);
        }

        [Fact]
        public void PublicaElLote()
        {
            // The publish folder for this company and batch date is emptied first so the listing
            // sees only this run.
            string publicados = Path.Combine(Varios.GetAppPath(), "publicados", "ACME", "2026-11-30");
            if (Directory.Exists(publicados))
            {
                Directory.Delete(publicados, true);
            }
            string pdf = Ayuda.CreaPDF("Funcionario: 101", "Funcionario: 101", "Funcionario: 202");
            // With DividirPDFsinPublicar=N the batch publishes: the test expects no TempSubirFTP
            // folder left, the files under the publish folder, no reuploader.ini and a
            // reuploader.txt report without the password.
            string carpeta = Ayuda.Lote(pdf, "DividirPDFsinPublicar=N");
            Assert.Null(carpeta);
            Assert.Equal(new[] { "101.pdf", "202.pdf" }, Directory.GetFiles(publicados).Select(Path.GetFileName).OrderBy(n => n));
            Assert.False(File.Exists(Path.Combine(Varios.GetAppPath(), "reuploader.ini")));
            string reporte = File.ReadAllText(Path.Combine(Varios.GetAppPath(), "reuploader.txt"));
            Assert.Contains("Lote: Sueldos noviembre 2026/11/30", reporte);
            Assert.DoesNotContain("secreto", reporte);
        }
    }
}
