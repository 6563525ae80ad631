/*
 * Pairs a layout name with a layer description; Equals compares both strings, and ToString joins
 * them with a vertical bar for display.
 */
using System.Windows.Forms;

using Autodesk.AutoCAD.DatabaseServices;

using MelteRio.UI;

namespace MelteRio
{
	public class Print
	{
		public string LayoutName { get; set; }
		public string LayerDescription { get; set; }

		public override string ToString()
		{
			return LayoutName + " | " + LayerDescription;
		}

		public override bool Equals(object obj)
		{
			var p = obj as Print;
			if (p == null) return false;

			return LayoutName == p.LayoutName && LayerDescription == p.LayerDescription;
		}
	}
}
