namespace WinClient
{
    partial class ImportarFichadas
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblTitulo = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.ChkLegajos = new System.Windows.Forms.CheckedListBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.btnCancelar = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.picTitulo = new System.Windows.Forms.PictureBox();
            this.BtnImportar = new System.Windows.Forms.Button();
            this.PbGeneral = new System.Windows.Forms.ProgressBar();
            this.label3 = new System.Windows.Forms.Label();
            this.LblEmpleado = new System.Windows.Forms.Label();
            this.PbEmpleado = new System.Windows.Forms.ProgressBar();
            this.ChkFiltro = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTitulo)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitulo
            // 
            this.lblTitulo.AutoSize = true;
            this.lblTitulo.BackColor = System.Drawing.Color.SteelBlue;
            this.lblTitulo.Font = new System.Drawing.Font("Verdana", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitulo.ForeColor = System.Drawing.Color.White;
            this.lblTitulo.Location = new System.Drawing.Point(80, 11);
            this.lblTitulo.Name = "lblTitulo";
            this.lblTitulo.Size = new System.Drawing.Size(507, 32);
            this.lblTitulo.TabIndex = 55;
            this.lblTitulo.Text = "Importar fichadas desde la nube";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 104);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(62, 13);
            this.label2.TabIndex = 50;
            this.label2.Text = "Empleados:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 73);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 13);
            this.label1.TabIndex = 49;
            this.label1.Text = "Empresa:";
            // 
            // ChkLegajos
            // 
            this.ChkLegajos.CheckOnClick = true;
            this.ChkLegajos.FormattingEnabled = true;
            this.ChkLegajos.Location = new System.Drawing.Point(9, 130);
            this.ChkLegajos.Margin = new System.Windows.Forms.Padding(2);
            this.ChkLegajos.Name = "ChkLegajos";
            this.ChkLegajos.Size = new System.Drawing.Size(588, 244);
            this.ChkLegajos.TabIndex = 3;
            this.ChkLegajos.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ChkLegajos_ItemCheck);
            // 
            // comboBox1
            // 
            this.comboBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(64, 70);
            this.comboBox1.Margin = new System.Windows.Forms.Padding(2);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(422, 21);
            this.comboBox1.TabIndex = 0;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // btnCancelar
            // 
            this.btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancelar.Image = global::WinClient.Properties.Resources.ClrUsr;
            this.btnCancelar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancelar.Location = new System.Drawing.Point(310, 446);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Padding = new System.Windows.Forms.Padding(4);
            this.btnCancelar.Size = new System.Drawing.Size(82, 40);
            this.btnCancelar.TabIndex = 5;
            this.btnCancelar.Text = "Cancelar";
            this.btnCancelar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCancelar.UseVisualStyleBackColor = true;
            this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.SteelBlue;
            this.pictureBox1.Image = global::WinClient.Properties.Resources.Importar;
            this.pictureBox1.Location = new System.Drawing.Point(6, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(54, 50);
            this.pictureBox1.TabIndex = 56;
            this.pictureBox1.TabStop = false;
            // 
            // picTitulo
            // 
            this.picTitulo.BackColor = System.Drawing.Color.SteelBlue;
            this.picTitulo.Dock = System.Windows.Forms.DockStyle.Top;
            this.picTitulo.Location = new System.Drawing.Point(0, 0);
            this.picTitulo.Name = "picTitulo";
            this.picTitulo.Size = new System.Drawing.Size(608, 57);
            this.picTitulo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picTitulo.TabIndex = 54;
            this.picTitulo.TabStop = false;
            // 
            // BtnImportar
            // 
            this.BtnImportar.Image = global::WinClient.Properties.Resources.import;
            this.BtnImportar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BtnImportar.Location = new System.Drawing.Point(216, 446);
            this.BtnImportar.Margin = new System.Windows.Forms.Padding(2);
            this.BtnImportar.Name = "BtnImportar";
            this.BtnImportar.Padding = new System.Windows.Forms.Padding(4);
            this.BtnImportar.Size = new System.Drawing.Size(82, 40);
            this.BtnImportar.TabIndex = 4;
            this.BtnImportar.Text = "Importar";
            this.BtnImportar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BtnImportar.UseVisualStyleBackColor = true;
            this.BtnImportar.Click += new System.EventHandler(this.BtnImportar_Click);
            // 
            // PbGeneral
            // 
            this.PbGeneral.Location = new System.Drawing.Point(179, 388);
            this.PbGeneral.Name = "PbGeneral";
            this.PbGeneral.Size = new System.Drawing.Size(415, 20);
            this.PbGeneral.TabIndex = 57;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 388);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(87, 13);
            this.label3.TabIndex = 58;
            this.label3.Text = "Progreso general";
            // 
            // LblEmpleado
            // 
            this.LblEmpleado.AutoSize = true;
            this.LblEmpleado.Location = new System.Drawing.Point(6, 414);
            this.LblEmpleado.Name = "LblEmpleado";
            this.LblEmpleado.Size = new System.Drawing.Size(54, 13);
            this.LblEmpleado.TabIndex = 60;
            this.LblEmpleado.Text = "Empleado";
            // 
            // PbEmpleado
            // 
            this.PbEmpleado.Location = new System.Drawing.Point(179, 414);
            this.PbEmpleado.Name = "PbEmpleado";
            this.PbEmpleado.Size = new System.Drawing.Size(415, 20);
            this.PbEmpleado.TabIndex = 59;
            // 
            // ChkFiltro
            // 
            this.ChkFiltro.AutoSize = true;
            this.ChkFiltro.Checked = true;
            this.ChkFiltro.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkFiltro.Location = new System.Drawing.Point(208, 104);
            this.ChkFiltro.Name = "ChkFiltro";
            this.ChkFiltro.Size = new System.Drawing.Size(387, 17);
            this.ChkFiltro.TabIndex = 2;
            this.ChkFiltro.Text = "Solo incluir los empleados autorizados a fichar desde el móvil o desde la web";
            this.ChkFiltro.UseVisualStyleBackColor = true;
            this.ChkFiltro.CheckedChanged += new System.EventHandler(this.ChkFiltro_CheckedChanged);
            // 
            // ImportarFichadas
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(608, 497);
            this.Controls.Add(this.ChkFiltro);
            this.Controls.Add(this.LblEmpleado);
            this.Controls.Add(this.PbEmpleado);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.PbGeneral);
            this.Controls.Add(this.btnCancelar);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblTitulo);
            this.Controls.Add(this.picTitulo);
            this.Controls.Add(this.BtnImportar);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ChkLegajos);
            this.Controls.Add(this.comboBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "ImportarFichadas";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.ImportarFichadas_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTitulo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnCancelar;
        private System.Windows.Forms.PictureBox pictureBox1;
        internal System.Windows.Forms.Label lblTitulo;
        internal System.Windows.Forms.PictureBox picTitulo;
        private System.Windows.Forms.Button BtnImportar;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckedListBox ChkLegajos;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.ProgressBar PbGeneral;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label LblEmpleado;
        private System.Windows.Forms.ProgressBar PbEmpleado;
        private System.Windows.Forms.CheckBox ChkFiltro;
    }
}
