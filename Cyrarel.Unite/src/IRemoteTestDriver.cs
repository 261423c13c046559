namespace Cyrarel.Unite
{
	#region IRemoteTestDriver Interface
	/// <summary>
	/// Summary description for IRemoteTestDriver.
	/// </summary>
	public interface IRemoteTestDriver
	{
		/// <summary>
		/// Exposes the driver's entry object to test cases.
		/// </summary>
		object TestDriver {
			get;
		}
	}
	#endregion
}
