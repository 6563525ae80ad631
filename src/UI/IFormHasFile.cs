namespace MelteRio.UI
{
	/// <summary>Вид данных, которые форма хранит в файле</summary>
	public enum FileCategory
	{
		ViewSetRandomColors
	}

	/// <summary>Форма, данные которой можно сохранить в файл</summary>
	public interface IFormHasFile
	{
		FileCategory FileCategory { get; }
		string FileName { get; }
		bool IsFileSaved { get; }
		void SaveFile(string filePath);
		bool TrySaveFile(string filePath);
	}
}
