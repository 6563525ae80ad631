/*
 * Wraps a folder browser dialog and remembers the folder picked with OK, so each later call opens
 * there; a cancel keeps the previous folder.
 */
using System.Windows.Forms;

namespace MelteRio.Controls
{
	/// <summary>Диалог выбора папки</summary>
	public class OpenFolderDialog
	{
		/// <summary>Выбранная папка</summary>
		public string Folder { get; private set; }

		public DialogResult ShowDialog(IWin32Window owner)
		{
			using (var dialog = new FolderBrowserDialog { SelectedPath = Folder })
			{
				var result = dialog.ShowDialog(owner);
				if (result == DialogResult.OK) Folder = dialog.SelectedPath;
				return result;
			}
		}
	}
}
