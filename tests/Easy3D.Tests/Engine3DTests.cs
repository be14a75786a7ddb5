using System.Net;
using Xunit;
using static Easy3D.Tests.TestSupport;

namespace Easy3D.Tests
{
    /// <summary>Against the portal stand-in, reached through the proxy preference.</summary>
    public class Engine3DTests
    {
        static string Preview(string language, string mident)
        {
            return Constants.LINK_3D_PART1.Replace("##LANGUAGE##", language) + mident;
        }

        public Engine3DTests()
        {
            UsePortal();
        }

        [Fact]
        public void JobAOpensThePreviewInTheBrowser()
        {
            string[] browsed = Browsed(() => new Engine3D().Visualizza3D("it", "0950322100", "1101"));

            Assert.Equal(new[] { Preview("italian", "P1101-032-0100") }, browsed);
        }

        [Fact]
        public void LinkCarriesTheMidentInEachLanguage()
        {
            Assert.Equal(Preview("italian", "P1291-063-0050"), Engine3D.sGetLink3D("0951632050", "it", "1291"));
            Assert.Equal(Preview("english", "P1491-008-0100"), Engine3D.sGetLink3D("0958000100", "en", "1491"));
        }

        [Fact]
        public void UnknownCodeGivesNoLinkAndSaysSo()
        {
            using (FormDriver driver = new FormDriver())
            {
                Assert.Equal("", Engine3D.sGetLink3D("0000000000", "it", ""));
                Assert.Equal(new[] { Text("MessageBox.Img3dNonDisponibile:testo") }, driver.Messages);
            }
        }

        [Fact]
        public void ProxyIsBuiltFromThePreferences()
        {
            WebProxy proxy = Engine3D.ReadProxySettings(false);

            Assert.Equal("http://tester:secret@127.0.0.1:8765/", proxy.Address.ToString());
            NetworkCredential credential = (NetworkCredential)proxy.Credentials;
            Assert.Equal("lan", credential.Domain);
            Assert.Equal("tester", credential.UserName);
            Assert.Equal("secret", credential.Password);
        }

        [Fact]
        public void IncompleteProxySendsNothing()
        {
            Preferenze.ProxyDomain = "";
            string[] before = Mails();

            using (FormDriver driver = new FormDriver())
            {
                Assert.False(Engine3D.bCheckProxySettings(false));
                Assert.Null(Engine3D.oGetWebResponse(Constants.LINK_3D_EMAIL_PART1 + "&format=DXF-12&email=a@b.it&Part=P1101-032-0100", true, true));
                Assert.Equal(new[] { Text("ErrorMessage.ConfigurazioneProxy:testo"), Text("ErrorMessage.ProblemiDefinizioneProxy:testo") }, driver.Messages);
            }
            Assert.Equal(before, Mails());
        }
    }
}
