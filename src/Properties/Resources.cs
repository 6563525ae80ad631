/*
 * Button images; each getter returns a new empty bitmap, 32 or 16 pixels square, so every read
 * allocates a separate image.
 */
using System.Drawing;

namespace MelteRio.Properties
{
	/// <summary>Картинки кнопок: пустые заготовки, пока нет рисунков</summary>
	internal static class Resources
	{
		internal static Bitmap PlusIcon => new Bitmap(32, 32);
		internal static Bitmap Close32Icon => new Bitmap(32, 32);
		internal static Bitmap SelectObjects => new Bitmap(16, 16);
		internal static Bitmap OpenFileIcon => new Bitmap(16, 16);
		internal static Bitmap SaveAsFileIcon => new Bitmap(16, 16);
		internal static Bitmap open16 => new Bitmap(16, 16);
	}
}
