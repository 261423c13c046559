using System;

namespace Cyrarel.Unite.Wizards 
{
	/// <summary>
	/// Raised to end a wizard; an empty message ends it without an error box.
	/// </summary>
	public class WizardException : System.Exception
	{
		/// <summary>
		/// An empty message ends the wizard as a failure without showing a message box.
		/// </summary>
		public WizardException(string msg) : base (msg)
		{
		}
	}
}
