/*
 * Contract for types that add their entries to a Windows Forms context menu.
 */
using System.Windows.Forms;

namespace UniteExAddIn
{
	public interface IUniteContextMenu
	{
		void GenerateContextMenu(ref ContextMenu cm);
	}
}
