/*
 * Describes Excel workbooks for file dialogs with a lowercase caption and an xls, xlsx and xlsm
 * filter; NewDocText and Ext return null.
 */
namespace MelteRio.Services
{
	using MelteRio.UI;

	public class ExcelDocumentInfo : IDocumentInfo
	{
		public string NewDocText
		{
			get { return null; }
		}
		public string Ext
		{
			get { return null; }
		}
		public string LowerDocText
		{
			get { return "файл Excel"; }
		}
		public bool MultiOpen
		{
			get { return false; }
		}
		public string Filter
		{
			get { return "Файлы Excel (*.xls, *.xlsx, *.xlsm)|*.xls;*.xlsx;*.xlsm"; }
		}
	}
}
