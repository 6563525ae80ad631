/*
 * Describes the file type holding a list of reduced sections: extension .reducts, MultiOpen false,
 * and a filter built from Ext, so "(*.reducts)|*.reducts" follows any change to Ext.
 */
namespace MelteRio.Services
{
	using MelteRio.UI;

	public class ManyReductionSectionDocumentInfo : IDocumentInfo
	{
		public string NewDocText
		{
			get { return "Файл списка редуцируемых сечений"; }
		}
		public string Ext
		{
			get { return ".reducts"; }
		}
		public string LowerDocText
		{
			get { return "файл списка редуцируемых сечений"; }
		}
		public bool MultiOpen
		{
			get { return false; }
		}
		public string Filter
		{
			get { return "Файлы списка редуцируемых сечений (*" + Ext + ")|*" + Ext; }
		}
	}
}
