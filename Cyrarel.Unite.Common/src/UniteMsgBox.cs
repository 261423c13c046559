/*
 * Shows modal, OK-only boxes with a warning or error icon; each method takes the caption before
 * the text, the reverse of MessageBox.Show's order.
 */
using System.Windows.Forms;

namespace Cyrarel.Unite.Common
{
	/// <summary>
	/// Unite.NET's message boxes.
	/// </summary>
	public class UniteMsgBox
	{
		public static void ShowWarningBox(IWin32Window owner, string caption, string text)
		{
			MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		public static void ShowErrorBox(IWin32Window owner, string caption, string text)
		{
			MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
