/*
 * Checks IniRead and IniWrite on a real file in a fresh temp folder, and the parsing of the
 * bank-account table.
 */
using System.Collections;
using System.IO;
using Xunit;

namespace PublicaPDF.Tests
{
    public class VariosArchivosTests
    {
        [Fact]
        public void IniReadEIniWrite()
        {
            string ruta = Path.Combine(Ayuda.Carpeta(), "prueba.ini");
            VariosArchivos ini = new VariosArchivos();
            ini.IniFile(ruta);
            // The file doesn't exist yet, which reads as "".
            Assert.Equal("", ini.IniRead("URL", "Parms"));
            // The section matches [parms] without regard to case, spaces around key and value are
            // dropped, and URL under [Otra] is not seen.
            File.WriteAllLines(ruta, new[] { "[Otra]", "URL=no", "", "[parms]", " url =  http://x  ", "; nota", "", "[Fin]" });
            Assert.Equal("http://x", ini.IniRead("URL", "Parms"));
            Assert.Equal("", ini.IniRead("Empresa", "Parms"));
            ini.IniWrite("URL", "http://y", "Parms");
            ini.IniWrite("Empresa", "ACME", "Parms");
            ini.IniWrite("Clave", "1", "Nueva");
            // URL is rewritten in place, Empresa goes after the section's last non-empty line (";
            // nota") and before the blank line, and [Nueva] is appended at the end.
            Assert.Equal(new[] { "[Otra]", "URL=no", "", "[parms]", "URL=http://y", "; nota", "Empresa=ACME", "", "[Fin]", "[Nueva]", "Clave=1" },
                File.ReadAllLines(ruta));
        }

        [Fact]
        public void getLineasCSV()
        {
            string tabla = Path.Combine(Ayuda.Carpeta(), "cuentas.csv");
            // A trailing ';' with nothing after it leaves an empty local-currency account, which
            // monedaExtranjera doesn't count.
            File.WriteAllLines(tabla, new[] { "101;CTA-101;UY-101", "202;CTA-202", "303;CTA-303;" });
            ArrayList funcionarios = new ArrayList(), cuentas = new ArrayList(), cuentasMonedaUru = new ArrayList();
            string error;
            double monedaExtranjera;
            VariosArchivos.getLineasCSV(tabla, funcionarios, cuentas, cuentasMonedaUru, out error, out monedaExtranjera);
            Assert.Equal("", error);
            Assert.Equal(new object[] { "101", "202", "303" }, funcionarios.ToArray());
            Assert.Equal(new object[] { "CTA-101", "CTA-202", "CTA-303" }, cuentas.ToArray());
            Assert.Equal(new object[] { "UY-101", "", "" }, cuentasMonedaUru.ToArray());
            Assert.Equal(1, monedaExtranjera);

            VariosArchivos.getLineasCSV(tabla + ".no", funcionarios, cuentas, cuentasMonedaUru, out error, out monedaExtranjera);
            Assert.Contains(tabla + ".no", error);
        }
    }
}
