/*
 * Shows modal message boxes captioned "MelteRio" for errors, information and questions; Question
 * returns the button the user pressed.
 */
using System;
using System.Windows.Forms;

namespace MelteRio.UI
{
	/// <summary>Окна сообщений</summary>
	public static class MessageService
	{
		private const string Caption = "MelteRio";

		public static void Error(Exception exc)
		{
			// Shows only the exception's message, not its type or stack trace.
			Error(exc.Message);
		}

		public static void Error(string message)
		{
			MessageBox.Show(message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static void Message(string message)
		{
			MessageBox.Show(message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public static DialogResult Question(string message, MessageBoxButtons buttons)
		{
			return MessageBox.Show(message, Caption, buttons, MessageBoxIcon.Question);
		}
	}
}
