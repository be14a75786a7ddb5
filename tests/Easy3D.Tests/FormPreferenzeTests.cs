using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using static Easy3D.Tests.TestSupport;

namespace Easy3D.Tests
{
    /// <summary>Job P and the first start, through Engine3D.CaricaPreferenze as Main calls it.</summary>
    public class FormPreferenzeTests
    {
        public FormPreferenzeTests()
        {
            UsePortal();
        }

        static string Saved(string name)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(PreferencesFile);
            return doc.SelectSingleNode("//" + name + "/@value").Value;
        }

        [Fact]
        public void FirstStartWritesTheFileOnOk()
        {
            File.Delete(PreferencesFile);
            Preferenze.Email = Preferenze.FormatoCad = null;

            using (new FormDriver(form => Click(form, "btnOk_Click")))
                new Engine3D().CaricaPreferenze("A");

            Preferenze.ParsePropertiesXml();
            Assert.Equal("", Preferenze.Email);
            Assert.Equal("", Preferenze.FormatoCad);
            Assert.True(Preferenze.ProxyServerChoosen);
            Assert.False(Preferenze.UseProxy);
        }

        [Fact]
        public void FirstStartAnnullaClosesTheProgramAndWritesNoFile()
        {
            File.Delete(PreferencesFile);
            List<string> shown = new List<string>();

            using (new FormDriver(form =>
            {
                shown.Add(form.GetType().Name);
                Click(form, "btnAnnulla_Click");
            }))
                typeof(Engine3D).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "E", "it", "0950322100", "#", "#", "#", "#", "#", "#", "#", "#" } });

            Assert.Equal(new[] { "FormPreferenze" }, shown);
            Assert.False(File.Exists(PreferencesFile));
        }

        [Fact]
        public void JobPSavesWhatTheSubDialogsChose()
        {
            using (new FormDriver(form =>
            {
                if (form is FormFormatoCad)
                {
                    Field<TextBox>(form, "txtEmail").Text = "bruno@example.com";
                    Field<ListBox>(form, "listBoxNativo").SelectedItem = "CatiaV5";
                    Click(form, "btnOK_Click");
                }
                else if (form is FormPreferenze)
                {
                    Click(form, "btnFormatoCad_Click");
                    Click(form, "btnProxy_Click");
                    FormServerProxy proxy = FindForm<FormServerProxy>();
                    Field<TextBox>(proxy, "txtHost").Text = "proxy.lan";
                    Field<TextBox>(proxy, "txtPort").Text = "3128";
                    Field<TextBox>(proxy, "txtUser").Text = "bruno";
                    Field<CheckBox>(proxy, "chkUseProxy").Checked = false;
                    Click(proxy, "btnOk_Click");
                    Click(form, "btnOk_Click");
                }
            }))
                new Engine3D().CaricaPreferenze("P");

            Assert.Equal("bruno@example.com", Saved("Email"));
            Assert.Equal("CatiaV5 (3D)", Saved("FormatoCad"));
            Assert.Equal("False", Saved("UseProxy"));
            Assert.Equal("proxy.lan", Saved("ProxyHost"));
            Assert.Equal("3128", Saved("ProxyPort"));
            Assert.Equal("bruno", Saved("ProxyUser"));
            Assert.Equal("lan", Saved("ProxyDomain"));
        }

        [Fact]
        public void JobPAnnullaLeavesTheFile()
        {
            string before = File.ReadAllText(PreferencesFile);

            using (new FormDriver(form => Click(form, "btnAnnulla_Click")))
                new Engine3D().CaricaPreferenze("P");

            Assert.Equal(before, File.ReadAllText(PreferencesFile));
        }
    }
}
