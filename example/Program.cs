using System;
using System.IO;
using DRAVALIN.DeviceCreatorDefine;
using DRAVALIN.Device;

namespace DRAVALIN.Example
{
	/// <summary>
	/// Does the host program's part: creates the device through its creator, hands it its settings,
	/// opens the card and shows the setup form until it is closed.
	/// </summary>
	public class Program
	{
		/// <summary>
		/// The configuration file shipped beside the example
		/// </summary>
		public static readonly string DefaultFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PCI8164.cfg");

		/// <param name="args">the card's configuration file, else the one shipped beside the example</param>
		/// <returns>1 when the card can't be opened</returns>
		[STAThread]
		public static int Main(string[] args)
		{
			UTDeviceCreatorInterface creator = new PCI8164Creator();
			MotionDevice device = CreateDevice(creator, args.Length > 0 ? args[0] : DefaultFilePath);
			try
			{
				int CardID = 0;
				if(!device.CardInitial(ref CardID))
					return 1;
				device.GetSetupForm().ShowDialog();
				return 0;
			}
			finally
			{
				device.Dispose();
				creator.Dispose();
			}
		}

		/// <summary>
		/// Takes the device from the creator and hands it four active axes and the configuration file
		/// </summary>
		/// <param name="creator">the device's creator</param>
		/// <param name="FilePath">the card's configuration file</param>
		/// <returns>the device, not yet opened</returns>
		public static MotionDevice CreateDevice(UTDeviceCreatorInterface creator, string FilePath)
		{
			MotionDevice device = (MotionDevice)creator.CreateInstance();
			MotionVelocity[] Velocity = new MotionVelocity[4];
			for(int iAxis = 0; iAxis < Velocity.Length; iAxis++)
			{
				Velocity[iAxis].Active = true;
				Velocity[iAxis].StartVel = 100;
				Velocity[iAxis].MaxVel = 10000;
				Velocity[iAxis].Accel = 0.1;
				Velocity[iAxis].Decel = 0.1;
				Velocity[iAxis].JogStartVel = 100;
				Velocity[iAxis].JogMaxVel = 2000;
				Velocity[iAxis].HomeStartVel = 100;
				Velocity[iAxis].HomeMaxVel = 1000;
				Velocity[iAxis].PositiveLimit = 100000;
				Velocity[iAxis].NegativeLimit = -100000;
			}
			device.SetParameter("AxisNum", Velocity.Length);
			device.SetParameter("FilePath", FilePath);
			device.SetParameter("Velocity", Velocity);
			device.Initiate();
			return device;
		}
	}
}
