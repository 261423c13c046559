// Stand-in for Cyrarel's licence component (Cyrarel.Licensing), which is not here.
// It always refuses: no licence is valid on this machine.
namespace Cyrarel.Licensing
{
	/// <summary>
	/// Licence check of the Unite.NET parts; this stand-in never grants a licence.
	/// </summary>
	public class EvberaLicense
	{
		public EvberaLicense()
		{
		}

		/// <summary>
		/// Always false. showDialog asked the real component to tell the user why.
		/// </summary>
		public bool UniteAllowedToStart(bool showDialog)
		{
			return false;
		}
	}
}
