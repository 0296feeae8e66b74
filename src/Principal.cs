/*
 * Shows a Windows Forms dialog that gathers connection credentials, a batch description and date,
 * a PDF path and, optionally, a bank-account CSV path and transfer number, and hands them back
 * through the public p* fields. On load it fills the controls from the "Parms" section of
 * PublicaPDF.ini in the application folder, reached through variosArch. Confirm checks for missing
 * input, writes the values back to the ini, copies them into the p* fields and closes. Cancel
 * closes without touching the fields, so they keep their initial values.
 */
namespace PublicaPDF
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public class Principal : Form
    {
        /// <summary>
        /// pURL is filled from the ini "URL" key at Confirm time, not from a control on this form;
        /// all p* fields stay at their defaults unless Confirm passes every check.
        /// </summary>
        public string pURL = "";
        public string pEmpresa = "";
        public string pUsuario = "";
        public string pPassword = "";
        private IContainer components;
        public DateTime pFecha;
        public string pDescripcion = "";
        public string pArchivoPDF = "";
        public string pArchivoCSV = "";
        public string pNumTransf = "";
        public bool pAgregaDatosTrans;
        private string archivoIni = "";
        /// <summary>
        /// Principal_Load calls IniFile on this object before any of the handlers below read or
        /// write settings.
        /// </summary>
        private VariosArchivos variosArch = new VariosArchivos();
        private TextBox txtEmpresa;
        private Label label2;
        private Label label3;
        private TextBox txtUsuario;
        private Label label4;
        private TextBox txtPassword;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Label label5;
        private TextBox txtDescripcion;
        private DateTimePicker dtpFecha;
        private Label label6;
        private GroupBox groupBox3;
        private Button btnSelArchPDF;
        private Label label7;
        private TextBox txtArchivoPDF;
        private Button btnConfirmar;
        private Button btnCancelar;
        private Button btnPreferencias;
        private GroupBox groupDatosTrans;
        private Label lblNumTrans;
        private TextBox txtNumTransf;
        private Button btnSelArchCSV;
        private Label lblArchCSV;
        private TextBox txtArchivoCSV;
        private CheckBox cBAgregaDatosTrans;

        public Principal()
        {
            this.InitializeComponent();
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void btnConfirmar_Click(object sender, EventArgs e)
        {
            // Every check runs before deciding, so the user gets one message box per missing item
            // rather than only the first.
            bool faltanDatos = false;
            // The ini value is compared untrimmed and case-sensitively, so only exactly "S" skips
            // the connection and batch checks; the PDF path and URL are still required.
            if (this.variosArch.IniRead("noSubirPDF", "Parms") != "S")
            {
                if (this.txtEmpresa.Text == "")
                {
                    faltanDatos = true;
                    MessageBox.Show("Falta indicar la Empresa", "");
                }
                if (this.txtUsuario.Text == "")
                {
                    faltanDatos = true;
                    MessageBox.Show("Falta indicar el Usuario", "");
                }
                if (this.txtPassword.Text == "")
                {
                    faltanDatos = true;
                    MessageBox.Show("Falta indicar el Password", "");
                }
                if (this.txtDescripcion.Text == "")
                {
                    faltanDatos = true;
                    MessageBox.Show("Falta indicar la Descripción del lote", "");
                }
                if (this.dtpFecha.Text == "")
                {
                    faltanDatos = true;
                    MessageBox.Show("Falta indicar la Fecha del lote", "");
                }
            }
            if (this.txtArchivoPDF.Text == "")
            {
                faltanDatos = true;
                MessageBox.Show("Falta indicar el Archivo de recibos", "");
            }
            // The URL is not cached on this form; it is read from the ini each time Confirm is
            // pressed.
            this.pURL = this.variosArch.IniRead("URL", "Parms").Trim();
            if (this.pURL == "")
            {
                faltanDatos = true;
                MessageBox.Show("Falta cargar las preferencias", "");
            }
            // The password is copied to pPassword but never written to the ini, and Load does not
            // read it back, so it must be typed on each run.
            if (!faltanDatos)
            {
                this.variosArch.IniWrite("Empresa", this.txtEmpresa.Text, "Parms");
                this.variosArch.IniWrite("Usuario", this.txtUsuario.Text, "Parms");
                this.variosArch.IniWrite("Descripcion", this.txtDescripcion.Text, "Parms");
                // The date is saved as the picker's short-format text, which Load assigns back to
                // dtpFecha.Text; pFecha instead takes Value as a DateTime.
                this.variosArch.IniWrite("Fecha", this.dtpFecha.Text, "Parms");
                this.variosArch.IniWrite("ArchivoPDF", this.txtArchivoPDF.Text, "Parms");
                // Stored as "S" or "N"; Load treats only "S" as checked.
                if (this.cBAgregaDatosTrans.Checked)
                {
                    this.variosArch.IniWrite("AgregaDatosTrans", "S", "Parms");
                }
                else
                {
                    this.variosArch.IniWrite("AgregaDatosTrans", "N", "Parms");
                }
                // The CSV path and transfer number are saved and returned even when the box is
                // unchecked, so pAgregaDatosTrans decides whether they apply.
                this.variosArch.IniWrite("ArchivoCSV", this.txtArchivoCSV.Text, "Parms");
                this.variosArch.IniWrite("NumTrans", this.txtNumTransf.Text, "Parms");
                this.pEmpresa = this.txtEmpresa.Text;
                this.pUsuario = this.txtUsuario.Text;
                this.pPassword = this.txtPassword.Text;
                this.pDescripcion = this.txtDescripcion.Text;
                this.pFecha = this.dtpFecha.Value;
                this.pArchivoPDF = this.txtArchivoPDF.Text;
                this.pArchivoCSV = this.txtArchivoCSV.Text;
                this.pNumTransf = this.txtNumTransf.Text;
                this.pAgregaDatosTrans = this.cBAgregaDatosTrans.Checked;
                // The form closes only here on success; after any missing item it stays open for
                // correction.
                base.Close();
            }
        }

        private void btnPreferencias_Click(object sender, EventArgs e)
        {
            using (Preferencias preferencias = new Preferencias())
            {
                preferencias.ShowDialog();
            }
        }

        private void btnSelArchCSV_Click(object sender, EventArgs e)
        {
            // Each file type remembers its last folder under its own key, so the PDF and CSV
            // dialogs open in different places.
            string carpeta = this.variosArch.IniRead("UltCarpArchCSV", "Parms").Trim();
            string path = VariosArchivos.SelFile("CSV|*.csv|Todos los archivos|*.*", carpeta);
            // A null path leaves both the text box and the remembered folder unchanged.
            if (path != null)
            {
                this.txtArchivoCSV.Text = path;
                carpeta = Path.GetDirectoryName(path);
                this.variosArch.IniWrite("UltCarpArchCSV", carpeta, "Parms");
            }
        }

        private void btnSelArchPDF_Click(object sender, EventArgs e)
        {
            // Same flow as the CSV picker, using the UltCarpArchPDF key.
            string carpeta = this.variosArch.IniRead("UltCarpArchPDF", "Parms").Trim();
            string path = VariosArchivos.SelFile("PDF|*.pdf|Todos los archivos|*.*", carpeta);
            if (path != null)
            {
                this.txtArchivoPDF.Text = path;
                carpeta = Path.GetDirectoryName(path);
                this.variosArch.IniWrite("UltCarpArchPDF", carpeta, "Parms");
            }
        }

        private void cBAgregaDatosTrans_CheckedChanged(object sender, EventArgs e)
        {
            this.habilitaTrans();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Switches the transfer label, CSV button and number box together; txtArchivoCSV is
        /// disabled in InitializeComponent and never enabled, so the CSV path changes only through
        /// the button.
        /// </summary>
        private void habilitaTrans()
        {
            if (this.cBAgregaDatosTrans.Checked)
            {
                this.lblArchCSV.Enabled = true;
                this.btnSelArchCSV.Enabled = true;
                this.lblNumTrans.Enabled = true;
                this.txtNumTransf.Enabled = true;
            }
            else
            {
                this.lblArchCSV.Enabled = false;
                this.btnSelArchCSV.Enabled = false;
                this.lblNumTrans.Enabled = false;
                this.txtNumTransf.Enabled = false;
            }
        }

        /// <summary>
        /// The checkbox is added to the form, not to groupDatosTrans, at the same top as that
        /// untitled group so it sits on the group's border as its caption; adding it to the form's
        /// controls first keeps it in front of the group.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtEmpresa = new TextBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.txtUsuario = new TextBox();
            this.label4 = new Label();
            this.txtPassword = new TextBox();
            this.groupBox1 = new GroupBox();
            this.groupBox2 = new GroupBox();
            this.label5 = new Label();
            this.txtDescripcion = new TextBox();
            this.dtpFecha = new DateTimePicker();
            this.label6 = new Label();
            this.groupBox3 = new GroupBox();
            this.btnSelArchPDF = new Button();
            this.label7 = new Label();
            this.txtArchivoPDF = new TextBox();
            this.btnConfirmar = new Button();
            this.btnCancelar = new Button();
            this.btnPreferencias = new Button();
            this.groupDatosTrans = new GroupBox();
            this.lblNumTrans = new Label();
            this.txtNumTransf = new TextBox();
            this.btnSelArchCSV = new Button();
            this.lblArchCSV = new Label();
            this.txtArchivoCSV = new TextBox();
            this.cBAgregaDatosTrans = new CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupDatosTrans.SuspendLayout();
            base.SuspendLayout();
            this.txtEmpresa.Location = new Point(0x4e, 0x13);
            this.txtEmpresa.Name = "txtEmpresa";
            this.txtEmpresa.Size = new Size(0x169, 20);
            this.txtEmpresa.TabIndex = 2;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(10, 0x16);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x30, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Empresa";
            this.label3.AutoSize = true;
            this.label3.Location = new Point(10, 0x30);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x2b, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Usuario";
            this.txtUsuario.Location = new Point(0x4e, 0x2d);
            this.txtUsuario.Name = "txtUsuario";
            this.txtUsuario.Size = new Size(0x169, 20);
            this.txtUsuario.TabIndex = 3;
            this.label4.AutoSize = true;
            this.label4.Location = new Point(10, 0x4a);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x35, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Password";
            this.txtPassword.Location = new Point(0x4e, 0x47);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(0x169, 20);
            this.txtPassword.TabIndex = 4;
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtPassword);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtUsuario);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtEmpresa);
            this.groupBox1.Location = new Point(14, 11);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(0x1c9, 0x6b);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Conexión";
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.txtDescripcion);
            this.groupBox2.Controls.Add(this.dtpFecha);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Location = new Point(14, 0x7c);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(0x1c9, 0x4e);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Liquidación";
            this.label5.AutoSize = true;
            this.label5.Location = new Point(10, 50);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0x3f, 13);
            this.label5.TabIndex = 15;
            this.label5.Text = "Descripción";
            this.txtDescripcion.Location = new Point(0x4e, 0x2f);
            this.txtDescripcion.Name = "txtDescripcion";
            this.txtDescripcion.Size = new Size(0x169, 20);
            this.txtDescripcion.TabIndex = 5;
            this.dtpFecha.Format = DateTimePickerFormat.Short;
            this.dtpFecha.Location = new Point(0x4e, 0x15);
            this.dtpFecha.Name = "dtpFecha";
            this.dtpFecha.Size = new Size(110, 20);
            this.dtpFecha.TabIndex = 6;
            this.label6.AutoSize = true;
            this.label6.Location = new Point(10, 0x1b);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0x25, 13);
            this.label6.TabIndex = 12;
            this.label6.Text = "Fecha";
            this.groupBox3.Controls.Add(this.btnSelArchPDF);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.txtArchivoPDF);
            this.groupBox3.Location = new Point(14, 0xd0);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(0x1c9, 0x3e);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Recibos";
            this.btnSelArchPDF.Location = new Point(0x19f, 0x15);
            this.btnSelArchPDF.Name = "btnSelArchPDF";
            this.btnSelArchPDF.Size = new Size(0x18, 0x17);
            this.btnSelArchPDF.TabIndex = 8;
            this.btnSelArchPDF.Text = "...";
            this.btnSelArchPDF.Click += new EventHandler(this.btnSelArchPDF_Click);
            this.label7.AutoSize = true;
            this.label7.Location = new Point(10, 0x1a);
            this.label7.Name = "label7";
            this.label7.Size = new Size(0x43, 13);
            this.label7.TabIndex = 0x11;
            this.label7.Text = "Archivo PDF";
            this.txtArchivoPDF.Enabled = false;
            this.txtArchivoPDF.Location = new Point(0x4e, 0x18);
            this.txtArchivoPDF.Name = "txtArchivoPDF";
            this.txtArchivoPDF.Size = new Size(0x14b, 20);
            this.txtArchivoPDF.TabIndex = 7;
            this.btnConfirmar.Location = new Point(12, 0x192);
            this.btnConfirmar.Name = "btnConfirmar";
            this.btnConfirmar.Size = new Size(0x4b, 0x17);
            this.btnConfirmar.TabIndex = 10;
            this.btnConfirmar.Text = "Confirmar";
            this.btnConfirmar.Click += new EventHandler(this.btnConfirmar_Click);
            this.btnCancelar.Location = new Point(0x18c, 0x192);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Size = new Size(0x4b, 0x17);
            this.btnCancelar.TabIndex = 11;
            this.btnCancelar.Text = "Cancelar";
            this.btnCancelar.Click += new EventHandler(this.btnCancelar_Click);
            this.btnPreferencias.Location = new Point(0xc7, 0x192);
            this.btnPreferencias.Name = "btnPreferencias";
            this.btnPreferencias.Size = new Size(0x55, 0x17);
            this.btnPreferencias.TabIndex = 12;
            this.btnPreferencias.Text = "Preferencias";
            this.btnPreferencias.Click += new EventHandler(this.btnPreferencias_Click);
            this.groupDatosTrans.Controls.Add(this.lblNumTrans);
            this.groupDatosTrans.Controls.Add(this.txtNumTransf);
            this.groupDatosTrans.Controls.Add(this.btnSelArchCSV);
            this.groupDatosTrans.Controls.Add(this.lblArchCSV);
            this.groupDatosTrans.Controls.Add(this.txtArchivoCSV);
            this.groupDatosTrans.Location = new Point(14, 0x114);
            this.groupDatosTrans.Name = "groupDatosTrans";
            this.groupDatosTrans.Size = new Size(0x1c9, 0x54);
            this.groupDatosTrans.TabIndex = 13;
            this.groupDatosTrans.TabStop = false;
            this.lblNumTrans.AutoSize = true;
            this.lblNumTrans.Location = new Point(10, 0x35);
            this.lblNumTrans.Name = "lblNumTrans";
            this.lblNumTrans.Size = new Size(0x62, 13);
            this.lblNumTrans.TabIndex = 0x13;
            this.lblNumTrans.Text = "Nº de transferencia";
            this.txtNumTransf.Location = new Point(0x9b, 50);
            this.txtNumTransf.Name = "txtNumTransf";
            this.txtNumTransf.Size = new Size(0x11c, 20);
            this.txtNumTransf.TabIndex = 0x12;
            this.btnSelArchCSV.Location = new Point(0x19f, 0x15);
            this.btnSelArchCSV.Name = "btnSelArchCSV";
            this.btnSelArchCSV.Size = new Size(0x18, 0x17);
            this.btnSelArchCSV.TabIndex = 8;
            this.btnSelArchCSV.Text = "...";
            this.btnSelArchCSV.Click += new EventHandler(this.btnSelArchCSV_Click);
            this.lblArchCSV.AutoSize = true;
            this.lblArchCSV.Location = new Point(10, 0x1a);
            this.lblArchCSV.Name = "lblArchCSV";
            this.lblArchCSV.Size = new Size(0x8b, 13);
            this.lblArchCSV.TabIndex = 0x11;
            this.lblArchCSV.Text = "Tabla de cuentas bancarias";
            this.txtArchivoCSV.Enabled = false;
            this.txtArchivoCSV.Location = new Point(0x9b, 0x18);
            this.txtArchivoCSV.Name = "txtArchivoCSV";
            this.txtArchivoCSV.Size = new Size(0xfe, 20);
            this.txtArchivoCSV.TabIndex = 7;
            this.cBAgregaDatosTrans.AutoSize = true;
            this.cBAgregaDatosTrans.Location = new Point(0x1b, 0x114);
            this.cBAgregaDatosTrans.Name = "cBAgregaDatosTrans";
            this.cBAgregaDatosTrans.Size = new Size(0xb6, 0x11);
            this.cBAgregaDatosTrans.TabIndex = 14;
            this.cBAgregaDatosTrans.Text = "Agregar datos de la transferencia";
            this.cBAgregaDatosTrans.UseVisualStyleBackColor = true;
            this.cBAgregaDatosTrans.CheckedChanged += new EventHandler(this.cBAgregaDatosTrans_CheckedChanged);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.ClientSize = new Size(490, 0x1ba);
            base.Controls.Add(this.cBAgregaDatosTrans);
            base.Controls.Add(this.groupDatosTrans);
            base.Controls.Add(this.btnPreferencias);
            base.Controls.Add(this.btnCancelar);
            base.Controls.Add(this.btnConfirmar);
            base.Controls.Add(this.groupBox3);
            base.Controls.Add(this.groupBox1);
            base.Controls.Add(this.groupBox2);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.Name = "Principal";
            this.Text = "Publica pdf en reciboelectronico.uy";
            base.Load += new EventHandler(this.Principal_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupDatosTrans.ResumeLayout(false);
            this.groupDatosTrans.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void Principal_Load(object sender, EventArgs e)
        {
            // The ini path must be set with IniFile before any of the reads below.
            this.archivoIni = Varios.GetAppPath() + @"\PublicaPDF.ini";
            this.variosArch.IniFile(this.archivoIni);
            this.txtEmpresa.Text = this.variosArch.IniRead("Empresa", "Parms").Trim();
            this.txtUsuario.Text = this.variosArch.IniRead("Usuario", "Parms").Trim();
            this.txtDescripcion.Text = this.variosArch.IniRead("Descripcion", "Parms").Trim();
            this.dtpFecha.Text = this.variosArch.IniRead("Fecha", "Parms").Trim();
            if (this.dtpFecha.Text == "")
            {
                // If no date was saved, the picker starts at today.
                this.dtpFecha.Value = DateTime.Now;
            }
            this.txtArchivoPDF.Text = this.variosArch.IniRead("ArchivoPDF", "Parms").Trim();
            // Setting Checked raises CheckedChanged only when the value actually changes, so
            // habilitaTrans is also called explicitly at the end to match the controls to the
            // saved state.
            if (this.variosArch.IniRead("AgregaDatosTrans", "Parms") == "S")
            {
                this.cBAgregaDatosTrans.Checked = true;
            }
            else
            {
                this.cBAgregaDatosTrans.Checked = false;
            }
            this.txtArchivoCSV.Text = this.variosArch.IniRead("ArchivoCSV", "Parms").Trim();
            this.txtNumTransf.Text = this.variosArch.IniRead("NumTrans", "Parms").Trim();
            this.habilitaTrans();
        }
    }
}
