/*
 * Tree node for one test case under a driver node.
 */
using System.Windows.Forms;

namespace UniteExAddIn
{
	public class TcTreeNode : System.Windows.Forms.TreeNode
	{
		private TestDriverTreeCtrl m_owner;
		private string m_tdId;
		private string m_tcName;

		public string TdId
		{
			get { return m_tdId; }
		}

		public string TcName
		{
			get { return m_tcName; }
		}

		/// <summary>
		/// It carries the driver id and case name that OnNodeSelected turns into a
		/// QualifiedTestCase.
		/// </summary>
		public TcTreeNode(string tdId, string tcName, TestDriverTreeCtrl owner) : base(tcName, (int)TestDriverTreeCtrl.TIconNr.cTC, (int)TestDriverTreeCtrl.TIconNr.cTC)
		{
			m_tdId = tdId;
			m_tcName = tcName;
			m_owner = owner;
		}

		public void GenerateContextMenu(ref ContextMenu cm)
		{
		}
	}
}
