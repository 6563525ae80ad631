using System;

namespace MelteRio.MainForm
{
	/// <summary>Заголовок панели в списке главной формы</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class MainPanelAttribute : Attribute
	{
		public MainPanelAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}
}
