using System;

namespace Cyrarel.Unite.Wizards 
{
	/// <summary>
	/// Reads named values out of the wizard's custom params.
	/// </summary>
	public class ParamExtractor
	{
		/// <summary>
		/// Returns the value of the last "name=value" string matching paramName, or an empty string
		/// when none matches.
		/// </summary>
		public static string Extract(string paramName, ref object[] CustomParams)
		{
			// look for a custom param of the form name=value and return the value of the given name
			string strDir = "";
			
			for (int i=0;i < CustomParams.Length;i++)
			{
				// Non-string params are skipped; a null entry would throw here.
				if (CustomParams[i].GetType() == typeof(string))
				{
					string curCustParam = (string)CustomParams[i];
					curCustParam = curCustParam.Trim();
					// One surrounding quote is removed from each end, so "\"A = B\"" gives name
					// "A" and value "B".
					if (curCustParam.StartsWith("\""))
					{
						curCustParam = curCustParam.Substring(1);
					}
					if (curCustParam.EndsWith("\""))
					{
						curCustParam = curCustParam.Substring(0,curCustParam.Length - 1);
					}

					int iIndexEq = curCustParam.IndexOf('=');
					// A param beginning with "=" has no name and is ignored.
					if (iIndexEq > 0) 
					{
						string strParam = curCustParam.Substring(0,iIndexEq);
						strParam = strParam.Trim();
						if (strParam == paramName) 
						{
							strDir = curCustParam.Substring(iIndexEq+1);
							strDir = strDir.Trim();
						}
					}
				}
			}
			return strDir;
		}
	}
}
