using System;
using System.IO;
using System.Linq;
using DRAVALIN.DeviceCreatorDefine;
using DRAVALIN.Device;
using DRAVALIN.Example;

namespace DRAVALIN.Tests
{
	/// <summary>
	/// A device as the example makes it, through its creator, with CardInitial called. The card's
	/// stand-in traces every call to one file; Trace() reads what was told since the device was made.
	/// </summary>
	public class TestDevice : IDisposable
	{
		private static readonly string s_TracePath = Path.GetTempFileName();
		private readonly long m_TraceStart;
		public readonly UTDeviceCreatorInterface Creator = new PCI8164Creator();
		public readonly MotionDevice Device;
		public readonly bool Opened;
		public readonly int CardID;

		static TestDevice()
		{
			Environment.SetEnvironmentVariable("PCI8164_TRACE", s_TracePath);
		}

		public TestDevice(string FilePath = null)
		{
			m_TraceStart = new FileInfo(s_TracePath).Length;
			Device = Program.CreateDevice(Creator, FilePath ?? Program.DefaultFilePath);
			Opened = Device.CardInitial(ref CardID);
		}

		/// <summary>
		/// The lines traced since this device was made
		/// </summary>
		public string[] Trace()
		{
			using(FileStream stream = new FileStream(s_TracePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				stream.Seek(m_TraceStart, SeekOrigin.Begin);
				return new StreamReader(stream).ReadToEnd().Split('\n');
			}
		}

		/// <summary>
		/// How many traced lines start with aCall
		/// </summary>
		public int Count(string aCall)
		{
			return Trace().Count(line => line.StartsWith(aCall));
		}

		public void Dispose()
		{
			Device.Dispose();
			Creator.Dispose();
		}
	}
}
