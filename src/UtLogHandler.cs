using System;

namespace DRAVALIN.Diagnostics
{
	/// <summary>
	/// An error of the framework or of a device
	/// </summary>
	public class UtException : Exception
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">what went wrong</param>
		public UtException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Logs errors to standard error
	/// </summary>
	public class UtLogHandler
	{
		private static UtLogHandler m_Instance = new UtLogHandler();

		/// <summary>
		/// the one log handler
		/// </summary>
		public static UtLogHandler Instance()
		{
			return m_Instance;
		}

		/// <summary>
		/// Writes the error to standard error
		/// </summary>
		/// <param name="aException">the error</param>
		/// <param name="aSender">who reports it, may be null</param>
		public void HandleError(Exception aException, object aSender)
		{
			Console.Error.WriteLine("{0}: {1}", null == aSender ? "Error" : aSender.ToString(), aException.Message);
		}
	}
}
