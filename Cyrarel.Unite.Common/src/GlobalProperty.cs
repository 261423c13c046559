namespace Cyrarel.Unite.Common
{
	/// <summary>
	/// A global property's name and value; a new property has an empty name.
	/// </summary>
	public class GlobalProperty
	{
		private string m_Name = "";
		private string m_Value = "";

		public string Name
		{
			get { return m_Name; }
		}

		public string Value
		{
			get { return m_Value; }
		}

		public void Set(string name, string value)
		{
			m_Name = name;
			m_Value = value;
		}
	}
}
