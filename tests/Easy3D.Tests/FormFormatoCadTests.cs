using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;
using static Easy3D.Tests.TestSupport;

namespace Easy3D.Tests
{
    /// <summary>Jobs E and D, against the portal stand-in reached through the proxy preference.</summary>
    public class FormFormatoCadTests : IDisposable
    {
        readonly string localList = Path.Combine(BaseDir, "Data.cadqualifier.xml");
        static readonly string ZipLink = Constants.LINK_DOWNLOAD_ZIP.Replace("##ORDERNO##/##ZIPFILE##", "");

        public FormFormatoCadTests()
        {
            UsePortal();
        }

        public void Dispose()
        {
            RestoreLocalList();
        }

        // A list read from the portal replaces the local one: put the shipped list back.
        void RestoreLocalList()
        {
            File.Copy(RepoFile("src/Data.cadqualifier.xml"), localList, true);
        }

        static ListBox List(FormFormatoCad form, string name)
        {
            return Field<ListBox>(form, name);
        }

        /// <summary>Picks a 3D format from the neutral list, enters the address and presses OK.</summary>
        static Action<Form> Choose(string format, string email)
        {
            return form =>
            {
                Field<TextBox>(form, "txtEmail").Text = email;
                List((FormFormatoCad)form, "listBoxNeutro").SelectedItem = format;
                Click(form, "btnOK_Click");
            };
        }

        [Fact]
        public void ListsComeFromThePortalOrElseFromTheLocalFile()
        {
            using (FormFormatoCad form = new FormFormatoCad(FormFormatoCad.DOWNLOAD_USAGE))
                Assert.Contains("Parasolid18", List(form, "listBoxNeutro").Items.Cast<string>());

            RestoreLocalList();
            UsePortal("127.0.0.1", "1");
            using (FormDriver driver = new FormDriver())
            using (FormFormatoCad form = new FormFormatoCad(FormFormatoCad.DOWNLOAD_USAGE))
            {
                Assert.Equal(new[] { "STEPAP214", "IGES5.3" }, List(form, "listBoxNeutro").Items.Cast<string>());
                Assert.Equal(Text("MessageBox.ElencoFormatiNonDisponibile:testo"), driver.Messages.Last());
            }

            using (ScriptedPortal portal = new ScriptedPortal("200 "))
            using (new FormDriver())
            {
                UsePortal("127.0.0.1", portal.Port);
                using (FormFormatoCad form = new FormFormatoCad(FormFormatoCad.DOWNLOAD_USAGE))
                    Assert.Equal(new[] { "STEPAP214", "IGES5.3" }, List(form, "listBoxNeutro").Items.Cast<string>());
            }
        }

        [Fact]
        public void SavedTwoDFormatIsSelectedAgain()
        {
            Preferenze.FormatoCad = "DXF12 (2D)";
            using (FormFormatoCad form = new FormFormatoCad(FormFormatoCad.SETTA_PREFERENZE_USAGE))
            {
                Assert.True(Field<RadioButton>(form, "rb2D").Checked);
                Assert.Equal("DXF12", List(form, "listBoxNeutro").SelectedItem);
                Assert.Equal("DXF-12", Field<string>(form, "sCadQualifier"));
            }
        }

        [Fact]
        public void EmailAndFormatAreCheckedBeforeSending()
        {
            string[] before = Mails();
            foreach (var round in new[] { new { Format = "STEPAP214", Email = "anna.example.com", Message = "ErrorMessage.IndirizzoEmailNonValido:testo" },
                                          new { Format = (string)null, Email = "anna@example.com", Message = "ErrorMessage.FormatoCad:testo" } })
            {
                using (FormDriver driver = new FormDriver(form =>
                {
                    Choose(round.Format, round.Email)(form);
                    Click(form, "btnAnnulla_Click");
                }))
                {
                    new Engine3D().RiceviEmail3D("it", "0950322100", "1101");
                    Assert.Equal(new[] { Text(round.Message) }, driver.Messages);
                }
            }
            Assert.Equal(before, Mails());
        }

        [Fact]
        public void JobESendsTheRequestAndSavesTheChoice()
        {
            string[] before = Mails();
            using (FormDriver driver = new FormDriver(Choose("Parasolid18", "anna@example.com")))
            {
                new Engine3D().RiceviEmail3D("it", "0950322100", "1101");
                Assert.Equal(new[] { Text("MessageBox.HttpResponse:ok") }, driver.Messages);
            }

            string mail = File.ReadAllText(Mails().Except(before).Single());
            Assert.Contains("To: anna@example.com", mail);
            Assert.Contains("Part: P1101-032-0100", mail);
            Assert.Contains("Format: PARASOLID-18", mail);
            Preferenze.ParsePropertiesXml();
            Assert.Equal("anna@example.com", Preferenze.Email);
            Assert.Equal("Parasolid18 (3D)", Preferenze.FormatoCad);
        }

        [Fact]
        public void DownloadLinkIsTheZipOfANewOrder()
        {
            string link = Engine3D.sGetDownload3D("it", "0951632050", "1291", "DXF-12");

            Assert.Matches("^" + Regex.Escape(ZipLink) + @"\d+/P1291-063-0050\.zip$", link);
            WebRequest request = WebRequest.Create(link);
            request.Proxy = new WebProxy("127.0.0.1", 8765);
            using (WebResponse response = request.GetResponse())
            using (ZipArchive zip = new ZipArchive(response.GetResponseStream()))
                Assert.Equal("P1291-063-0050_DXF-12.txt", zip.Entries.Single().FullName);
        }

        [Fact]
        public void DownloadPollsUntilTheOrderIsReady()
        {
            using (ScriptedPortal portal = new ScriptedPortal(
                "200 <search><mident>P1291-063-0050</mident></search>",
                "404 not ready",
                "200 <download><ORDERNO>7</ORDERNO><ZIPFILE>P1291-063-0050.zip</ZIPFILE></download>"))
            using (FormDriver driver = new FormDriver())
            {
                UsePortal("127.0.0.1", portal.Port);
                Assert.Equal(ZipLink + "7/P1291-063-0050.zip", Engine3D.sGetDownload3D("it", "0951632050", "1291", "DXF-12"));
                Assert.Empty(driver.Messages);
            }
        }

        [Fact]
        public void JobDOpensTheZipInTheBrowser()
        {
            string[] browsed;
            using (new FormDriver(Choose("STEPAP214", "")))
                browsed = Browsed(() => new Engine3D().Download3D("en", "0958000100", "1491"));

            Assert.Matches("^" + Regex.Escape(ZipLink) + @"\d+/P1491-008-0100\.zip$", browsed.Single());
        }
    }
}
