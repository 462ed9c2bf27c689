using System;
using System.Windows.Forms;

namespace DRAVALIN.CommonUtility
{
	/// <summary>
	/// The setup form of a device
	/// </summary>
	public interface iSetupForm
	{
		/// <summary>
		/// Shows the form until it is closed
		/// </summary>
		DialogResult ShowDialog();
	}
}
