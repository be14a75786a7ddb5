/*
 * Edits the user preferences held in the static Preferenze class and saves them to
 * Data.Preferences.xml in the application's base directory. On load it applies localized captions
 * and fills the text boxes from Preferenze. It then either starts an empty XML document or loads
 * the existing file. On closing, if the file is new or Ok was pressed, trimmed text goes back into
 * Preferenze, and all values, proxy settings included, are written to the XML and saved. The CAD
 * format and email are chosen through a separate modal form, and the text boxes are read again
 * afterwards.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using APFramework.XmlEngine;

namespace Easy3D
	{
	public class FormPreferenze : System.Windows.Forms.Form
		{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.GroupBox groupUserData;
		
		/// <summary>
		/// Base directory of the running application, used to build the full path of the
		/// preferences file for both loading and saving.
		/// </summary>
		private string sPathEseguibile = System.AppDomain.CurrentDomain.BaseDirectory;
		private System.Windows.Forms.Label lblAutoreHelp;
		private System.Windows.Forms.TextBox txtNomeUtente;
		private System.Windows.Forms.Label lblAutore;
		private System.Windows.Forms.Button btnAnnulla;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.PictureBox pictureLogoAzienda;
		private System.Windows.Forms.Label lblLogoAziendaHelp;
		private System.Windows.Forms.Label lblLogoAzienda;
		private System.Windows.Forms.Button btnApriImmagine;
		private System.Windows.Forms.GroupBox group3dView;
		private System.Windows.Forms.Button btnFormatoCad;
		private System.Windows.Forms.Label lblFormatoCad;
		private System.Windows.Forms.TextBox txtEmail;
		private System.Windows.Forms.Label lblEmail;
		private System.Windows.Forms.TextBox txtFormatoCad;
		private System.Windows.Forms.Button btnProxy;
		private System.Windows.Forms.Label lblServerProxy;

		/// <summary>
		/// When true, loading starts a blank XML document instead of reading the file, and closing
		/// saves even if Ok was not pressed.
		/// </summary>
		private bool nuovoFile = false;

		/// <summary>
		/// Set to true only by Ok; together with nuovoFile it decides whether closing writes the
		/// file.
		/// </summary>
		private bool accettaModifiche = false;

		private APFramework.XmlEngine.XmlEngine xmlPreferenze;
		/// <summary>
		/// The one tooltip shown by a help label, or null when none is open.
		/// </summary>
		private ToolTip tt;
		private bool bCloseApp;
		private bool bFirstStart;


		public FormPreferenze(bool _nuovoFile, bool bFStart)
			{
			InitializeComponent();
			nuovoFile = _nuovoFile;
			bFirstStart = bFStart;
			}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
			{
			if(disposing && components != null)
				{
				components.Dispose();
				}
			base.Dispose(disposing);
			}

		private void InitializeComponent()
			{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPreferenze));
			this.groupUserData = new System.Windows.Forms.GroupBox();
			this.btnApriImmagine = new System.Windows.Forms.Button();
			this.lblLogoAziendaHelp = new System.Windows.Forms.Label();
			this.lblLogoAzienda = new System.Windows.Forms.Label();
			this.pictureLogoAzienda = new System.Windows.Forms.PictureBox();
			this.lblAutoreHelp = new System.Windows.Forms.Label();
			this.txtNomeUtente = new System.Windows.Forms.TextBox();
			this.lblAutore = new System.Windows.Forms.Label();
			this.btnAnnulla = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.group3dView = new System.Windows.Forms.GroupBox();
			this.btnProxy = new System.Windows.Forms.Button();
			this.lblServerProxy = new System.Windows.Forms.Label();
			this.txtFormatoCad = new System.Windows.Forms.TextBox();
			this.btnFormatoCad = new System.Windows.Forms.Button();
			this.lblFormatoCad = new System.Windows.Forms.Label();
			this.txtEmail = new System.Windows.Forms.TextBox();
			this.lblEmail = new System.Windows.Forms.Label();
			this.groupUserData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureLogoAzienda)).BeginInit();
			this.group3dView.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupUserData
			// 
			this.groupUserData.Controls.Add(this.btnApriImmagine);
			this.groupUserData.Controls.Add(this.lblLogoAziendaHelp);
			this.groupUserData.Controls.Add(this.lblLogoAzienda);
			this.groupUserData.Controls.Add(this.pictureLogoAzienda);
			this.groupUserData.Controls.Add(this.lblAutoreHelp);
			this.groupUserData.Controls.Add(this.txtNomeUtente);
			this.groupUserData.Controls.Add(this.lblAutore);
			this.groupUserData.Location = new System.Drawing.Point(4, 163);
			this.groupUserData.Name = "groupUserData";
			this.groupUserData.Size = new System.Drawing.Size(358, 93);
			this.groupUserData.TabIndex = 0;
			this.groupUserData.TabStop = false;
			this.groupUserData.Text = "Dati Utente";
			// 
			// btnApriImmagine
			// 
			this.btnApriImmagine.Location = new System.Drawing.Point(200, 45);
			this.btnApriImmagine.Name = "btnApriImmagine";
			this.btnApriImmagine.Size = new System.Drawing.Size(24, 36);
			this.btnApriImmagine.TabIndex = 2;
			this.btnApriImmagine.Text = "...";
			this.btnApriImmagine.UseVisualStyleBackColor = true;
			this.btnApriImmagine.Click += new System.EventHandler(this.btnApriImmagine_Click);
			// 
			// lblLogoAziendaHelp
			// 
			this.lblLogoAziendaHelp.AutoEllipsis = true;
			this.lblLogoAziendaHelp.AutoSize = true;
			this.lblLogoAziendaHelp.Location = new System.Drawing.Point(337, 48);
			this.lblLogoAziendaHelp.Name = "lblLogoAziendaHelp";
			this.lblLogoAziendaHelp.Size = new System.Drawing.Size(13, 13);
			this.lblLogoAziendaHelp.TabIndex = 6;
			this.lblLogoAziendaHelp.Text = "?";
			this.lblLogoAziendaHelp.MouseLeave += new System.EventHandler(this.toolTipHelp_MouseLeave);
			this.lblLogoAziendaHelp.MouseHover += new System.EventHandler(this.toolTipHelp_MouseHover);
			// 
			// lblLogoAzienda
			// 
			this.lblLogoAzienda.AutoSize = true;
			this.lblLogoAzienda.Location = new System.Drawing.Point(6, 48);
			this.lblLogoAzienda.Name = "lblLogoAzienda";
			this.lblLogoAzienda.Size = new System.Drawing.Size(72, 13);
			this.lblLogoAzienda.TabIndex = 5;
			this.lblLogoAzienda.Text = "Logo Azienda";
			// 
			// pictureLogoAzienda
			// 
			this.pictureLogoAzienda.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureLogoAzienda.Location = new System.Drawing.Point(126, 45);
			this.pictureLogoAzienda.Name = "pictureLogoAzienda";
			this.pictureLogoAzienda.Size = new System.Drawing.Size(68, 36);
			this.pictureLogoAzienda.TabIndex = 4;
			this.pictureLogoAzienda.TabStop = false;
			// 
			// lblAutoreHelp
			// 
			this.lblAutoreHelp.AutoEllipsis = true;
			this.lblAutoreHelp.AutoSize = true;
			this.lblAutoreHelp.Location = new System.Drawing.Point(337, 22);
			this.lblAutoreHelp.Name = "lblAutoreHelp";
			this.lblAutoreHelp.Size = new System.Drawing.Size(13, 13);
			this.lblAutoreHelp.TabIndex = 3;
			this.lblAutoreHelp.Text = "?";
			this.lblAutoreHelp.MouseLeave += new System.EventHandler(this.toolTipHelp_MouseLeave);
			this.lblAutoreHelp.MouseHover += new System.EventHandler(this.toolTipHelp_MouseHover);
			// 
			// txtNomeUtente
			// 
			this.txtNomeUtente.Location = new System.Drawing.Point(126, 19);
			this.txtNomeUtente.Name = "txtNomeUtente";
			this.txtNomeUtente.Size = new System.Drawing.Size(205, 20);
			this.txtNomeUtente.TabIndex = 1;
			// 
			// lblAutore
			// 
			this.lblAutore.AutoSize = true;
			this.lblAutore.Location = new System.Drawing.Point(6, 22);
			this.lblAutore.Name = "lblAutore";
			this.lblAutore.Size = new System.Drawing.Size(38, 13);
			this.lblAutore.TabIndex = 1;
			this.lblAutore.Text = "Autore";
			// 
			// btnAnnulla
			// 
			this.btnAnnulla.Location = new System.Drawing.Point(204, 276);
			this.btnAnnulla.Name = "btnAnnulla";
			this.btnAnnulla.Size = new System.Drawing.Size(75, 23);
			this.btnAnnulla.TabIndex = 7;
			this.btnAnnulla.Text = "Annulla";
			this.btnAnnulla.UseVisualStyleBackColor = true;
			this.btnAnnulla.Click += new System.EventHandler(this.btnAnnulla_Click);
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(287, 276);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 6;
			this.btnOk.Text = "Ok";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// group3dView
			// 
			this.group3dView.Controls.Add(this.btnProxy);
			this.group3dView.Controls.Add(this.lblServerProxy);
			this.group3dView.Controls.Add(this.txtFormatoCad);
			this.group3dView.Controls.Add(this.btnFormatoCad);
			this.group3dView.Controls.Add(this.lblFormatoCad);
			this.group3dView.Controls.Add(this.txtEmail);
			this.group3dView.Controls.Add(this.lblEmail);
			this.group3dView.Location = new System.Drawing.Point(4, 12);
			this.group3dView.Name = "group3dView";
			this.group3dView.Size = new System.Drawing.Size(358, 145);
			this.group3dView.TabIndex = 12;
			this.group3dView.TabStop = false;
			this.group3dView.Text = "Opzioni modello 3D";
			// 
			// btnProxy
			// 
			this.btnProxy.Location = new System.Drawing.Point(126, 77);
			this.btnProxy.Name = "btnProxy";
			this.btnProxy.Size = new System.Drawing.Size(24, 24);
			this.btnProxy.TabIndex = 6;
			this.btnProxy.Text = ".....";
			this.btnProxy.UseVisualStyleBackColor = true;
			this.btnProxy.Click += new System.EventHandler(this.btnProxy_Click);
			// 
			// lblServerProxy
			// 
			this.lblServerProxy.AutoSize = true;
			this.lblServerProxy.Location = new System.Drawing.Point(15, 83);
			this.lblServerProxy.Name = "lblServerProxy";
			this.lblServerProxy.Size = new System.Drawing.Size(66, 13);
			this.lblServerProxy.TabIndex = 5;
			this.lblServerProxy.Text = "Server proxy";
			// 
			// txtFormatoCad
			// 
			this.txtFormatoCad.Enabled = false;
			this.txtFormatoCad.Location = new System.Drawing.Point(126, 48);
			this.txtFormatoCad.MaxLength = 45;
			this.txtFormatoCad.Name = "txtFormatoCad";
			this.txtFormatoCad.Size = new System.Drawing.Size(152, 20);
			this.txtFormatoCad.TabIndex = 4;
			// 
			// btnFormatoCad
			// 
			this.btnFormatoCad.Location = new System.Drawing.Point(307, 29);
			this.btnFormatoCad.Name = "btnFormatoCad";
			this.btnFormatoCad.Size = new System.Drawing.Size(24, 24);
			this.btnFormatoCad.TabIndex = 3;
			this.btnFormatoCad.Text = ".....";
			this.btnFormatoCad.UseVisualStyleBackColor = true;
			this.btnFormatoCad.Click += new System.EventHandler(this.btnFormatoCad_Click);
			// 
			// lblFormatoCad
			// 
			this.lblFormatoCad.AutoSize = true;
			this.lblFormatoCad.Location = new System.Drawing.Point(14, 51);
			this.lblFormatoCad.Name = "lblFormatoCad";
			this.lblFormatoCad.Size = new System.Drawing.Size(66, 13);
			this.lblFormatoCad.TabIndex = 2;
			this.lblFormatoCad.Text = "Formato cad";
			// 
			// txtEmail
			// 
			this.txtEmail.Enabled = false;
			this.txtEmail.Location = new System.Drawing.Point(126, 18);
			this.txtEmail.MaxLength = 45;
			this.txtEmail.Name = "txtEmail";
			this.txtEmail.Size = new System.Drawing.Size(152, 20);
			this.txtEmail.TabIndex = 1;
			// 
			// lblEmail
			// 
			this.lblEmail.AutoSize = true;
			this.lblEmail.Location = new System.Drawing.Point(14, 21);
			this.lblEmail.Name = "lblEmail";
			this.lblEmail.Size = new System.Drawing.Size(77, 13);
			this.lblEmail.TabIndex = 0;
			this.lblEmail.Text = "Email ricezione";
			// 
			// FormPreferenze
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(381, 313);
			this.ControlBox = false;
			this.Controls.Add(this.group3dView);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnAnnulla);
			this.Controls.Add(this.groupUserData);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormPreferenze";
			this.Text = "FormPreferenze";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormPreferenze_FormClosing);
			this.Load += new System.EventHandler(this.FormPreferenze_Load);
			this.groupUserData.ResumeLayout(false);
			this.groupUserData.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureLogoAzienda)).EndInit();
			this.group3dView.ResumeLayout(false);
			this.group3dView.PerformLayout();
			this.ResumeLayout(false);
			}

		/// <summary>
		/// True only after Annulla was pressed during a first start; reset to false on every load.
		/// </summary>
		public bool bCloseApplication
		{
			get
			{
				return(bCloseApp);
			}
		}
		
		private void FormPreferenze_Load(object sender, System.EventArgs e)
			{
			bCloseApp = false;
			// With this group hidden, txtNomeUtente keeps the name copied from Preferenze below,
			// and closing writes that same name back.
			groupUserData.Visible = false;

			LeggiLingua();
			
			txtNomeUtente.Text = Preferenze.NomeUtente;

			// In new-file mode the proxy settings in Preferenze are cleared, so the first save
			// stores empty proxy values.
			if(nuovoFile)
				{
				txtEmail.Text = Preferenze.Email;
				txtFormatoCad.Text = Preferenze.FormatoCad;
				Preferenze.UseProxy = false;
				Preferenze.ProxyHost = "";
				Preferenze.ProxyDomain = "";
				Preferenze.ProxyUser = "";
				Preferenze.ProxyPassword = "";
				Preferenze.ProxyPort = "";
				}
			else
				{
				txtEmail.Text = Preferenze.Email;
				txtFormatoCad.Text = Preferenze.FormatoCad;
				}

			accettaModifiche = false;
			
			// Must be created here, because the closing handler writes into this document.
			xmlPreferenze = new XmlEngine();
			if(nuovoFile)
				{
				xmlPreferenze.NewDocument("Preferenze");
				}
			else
				{
				xmlPreferenze.LoadDocument(sPathEseguibile+"\\Data.Preferences.xml");
				}
			}

		private void FormPreferenze_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
			{
			// Saves when the file is new (even on cancel) or when Ok was pressed; otherwise
			// nothing is written.
			if(this.nuovoFile || this.accettaModifiche)
				{
				Preferenze.NomeUtente = txtNomeUtente.Text.Trim();
				xmlPreferenze.Set("NomeUtente:value", Preferenze.NomeUtente);

				Preferenze.Email = txtEmail.Text.Trim();
				xmlPreferenze.Set("Email:value", Preferenze.Email);

				Preferenze.FormatoCad = txtFormatoCad.Text.Trim();
				xmlPreferenze.Set("FormatoCad:value", Preferenze.FormatoCad);

				// The form has no proxy fields, so these values go out exactly as Preferenze holds
				// them at closing time.
				xmlPreferenze.Set("ProxyServer.UseProxy:value", Preferenze.UseProxy);
				xmlPreferenze.Set("ProxyServer.ProxyDomain:value", Preferenze.ProxyDomain);
				xmlPreferenze.Set("ProxyServer.ProxyHost:value", Preferenze.ProxyHost);
				xmlPreferenze.Set("ProxyServer.ProxyPort:value", Preferenze.ProxyPort);
				xmlPreferenze.Set("ProxyServer.ProxyUser:value", Preferenze.ProxyUser);
				xmlPreferenze.Set("ProxyServer.ProxyPassword:value", Preferenze.ProxyPassword);

				xmlPreferenze.SaveDocument(sPathEseguibile+"\\Data.Preferences.xml");
				}
			}
	
		private void btnOk_Click(object sender, System.EventArgs e)
			{
			accettaModifiche = true;
			Close();
			}

		private void btnAnnulla_Click(object sender, System.EventArgs e)
			{
			accettaModifiche = false;
			// On first start, cancel flags the application to close and clears nuovoFile so the
			// closing handler skips the save.
			if(this.bFirstStart==true)
			{
				this.bCloseApp=true;
				this.nuovoFile=false;				
			}
			Close();
			}

		private void btnApriImmagine_Click(object sender, System.EventArgs e)
			{
			OpenFileDialog _openFileDialog = new OpenFileDialog();
			_openFileDialog.Filter=LanguageEngine.LanguageItem("FiltriFile.jpg:filtro");
			_openFileDialog.Multiselect=false;
			if(_openFileDialog.ShowDialog()==DialogResult.OK)
				{
				setImmagine(_openFileDialog.FileName);
				}
			}

		/// <summary>
		/// Redraws the chosen image stretched to the picture box size (68×36 here). It disposes the
		/// previous image and keeps the file path in Tag.
		/// </summary>
		private void setImmagine(string _pathImmagine)
			{
			Bitmap img = new Bitmap(_pathImmagine);
			if(pictureLogoAzienda.Image!=null)	pictureLogoAzienda.Image.Dispose();
			pictureLogoAzienda.Image = new Bitmap(pictureLogoAzienda.Width, pictureLogoAzienda.Height);
			Graphics newGraph = Graphics.FromImage(pictureLogoAzienda.Image);
			newGraph.DrawImage(img, 0, 0, pictureLogoAzienda.Width, pictureLogoAzienda.Height);
			newGraph.Dispose();
			img.Dispose();

			pictureLogoAzienda.Tag = _pathImmagine;
			}

		private void toolTipHelp_MouseHover(object sender, System.EventArgs e)
			{
			// Only one tooltip exists at a time; further hovers do nothing until MouseLeave
			// disposes it.
			if(this.tt!=null)	return;

			tt = new ToolTip();
			// The help text comes from the label's Tag, filled by LeggiLingua, and stays for 6000
			// ms.
			tt.Show(((Label)sender).Tag.ToString(), (Label)sender, 6000);
			}

		private void toolTipHelp_MouseLeave(object sender, System.EventArgs e)
			{
			if(this.tt==null)	return;

			tt.Hide((Label)sender);
			tt.Dispose();
			tt = null;
			}

		private void LeggiLingua()
			{
			// preferenze
			this.Text = LanguageEngine.LanguageItem("FormPreferenze:testo");
			
			this.groupUserData.Text = LanguageEngine.LanguageItem("FormPreferenze.groupUserData:testo");
			this.group3dView.Text = LanguageEngine.LanguageItem("FormPreferenze.group3dView:testo");
			lblAutore.Text = LanguageEngine.LanguageItem("FormPreferenze.lblAutore:testo");
			// Help labels keep their localized help text in Tag rather than Text, for the hover
			// handler to show.
			lblAutoreHelp.Tag = LanguageEngine.LanguageItem("FormPreferenze.lblAutore:aiuto");
			
			lblLogoAzienda.Text = LanguageEngine.LanguageItem("FormPreferenze.lblLogoAzienda:testo");
			lblLogoAziendaHelp.Tag = LanguageEngine.LanguageItem("FormPreferenze.lblLogoAzienda:aiuto");
			
			
			this.btnOk.Text = LanguageEngine.LanguageItem("CommonText.Ok:testo");
			this.btnAnnulla.Text = LanguageEngine.LanguageItem("CommonText.Annulla:testo");

			lblEmail.Text = LanguageEngine.LanguageItem("FormPreferenze.lblEmail:testo");
			lblFormatoCad.Text = LanguageEngine.LanguageItem("FormPreferenze.lblFormatoCad:testo");
			lblServerProxy.Text = LanguageEngine.LanguageItem("FormPreferenze.lblServerProxy:testo");
			}

		private void btnFormatoCad_Click(object sender, System.EventArgs e)
		{
			// Opened modally; once it closes, both text boxes are refilled from Preferenze, so
			// whatever values it left there are shown and later saved.
			FormFormatoCad _fcad = new FormFormatoCad(FormFormatoCad.SETTA_PREFERENZE_USAGE);
				_fcad.ShowDialog();
			_fcad.Dispose();

			txtFormatoCad.Text = Preferenze.FormatoCad;
			txtEmail.Text = Preferenze.Email;
		}

		private void btnProxy_Click(object sender, System.EventArgs e)
		{
			FormServerProxy _ProxyServer = new FormServerProxy(Preferenze.ProxyHost, Preferenze.ProxyPort, Preferenze.ProxyDomain, Preferenze.ProxyUser, Preferenze.ProxyPassword, Preferenze.UseProxy);
			// Opened with the current proxy values and not modal, so this method returns at once
			// without reading anything back.
			_ProxyServer.Show();
		}
		}
	}
