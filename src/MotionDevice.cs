using System;
using DRAVALIN.DeviceCreatorDefine;

namespace DRAVALIN.Device
{
	/// <summary>
	/// Direction of a jog or a home move
	/// </summary>
	public enum MOVE_DIR
	{
		DIR_P,
		DIR_N
	}

	/// <summary>
	/// Pulse output mode; the caller passes the driver's mode number
	/// </summary>
	public enum PLS_OUTMODE
	{
	}

	/// <summary>
	/// Pulse input mode; the caller passes the driver's mode number
	/// </summary>
	public enum PLS_INPMODE
	{
	}

	/// <summary>
	/// Settings of one axis
	/// </summary>
	public struct MotionVelocity
	{
		public bool Active;
		public double StartVel;
		public double MaxVel;
		public double Accel;
		public double Decel;
		public double JogStartVel;
		public double JogMaxVel;
		public double HomeStartVel;
		public double HomeMaxVel;
		public double PositiveLimit;
		public double NegativeLimit;
	}

	/// <summary>
	/// Called by the device's poller with the status word of each axis
	/// </summary>
	public delegate void DelegateOnGetAxisStatus(int AxisNo, ushort Status);

	/// <summary>
	/// Base of every motion card device
	/// </summary>
	public abstract class MotionDevice : UTBaseDevice
	{
		#region Variables
		protected int m_CardNum;
		protected int m_AxisNum;
		/// <summary>
		/// The driver's configuration file
		/// </summary>
		protected string m_FilePath;
		/// <summary>
		/// The code of the last driver call
		/// </summary>
		protected int _lastMessage;
		/// <summary>
		/// One settings entry per axis
		/// </summary>
		protected MotionVelocity[] m_Velocity;
		/// <summary>
		/// Gets the status word of each axis from the poller
		/// </summary>
		protected internal DelegateOnGetAxisStatus m_DelegateOnGetAxisStatus;
		#endregion

		/// <summary>
		///		number of axes
		/// </summary>
		public abstract int AxisNum
		{
			get;
		}

		#region UTBaseDevice Implementation
		/// <summary>
		///		initialize all data inside the instance
		/// </summary>
		/// <returns>return true when the axis count, the configuration file and the settings of every axis are in place</returns>
		public override bool Initiate()
		{
			return m_AxisNum > 0 && null != m_FilePath && null != m_Velocity && m_Velocity.Length >= m_AxisNum;
		}

		/// <summary>
		///		get parameter from device: "AxisNum", "FilePath" or "Velocity"
		/// </summary>
		/// <param name="aParameter">the parameter's name</param>
		/// <param name="aValue">the parameter's value</param>
		/// <returns>return true if it correctly gets the parameter</returns>
		public override bool GetParameter(string aParameter, ref object aValue)
		{
			switch(aParameter)
			{
				case "AxisNum":
					aValue = m_AxisNum;
					return true;
				case "FilePath":
					aValue = m_FilePath;
					return true;
				case "Velocity":
					aValue = m_Velocity;
					return true;
			}
			return false;
		}

		/// <summary>
		/// set one object's parameter: "AxisNum" (int), "FilePath" (string) or "Velocity" (MotionVelocity[])
		/// </summary>
		/// <param name="aParameter">the parameter name which will be set</param>
		/// <param name="aValue">the object which will be set to the parameter</param>
		/// <returns>return true if it correctly sets the parameter</returns>
		public override bool SetParameter(string aParameter, object aValue)
		{
			switch(aParameter)
			{
				case "AxisNum":
					m_AxisNum = (int)aValue;
					return true;
				case "FilePath":
					m_FilePath = (string)aValue;
					return true;
				case "Velocity":
					m_Velocity = (MotionVelocity[])aValue;
					return true;
			}
			return false;
		}
		#endregion

		#region Motion functions: each card's device drives its own card, see PCI8164
		public abstract bool CardInitial(ref int CardID_InBit, int Manual_ID = 0);
		public abstract int PulseOutMode(int AxisNo, PLS_OUTMODE pls_outmode);
		public abstract int PulseInpMode(int AxisNo, PLS_INPMODE pls_iptmode, int pls_logic);
		public abstract int FeedbackSource(int AxisNo, int Src);
		public abstract void SetPosition(int AxisNo, double value);
		public abstract void SetCommand(int AxisNo, int value);
		public abstract double GetPosition(int AxisNo);
		public abstract int GetCommand(int AxisNo);
		public abstract int GetPosErrCounter(int AxisNo);
		public abstract double GetPosTarget(int AxisNo);
		public abstract void ResetPosErrCounter(int AxisNo);
		public abstract void ResetPosTarget(int AxisNo, double value);
		public abstract void EnableSoftLimit(int AxisNo, short Action);
		public abstract void DisableSoftLimit(int AxisNo);
		public abstract void SetSoftLimit(int AxisNo, int PlusLimit, int MinusLimit);
		public abstract void EnableSoftLimit(int AxisNo, int PlusLimit, int MinusLimit);
		public abstract void StopMove(int AxisNo);
		public abstract void Jog(int AxisNo, MOVE_DIR Direction);
		public abstract void AbsMove(int AxisNo, double value);
		public abstract void AbsMove(int AxisNo, double value, double StartVel, double MaxVel, double Acc, double Dec);
		public abstract void RelMove(int AxisNo, double value);
		public abstract void RelMove(int AxisNo, double value, double StartVel, double MaxVel, double Acc, double Dec);
		public abstract void AxisMoveRatio(int AxisNo, double value);
		public abstract bool MotionDone(int AxisNo);
		public abstract void AxisLimitLogic(int AxisNo, int value);
		public abstract void AxisLimitMode(int AxisNo, int value);
		public abstract void AxisSetAlarm(int AxisNo, int alm_logic, int alm_mode);
		public abstract void StartCompareTrigger(int AxisNo, int[] DataArray);
		public abstract void StopCompareTrigger(int AxisNo);
		public abstract int HomeConfig(int AxisNo, int Mode, int Org_logic, int Ez_logic, int Ez_count, int Erc_out);
		public abstract int HomeMove(int AxisNo, MOVE_DIR Dir);
		public abstract double GetVelocity(int AxisNo);
		public abstract ushort GetAxisStatus(int AxisNo);
		public abstract int ServoON(int AxisNo, int value);
		public abstract int IOOutput(int aPIN, bool value);
		public abstract int GetIOStatus();
		public abstract void IntCcontrol(int CardID, int value);
		public abstract void MotionIntFactor(int AxisNo, int value);
		#endregion
	}
}
