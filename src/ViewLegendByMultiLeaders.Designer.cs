namespace MelteRio
{
	partial class ViewLegendByMultiLeaders
	{
		/// <summary> 
		/// Требуются переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный Конструктором компонентов

		/// <summary> 
		/// Обязательный метод для поддержки конструктора - не изменяйте 
		/// содержимое данного метода при помощи редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
         this.components = new System.ComponentModel.Container();
         System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
         System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
         System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
         this.tpnMain = new System.Windows.Forms.TableLayoutPanel();
         this.chbInModel = new System.Windows.Forms.CheckBox();
         this.dgvExcelContent = new System.Windows.Forms.DataGridView();
         this.colNotation = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.lbExcelFile = new System.Windows.Forms.Label();
         this.lbPageLayer = new System.Windows.Forms.Label();
         this.btOpenExcel = new System.Windows.Forms.Button();
         this.lbExcelFileName = new System.Windows.Forms.Label();
         this.chbInLayouts = new System.Windows.Forms.CheckBox();
         this.cbPageLayer = new System.Windows.Forms.ComboBox();
         this.toolTip = new System.Windows.Forms.ToolTip(this.components);
         this.pnOk = new System.Windows.Forms.FlowLayoutPanel();
         this.btOk = new System.Windows.Forms.Button();
         this.pnMainScroll = new System.Windows.Forms.Panel();
         this.tpnMain.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.dgvExcelContent)).BeginInit();
         this.pnOk.SuspendLayout();
         this.pnMainScroll.SuspendLayout();
         this.SuspendLayout();
         // 
         // tpnMain
         // 
         this.tpnMain.AutoSize = true;
         this.tpnMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.tpnMain.BackColor = System.Drawing.Color.Transparent;
         this.tpnMain.ColumnCount = 3;
         this.tpnMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         this.tpnMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         this.tpnMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this.tpnMain.Controls.Add(this.chbInModel, 0, 2);
         this.tpnMain.Controls.Add(this.dgvExcelContent, 0, 1);
         this.tpnMain.Controls.Add(this.lbExcelFile, 0, 0);
         this.tpnMain.Controls.Add(this.lbPageLayer, 0, 3);
         this.tpnMain.Controls.Add(this.btOpenExcel, 2, 0);
         this.tpnMain.Controls.Add(this.lbExcelFileName, 1, 0);
         this.tpnMain.Controls.Add(this.chbInLayouts, 0, 4);
         this.tpnMain.Controls.Add(this.cbPageLayer, 1, 3);
         this.tpnMain.Dock = System.Windows.Forms.DockStyle.Top;
         this.tpnMain.ForeColor = System.Drawing.Color.Gainsboro;
         this.tpnMain.Location = new System.Drawing.Point(0, 0);
         this.tpnMain.Margin = new System.Windows.Forms.Padding(0, 0, 1, 1);
         this.tpnMain.Name = "tpnMain";
         this.tpnMain.RowCount = 3;
         this.tpnMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tpnMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tpnMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tpnMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tpnMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tpnMain.Size = new System.Drawing.Size(732, 377);
         this.tpnMain.TabIndex = 2;
         // 
         // chbInModel
         // 
         this.chbInModel.AutoSize = true;
         this.chbInModel.Location = new System.Drawing.Point(3, 286);
         this.chbInModel.Name = "chbInModel";
         this.chbInModel.Size = new System.Drawing.Size(231, 20);
         this.chbInModel.TabIndex = 1022;
         this.chbInModel.Text = "Заполнить в пространстве модели";
         this.chbInModel.UseVisualStyleBackColor = true;
         this.chbInModel.CheckedChanged += new System.EventHandler(this.chbInModel_CheckedChanged);
         // 
         // dgvExcelContent
         // 
         this.dgvExcelContent.AllowUserToAddRows = false;
         this.dgvExcelContent.AllowUserToDeleteRows = false;
         this.dgvExcelContent.AllowUserToResizeColumns = false;
         this.dgvExcelContent.AllowUserToResizeRows = false;
         this.dgvExcelContent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.dgvExcelContent.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
         this.dgvExcelContent.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
         this.dgvExcelContent.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
         dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
         dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
         dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
         dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
         dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
         dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
         dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
         this.dgvExcelContent.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
         this.dgvExcelContent.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
         this.dgvExcelContent.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colNotation,
            this.colDescription});
         this.tpnMain.SetColumnSpan(this.dgvExcelContent, 3);
         dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
         dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
         dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
         dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Gainsboro;
         dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(91)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
         dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.Desktop;
         dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
         this.dgvExcelContent.DefaultCellStyle = dataGridViewCellStyle2;
         this.dgvExcelContent.GridColor = System.Drawing.Color.Gray;
         this.dgvExcelContent.Location = new System.Drawing.Point(0, 32);
         this.dgvExcelContent.Margin = new System.Windows.Forms.Padding(0, 0, 1, 1);
         this.dgvExcelContent.MaximumSize = new System.Drawing.Size(0, 250);
         this.dgvExcelContent.MultiSelect = false;
         this.dgvExcelContent.Name = "dgvExcelContent";
         this.dgvExcelContent.ReadOnly = true;
         this.dgvExcelContent.RowHeadersVisible = false;
         dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
         this.dgvExcelContent.RowsDefaultCellStyle = dataGridViewCellStyle3;
         this.dgvExcelContent.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
         this.dgvExcelContent.Size = new System.Drawing.Size(731, 250);
         this.dgvExcelContent.TabIndex = 1020;
         this.dgvExcelContent.VirtualMode = true;
         this.dgvExcelContent.Visible = false;
         this.dgvExcelContent.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvExcelContent_CellValueNeeded);
         // 
         // colNotation
         // 
         this.colNotation.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
         this.colNotation.HeaderText = "Обозначение";
         this.colNotation.Name = "colNotation";
         this.colNotation.ReadOnly = true;
         this.colNotation.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
         this.colNotation.Width = 92;
         // 
         // colDescription
         // 
         this.colDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
         this.colDescription.HeaderText = "Описание";
         this.colDescription.Name = "colDescription";
         this.colDescription.ReadOnly = true;
         this.colDescription.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
         // 
         // lbExcelFile
         // 
         this.lbExcelFile.BackColor = System.Drawing.Color.Transparent;
         this.lbExcelFile.Dock = System.Windows.Forms.DockStyle.Top;
         this.lbExcelFile.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(231)))), ((int)(((byte)(124)))));
         this.lbExcelFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
         this.lbExcelFile.Location = new System.Drawing.Point(3, 3);
         this.lbExcelFile.Margin = new System.Windows.Forms.Padding(3);
         this.lbExcelFile.Name = "lbExcelFile";
         this.lbExcelFile.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
         this.lbExcelFile.Size = new System.Drawing.Size(264, 24);
         this.lbExcelFile.TabIndex = 1016;
         this.lbExcelFile.Text = "Файл EXCEL";
         this.lbExcelFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // lbPageLayer
         // 
         this.lbPageLayer.AutoSize = true;
         this.lbPageLayer.BackColor = System.Drawing.Color.Transparent;
         this.lbPageLayer.Dock = System.Windows.Forms.DockStyle.Top;
         this.lbPageLayer.ForeColor = System.Drawing.Color.White;
         this.lbPageLayer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
         this.lbPageLayer.Location = new System.Drawing.Point(5, 314);
         this.lbPageLayer.Margin = new System.Windows.Forms.Padding(5);
         this.lbPageLayer.Name = "lbPageLayer";
         this.lbPageLayer.Size = new System.Drawing.Size(260, 16);
         this.lbPageLayer.TabIndex = 0;
         this.lbPageLayer.Text = "Слой с рамками листов в модели";
         this.lbPageLayer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         this.lbPageLayer.Visible = false;
         // 
         // btOpenExcel
         // 
         this.btOpenExcel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.btOpenExcel.BackColor = System.Drawing.Color.Transparent;
         this.btOpenExcel.FlatAppearance.BorderSize = 0;
         this.btOpenExcel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
         this.btOpenExcel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
         this.btOpenExcel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
         this.btOpenExcel.ForeColor = System.Drawing.Color.White;
         this.btOpenExcel.Image = global::MelteRio.Properties.Resources.OpenFileIcon;
         this.btOpenExcel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
         this.btOpenExcel.Location = new System.Drawing.Point(395, 3);
         this.btOpenExcel.Name = "btOpenExcel";
         this.btOpenExcel.Size = new System.Drawing.Size(85, 26);
         this.btOpenExcel.TabIndex = 1017;
         this.btOpenExcel.TabStop = false;
         this.btOpenExcel.Text = "Открыть";
         this.btOpenExcel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         this.btOpenExcel.UseVisualStyleBackColor = false;
         this.btOpenExcel.Click += new System.EventHandler(this.btOpenExcel_Click);
         // 
         // lbExcelFileName
         // 
         this.lbExcelFileName.AutoSize = true;
         this.lbExcelFileName.ForeColor = System.Drawing.Color.Gainsboro;
         this.lbExcelFileName.Location = new System.Drawing.Point(273, 3);
         this.lbExcelFileName.Margin = new System.Windows.Forms.Padding(3);
         this.lbExcelFileName.Name = "lbExcelFileName";
         this.lbExcelFileName.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
         this.lbExcelFileName.Size = new System.Drawing.Size(116, 21);
         this.lbExcelFileName.TabIndex = 0;
         this.lbExcelFileName.Text = "Файл не загружен";
         this.lbExcelFileName.Click += new System.EventHandler(this.lbExcelFileName_Click);
         // 
         // chbInLayouts
         // 
         this.chbInLayouts.AutoSize = true;
         this.chbInLayouts.Location = new System.Drawing.Point(3, 354);
         this.chbInLayouts.Margin = new System.Windows.Forms.Padding(3, 15, 3, 3);
         this.chbInLayouts.Name = "chbInLayouts";
         this.chbInLayouts.Size = new System.Drawing.Size(264, 20);
         this.chbInLayouts.TabIndex = 1021;
         this.chbInLayouts.Text = "Заполнить в пространствах всех листов";
         this.chbInLayouts.UseVisualStyleBackColor = true;
         this.chbInLayouts.CheckedChanged += new System.EventHandler(this.chbInLayouts_CheckedChanged);
         // 
         // cbPageLayer
         // 
         this.tpnMain.SetColumnSpan(this.cbPageLayer, 2);
         this.cbPageLayer.Dock = System.Windows.Forms.DockStyle.Top;
         this.cbPageLayer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbPageLayer.FormattingEnabled = true;
         this.cbPageLayer.Location = new System.Drawing.Point(273, 312);
         this.cbPageLayer.Name = "cbPageLayer";
         this.cbPageLayer.Size = new System.Drawing.Size(456, 24);
         this.cbPageLayer.TabIndex = 1023;
         this.cbPageLayer.SelectedIndexChanged += new System.EventHandler(this.cbPageLayer_SelectedIndexChanged);
         // 
         // pnOk
         // 
         this.pnOk.AutoSize = true;
         this.pnOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.pnOk.Controls.Add(this.btOk);
         this.pnOk.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.pnOk.Location = new System.Drawing.Point(0, 641);
         this.pnOk.Name = "pnOk";
         this.pnOk.Size = new System.Drawing.Size(732, 34);
         this.pnOk.TabIndex = 1017;
         // 
         // btOk
         // 
         this.btOk.AutoSize = true;
         this.btOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.btOk.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(91)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
         this.btOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.RoyalBlue;
         this.btOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(91)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
         this.btOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
         this.btOk.ForeColor = System.Drawing.Color.White;
         this.btOk.Location = new System.Drawing.Point(3, 3);
         this.btOk.Name = "btOk";
         this.btOk.Size = new System.Drawing.Size(82, 28);
         this.btOk.TabIndex = 0;
         this.btOk.Text = "Заполнить";
         this.btOk.UseVisualStyleBackColor = false;
         this.btOk.Click += new System.EventHandler(this.btOk_Click);
         // 
         // pnMainScroll
         // 
         this.pnMainScroll.AutoScroll = true;
         this.pnMainScroll.Controls.Add(this.tpnMain);
         this.pnMainScroll.Dock = System.Windows.Forms.DockStyle.Fill;
         this.pnMainScroll.Location = new System.Drawing.Point(0, 0);
         this.pnMainScroll.Name = "pnMainScroll";
         this.pnMainScroll.Size = new System.Drawing.Size(732, 641);
         this.pnMainScroll.TabIndex = 1;
         // 
         // ViewLegendByMultiLeaders
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
         this.Controls.Add(this.pnMainScroll);
         this.Controls.Add(this.pnOk);
         this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
         this.ForeColor = System.Drawing.Color.Gainsboro;
         this.Margin = new System.Windows.Forms.Padding(0);
         this.Name = "ViewLegendByMultiLeaders";
         this.Size = new System.Drawing.Size(732, 675);
         this.tpnMain.ResumeLayout(false);
         this.tpnMain.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.dgvExcelContent)).EndInit();
         this.pnOk.ResumeLayout(false);
         this.pnOk.PerformLayout();
         this.pnMainScroll.ResumeLayout(false);
         this.pnMainScroll.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();

		}

		#endregion
		private System.Windows.Forms.TableLayoutPanel tpnMain;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.DataGridView dgvExcelContent;
		private System.Windows.Forms.Label lbExcelFile;
		private System.Windows.Forms.Button btOpenExcel;
		private System.Windows.Forms.Label lbExcelFileName;
		private System.Windows.Forms.FlowLayoutPanel pnOk;
		private System.Windows.Forms.Button btOk;
		private System.Windows.Forms.Panel pnMainScroll;
		private System.Windows.Forms.Label lbPageLayer;
		private System.Windows.Forms.DataGridViewTextBoxColumn colNotation;
		private System.Windows.Forms.DataGridViewTextBoxColumn colDescription;
		private System.Windows.Forms.CheckBox chbInModel;
		private System.Windows.Forms.CheckBox chbInLayouts;
		private System.Windows.Forms.ComboBox cbPageLayer;
	}
}
