namespace MelteRio.MainForm
{
	/// <summary>Панель главной формы</summary>
	public interface IMainPanel
	{
		/// <summary>Сохранить настройки панели (вызывается при закрытии главной формы)</summary>
		void SaveSettings();
	}
}
