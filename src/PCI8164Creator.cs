using System;
using DRAVALIN.DeviceCreatorDefine;
using DRAVALIN.Device;
using DRAVALIN.Diagnostics;

namespace DRAVALIN.Device
{
	/// <summary>
	/// Summary description for PCI8164Creator.
	/// </summary>
	[System.Runtime.InteropServices.Guid("76306A34-84D1-4491-A816-E83BEC9F3ECB")]	//creator's GUID must be DeviceCreatorDefine.cs UTDeviceCreatorInterface.UTDeviceCreatorInterfaceGUID
	public class PCI8164Creator : UTDeviceCreatorInterface
	{
		/// <summary>
		///		constructor
		/// </summary>
		public PCI8164Creator()
		{
		}

		/// <summary>
		/// Releases the creator. The creator holds no resources of its own.
		/// </summary>
		public void Dispose()
		{
		}

		/// <summary>
		/// destructor
		/// </summary>
		~PCI8164Creator()
		{
			// The finalizer and Dispose share one path so that a host calling either gets the same
			// release. Dispose holds nothing to free, so both are no-ops for the creator itself.
			// The device it hands out manages its own lifetime.
			Dispose();
		}



		//Actual Creator Function
		/// <summary>
		///		This is a shared function of the ILDA interface.
		///		It is added in MotionCardCreator that its parent is UTDeviceCreatorInterface.
		///		This means every card Creator should define a new class from UTDeviceCreatorInterface.
		///		Then the author could allocate a new device in this shared function.
		///		In UTU, this is the most important issue could be concerned by the author.
		/// </summary>
		/// <returns>The allocated space pointer. it's a UTBaseDevice</returns>
		public UTBaseDevice CreateInstance()
		{
			//CreateInstance should be called for creating instance
			//Define the MotionCard class as futheir as possible ==> encapsulating class must be sealed
			//CreateInstance just do one thing, get zero memory for the new device
			return new PCI8164();
		}
	} //End of UTBaseDevice Creator For PCI8164
}
