using System.Windows.Forms;

namespace MelteRio.UI
{
	/// <summary>Диалоги открытия и сохранения файлов одного вида</summary>
	public class FileManager
	{
		private readonly IDocumentInfo docInfo;

		public FileManager(IDocumentInfo docInfo)
		{
			this.docInfo = docInfo;
		}

		/// <summary>Пути выбранных файлов или null, если выбор отменён</summary>
		public string[] GetOpeningFilePathsByDialog()
		{
			using (var dialog = new OpenFileDialog { Filter = docInfo.Filter, Multiselect = docInfo.MultiOpen, Title = "Открыть " + docInfo.LowerDocText })
			{
				return dialog.ShowDialog() == DialogResult.OK ? dialog.FileNames : null;
			}
		}

		/// <summary>Сохранить данные формы в файл, выбранный в диалоге</summary>
		public bool TrySaveAsFile(IFormHasFile form)
		{
			using (var dialog = new SaveFileDialog { Filter = docInfo.Filter, DefaultExt = docInfo.Ext, FileName = form.FileName, Title = "Сохранить " + docInfo.LowerDocText })
			{
				return dialog.ShowDialog() == DialogResult.OK && form.TrySaveFile(dialog.FileName);
			}
		}
	}
}
