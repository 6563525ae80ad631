using System.Windows.Forms;

namespace MelteRio
{
    partial class ViewPrintMultiLayerImages
    {
        /// <summary>
        /// Обязательная переменная конструктора.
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

        #region Код, автоматически созданный конструктором компонентов

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.lbPrintDirectory = new System.Windows.Forms.Label();
            this.tbPrintDirectory = new System.Windows.Forms.TextBox();
            this.pnMain = new System.Windows.Forms.TableLayoutPanel();
            this.dgvPrints = new System.Windows.Forms.DataGridView();
            this.colIsPrint = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colLayout = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLayer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lbPrints = new System.Windows.Forms.Label();
            this.btPrintDirectory = new System.Windows.Forms.Button();
            this.pnOk = new System.Windows.Forms.FlowLayoutPanel();
            this.btOk = new System.Windows.Forms.Button();
            this.pnMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPrints)).BeginInit();
            this.pnOk.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbPrintDirectory
            // 
            this.lbPrintDirectory.AutoSize = true;
            this.pnMain.SetColumnSpan(this.lbPrintDirectory, 2);
            this.lbPrintDirectory.Location = new System.Drawing.Point(3, 0);
            this.lbPrintDirectory.Name = "lbPrintDirectory";
            this.lbPrintDirectory.Padding = new System.Windows.Forms.Padding(5);
            this.lbPrintDirectory.Size = new System.Drawing.Size(217, 26);
            this.lbPrintDirectory.TabIndex = 0;
            this.lbPrintDirectory.Text = "Месторасположение публикации:";
            // 
            // tbPrintDirectory
            // 
            this.tbPrintDirectory.BackColor = System.Drawing.Color.DimGray;
            this.tbPrintDirectory.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbPrintDirectory.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbPrintDirectory.ForeColor = System.Drawing.Color.White;
            this.tbPrintDirectory.Location = new System.Drawing.Point(3, 29);
            this.tbPrintDirectory.Name = "tbPrintDirectory";
            this.tbPrintDirectory.ReadOnly = true;
            this.tbPrintDirectory.Size = new System.Drawing.Size(897, 23);
            this.tbPrintDirectory.TabIndex = 1;
            // 
            // pnMain
            // 
            this.pnMain.AutoSize = true;
            this.pnMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.pnMain.ColumnCount = 2;
            this.pnMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnMain.Controls.Add(this.dgvPrints, 0, 3);
            this.pnMain.Controls.Add(this.lbPrints, 0, 2);
            this.pnMain.Controls.Add(this.lbPrintDirectory, 0, 0);
            this.pnMain.Controls.Add(this.tbPrintDirectory, 0, 1);
            this.pnMain.Controls.Add(this.btPrintDirectory, 1, 1);
            this.pnMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnMain.Location = new System.Drawing.Point(0, 0);
            this.pnMain.Name = "pnMain";
            this.pnMain.RowCount = 4;
            this.pnMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnMain.Size = new System.Drawing.Size(933, 520);
            this.pnMain.TabIndex = 2;
            // 
            // dgvPrints
            // 
            this.dgvPrints.AllowUserToAddRows = false;
            this.dgvPrints.AllowUserToDeleteRows = false;
            this.dgvPrints.AllowUserToResizeRows = false;
            this.dgvPrints.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvPrints.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvPrints.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.dgvPrints.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvPrints.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvPrints.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvPrints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPrints.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIsPrint,
            this.colLayout,
            this.colLayer});
            this.pnMain.SetColumnSpan(this.dgvPrints, 2);
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Gainsboro;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvPrints.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvPrints.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPrints.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvPrints.GridColor = System.Drawing.Color.White;
            this.dgvPrints.Location = new System.Drawing.Point(0, 82);
            this.dgvPrints.Margin = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.dgvPrints.MultiSelect = false;
            this.dgvPrints.Name = "dgvPrints";
            this.dgvPrints.RowHeadersVisible = false;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvPrints.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvPrints.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvPrints.Size = new System.Drawing.Size(932, 437);
            this.dgvPrints.TabIndex = 1016;
            this.dgvPrints.VirtualMode = true;
            this.dgvPrints.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvPrints_CellClick);
            this.dgvPrints.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvPrints_CellFormatting);
            this.dgvPrints.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvPrints_CellValueNeeded);
            // 
            // colIsPrint
            // 
            this.colIsPrint.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colIsPrint.HeaderText = "";
            this.colIsPrint.Name = "colIsPrint";
            this.colIsPrint.Width = 5;
            // 
            // colLayout
            // 
            this.colLayout.FillWeight = 50F;
            this.colLayout.HeaderText = "Лист";
            this.colLayout.Name = "colLayout";
            this.colLayout.ReadOnly = true;
            this.colLayout.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colLayout.ToolTipText = "Имя листа";
            // 
            // colLayer
            // 
            this.colLayer.HeaderText = "Описание слоя";
            this.colLayer.Name = "colLayer";
            this.colLayer.ReadOnly = true;
            this.colLayer.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // lbPrints
            // 
            this.lbPrints.AutoSize = true;
            this.pnMain.SetColumnSpan(this.lbPrints, 2);
            this.lbPrints.Location = new System.Drawing.Point(3, 56);
            this.lbPrints.Name = "lbPrints";
            this.lbPrints.Padding = new System.Windows.Forms.Padding(5);
            this.lbPrints.Size = new System.Drawing.Size(344, 26);
            this.lbPrints.TabIndex = 3;
            this.lbPrints.Text = "Укажите какие конфигурации необходимо распечатать";
            // 
            // btPrintDirectory
            // 
            this.btPrintDirectory.AutoSize = true;
            this.btPrintDirectory.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btPrintDirectory.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btPrintDirectory.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.btPrintDirectory.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightGray;
            this.btPrintDirectory.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btPrintDirectory.Image = global::MelteRio.Properties.Resources.open16;
            this.btPrintDirectory.Location = new System.Drawing.Point(906, 29);
            this.btPrintDirectory.Name = "btPrintDirectory";
            this.btPrintDirectory.Size = new System.Drawing.Size(24, 24);
            this.btPrintDirectory.TabIndex = 2;
            this.btPrintDirectory.UseVisualStyleBackColor = true;
            this.btPrintDirectory.Click += new System.EventHandler(this.btPrintDirectoryOpen_Click);
            // 
            // pnOk
            // 
            this.pnOk.AutoSize = true;
            this.pnOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnOk.Controls.Add(this.btOk);
            this.pnOk.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnOk.Location = new System.Drawing.Point(0, 520);
            this.pnOk.Name = "pnOk";
            this.pnOk.Size = new System.Drawing.Size(933, 34);
            this.pnOk.TabIndex = 1018;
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
            this.btOk.Size = new System.Drawing.Size(89, 28);
            this.btOk.TabIndex = 2;
            this.btOk.Text = "Публикация";
            this.btOk.UseVisualStyleBackColor = false;
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // ViewPrintMultiLayerImages
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.Controls.Add(this.pnMain);
            this.Controls.Add(this.pnOk);
            this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ForeColor = System.Drawing.Color.Gainsboro;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "ViewPrintMultiLayerImages";
            this.Size = new System.Drawing.Size(933, 554);
            this.pnMain.ResumeLayout(false);
            this.pnMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPrints)).EndInit();
            this.pnOk.ResumeLayout(false);
            this.pnOk.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        Label lbPrintDirectory;
        TableLayoutPanel pnMain;
        TextBox tbPrintDirectory;
        Button btPrintDirectory;
        FlowLayoutPanel pnOk;
        Button btOk;
        DataGridView dgvPrints;
        Label lbPrints;
        DataGridViewCheckBoxColumn colIsPrint;
        DataGridViewTextBoxColumn colLayout;
        DataGridViewTextBoxColumn colLayer;
    }
}
