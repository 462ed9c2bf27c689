/*
 * Checks a PCI8164 device that TestDevice builds the way the example builds it: opening the card,
 * reading its settings back, failing on a missing file or on no card, shutting down, and digital
 * I/O. Each check reads only the driver calls traced since that TestDevice was made, so lines from
 * devices made earlier in the run never count.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;
using DRAVALIN.Device;
using DRAVALIN.Example;

namespace DRAVALIN.Tests
{
	public class CardTests
	{
		[Fact]
		public void CreatorHandsOutADeviceThatOpensTheCard()
		{
			using(TestDevice card = new TestDevice())
			{
				Assert.IsType<PCI8164>(card.Device);
				Assert.True(card.Opened);
				Assert.Equal(1, card.CardID);
				Assert.Equal(0, card.Device.GetLastMessage());
				Assert.Contains("_8164_config_from_file " + Program.DefaultFilePath, card.Trace());
				// A device that is never disposed must not keep the process alive.
				Thread poller = (Thread)typeof(PCI8164).GetField("m_Thread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(card.Device);
				Assert.True(poller.IsBackground);
			}
		}

		[Fact]
		public void ParametersReadBackAndAnUnknownNameIsRefused()
		{
			using(TestDevice card = new TestDevice())
			{
				object value = null;
				Assert.True(card.Device.Initiate());
				Assert.Equal(4, card.Device.AxisNum);
				Assert.True(card.Device.GetParameter("AxisNum", ref value));
				Assert.Equal(4, value);
				Assert.True(card.Device.GetParameter("FilePath", ref value));
				Assert.Equal(Program.DefaultFilePath, value);
				Assert.True(card.Device.GetParameter("Velocity", ref value));
				Assert.Equal(2000, ((MotionVelocity[])value)[3].JogMaxVel);

				Assert.False(card.Device.SetParameter("Speed", 1));
				Assert.False(card.Device.GetParameter("Speed", ref value));
				Assert.True(card.Device.SetParameter("AxisNum", 5));
				// Velocity still holds four entries, so with AxisNum at 5 the check
				// m_Velocity.Length >= m_AxisNum in Initiate fails.
				Assert.False(card.Device.Initiate());
			}
		}

		[Fact]
		public void AMissingConfigurationFileFailsAndIsLogged()
		{
			TextWriter stderr = Console.Error;
			StringWriter log = new StringWriter();
			// Standard error is redirected so the logged failure can be read, and it is put back
			// in finally for the other tests.
			Console.SetError(log);
			try
			{
				using(TestDevice card = new TestDevice("missing.cfg"))
				{
					Assert.False(card.Opened);
					Assert.NotEqual(0, card.Device.GetLastMessage());
					Assert.Contains("MotionCard create fail. Error code:" + card.Device.GetLastMessage(), log.ToString());
				}
				// With PCI8164_CARDS at 0 the open stops before loading the configuration: the
				// last message is -4 and no config call is traced.
				Environment.SetEnvironmentVariable("PCI8164_CARDS", "0");
				using(TestDevice card = new TestDevice())
				{
					Assert.False(card.Opened);
					Assert.Equal(-4, card.Device.GetLastMessage());
					Assert.Equal(0, card.Count("_8164_config_from_file"));
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("PCI8164_CARDS", null);
				Console.SetError(stderr);
			}
		}

		[Fact]
		public void ReleaseClosesTheCardAndDisposeStopsThePoller()
		{
			// Not in a using block, since the test times Dispose itself.
			TestDevice card = new TestDevice();
			Assert.True(card.Device.Release());
			Assert.Contains("_8164_int_control 1 0", card.Trace());
			Assert.Contains("_8164_close", card.Trace());

			Thread.Sleep(200);
			Assert.True(card.Count("_8164_get_io_status") > 0);
			Stopwatch watch = Stopwatch.StartNew();
			// Dispose has to end the poller within 500 ms, must not close the card a second time
			// after Release, and must leave the poll count unchanged 200 ms later.
			card.Dispose();
			Assert.True(watch.ElapsedMilliseconds < 500);
			Assert.Equal(1, card.Count("_8164_close"));
			int polled = card.Count("_8164_get_io_status");
			Thread.Sleep(200);
			Assert.Equal(polled, card.Count("_8164_get_io_status"));
		}

		[Fact]
		public void DigitalOutputsReadBackAsInputs()
		{
			using(TestDevice card = new TestDevice())
			{
				Assert.Equal(0, card.Device.IOOutput(3, true));
				card.Device.IOOutput(5, true);
				card.Device.IOOutput(3, false);
				// Pin 3 is set and then cleared, so only bit 5 stays: 1 << 5 = 32.
				Assert.Equal(1 << 5, card.Device.GetIOStatus());
				Assert.Contains("_8164_d_output 1 5 1", card.Trace());
			}
			// A fresh device starts with no outputs set, whatever the previous one left.
			using(TestDevice card = new TestDevice())
			{
				Assert.Equal(0, card.Device.GetIOStatus());
			}
		}
	}
}
