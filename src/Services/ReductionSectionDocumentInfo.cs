/*
 * Describes the file of a single reduced section: extension .reduct, MultiOpen false, and a dialog
 * filter built from Ext, so the filter follows any change to it.
 */
namespace MelteRio.Services
{
	using MelteRio.UI;

	public class ReductionSectionDocumentInfo : IDocumentInfo
	{
		public string NewDocText
		{
			get { return "Файл редуцируемого сечения"; }
		}
		public string Ext
		{
			get { return ".reduct"; }
		}
		public string LowerDocText
		{
			get { return "файл редуцируемого сечения"; }
		}
		public bool MultiOpen
		{
			get { return false; }
		}
		public string Filter
		{
			get { return "Файлы редуцируемого сечения (*" + Ext + ")|*" + Ext; }
		}
	}
}
