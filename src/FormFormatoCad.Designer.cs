namespace Easy3D
{
    partial class FormFormatoCad
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione Windows Form

        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.rb2D = new System.Windows.Forms.RadioButton();
            this.rb3D = new System.Windows.Forms.RadioButton();
            this.listBoxNeutro = new System.Windows.Forms.ListBox();
            this.listBoxNativo = new System.Windows.Forms.ListBox();
            this.lblNeutro = new System.Windows.Forms.Label();
            this.lblNativo = new System.Windows.Forms.Label();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.lblEmail = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnAnnulla = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rb2D
            // 
            this.rb2D.AutoSize = true;
            this.rb2D.Location = new System.Drawing.Point(25, 21);
            this.rb2D.Name = "rb2D";
            this.rb2D.Size = new System.Drawing.Size(85, 17);
            this.rb2D.TabIndex = 0;
            this.rb2D.TabStop = true;
            this.rb2D.Text = "radioButton1";
            this.rb2D.UseVisualStyleBackColor = true;
            this.rb2D.CheckedChanged += new System.EventHandler(this.rb2D_CheckedChanged);
            // 
            // rb3D
            // 
            this.rb3D.AutoSize = true;
            this.rb3D.Location = new System.Drawing.Point(129, 22);
            this.rb3D.Name = "rb3D";
            this.rb3D.Size = new System.Drawing.Size(85, 17);
            this.rb3D.TabIndex = 1;
            this.rb3D.TabStop = true;
            this.rb3D.Text = "radioButton2";
            this.rb3D.UseVisualStyleBackColor = true;
            this.rb3D.CheckedChanged += new System.EventHandler(this.rb3D_CheckedChanged);
            // 
            // listBoxNeutro
            // 
            this.listBoxNeutro.FormattingEnabled = true;
            this.listBoxNeutro.Location = new System.Drawing.Point(23, 85);
            this.listBoxNeutro.Name = "listBoxNeutro";
            this.listBoxNeutro.Size = new System.Drawing.Size(191, 186);
            this.listBoxNeutro.TabIndex = 3;
            this.listBoxNeutro.SelectedIndexChanged += new System.EventHandler(this.listBoxNeutro_SelectedIndexChanged);
            // 
            // listBoxNativo
            // 
            this.listBoxNativo.FormattingEnabled = true;
            this.listBoxNativo.Location = new System.Drawing.Point(257, 85);
            this.listBoxNativo.Name = "listBoxNativo";
            this.listBoxNativo.Size = new System.Drawing.Size(196, 186);
            this.listBoxNativo.TabIndex = 4;
            this.listBoxNativo.SelectedIndexChanged += new System.EventHandler(this.listBoxNativo_SelectedIndexChanged);
            // 
            // lblNeutro
            // 
            this.lblNeutro.AutoSize = true;
            this.lblNeutro.Location = new System.Drawing.Point(96, 69);
            this.lblNeutro.Name = "lblNeutro";
            this.lblNeutro.Size = new System.Drawing.Size(37, 13);
            this.lblNeutro.TabIndex = 5;
            this.lblNeutro.Text = "neutro";
            // 
            // lblNativo
            // 
            this.lblNativo.AutoSize = true;
            this.lblNativo.Location = new System.Drawing.Point(343, 69);
            this.lblNativo.Name = "lblNativo";
            this.lblNativo.Size = new System.Drawing.Size(36, 13);
            this.lblNativo.TabIndex = 6;
            this.lblNativo.Text = "nativo";
            // 
            // txtEmail
            // 
            this.txtEmail.Location = new System.Drawing.Point(131, 301);
            this.txtEmail.MaxLength = 45;
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(226, 20);
            this.txtEmail.TabIndex = 8;
            // 
            // lblEmail
            // 
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new System.Drawing.Point(20, 301);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(77, 13);
            this.lblEmail.TabIndex = 7;
            this.lblEmail.Text = "Email ricezione";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(328, 368);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(125, 22);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "button1";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnAnnulla
            // 
            this.btnAnnulla.Location = new System.Drawing.Point(185, 368);
            this.btnAnnulla.Name = "btnAnnulla";
            this.btnAnnulla.Size = new System.Drawing.Size(121, 22);
            this.btnAnnulla.TabIndex = 10;
            this.btnAnnulla.Text = "btnAnnulla";
            this.btnAnnulla.UseVisualStyleBackColor = true;
            this.btnAnnulla.Click += new System.EventHandler(this.btnAnnulla_Click);
            // 
            // FormFormatoCad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(491, 418);
            this.Controls.Add(this.btnAnnulla);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.lblNativo);
            this.Controls.Add(this.lblNeutro);
            this.Controls.Add(this.listBoxNativo);
            this.Controls.Add(this.listBoxNeutro);
            this.Controls.Add(this.rb3D);
            this.Controls.Add(this.rb2D);
            this.Name = "FormFormatoCad";
            this.Text = "Form1";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton rb2D;
        private System.Windows.Forms.RadioButton rb3D;
        private System.Windows.Forms.ListBox listBoxNeutro;
        private System.Windows.Forms.ListBox listBoxNativo;
        private System.Windows.Forms.Label lblNeutro;
        private System.Windows.Forms.Label lblNativo;
        private System.Windows.Forms.TextBox txtEmail;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnAnnulla;
    }
}
