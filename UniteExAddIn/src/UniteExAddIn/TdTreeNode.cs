using System;
using System.Windows.Forms;

namespace UniteExAddIn
{
	public class TdTreeNode : System.Windows.Forms.TreeNode, IUniteContextMenu
	{
		private TestDriverTreeCtrl m_owner;
		private string m_tdId;
		private string m_tdPrefix;

		public string TdId
		{
			// Rebuilds the full id: prefix "A" and id "B" give "A.B", the empty prefix gives "B".
			// OnRemoveTd passes this form to the registry.
			get { return (m_tdPrefix.Length > 0) ? m_tdPrefix + "." + m_tdId : m_tdId; }
		}
 
		/// <summary>
		/// The node text is the id without its prefix. The prefix is the text of the parent node.
		/// </summary>
		public TdTreeNode(string tdId, string tdPrefix, TestDriverTreeCtrl owner) : base( tdId, (int)TestDriverTreeCtrl.TIconNr.cTD, (int)TestDriverTreeCtrl.TIconNr.cTD)
		{
			m_tdId = tdId;
			m_tdPrefix = tdPrefix;
			m_owner = owner;
		}

		public void GenerateContextMenu(ref ContextMenu cm)
		{
			cm.MenuItems.Add(new MenuItem("Remove Test Driver", new System.EventHandler(m_owner.OnRemoveTd)));
		}
	}
}
