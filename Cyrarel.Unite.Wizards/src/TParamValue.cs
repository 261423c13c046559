namespace Cyrarel.Unite.Wizards 
{
	/// <summary>
	/// A tag and the text that replaces it in a template file.
	/// </summary>
	internal struct TParamValue
	{
		public string param;
		public string value;

		public TParamValue(string p, string v)
		{
			param = p;
			value = v;
		}
	}
}
