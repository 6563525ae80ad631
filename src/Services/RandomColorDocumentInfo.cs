/*
 * Describes colour scheme files with the .xml extension, MultiOpen false, and a filter built from
 * Ext; NewDocText is null, giving no new-document text.
 */
namespace MelteRio.Services
{
	using MelteRio.UI;

	public class RandomColorDocumentInfo : IDocumentInfo
	{
		public string NewDocText
		{
			get { return null; }
		}
		public string Ext
		{
			get { return ".xml"; }
		}
		public string LowerDocText
		{
			get { return "файл цветовой схемы"; }
		}
		public bool MultiOpen
		{
			get { return false; }
		}
		public string Filter
		{
			get { return "Файлы цветовой схемы (*" + Ext + ")|*" + Ext; }
		}
	}
}
