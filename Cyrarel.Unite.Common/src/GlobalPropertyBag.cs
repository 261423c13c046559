/*
 * Reads one XML file once and answers each GetValue by scanning its Property elements for a
 * matching Name attribute.
 */
using System;
using System.IO;
using System.Xml;

namespace Cyrarel.Unite.Common
{
	/// <summary>
	/// The global properties that test code reads, from an XML file:
	/// &lt;GlobalProperties&gt;&lt;Property Name="..." Value="..."/&gt;&lt;/GlobalProperties&gt;
	/// </summary>
	public class GlobalPropertyBag
	{
		private XmlDocument m_Doc = new XmlDocument();

		public GlobalPropertyBag(string file)
		{
			if (!File.Exists(file))
			{
				throw new FileNotFoundException("The global property file '" + file + "' does not exist.", file);
			}
			// Without a resolver, Load fetches no external DTD or entity that the file refers to.
			m_Doc.XmlResolver = null;
			m_Doc.Load(file);
		}

		public void GetValue(string name, ref string value)
		{
			// Property elements at any depth count; the first exact, case-sensitive Name match
			// wins, and no match at all throws.
			foreach (XmlElement prop in m_Doc.DocumentElement.GetElementsByTagName("Property"))
			{
				if (prop.GetAttribute("Name") == name)
				{
					value = prop.GetAttribute("Value");
					return;
				}
			}
			throw new ArgumentException("The global property '" + name + "' does not exist.");
		}
	}
}
