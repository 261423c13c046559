namespace Cyrarel.Unite
{
	#region ITest Interface
	/// <summary>
	/// Summary description for ITest.
	/// </summary>
	public interface ITest
	{
		/// <summary>
		/// Set once before the Init block runs.
		/// </summary>
		IContext Context {
			set;
		}
	}

	#endregion

}
