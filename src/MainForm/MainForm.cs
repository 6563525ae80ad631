/*
 * Lists every UserControl of this assembly that implements IMainPanel and has MainPanelAttribute,
 * sorted by the attribute's name, and shows the selected one. Two such types with one name make
 * ToDictionary throw while the form is built. Each panel is created on its first selection and
 * cached, so returning to it keeps its state. On closing, only panels created in this session get
 * SaveSettings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace MelteRio.MainForm
{
	/// <summary>Главная форма: список панелей и выбранная панель</summary>
	public class MainForm : Form
	{
		/// <summary>Типы панелей по их заголовкам</summary>
		private readonly Dictionary<string, Type> panelTypes = Assembly.GetExecutingAssembly().GetTypes()
			.Where(t => typeof(UserControl).IsAssignableFrom(t) && typeof(IMainPanel).IsAssignableFrom(t))
			.Where(t => t.GetCustomAttribute<MainPanelAttribute>() != null)
			.ToDictionary(t => t.GetCustomAttribute<MainPanelAttribute>().Name);
		/// <summary>Показанные панели</summary>
		private readonly Dictionary<string, UserControl> panels = new Dictionary<string, UserControl>();
		private readonly ListBox lbPanels = new ListBox();
		private readonly Panel pnPanel = new Panel();

		public MainForm()
		{
			Text = "MelteRio";
			BackColor = Color.FromArgb(50, 50, 50);
			ForeColor = Color.Gainsboro;
			Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 204);
			Size = new Size(1000, 720);
			StartPosition = FormStartPosition.CenterScreen;

			lbPanels.Dock = DockStyle.Left;
			lbPanels.Width = 330;
			lbPanels.BackColor = Color.FromArgb(40, 40, 40);
			lbPanels.ForeColor = Color.Gainsboro;
			lbPanels.BorderStyle = BorderStyle.None;
			lbPanels.Items.AddRange(panelTypes.Keys.OrderBy(k => k).ToArray());
			lbPanels.SelectedIndexChanged += lbPanels_SelectedIndexChanged;

			pnPanel.Dock = DockStyle.Fill;
			pnPanel.AutoScroll = true;

			Controls.Add(pnPanel);
			// Added after the Fill panel so it is docked first and takes the left edge; in the
			// other order the Fill panel would cover the list's area.
			Controls.Add(lbPanels);
		}

		private void lbPanels_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				var name = (string)lbPanels.SelectedItem;
				if (name == null) return;

				if (!panels.TryGetValue(name, out var panel))
				{
					// Needs a public parameterless constructor; an exception thrown inside it
					// arrives wrapped in TargetInvocationException, whose inner exception is
					// shown.
					panel = (UserControl)Activator.CreateInstance(panelTypes[name]);
					panel.Dock = DockStyle.Fill;
					panels[name] = panel;
				}

				pnPanel.Controls.Clear();
				pnPanel.Controls.Add(panel);
			}
			catch (TargetInvocationException exc) { UI.MessageService.Error(exc.InnerException); }
			catch (Exception exc) { UI.MessageService.Error(exc); }
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			foreach (IMainPanel panel in panels.Values) panel.SaveSettings();
			base.OnFormClosing(e);
		}
	}
}
