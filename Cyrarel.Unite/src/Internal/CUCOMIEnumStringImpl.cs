using System;
using System.Runtime.InteropServices;

namespace Cyrarel.Unite.Internal
{
	/// <summary>
	/// The UCOMIEnumString handed to the controller for the test case names.
	/// </summary>
	public class CUCOMIEnumStringImpl : UCOMIEnumString
	{
		protected string[] m_Strings = new string[0];
		protected int m_Pos = 0;

		/// <summary>
		/// Splits Strings at every character of Separator; empty parts are dropped.
		/// </summary>
		public void InitStrings(string Strings, string Separator)
		{
			m_Strings = Strings.Split(Separator.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			m_Pos = 0;
		}

		/// <summary>
		/// Returns S_OK (0) when celt strings were fetched, else S_FALSE (1).
		/// </summary>
		public int Next(int celt, string[] rgelt, out int pceltFetched)
		{
			pceltFetched = 0;
			while (pceltFetched < celt && m_Pos < m_Strings.Length)
			{
				rgelt[pceltFetched++] = m_Strings[m_Pos++];
			}
			return (pceltFetched == celt) ? 0 : 1;
		}

		public int Skip(int celt)
		{
			m_Pos += celt;
			if (m_Pos > m_Strings.Length)
			{
				m_Pos = m_Strings.Length;
				return 1;
			}
			return 0;
		}

		public int Reset()
		{
			m_Pos = 0;
			return 0;
		}

		public void Clone(out UCOMIEnumString ppenum)
		{
			CUCOMIEnumStringImpl clone = new CUCOMIEnumStringImpl();
			clone.m_Strings = m_Strings;
			clone.m_Pos = m_Pos;
			ppenum = clone;
		}
	}
}
