namespace WinClient
{
    partial class ComparaExcelFic
    {
        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblTitulo = new System.Windows.Forms.Label();
            this.picTitulo = new System.Windows.Forms.PictureBox();
            this.btnCancelar = new System.Windows.Forms.Button();
            this.btnAbrir = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnComparar = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.pbAvance = new System.Windows.Forms.ProgressBar();
            this.label2 = new System.Windows.Forms.Label();
            this.txtArchivo = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.textEmpleado = new System.Windows.Forms.TextBox();
            this.textHasta = new System.Windows.Forms.TextBox();
            this.textDesde = new System.Windows.Forms.TextBox();
            this.textCantidad = new System.Windows.Forms.TextBox();
            this.textEmpresa = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.readOnlyCheckBox1 = new WinClient.ReadOnlyCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTitulo)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.SteelBlue;
            this.pictureBox1.Image = global::WinClient.Properties.Resources.ClockCalendar;
            this.pictureBox1.Location = new System.Drawing.Point(6, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(54, 50);
            this.pictureBox1.TabIndex = 47;
            this.pictureBox1.TabStop = false;
            // 
            // lblTitulo
            // 
            this.lblTitulo.AutoSize = true;
            this.lblTitulo.BackColor = System.Drawing.Color.SteelBlue;
            this.lblTitulo.Font = new System.Drawing.Font("Verdana", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitulo.ForeColor = System.Drawing.Color.White;
            this.lblTitulo.Location = new System.Drawing.Point(74, 7);
            this.lblTitulo.Name = "lblTitulo";
            this.lblTitulo.Size = new System.Drawing.Size(447, 32);
            this.lblTitulo.TabIndex = 46;
            this.lblTitulo.Text = "Comparar planilla de horarios";
            // 
            // picTitulo
            // 
            this.picTitulo.BackColor = System.Drawing.Color.SteelBlue;
            this.picTitulo.Dock = System.Windows.Forms.DockStyle.Top;
            this.picTitulo.Location = new System.Drawing.Point(0, 0);
            this.picTitulo.Name = "picTitulo";
            this.picTitulo.Size = new System.Drawing.Size(536, 57);
            this.picTitulo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picTitulo.TabIndex = 45;
            this.picTitulo.TabStop = false;
            // 
            // btnCancelar
            // 
            this.btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancelar.Image = global::WinClient.Properties.Resources.ClrUsr;
            this.btnCancelar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancelar.Location = new System.Drawing.Point(298, 381);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Padding = new System.Windows.Forms.Padding(4);
            this.btnCancelar.Size = new System.Drawing.Size(82, 40);
            this.btnCancelar.TabIndex = 4;
            this.btnCancelar.Text = "Cancelar";
            this.btnCancelar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCancelar.UseVisualStyleBackColor = true;
            this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
            // 
            // btnAbrir
            // 
            this.btnAbrir.Location = new System.Drawing.Point(430, 17);
            this.btnAbrir.Margin = new System.Windows.Forms.Padding(2);
            this.btnAbrir.Name = "btnAbrir";
            this.btnAbrir.Size = new System.Drawing.Size(82, 23);
            this.btnAbrir.TabIndex = 1;
            this.btnAbrir.Text = "Abrir";
            this.btnAbrir.UseVisualStyleBackColor = true;
            this.btnAbrir.Click += new System.EventHandler(this.btnAbrir_Click_1);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.txtArchivo);
            this.groupBox2.Controls.Add(this.btnAbrir);
            this.groupBox2.Location = new System.Drawing.Point(9, 63);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(518, 50);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Planilla";
            // 
            // btnComparar
            // 
            this.btnComparar.Image = global::WinClient.Properties.Resources.exportexcel;
            this.btnComparar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnComparar.Location = new System.Drawing.Point(157, 381);
            this.btnComparar.Margin = new System.Windows.Forms.Padding(2);
            this.btnComparar.Name = "btnComparar";
            this.btnComparar.Padding = new System.Windows.Forms.Padding(4);
            this.btnComparar.Size = new System.Drawing.Size(128, 40);
            this.btnComparar.TabIndex = 3;
            this.btnComparar.Text = "Comparar";
            this.btnComparar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnComparar.UseVisualStyleBackColor = true;
            this.btnComparar.Click += new System.EventHandler(this.btnProcesar_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 140);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(57, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Empleado:";
            // 
            // pbAvance
            // 
            this.pbAvance.Location = new System.Drawing.Point(9, 342);
            this.pbAvance.Name = "pbAvance";
            this.pbAvance.Size = new System.Drawing.Size(518, 20);
            this.pbAvance.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 22);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Archivo:";
            // 
            // txtArchivo
            // 
            this.txtArchivo.Location = new System.Drawing.Point(60, 19);
            this.txtArchivo.Margin = new System.Windows.Forms.Padding(2);
            this.txtArchivo.Name = "txtArchivo";
            this.txtArchivo.ReadOnly = true;
            this.txtArchivo.Size = new System.Drawing.Size(364, 20);
            this.txtArchivo.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.readOnlyCheckBox1);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.textCantidad);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.textEmpresa);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.textDesde);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.textHasta);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.textEmpleado);
            this.groupBox1.Location = new System.Drawing.Point(9, 121);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(518, 175);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Fichas Fic";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 26);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(51, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Empresa:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 59);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Desde:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(200, 59);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(38, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "Hasta:";
            // 
            // textEmpleado
            // 
            this.textEmpleado.Location = new System.Drawing.Point(80, 137);
            this.textEmpleado.Margin = new System.Windows.Forms.Padding(2);
            this.textEmpleado.Name = "textEmpleado";
            this.textEmpleado.ReadOnly = true;
            this.textEmpleado.Size = new System.Drawing.Size(428, 20);
            this.textEmpleado.TabIndex = 11;
            // 
            // textHasta
            // 
            this.textHasta.Location = new System.Drawing.Point(244, 56);
            this.textHasta.Margin = new System.Windows.Forms.Padding(2);
            this.textHasta.Name = "textHasta";
            this.textHasta.ReadOnly = true;
            this.textHasta.Size = new System.Drawing.Size(108, 20);
            this.textHasta.TabIndex = 5;
            // 
            // textDesde
            // 
            this.textDesde.Location = new System.Drawing.Point(80, 56);
            this.textDesde.Margin = new System.Windows.Forms.Padding(2);
            this.textDesde.Name = "textDesde";
            this.textDesde.ReadOnly = true;
            this.textDesde.Size = new System.Drawing.Size(108, 20);
            this.textDesde.TabIndex = 3;
            // 
            // textCantidad
            // 
            this.textCantidad.Location = new System.Drawing.Point(80, 89);
            this.textCantidad.Margin = new System.Windows.Forms.Padding(2);
            this.textCantidad.Name = "textCantidad";
            this.textCantidad.ReadOnly = true;
            this.textCantidad.Size = new System.Drawing.Size(108, 20);
            this.textCantidad.TabIndex = 7;
            // 
            // textEmpresa
            // 
            this.textEmpresa.Location = new System.Drawing.Point(80, 23);
            this.textEmpresa.Margin = new System.Windows.Forms.Padding(2);
            this.textEmpresa.Name = "textEmpresa";
            this.textEmpresa.ReadOnly = true;
            this.textEmpresa.Size = new System.Drawing.Size(428, 20);
            this.textEmpresa.TabIndex = 1;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 92);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(62, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "Empleados:";
            // 
            // readOnlyCheckBox1
            // 
            this.readOnlyCheckBox1.AutoSize = true;
            this.readOnlyCheckBox1.Location = new System.Drawing.Point(244, 91);
            this.readOnlyCheckBox1.Name = "readOnlyCheckBox1";
            this.readOnlyCheckBox1.ReadOnly = true;
            this.readOnlyCheckBox1.Size = new System.Drawing.Size(81, 17);
            this.readOnlyCheckBox1.TabIndex = 8;
            this.readOnlyCheckBox1.Text = "Doble turno";
            this.readOnlyCheckBox1.UseVisualStyleBackColor = true;
            // 
            // ComparaExcelFic
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(536, 431);
            this.Controls.Add(this.btnCancelar);
            this.Controls.Add(this.btnComparar);
            this.Controls.Add(this.pbAvance);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblTitulo);
            this.Controls.Add(this.picTitulo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "ComparaExcelFic";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.ComparaExcelFic_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTitulo)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
