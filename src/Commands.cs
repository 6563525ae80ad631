using Autodesk.AutoCAD.Runtime;

namespace MelteRio
{
	/// <summary>Команды, которые AutoCAD находит в сборке после NETLOAD</summary>
	public class Commands
	{
		/// <summary>Открыть главную форму</summary>
		[CommandMethod("MelteRio")]
		public void ShowMainForm()
		{
			using (var form = new MainForm.MainForm())
			{
				Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(form);
			}
		}
	}
}
