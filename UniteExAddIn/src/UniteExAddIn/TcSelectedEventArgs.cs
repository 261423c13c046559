using System;

namespace UniteExAddIn
{
	public class TcSelectedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Never null. When no test case was chosen it stays empty, so check
		/// QualifiedTestCaseAvailable before reading it.
		/// </summary>
		private Cyrarel.Unite.Common.QualifiedTestCase  m_qtc    = new Cyrarel.Unite.Common.QualifiedTestCase();
		private bool                                 m_qtcAvail;

		public TcSelectedEventArgs() 
		{
			m_qtcAvail = false;
		}

		public TcSelectedEventArgs( string Td, string Tc ) 
		{
			m_qtc.Set(Td, Tc);
			m_qtcAvail     = true;
		}

		public bool QualifiedTestCaseAvailable { get { return m_qtcAvail; } }
		public Cyrarel.Unite.Common.QualifiedTestCase QualifiedTestCase { get { return m_qtc; } }
	}
}
