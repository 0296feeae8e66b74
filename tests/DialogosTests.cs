/*
 * Drives the Principal and Preferencias dialogs by control name and checks the PublicaPDF.ini they
 * share in the program folder. Ayuda.AlAbrir is registered before the blocking call that shows the
 * form, so the typing and clicks run at the first idle moment once the form is open. Each test
 * rewrites the ini first.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PublicaPDF.Tests
{
    public class DialogosTests
    {
        string ini = Path.Combine(Varios.GetAppPath(), "PublicaPDF.ini");

        [Fact]
        public void PrincipalConfirmaYCorreConLasPreferencias()
        {
            // Preference keys use the RecFun names; with noSubirPDF=S the test expects only the
            // split files, in a new TempSubirFTP folder.
            File.WriteAllLines(ini, new[] { "[Parms]", "URL=http://localhost/portal", "noSubirPDF=S", "RecFunPosX=15",
                "RecFunPosY=25", "RecFunAncho=100", "RecFunAlto=8", "BuscarAPartirDe=Funcionario:" });
            string pdf = Ayuda.CreaPDF("Funcionario: 101", "Funcionario: 202");
            Ayuda.AlAbrir("Principal", f =>
            {
                Ayuda.Control<TextBox>(f, "txtEmpresa").Text = "ACME";
                Ayuda.Control<TextBox>(f, "txtUsuario").Text = "ana";
                Ayuda.Control<TextBox>(f, "txtPassword").Text = "secreto";
                Ayuda.Control<TextBox>(f, "txtDescripcion").Text = "Sueldos";
                Ayuda.Control<TextBox>(f, "txtArchivoPDF").Text = pdf;
                Ayuda.Control<Button>(f, "btnConfirmar").PerformClick();
            });
            // An empty argument makes Proceso open Principal.
            string carpeta = Ayuda.Corre(() => new Proceso().Iniciar(""));
            Assert.Equal(new[] { "101.pdf", "202.pdf" }, Directory.GetFiles(carpeta).Select(Path.GetFileName).OrderBy(n => n));
            VariosArchivos preferencias = new VariosArchivos();
            preferencias.IniFile(ini);
            // After confirming, the test expects Empresa and the PDF path saved, AgregaDatosTrans
            // written as N, and the password nowhere in the file.
            Assert.Equal("ACME", preferencias.IniRead("Empresa", "Parms"));
            Assert.Equal(pdf, preferencias.IniRead("ArchivoPDF", "Parms"));
            Assert.Equal("N", preferencias.IniRead("AgregaDatosTrans", "Parms"));
            Assert.DoesNotContain("secreto", File.ReadAllText(ini));
        }

        [Fact]
        public void PreferenciasGrabaAlAceptarYNoAlCancelar()
        {
            // Seeded so the Cancel step below has known content to compare with.
            File.WriteAllLines(ini, new[] { "[Parms]", "URL=http://antes" });
            Ayuda.AlAbrir("Preferencias", f =>
            {
                Ayuda.Control<TextBox>(f, "txtURL").Text = "http://localhost/portal";
                Ayuda.Control<TextBox>(f, "txtRecFunAlto").Text = "8";
                Ayuda.Control<CheckBox>(f, "cBNumIdEmpleado").Checked = true;
                Ayuda.Control<ComboBox>(f, "cmbPdfOrientacion").Text = "Horizontal";
                Ayuda.Control<Button>(f, "btnAceptar").PerformClick();
            });
            // ShowDialog returns once the handler's Aceptar click closes the form.
            new Preferencias().ShowDialog();
            string grabado = File.ReadAllText(ini);
            Assert.Contains("URL=http://localhost/portal", grabado);
            Assert.Contains("RecFunAlto=8", grabado);
            Assert.Contains("NumIdEmpleado=S", grabado);
            Assert.Contains("PdfOrientacion=Horizontal", grabado);

            // The second opening checks that the form loads the saved URL and that Cancel leaves
            // the file's text unchanged.
            string leido = null;
            Ayuda.AlAbrir("Preferencias", f =>
            {
                leido = Ayuda.Control<TextBox>(f, "txtURL").Text;
                Ayuda.Control<TextBox>(f, "txtURL").Text = "http://otra";
                Ayuda.Control<Button>(f, "btnCancelar").PerformClick();
            });
            new Preferencias().ShowDialog();
            Assert.Equal("http://localhost/portal", leido);
            Assert.Equal(grabado, File.ReadAllText(ini));
        }
    }
}
