namespace MelteRio.UI
{
	/// <summary>Вид файла для диалогов открытия и сохранения</summary>
	public interface IDocumentInfo
	{
		string NewDocText { get; }
		string Ext { get; }
		string LowerDocText { get; }
		bool MultiOpen { get; }
		string Filter { get; }
	}
}
