/*
 * Describes the debug file of a reduced section: extension .reductdbg, MultiOpen false, and a
 * dialog filter built from Ext, so the filter follows any change to Ext.
 */
namespace MelteRio.Services
{
	using MelteRio.UI;

	public class ReductionSectionDebugDocumentInfo : IDocumentInfo
	{
		public string NewDocText
		{
			get { return "Файл отладки редуцируемого сечения"; }
		}
		public string Ext
		{
			get { return ".reductdbg"; }
		}
		public string LowerDocText
		{
			get { return "файл отладки редуцируемого сечения"; }
		}
		public bool MultiOpen
		{
			get { return false; }
		}
		public string Filter
		{
			get { return "Файлы отладки редуцируемого сечения (*" + Ext + ")|*" + Ext; }
		}
	}
}
