/*
 * A WinForms panel that keeps a list of colors with percentage weights, lets the user select
 * objects in AutoCAD and asks the model to recolor them. model.Colors and model.Percents are
 * parallel lists: every add, delete and load changes both at the same index, and the grid's row
 * count follows them. The grid runs in virtual mode, so percents are read and written through its
 * value events, while Rebuild paints the color cells and resizes the grid. Colors and percents are
 * restored per active drawing from the settings' recent files, and can also be saved to and opened
 * from XML files.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelteRio.MainForm;
using MelteRio.Settings_Basic;
using MelteRio.UI;
using Services = MelteRio.Services;

namespace MelteRio
{
	/// <summary>
	/// Установка случайных цветов объектам<br />
	/// Отображение для MainForm.PnSetRandomColors
	/// </summary>
	[MainPanel("Случайная раскраска")]
	public class ViewSetRandomColors : UserControl, IMainPanel, IFormHasFile
	{
		/// <summary>
		/// Логика работы данной панели MainForm.PnSetRandomColors
		/// </summary>
		private readonly ModelSetRandomColors model = new ModelSetRandomColors();
		/// <summary>
		/// По умолчанию для DataGridView задан другой ToString() процентов чем для Convert.ToDouble(string)
		/// </summary>
		private readonly string defaultSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
		/// <summary>
		/// Настройки панели
		/// </summary>
		private readonly SettingsSetRandomColors settings = Settings<SettingsSetRandomColors>.CopyInstance;
		/// <summary>
		/// Настройки для текущего чертежа
		/// </summary>
		private SetRandomColorsFile recentFile = new SetRandomColorsFile();
		/// <summary>
		/// Идёт обновление формы
		/// </summary>
		private bool updating = false;
		/// <summary>
		/// Управление файлами
		/// </summary>
		private readonly FileManager fileManager;
		// для загрузки/выгрузки файлов
		private readonly IDocumentInfo docInfo = new Services.RandomColorDocumentInfo();
		private readonly Services.XMLSerializer serializer = new Services.XMLSerializer();
		public FileCategory FileCategory { get; private set; }
		public string FileName { get; private set; }
		public bool IsFileSaved { get; private set; }

		private System.ComponentModel.IContainer components = null;
		private FlowLayoutPanel pnOk;
		private Button btDo;
		private Label label1;
		private Panel pnColors;
		private TableLayoutPanel pnMain;
		private Label lbSelectedCount;
		private Button btSelectObj;
		private DataGridView dgvColors;
		private FlowLayoutPanel pnUpDown;
		private Button btAdd;
		private Button btDelete;
		private ColorDialog colorDialog;
		private DataGridViewTextBoxColumn Column2;
		private DataGridViewTextBoxColumn colExcelColumnsToAttribute;
		private FlowLayoutPanel pnOpenSave;
		private Button btOpen;
		private Button btSaveAs;

		/// <summary>
		/// Инициализация MainForm.PnSetRandomColors
		/// </summary>
		public ViewSetRandomColors()
		{
			// Controls must exist before Rebuild touches dgvColors; LoadSettings fills the model
			// first so Rebuild has rows to show.
			InitializeComponent();
			LoadSettings();
			Rebuild(this, EventArgs.Empty);

			fileManager = new FileManager(docInfo);
		}
		/// <summary>
		/// Обновляет данные по всей форме<br />
		/// Вызывается по событиям добавления/удаления и DGV - FieldsUpdate
		/// </summary>
		private void Rebuild(object sender, EventArgs e)
		{
			// While this flag is set, CellValueNeeded supplies no values, so the grid does not
			// read the model while its row count is changing.
			updating = true;
			try
			{
				// изменение кол-ва строк
				if (dgvColors.RowCount != model.Colors.Count)
					dgvColors.RowCount = model.Colors.Count;
				dgvColors.Invalidate();
				// SelectionBackColor is set too, because the default selection color (40,40,40)
				// would otherwise hide the swatch of the selected row.
				for (int i = 0; i < model.Colors.Count; i++)
					dgvColors[0, i].Style.BackColor = dgvColors[0, i].Style.SelectionBackColor = model.Colors[i];

				SetAutoHeight(dgvColors);

				// With no colors there is no row to delete, so the delete handler is not offered.
				btDelete.Enabled = model.Colors.Count > 0;
			}
			catch (ArgumentException) { }
			catch (Exception ex) { MessageService.Error(ex); }
			finally { updating = false; }
		}
		/// <summary>
		/// Загрузка из настроек
		/// </summary>
		private void LoadSettings()
		{
			try
			{
				// The first entry whose path equals the active document's name wins; colors are
				// stored as ARGB integers.
				foreach (var file in settings.RecentFiles)
				{
					if (file.AutocadFilePath == Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Name)
					{
						recentFile = file;
						foreach (var color in file.Colors)
							model.Colors.Add(System.Drawing.Color.FromArgb(color));
						model.Percents.AddRange(file.Persents);
						return;
					}
				}
				// With no matching entry the panel starts with two random colors at 50 each.
				AddRandomColor();
				AddRandomColor();
			}
			catch (ArgumentException) { } // пустые настройки или сделан сброс
			catch (Exception exc) { MessageService.Error(exc); }
		}
		/// <summary>
		/// Обработчик "Выбрать объекты" - кнопка
		/// </summary>
		private void btSelectObj_Click(object sender, EventArgs e)
		{
			try
			{
				lbSelectedCount.Text = model.SelectObjects();
			}
			catch (Exception exc)
			{ MessageService.Error(exc); }
		}
		/// <summary>
		/// Обработчик "Выполнить обработку" - кнопка
		/// </summary>
		private void btDo_Click(object sender, EventArgs e)
		{
			try
			{
				if (model.Colors.Count == 0)
					MessageService.Message("Цвета не выбраны.\nДобавьте цвета при помощи кнопки \"+\" и повторите попытку");
				else if (model.AllCount == 0)
					MessageService.Message("Объекты не выбраны.\nВыберите объекты в AutoCAD и повторите попытку");
				else
				{
					model.SetColors();
					MessageService.Message("Готово!");
				}
			}
			catch (Exception exc)
			{ MessageService.Error(exc); }
		}

		#region Редактирование DGV
		/// <summary>
		/// Обработчик DataGridView - отрисовка текста в DGV<br />
		/// Меняет ячейку после присваивания значения
		/// </summary>
		private void dgvColors_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			// Returning while the counts differ keeps e.RowIndex inside the model's lists; column
			// 0 gets no value and shows only its back color.
			if (updating || dgvColors.RowCount != model.Colors.Count) return;
			try
			{
				if (e.ColumnIndex == 1)
					e.Value = model.Percents[e.RowIndex];
			}
			catch (Exception exc)
			{ MessageService.Error(exc); }
		}
		/// <summary>
		/// Обновляет модель - при изменении ячейки
		/// </summary>
		private void dgvColors_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
		{
			try
			{
				if (e.ColumnIndex != 1)
					return;
				string str = (e.Value ?? 0).ToString().Replace(",", defaultSeparator).Replace(".", defaultSeparator);
				double percent = Convert.ToDouble(str);
				// Negative input is clamped to 0, so -5 is stored as 0.
				model.Percents[e.RowIndex] = percent < 0 ? 0 : percent;
			}
			catch (Exception exc)
			{ MessageService.Error(exc); }
		}
		/// <summary>
		/// Обработчик DataGridView - открытие ColorDialog по клику на 1ый столбец
		/// </summary>
		private void dgvColors_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			try
			{
				// A click on the column header gives row index -1 and opens nothing.
				if (e.ColumnIndex != 0 || e.RowIndex < 0) return;
				// The dialog opens on the row's current color; Cancel leaves the model untouched.
				colorDialog.Color = model.Colors[e.RowIndex];
				if (colorDialog.ShowDialog(this) != DialogResult.OK) return;
				model.Colors[e.RowIndex] = colorDialog.Color;
				Rebuild(this, EventArgs.Empty);
			}
			catch (Exception exc)
			{ MessageService.Error(exc); }
		}
		#endregion
		#region Добавление/Удаление
		/// <summary>
		/// One generator shared by all instances of the panel.
		/// </summary>
		private static readonly Random r = new Random();
		/// <summary>
		/// Обработчик кнопки - "Добавить цвет" для раскраски блоков
		/// </summary>
		private void btAdd_Click(object sender, EventArgs e)
		{
			try { AddRandomColor(); Rebuild(this, EventArgs.Empty); }
			catch (Exception exc) { MessageService.Error(exc); }
		}
		/// <summary>
		/// Обработчик кнопки - "Удалить цвет"
		/// </summary>
		private void btDelete_Click(object sender, EventArgs e)
		{
			try
			{
				// The same index is removed from both lists so they stay aligned.
				int index = dgvColors.CurrentCell.RowIndex;
				model.Colors.RemoveAt(index);
				model.Percents.RemoveAt(index);
				Rebuild(this, EventArgs.Empty);
			}
			catch (Exception exc) { MessageService.Error(exc); }
		}
		#endregion
		
		public void SaveSettings()
		{
			try
			{
				// Entries are keyed by the active drawing's path, matching the lookup in
				// LoadSettings.
				recentFile.AutocadFilePath = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Name;
				recentFile.Colors.Clear();
				foreach (var color in model.Colors)
					recentFile.Colors.Add(color.ToArgb());
				recentFile.Persents = model.Percents;
				// Removing and re-adding moves this entry to the end, so the oldest entries sit at
				// the front.
				if (settings.RecentFiles.Contains(recentFile))
					settings.RecentFiles.Remove(recentFile);
				settings.RecentFiles.Add(recentFile);

				// The list is trimmed from the front, dropping the oldest entries once it holds
				// more than 500.
				while (settings.RecentFiles.Count > 500)
					settings.RecentFiles.RemoveAt(0);

				Settings<SettingsSetRandomColors>.Save();
			}
			catch (Exception ex) { MessageService.Error(ex); }
		}
		/// <summary>
		/// DataGridView должно быть видно полностью
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Windows.Forms.DataGridViewRowCollection.GetRowsHeight(System.Windows.Forms.DataGridViewElementStates)")]
		private void SetAutoHeight(DataGridView dgv)
		{
			// Height is visible rows plus header plus 3 pixels of border; example: rows of 22 and
			// 22 with a 24-pixel header give 71. A set MaximumSize caps it.
			int height = dgv.Rows.GetRowsHeight(DataGridViewElementStates.Visible) + dgv.ColumnHeadersHeight + 3;
			if (dgv.MaximumSize.Height > 0)
				dgv.Height = Math.Min(height, dgv.MaximumSize.Height);
			else dgv.Height = height;
		}
		/// <summary>
		/// Добавить цвет под кнопкой "Добавить цвет" (aka рандомно добавить цвет из палитры)
		/// </summary>
		private void AddRandomColor()
		{
			// Each channel is drawn from 0 to 255 with full alpha; every new color starts at a
			// weight of 50.
			model.Colors.Add(System.Drawing.Color.FromArgb(r.Next(256), r.Next(256), r.Next(256)));
			model.Percents.Add(50);
		}
		#region Загрузка, сохранение
		/// <summary>
		/// Загрузка выбранных настроек
		/// </summary>
		private void btOpen_Click(object sender, EventArgs e)
		{
			try
			{
				// A null result means the dialog was cancelled; only the first chosen path is
				// loaded.
				var pathes = fileManager.GetOpeningFilePathsByDialog();
				if (pathes != null)
				{
					var file = serializer.Load<SetRandomColorsFile>(pathes[0]);
					if (file != null)
					{
						// The model is replaced only after the file loaded, so a failed load keeps
						// the current colors.
						recentFile = file;
						model.Colors.Clear();
						model.Percents.Clear();
						foreach (var color in file.Colors)
							model.Colors.Add(Color.FromArgb(color));
						model.Percents.AddRange(file.Persents);
						Rebuild(this, EventArgs.Empty);

						// FileName and FileCategory are set only after a successful load.
						FileName = pathes[0];
						FileCategory = FileCategory.ViewSetRandomColors;
					}
				}
			}
			catch (Exception exc) { MessageService.Error(exc); }
		}
		/// <summary>
		/// Сохранение выбранных настроек в файл
		/// </summary>
		private void btSaveAs_Click(object sender, EventArgs e)
		{
			try
			{
				fileManager.TrySaveAsFile(this);
			}
			catch (Exception exc) { MessageService.Error(exc); }
		}
		public void SaveFile(string filePath)
		{
			// Reset first so that any failure leaves it false for TrySaveFile to report.
			IsFileSaved = false;
			try
			{
				// recentFile is reused, so fields other than colors and percents are written as
				// last loaded or saved.
				recentFile.Colors.Clear();
				foreach (var color in model.Colors)
					recentFile.Colors.Add(color.ToArgb());
				recentFile.Persents = model.Percents;
				serializer.Save(filePath, recentFile);
				IsFileSaved = true;
			}
			catch (Exception e)
			{ MessageService.Error(e); }
		}
		public bool TrySaveFile(string filePath)
		{
			// SaveFile shows its own errors; IsFileSaved tells whether the file was written.
			SaveFile(filePath);
			return IsFileSaved;
		}
		#endregion

		#region Component Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// VirtualMode is switched on here, which is why values flow through CellValueNeeded and
		/// CellValuePushed; SelectionChanged is wired to Rebuild, so each selection change repaints
		/// the grid.
		/// </summary>
		private void InitializeComponent()
		{
			DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
			this.pnOk = new FlowLayoutPanel();
			this.btDo = new Button();
			this.label1 = new Label();
			this.pnColors = new Panel();
			this.dgvColors = new DataGridView();
			this.Column2 = new DataGridViewTextBoxColumn();
			this.colExcelColumnsToAttribute = new DataGridViewTextBoxColumn();
			this.pnUpDown = new FlowLayoutPanel();
			this.btAdd = new Button();
			this.btDelete = new Button();
			this.pnMain = new TableLayoutPanel();
			this.lbSelectedCount = new Label();
			this.btSelectObj = new Button();
			this.pnOpenSave = new FlowLayoutPanel();
			this.btOpen = new Button();
			this.btSaveAs = new Button();
			this.colorDialog = new ColorDialog();
			this.pnOk.SuspendLayout();
			this.pnColors.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvColors)).BeginInit();
			this.pnUpDown.SuspendLayout();
			this.pnMain.SuspendLayout();
			this.pnOpenSave.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnOk
			// 
			this.pnOk.AutoSize = true;
			this.pnOk.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.pnOk.Controls.Add(this.btDo);
			this.pnOk.Dock = DockStyle.Bottom;
			this.pnOk.Location = new Point(0, 641);
			this.pnOk.Name = "pnOk";
			this.pnOk.Size = new Size(732, 34);
			this.pnOk.TabIndex = 1017;
			// 
			// btDo
			// 
			this.btDo.AutoSize = true;
			this.btDo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.btDo.FlatAppearance.BorderColor = Color.FromArgb(91, 210, 255);
			this.btDo.FlatAppearance.MouseDownBackColor = Color.RoyalBlue;
			this.btDo.FlatAppearance.MouseOverBackColor = Color.FromArgb(91, 210, 255);
			this.btDo.FlatStyle = FlatStyle.Flat;
			this.btDo.ForeColor = Color.White;
			this.btDo.Location = new Point(3, 3);
			this.btDo.Name = "btDo";
			this.btDo.Size = new Size(84, 28);
			this.btDo.TabIndex = 0;
			this.btDo.Text = "Выполнить";
			this.btDo.UseVisualStyleBackColor = false;
			this.btDo.Click += new EventHandler(this.btDo_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
			this.label1.Location = new Point(7, 121);
			this.label1.Margin = new Padding(7);
			this.label1.Name = "label1";
			this.label1.Size = new Size(137, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "Выберите объекты";
			// 
			// pnColors
			// 
			this.pnColors.AutoSize = true;
			this.pnColors.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.pnMain.SetColumnSpan(this.pnColors, 2);
			this.pnColors.Controls.Add(this.dgvColors);
			this.pnColors.Controls.Add(this.pnUpDown);
			this.pnColors.Dock = DockStyle.Top;
			this.pnColors.Location = new Point(3, 31);
			this.pnColors.MinimumSize = new Size(0, 80);
			this.pnColors.Name = "pnColors";
			this.pnColors.Size = new Size(726, 80);
			this.pnColors.TabIndex = 0;
			// 
			// dgvColors
			// 
			this.dgvColors.AllowUserToAddRows = false;
			this.dgvColors.AllowUserToDeleteRows = false;
			this.dgvColors.AllowUserToResizeRows = false;
			this.dgvColors.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.dgvColors.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
			this.dgvColors.BackgroundColor = Color.FromArgb(40, 40, 40);
			this.dgvColors.CellBorderStyle = DataGridViewCellBorderStyle.None;
			dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = Color.FromArgb(235, 235, 235);
			dataGridViewCellStyle1.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
			this.dgvColors.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dgvColors.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvColors.Columns.AddRange(new DataGridViewColumn[] {
			this.Column2,
			this.colExcelColumnsToAttribute});
			dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = Color.FromArgb(40, 40, 40);
			dataGridViewCellStyle2.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle2.ForeColor = Color.Gainsboro;
			dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb(40, 40, 40);
			dataGridViewCellStyle2.SelectionForeColor = Color.WhiteSmoke;
			dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
			this.dgvColors.DefaultCellStyle = dataGridViewCellStyle2;
			this.dgvColors.Dock = DockStyle.Top;
			this.dgvColors.EditMode = DataGridViewEditMode.EditOnEnter;
			this.dgvColors.GridColor = Color.White;
			this.dgvColors.Location = new Point(0, 0);
			this.dgvColors.Margin = new Padding(0, 0, 1, 1);
			this.dgvColors.MultiSelect = false;
			this.dgvColors.Name = "dgvColors";
			this.dgvColors.RowHeadersVisible = false;
			dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
			this.dgvColors.RowsDefaultCellStyle = dataGridViewCellStyle3;
			this.dgvColors.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dgvColors.Size = new Size(686, 59);
			this.dgvColors.TabIndex = 1015;
			this.dgvColors.VirtualMode = true;
			this.dgvColors.CellClick += new DataGridViewCellEventHandler(this.dgvColors_CellClick);
			this.dgvColors.CellValueNeeded += new DataGridViewCellValueEventHandler(this.dgvColors_CellValueNeeded);
			this.dgvColors.CellValuePushed += new DataGridViewCellValueEventHandler(this.dgvColors_CellValuePushed);
			this.dgvColors.SelectionChanged += new EventHandler(this.Rebuild);
			// 
			// Column2
			// 
			this.Column2.FillWeight = 69.38451F;
			this.Column2.HeaderText = "Цвет";
			this.Column2.Name = "Column2";
			this.Column2.ReadOnly = true;
			this.Column2.Resizable = DataGridViewTriState.True;
			this.Column2.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.Column2.ToolTipText = "Выберите цвет";
			// 
			// colExcelColumnsToAttribute
			// 
			this.colExcelColumnsToAttribute.FillWeight = 386.2404F;
			this.colExcelColumnsToAttribute.HeaderText = "Процентное соотношение";
			this.colExcelColumnsToAttribute.Name = "colExcelColumnsToAttribute";
			this.colExcelColumnsToAttribute.Resizable = DataGridViewTriState.True;
			this.colExcelColumnsToAttribute.SortMode = DataGridViewColumnSortMode.NotSortable;
			// 
			// pnUpDown
			// 
			this.pnUpDown.AutoSize = true;
			this.pnUpDown.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.pnUpDown.BackColor = Color.FromArgb(50, 50, 50);
			this.pnUpDown.Controls.Add(this.btAdd);
			this.pnUpDown.Controls.Add(this.btDelete);
			this.pnUpDown.Dock = DockStyle.Right;
			this.pnUpDown.Location = new Point(686, 0);
			this.pnUpDown.Margin = new Padding(0);
			this.pnUpDown.Name = "pnUpDown";
			this.pnUpDown.Size = new Size(40, 80);
			this.pnUpDown.TabIndex = 1016;
			// 
			// btAdd
			// 
			this.btAdd.BackColor = Color.Transparent;
			this.btAdd.BackgroundImageLayout = ImageLayout.Center;
			this.btAdd.FlatAppearance.BorderSize = 0;
			this.btAdd.FlatStyle = FlatStyle.Flat;
			this.btAdd.Image = global::MelteRio.Properties.Resources.PlusIcon;
			this.btAdd.Location = new Point(0, 0);
			this.btAdd.Margin = new Padding(0);
			this.btAdd.Name = "btAdd";
			this.btAdd.Size = new Size(40, 40);
			this.btAdd.TabIndex = 6;
			this.btAdd.UseVisualStyleBackColor = false;
			this.btAdd.Click += new EventHandler(this.btAdd_Click);
			// 
			// btDelete
			// 
			this.btDelete.BackColor = Color.Transparent;
			this.btDelete.BackgroundImageLayout = ImageLayout.Center;
			this.btDelete.Enabled = false;
			this.btDelete.FlatAppearance.BorderSize = 0;
			this.btDelete.FlatStyle = FlatStyle.Flat;
			this.btDelete.Image = global::MelteRio.Properties.Resources.Close32Icon;
			this.btDelete.Location = new Point(0, 40);
			this.btDelete.Margin = new Padding(0);
			this.btDelete.Name = "btDelete";
			this.btDelete.Size = new Size(40, 40);
			this.btDelete.TabIndex = 5;
			this.btDelete.UseVisualStyleBackColor = false;
			this.btDelete.Click += new EventHandler(this.btDelete_Click);
			// 
			// pnMain
			// 
			this.pnMain.ColumnCount = 2;
			this.pnMain.ColumnStyles.Add(new ColumnStyle());
			this.pnMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.pnMain.Controls.Add(this.pnColors, 0, 1);
			this.pnMain.Controls.Add(this.label1, 0, 2);
			this.pnMain.Controls.Add(this.lbSelectedCount, 0, 3);
			this.pnMain.Controls.Add(this.btSelectObj, 1, 2);
			this.pnMain.Controls.Add(this.pnOpenSave, 0, 0);
			this.pnMain.Dock = DockStyle.Fill;
			this.pnMain.Location = new Point(0, 0);
			this.pnMain.Margin = new Padding(0);
			this.pnMain.Name = "pnMain";
			this.pnMain.RowCount = 4;
			this.pnMain.RowStyles.Add(new RowStyle());
			this.pnMain.RowStyles.Add(new RowStyle());
			this.pnMain.RowStyles.Add(new RowStyle());
			this.pnMain.RowStyles.Add(new RowStyle());
			this.pnMain.Size = new Size(732, 641);
			this.pnMain.TabIndex = 1017;
			// 
			// lbSelectedCount
			// 
			this.lbSelectedCount.AutoSize = true;
			this.pnMain.SetColumnSpan(this.lbSelectedCount, 2);
			this.lbSelectedCount.Location = new Point(7, 152);
			this.lbSelectedCount.Margin = new Padding(7);
			this.lbSelectedCount.Name = "lbSelectedCount";
			this.lbSelectedCount.Size = new Size(134, 16);
			this.lbSelectedCount.TabIndex = 2;
			this.lbSelectedCount.Text = "Объекты не выбраны";
			// 
			// btSelectObj
			// 
			this.btSelectObj.FlatAppearance.BorderColor = Color.FromArgb(91, 210, 255);
			this.btSelectObj.FlatAppearance.MouseDownBackColor = Color.RoyalBlue;
			this.btSelectObj.FlatAppearance.MouseOverBackColor = Color.FromArgb(91, 210, 255);
			this.btSelectObj.FlatStyle = FlatStyle.Flat;
			this.btSelectObj.Image = global::MelteRio.Properties.Resources.SelectObjects;
			this.btSelectObj.Location = new Point(154, 117);
			this.btSelectObj.Name = "btSelectObj";
			this.btSelectObj.Size = new Size(25, 25);
			this.btSelectObj.TabIndex = 3;
			this.btSelectObj.UseVisualStyleBackColor = true;
			this.btSelectObj.Click += new EventHandler(this.btSelectObj_Click);
			// 
			// pnOpenSave
			// 
			this.pnOpenSave.AutoSize = true;
			this.pnOpenSave.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.pnMain.SetColumnSpan(this.pnOpenSave, 2);
			this.pnOpenSave.Controls.Add(this.btOpen);
			this.pnOpenSave.Controls.Add(this.btSaveAs);
			this.pnOpenSave.Location = new Point(0, 0);
			this.pnOpenSave.Margin = new Padding(0);
			this.pnOpenSave.Name = "pnOpenSave";
			this.pnOpenSave.Size = new Size(56, 28);
			this.pnOpenSave.TabIndex = 4;
			// 
			// btOpen
			// 
			this.btOpen.AutoSize = true;
			this.btOpen.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.btOpen.BackColor = Color.Transparent;
			this.btOpen.FlatAppearance.BorderSize = 0;
			this.btOpen.FlatAppearance.MouseOverBackColor = Color.FromArgb(100, 100, 100);
			this.btOpen.FlatStyle = FlatStyle.Flat;
			this.btOpen.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.btOpen.ForeColor = Color.Black;
			this.btOpen.Image = global::MelteRio.Properties.Resources.OpenFileIcon;
			this.btOpen.ImageAlign = ContentAlignment.MiddleLeft;
			this.btOpen.Location = new Point(3, 3);
			this.btOpen.Name = "btOpen";
			this.btOpen.Size = new Size(22, 22);
			this.btOpen.TabIndex = 1018;
			this.btOpen.TabStop = false;
			this.btOpen.UseVisualStyleBackColor = false;
			this.btOpen.Click += new EventHandler(this.btOpen_Click);
			// 
			// btSaveAs
			// 
			this.btSaveAs.AutoSize = true;
			this.btSaveAs.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.btSaveAs.BackColor = Color.Transparent;
			this.btSaveAs.FlatAppearance.BorderSize = 0;
			this.btSaveAs.FlatAppearance.MouseOverBackColor = Color.FromArgb(100, 100, 100);
			this.btSaveAs.FlatStyle = FlatStyle.Flat;
			this.btSaveAs.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.btSaveAs.ForeColor = Color.Black;
			this.btSaveAs.Image = global::MelteRio.Properties.Resources.SaveAsFileIcon;
			this.btSaveAs.ImageAlign = ContentAlignment.MiddleLeft;
			this.btSaveAs.Location = new Point(31, 3);
			this.btSaveAs.Name = "btSaveAs";
			this.btSaveAs.Size = new Size(22, 22);
			this.btSaveAs.TabIndex = 1019;
			this.btSaveAs.TabStop = false;
			this.btSaveAs.UseVisualStyleBackColor = false;
			this.btSaveAs.Click += new EventHandler(this.btSaveAs_Click);
			// 
			// colorDialog
			// 
			this.colorDialog.FullOpen = true;
			// 
			// ViewSetRandomColors
			// 
			this.AutoScaleDimensions = new SizeF(7F, 16F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(50, 50, 50);
			this.Controls.Add(this.pnMain);
			this.Controls.Add(this.pnOk);
			this.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.ForeColor = Color.Gainsboro;
			this.Margin = new Padding(0);
			this.Name = "ViewSetRandomColors";
			this.Size = new Size(732, 675);
			this.pnOk.ResumeLayout(false);
			this.pnOk.PerformLayout();
			this.pnColors.ResumeLayout(false);
			this.pnColors.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvColors)).EndInit();
			this.pnUpDown.ResumeLayout(false);
			this.pnMain.ResumeLayout(false);
			this.pnMain.PerformLayout();
			this.pnOpenSave.ResumeLayout(false);
			this.pnOpenSave.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
