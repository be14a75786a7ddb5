using System.IO;
using Xunit;
using static Easy3D.Tests.TestSupport;

namespace Easy3D.Tests
{
    public class PreferenzeTests
    {
        [Fact]
        public void EachLanguageFileGivesItsOwnText()
        {
            LanguageEngine.bInizializzaLingua("en");
            Assert.Equal("Preferences", Text("FormPreferenze:testo"));
            LanguageEngine.bInizializzaLingua("it");
            Assert.Equal("Preferenze", Text("FormPreferenze:testo"));
        }

        [Fact]
        public void SavedProxyAndModelSettingsReadBack()
        {
            File.WriteAllText(PreferencesFile, "<Preferenze />");
            foreach (bool useProxy in new[] { true, false })
            {
                Preferenze.UseProxy = useProxy;
                Preferenze.ProxyHost = "proxy.lan";
                Preferenze.ProxyPort = "3128";
                Preferenze.ProxyDomain = "LAN";
                Preferenze.ProxyUser = "anna";
                Preferenze.ProxyPassword = "pw";
                Preferenze.Email = "anna@example.com";
                Preferenze.FormatoCad = "STEPAP214 (3D)";
                Preferenze.SalvaImpostazioniProxy();
                Preferenze.SalvaImpostazioni3D();
                Preferenze.UseProxy = !useProxy;
                Preferenze.ProxyHost = Preferenze.Email = Preferenze.FormatoCad = null;

                Preferenze.ParsePropertiesXml();

                Assert.Equal(useProxy, Preferenze.UseProxy);
                Assert.True(Preferenze.ProxyServerChoosen);
                Assert.Equal("proxy.lan", Preferenze.ProxyHost);
                Assert.Equal("anna@example.com", Preferenze.Email);
                Assert.Equal("STEPAP214 (3D)", Preferenze.FormatoCad);
            }
        }

        [Fact]
        public void MissingNodesGiveEmptyValues()
        {
            File.WriteAllText(PreferencesFile, "<Preferenze><NomeUtente value=\"anna\" /></Preferenze>");
            Preferenze.UseProxy = true;
            Preferenze.ProxyHost = "proxy.lan";

            Preferenze.ParsePropertiesXml();

            Assert.Equal("anna", Preferenze.NomeUtente);
            Assert.Null(Preferenze.Lingua);
            Assert.Equal("", Preferenze.Email);
            Assert.Equal("", Preferenze.FormatoCad);
            Assert.False(Preferenze.ProxyServerChoosen);
            Assert.False(Preferenze.UseProxy);
            Assert.Equal("", Preferenze.ProxyHost);
        }
    }
}
