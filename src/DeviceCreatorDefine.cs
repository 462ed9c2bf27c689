using System;
using DRAVALIN.CommonUtility;

namespace DRAVALIN.DeviceCreatorDefine
{
	/// <summary>
	/// Implemented by every device creator. The host calls CreateInstance to get a device.
	/// </summary>
	public interface UTDeviceCreatorInterface
	{
		/// <summary>
		///		allocate a new device
		/// </summary>
		/// <returns>the new device</returns>
		UTBaseDevice CreateInstance();

		/// <summary>
		/// Releases the creator.
		/// </summary>
		void Dispose();
	}

	/// <summary>
	/// Base of every device that a creator hands out.
	/// </summary>
	public abstract class UTBaseDevice
	{
		/// <summary>
		///		initialize all data inside the instance
		/// </summary>
		/// <returns>return true if it correcly initializes all of the needed data</returns>
		public virtual bool Initiate()
		{
			return true;
		}

		/// <summary>
		///		get parameter from device
		/// </summary>
		/// <param name="aParameter">the parameter's name</param>
		/// <param name="aValue">the parameter's value</param>
		/// <returns>return true if it correctly gets the parameter</returns>
		public virtual bool GetParameter(string aParameter, ref object aValue)
		{
			return false;
		}

		/// <summary>
		/// set one object's parameter
		/// </summary>
		/// <param name="aParameter">the parameter name which will be set</param>
		/// <param name="aValue">the object which will be set to the parameter</param>
		/// <returns>return true if it correctly sets the parameter</returns>
		public virtual bool SetParameter(string aParameter, object aValue)
		{
			return false;
		}

		/// <summary>
		/// get setup form; null for a device without one
		/// </summary>
		/// <returns>return the form of this object</returns>
		public virtual iSetupForm GetSetupForm()
		{
			return null;
		}

		/// <summary>
		///		release the device
		/// </summary>
		public abstract void Dispose();

		/// <summary>
		///		release all parameters in this object
		/// </summary>
		/// <returns>return true if it correctly releases</returns>
		public abstract bool Release();

		/// <summary>
		///		the code of the last driver call
		/// </summary>
		public abstract int GetLastMessage();
	}
}
