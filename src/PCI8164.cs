using System;
using System.Windows.Forms;
using System.Threading;
using DRAVALIN.Diagnostics;
using DRAVALIN.DeviceCreatorDefine;
using DRAVALIN.CommonUtility;

namespace DRAVALIN.Device
{
	/// <summary>
	/// PCI8164 motion card device
	/// </summary>
	public class PCI8164 : MotionDevice 
	{
		#region Variables
		/// <summary>
		/// Set when CardInitial opens the card, and cleared when Release closes it. Release checks it
		/// so that the card is closed once, and only after a successful open.
		/// </summary>
		private bool m_bActive;
		/// <summary>
		/// Read by the polling thread on each wake-up. Dispose sets it before signalling so the
		/// thread leaves its loop.
		/// </summary>
		private bool m_IsTerminate;
		private Thread m_Thread;
		/// <summary>
		/// Signalled by Dispose to wake the polling thread before its 50 ms timeout runs out.
		/// </summary>
		private EventWaitHandle m_ReadWaitHandle;
		/// <summary>
		/// Set by the polling thread when its loop ends normally.
		/// </summary>
		private AutoResetEvent m_ReadWaitHandleExit;
		MotionSetupForm m_SetupForm = null;
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public PCI8164()
		{
			m_bActive = false;
			m_IsTerminate = false;
			m_CardNum = 0;
			// Auto-reset, so one Set wakes the poller once and the handle then re-arms.
			m_ReadWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
			m_ReadWaitHandleExit = new AutoResetEvent(false);
			// The poller starts in the constructor, before the card is opened. It reads status
			// only for the m_AxisNum axes, so it does no card work until that count is set.
			m_Thread = new Thread(new ThreadStart(ThreadProc));
			m_Thread.IsBackground = true;
			m_Thread.Start();
		}



		/// <summary>
		///		release the parameter space
		/// </summary>
		public override void Dispose()
		{
			//terminate the thread
			m_IsTerminate = true;

			//wait the thread to exit
			if(null != m_ReadWaitHandle)
				m_ReadWaitHandle.Set();
			// Termination is flagged and the wait handle signalled first, so the thread can see
			// the flag at its next check.
			if(null != m_Thread)
			{
				if(!m_ReadWaitHandleExit.WaitOne(500))
					m_Thread.Abort();

				m_Thread.Join();
			}
			// The handles are dropped after the thread is joined, because the poller still uses
			// them inside its loop.
			m_ReadWaitHandle = null;
			m_ReadWaitHandleExit = null;
			m_Thread = null;

			//release the parameter space
			Release();
		}


		/// <summary>
		/// destructor
		/// </summary>
		~PCI8164()
		{
			// The finalizer runs the same shutdown as an explicit Dispose: it stops the poller,
			// then releases the card.
			this.Dispose();
		}

		#region Members
		/// <summary>
		///		return API number
		/// </summary>
		public override int AxisNum
		{
			get
			{
				return m_AxisNum;
			}
		}
		#endregion

		#region UTBaseDevice Implementation
		/// <summary>
		///		initialize all data inside the instance
		/// </summary>
		/// <returns>return true if it correcly initializes all of the needed data</returns>
		public override bool Initiate()
		{
			return base.Initiate ();
		}

		/// <summary>
		///		get parameter from device
		/// </summary>
		/// <param name="aParameter">the parameter's name</param>
		/// <param name="aValue">the parameter's value</param>
		/// <returns>return true if it correctly gets the parameter</returns>
		public override bool GetParameter(string aParameter, ref object aValue)
		{
			//get the parameter according to aParameter input
			return base.GetParameter (aParameter, ref aValue);
		}
		/// <summary>
		/// set one object's parameter
		/// </summary>
		/// <param name="aParameter">the parameter name which will be set</param>
		/// <param name="aValue">the object which will be set to the parameter</param>
		/// <returns>return true if it correctly sets the parameter</returns>
		public override bool SetParameter(string aParameter, object aValue)
		{
			//set the variable according to the input aParameter
			return base.SetParameter (aParameter, aValue);
		}
		#endregion
		/// <summary>
		/// get setup form
		/// this function is not a pure virtual function because not every object have a 
		/// setup form
		/// </summary>
		/// <returns>return the form of this object</returns>
		public override iSetupForm GetSetupForm()
		{
			// Each call builds a fresh setup form and disposes of the one handed out before.
			// Callers must not keep using an earlier form.
			if (null != m_SetupForm ) 
			{
				m_SetupForm.Dispose();
			}

			m_SetupForm = null;

			if (null == m_SetupForm)
			{
				m_SetupForm = new MotionSetupForm();
				// The form is bound to this device so that it can drive the axes and receive
				// status from the poller.
				m_SetupForm.SetMotionStage(this);
			}
			return m_SetupForm;
		}

		/// <summary>
		/// Initialize the card and load its configuration file
		/// </summary>
		/// <param name="CardID_InBit"></param>
		/// <param name="Manual_ID"></param>
		/// <returns></returns>
		public override bool CardInitial(ref int CardID_InBit, int Manual_ID = 0)
		{
			// CardID_InBit is both input and output. The driver may change the card number, and
			// that number is written back to the caller.
			m_CardNum = CardID_InBit;

			short iCardNum = (short)m_CardNum;
			// The card is opened first and then, if it opened, configured from m_FilePath. The
			// first failing result is the one tested below.
			_lastMessage = PCI8164Wrapper._8164_initial(ref iCardNum);
			m_bActive = (_lastMessage == 0);
			if(m_bActive)
				_lastMessage = PCI8164Wrapper._8164_config_from_file(this.m_FilePath);
			m_CardNum = iCardNum;
			CardID_InBit = m_CardNum;

			// Zero is the driver's no-error code. Any other value is logged and makes the call
			// return false.
			if(_lastMessage == 0)	//MotionError::NoError
			{
				m_bActive = true;
				return true;
			}
			else
			{
				UtLogHandler.Instance().HandleError(new UtException("MotionCard create fail. Error code:" + _lastMessage.ToString ()), null);
				return false;
			}		
			
		}



		/// <summary>
		///		to release all parameters in this object
		///		make sure we call PCI8164Wrapper._8164_close first
		/// </summary>
		/// <returns>return boolean value</returns>
		public override bool Release()
		{
			//set input/output automatic state
			if(m_bActive)
			{
				// Interrupts are turned off before the card is closed, and only while the card is
				// marked active.
				this.IntCcontrol(m_CardNum, 0);
				_lastMessage = PCI8164Wrapper._8164_close();
				m_bActive = false;
			}

			//release the velocity and io buffer
			if(null != m_Velocity)
				Array.Clear(m_Velocity, 0, m_Velocity.Length);
			// After this the per-axis velocity table is gone. Any move, jog, stop or soft-limit
			// call would then have no settings to read.
			m_Velocity = null;

			// Returns true only when the last driver call reported zero.
			return _lastMessage == 0;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public override int GetLastMessage()
		{
			return _lastMessage;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="AxisNo"></param>
		/// <param name="pls_outmode"></param>
		/// <returns></returns>
		public override int PulseOutMode(int AxisNo, PLS_OUTMODE pls_outmode)
		{
			return PCI8164Wrapper._8164_set_pls_outmode((short)AxisNo, (short)pls_outmode);
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="AxisNo"></param>
		/// <param name="pls_iptmode"></param>
		/// <param name="pls_logic"></param>
		/// <returns></returns>
		public override int PulseInpMode(int AxisNo, PLS_INPMODE pls_iptmode, int pls_logic)
		{
			return PCI8164Wrapper._8164_set_pls_iptmode((short)AxisNo, (short)pls_iptmode, (short)pls_logic);
		}
		/// <summary>
		/// <c>8164_set_feedback_src</c> - Set feedback position source
		/// </summary>
		/// <param name="AxisNo">Axis ID</param>
		/// <param name="Src">enCommand, enActual.(0~1)</param>
		/// <returns>none zero value reports error</returns>
		public override int FeedbackSource(int AxisNo, int Src)
		{
			return PCI8164Wrapper._8164_set_feedback_src((short)AxisNo, (short)Src);
		}

		/// <summary>
		/// Set position
		/// </summary>
		/// <param name="AxisNo"></param>
		/// <param name="value"></param>
		public override void	SetPosition(int AxisNo, double value)
		{
			_lastMessage = PCI8164Wrapper._8164_set_position((short)AxisNo, value);
		}
		/// <summary>
		/// Set command 
		/// </summary>
		/// <param name="AxisNo">Axis ID</param>
		/// <param name="value">command</param>
		public override void	SetCommand(int AxisNo, int value)
		{
			_lastMessage = PCI8164Wrapper._8164_set_command((short)AxisNo, value);
		}

		/// <summary>
		/// Get position
		/// </summary>
		/// <param name="AxisNo"></param>
		/// <returns>position value</returns>
		public override double	GetPosition(int AxisNo)
		{
			double Pos = 0.0;
			_lastMessage = PCI8164Wrapper._8164_get_position((short)AxisNo, ref Pos);
			return Pos;
		}
		/// <summary>
		/// Get command
		/// </summary>
		/// <param name="AxisNo">Axis ID</param>
		/// <returns>command value</returns>
		public override int	GetCommand(int AxisNo)
		{
			int Cmd = 0;
			_lastMessage = PCI8164Wrapper._8164_get_command((short)AxisNo, ref Cmd);
			return Cmd;
		}
		/// <summary>
		/// Get position error counter
		/// </summary>
		/// <param name="AxisNo">Axis ID</param>
		/// <returns>counter value</returns>
		public override int	GetPosErrCounter(int AxisNo)
		{
			Int16 Cnt = 0;
			_lastMessage = PCI8164Wrapper._8164_get_error_counter((short)AxisNo, ref Cnt);
			return Cnt;
		}

		/// <summary>
		/// Get target position
		/// </summary>
		/// <param name="AxisNo"></param>
		/// <returns>target position value</returns>
		public override double	GetPosTarget(int AxisNo)
		{
			double Target = 0.0;
			_lastMessage = PCI8164Wrapper._8164_get_target_pos((short)AxisNo, ref Target);
			return Target;
		}
		/// <summary>
		/// Reset position error counter
		/// </summary>
		/// <param name="AxisNo">Axis ID</param>
		public override void	ResetPosErrCounter(int AxisNo)
		{
			_lastMessage = PCI8164Wrapper._8164_reset_error_counter((short)AxisNo);
		}
		/// <summary>
		/// Reset taret position
		/// </summary>
		/// <param name="AxisNo"></param>
		/// <param name="value"></param>
		public override void	ResetPosTarget(int AxisNo, double value)
		{
			_lastMessage = PCI8164Wrapper._8164_reset_target_pos((short)AxisNo, value);
		}

		/// <summary>
		/// Enable software position limit
		/// </summary>
		/// <param name="AxisNo">Axis ID</param>
		/// <param name="Action">0:disable, 1:stop</param>
		public override void	EnableSoftLimit(int AxisNo, short Action)
		{
			// The limit is disabled, the new bounds are loaded, and only then is it re-enabled.
			// The axis is never left checking against a mix of old and new bounds.
			DisableSoftLimit(AxisNo);
            // The stored limits are cast to int, so fractions are cut off: a PositiveLimit of
            // 100.7 is sent as 100.
            this.SetSoftLimit(AxisNo, (int)m_Velocity[AxisNo].PositiveLimit, (int)m_Velocity[AxisNo].NegativeLimit);
			_lastMessage = PCI8164Wrapper._8164_enable_soft_limit((short)AxisNo, Action);
		}

		/// <summary>
		/// Disable software position limit
		/// </summary>
		/// <param name="AxisNo"></param>
		public override void DisableSoftLimit(int AxisNo)
		{
			_lastMessage = PCI8164Wrapper._8164_disable_soft_limit((short)AxisNo);
		}

		/// <summary>
		/// Set soft limit
		/// </summary>
		/// <param name="AxisNo">Axis number</param>
		/// <param name="PlusLimit">Positive limit</param>
		/// <param name="MinusLimit">Negative limit</param>
		public override void	SetSoftLimit(int AxisNo, int PlusLimit, int MinusLimit)
		{
			_lastMessage = PCI8164Wrapper._8164_set_soft_limit((short)AxisNo, PlusLimit, MinusLimit);
		}

		/// <summary>
		/// Enable software position limit and set limit position
		/// </summary>
		/// <param name="AxisNo">Axis ID</param>
		/// <param name="PlusLimit">positive limit</param>
		/// <param name="MinusLimit">negative limit</param>
		public override void	EnableSoftLimit(int AxisNo, int PlusLimit, int MinusLimit)
		{
			// Action 1 means stop on reaching a limit, as in the other overload.
			Int16 Action = 1;
			Int16 iAxisNo = (Int16)AxisNo;
			_lastMessage = PCI8164Wrapper._8164_disable_soft_limit(iAxisNo);
			_lastMessage = PCI8164Wrapper._8164_set_soft_limit(iAxisNo, PlusLimit, MinusLimit);
			_lastMessage = PCI8164Wrapper._8164_enable_soft_limit(iAxisNo, Action);
		}
		/// <summary>
		/// Stop axis moves
		/// </summary>
		/// <param name="AxisNo"></param>
		public override void 	StopMove(int AxisNo)
		{
			// The slow-down stop uses the axis's configured deceleration rather than stopping
			// abruptly.
			_lastMessage = PCI8164Wrapper._8164_sd_stop((short)AxisNo, m_Velocity[AxisNo].Decel);
		}
		/// <summary>
		/// Jog
		/// </summary>
		/// <param name="AxisNo"></param>
		/// <param name="Direction"></param>
		public override void	Jog(int AxisNo, MOVE_DIR Direction)
		{
			// Direction is carried only by the sign of the maximum speed. DIR_P sends +JogMaxVel;
			// any other value sends -JogMaxVel.
			_lastMessage = PCI8164Wrapper._8164_tv_move((short)AxisNo, m_Velocity[AxisNo].JogStartVel, (Direction == MOVE_DIR.DIR_P) ? m_Velocity[AxisNo].JogMaxVel : -1.0*m_Velocity[AxisNo].JogMaxVel, m_Velocity[AxisNo].Accel);
		}
		/// <summary>
		/// move to a absolute position
		/// </summary>
		/// <param name="AxisNo"></param>
		/// <param name="value"></param>
		public override void AbsMove(int AxisNo, double value)
		{
			_lastMessage = PCI8164Wrapper._8164_start_ta_move(
				(short)AxisNo, 
				value, 
				m_Velocity[AxisNo].StartVel, 
				m_Velocity[AxisNo].MaxVel, 
				m_Velocity[AxisNo].Accel, 
				m_Velocity[AxisNo].Decel);
		}

		/// <summary>
		/// to a absolute position
		/// </summary>
		/// <param name="AxisNo"></param>
		/// <param name="value"></param>
		/// <param name="StartVel"></param>
		/// <param name="MaxVel"></param>
		/// <param name="Acc"></param>
		/// <param name="Dec"></param>
		public override void AbsMove(int AxisNo, double value, double StartVel, double MaxVel, double Acc, double Dec)
		{
			_lastMessage = PCI8164Wrapper._8164_start_ta_move(
				(short)AxisNo, 
				value, 
				StartVel, 
				MaxVel, 
				Acc, 
				Dec);
		}
		/// <summary>
		/// move to a relative position
		/// </summary>
		/// <param name="AxisNo"></param>
		/// <param name="value"></param>
		public override void RelMove(int AxisNo, double value)
		{
			_lastMessage = PCI8164Wrapper._8164_start_tr_move(
				(short)AxisNo, 
				value, 
				m_Velocity[AxisNo].StartVel, 
				m_Velocity[AxisNo].MaxVel, 
				m_Velocity[AxisNo].Accel, 
				m_Velocity[AxisNo].Decel);
		}

		/// <summary>
		/// to a relative position
		/// </summary>
		/// <param name="AxisNo"></param>
		/// <param name="value"></param>
		/// <param name="StartVel"></param>
		/// <param name="MaxVel"></param>
		/// <param name="Acc"></param>
		/// <param name="Dec"></param>
		public override void RelMove(int AxisNo, double value, double StartVel, double MaxVel, double Acc, double Dec)
		{
			_lastMessage = PCI8164Wrapper._8164_start_tr_move(
				(short)AxisNo, 
				value, 
				StartVel, 
				MaxVel, 
				Acc, 
				Dec);
		}
		/// <summary>
		/// set axis to the certain ratio of the MaxVel.
		/// this function must be called while doing the t, s curve move.
		/// </summary>
		/// <param name="AxisNo"></param>
		/// <param name="value"></param>
		public override void	AxisMoveRatio(int AxisNo, double value)
		{
			_lastMessage = PCI8164Wrapper._8164_set_move_ratio((short)AxisNo, value);
		}

		/// <summary>
		/// Motion done check
		/// </summary>
		/// <param name="AxisNo">Axis ID</param>
		/// <returns>TRUE:done, FALSE:busy</returns>
		public override bool	MotionDone(int AxisNo) //Motion Done
		{
			return 0 == PCI8164Wrapper._8164_motion_done((short)AxisNo);
		}


		/// <summary>
		/// set axis to the certain logic of the limit signal
		/// </summary>
		/// <param name="AxisNo"></param>
		/// <param name="value"></param>
		public override void	AxisLimitLogic(int AxisNo, int value)
		{
		}

		/// <summary>
		/// set axis to the certain mode of the limit signal
		/// </summary>
		/// <param name="AxisNo"></param>
		/// <param name="value"></param>
		public override void	AxisLimitMode(int AxisNo, int value)
		{
			_lastMessage = PCI8164Wrapper._8164_set_el((short)AxisNo, (short)value);
		}

		/// <summary>
		/// setting alarm logic must stop the current move
		/// because changing the mode of ESTOP will effect ESTOP
		/// ***but it just can be called while EMG is on
		/// </summary>
		/// <param name="AxisNo"></param>
		/// <param name="alm_logic"></param>
		/// <param name="alm_mode"></param>
		public override void	AxisSetAlarm(int AxisNo, int alm_logic, int alm_mode)
		{
			_lastMessage = PCI8164Wrapper._8164_set_alm((short)AxisNo, (short)alm_logic, (short)alm_mode);
		}

		/// <summary>
		/// static output for high speed dispensing
		/// </summary>
		/// <param name="AxisNo"></param>
		/// <param name="DataArray"></param>
		public override void	StartCompareTrigger(int AxisNo, int[] DataArray) // Start Compare Trigger
		{
			// The driver's compare calls take doubles, so the int positions are widened without
			// loss. For example, {100, 200, 300} becomes {100.0, 200.0, 300.0}.
			double[] DoubleDataArray = new double[DataArray.Length];
			DataArray.CopyTo(DoubleDataArray, 0);

			// With more than one point, the comparator is armed at the first point and the whole
			// list is loaded as a table. For example, {100, 200, 300} arms at 100.0 and builds a
			// 3-entry table, then auto-compare walks through it.
			if(DataArray.Length > 1)
			{
				_lastMessage = PCI8164Wrapper._8164_set_trigger_comparator(
						(Int16)AxisNo,
						1,
						1,
						DoubleDataArray[0]
					);

				_lastMessage = PCI8164Wrapper._8164_build_compare_table(
						(Int16)AxisNo,
						DoubleDataArray,
						DoubleDataArray.Length,
						1
					);

				_lastMessage = PCI8164Wrapper._8164_set_auto_compare(
						(Int16)AxisNo,
						1
					);
			}
			else
			{
				// A single point needs no table. Only the comparator and auto-compare are set.
				_lastMessage = PCI8164Wrapper._8164_set_trigger_comparator(
						(Int16)AxisNo,
						1,
						1,
						DoubleDataArray[0]
					);

				_lastMessage = PCI8164Wrapper._8164_set_auto_compare(
						(Int16)AxisNo,
						1
					);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="AxisNo"></param>
		public override void	StopCompareTrigger(int AxisNo) // Stop Compare Trigger
		{
			// The same comparator is kept, but its mode is set to 0 and its position to 0.0, which
			// ends triggering.
			_lastMessage = PCI8164Wrapper._8164_set_trigger_comparator(
					(short)AxisNo,
					1,
					0,
					0.0
				);	
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="AxisNo"></param>
		/// <param name="Mode"></param>
		/// <param name="Org_logic"></param>
		/// <param name="Ez_logic"></param>
		/// <param name="Ez_count"></param>
		/// <param name="Erc_out"></param>
		/// <returns></returns>
		public override int	HomeConfig(int AxisNo, int Mode, int Org_logic, int Ez_logic, int Ez_count, int Erc_out) // Config
		{
			return _lastMessage = PCI8164Wrapper._8164_set_home_config((short)AxisNo, (short)Mode, (short)Org_logic, (short)Ez_logic, (short)Ez_count, (short)Erc_out);
		}


		/// <summary>
		/// Execute home searching
		/// </summary>
		/// <param name="AxisNo"></param>
		/// <param name="Dir"></param>
		/// <returns></returns>
		public override int	HomeMove(int AxisNo, MOVE_DIR Dir)
		{
			// As in Jog, the homing direction comes only from the sign of HomeMaxVel.
			return _lastMessage = PCI8164Wrapper._8164_home_move((short)AxisNo, m_Velocity[AxisNo].HomeStartVel, (Dir == MOVE_DIR.DIR_P) ? m_Velocity[AxisNo].HomeMaxVel : -m_Velocity[AxisNo].HomeMaxVel, m_Velocity[AxisNo].Accel);
		}

		/// <summary>
		/// Get the axis' moving speed
		/// </summary>
		/// <param name="AxisNo">Axis ID</param>
		/// <returns>Axis's moving speed</returns>
		public override double GetVelocity(int AxisNo)
		{
			double CurVel = 0.0;
			_lastMessage = PCI8164Wrapper._8164_get_current_speed((short)AxisNo, ref CurVel);
			return CurVel;
		}
		/// <summary>
		/// Get axis status
		/// </summary>
		/// <param name="AxisNo"></param>
		/// <returns></returns>
		public override ushort GetAxisStatus(int AxisNo) // Get Axis Status
		{
			ushort Status = 0;
			_lastMessage = PCI8164Wrapper._8164_get_io_status((short)AxisNo, ref Status);
			return Status;
		}


		/// <summary>
		/// Servo on/off
		/// </summary>
		/// <param name="AxisNo">Axis number</param>
		/// <param name="value">0:off, 1:on</param>
		/// <returns></returns>
		public override int	ServoON(int AxisNo, int value) // Servo On/Off
		{
			// Only configured, active axes are passed to the driver. Any other axis gets 26 and
			// its servo state is left unchanged.
			if(AxisNo < m_AxisNum && m_Velocity[AxisNo].Active)
				return _lastMessage = PCI8164Wrapper._8164_set_servo((short)AxisNo, (short)(value));
			return 26;
		}


			/// <summary>
		/// 
		/// </summary>
		/// <param name="aPIN"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override int IOOutput (int aPIN, bool value) // IO Output
		{
			return _lastMessage = PCI8164Wrapper._8164_d_output((short)m_CardNum, (short)aPIN, (short)(value ? 1 : 0));
		}
			

		/// <summary>
		/// Get input data
		/// </summary>
		/// <returns>16 bits input data</returns>
		public override int	GetIOStatus() // Get IO Status
		{
			ushort Status = 0;
			_lastMessage = PCI8164Wrapper._8164_get_dio_status((short)m_CardNum, ref Status);
			return Status;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="CardID"></param>
		/// <param name="value"></param>
		public override void IntCcontrol(int CardID, int value)
		{
			_lastMessage = PCI8164Wrapper._8164_int_control((ushort)CardID, (ushort)value);
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="AxisNo"></param>
		/// <param name="value"></param>
		public override void MotionIntFactor(int AxisNo, int value)
		{
			_lastMessage = PCI8164Wrapper._8164_set_int_factor((short)AxisNo, (uint)value);
		}

		private void ThreadProc()
		{
			int iCheckAxis = 0;
			ushort axisStatus = 0;
			
			while(!m_IsTerminate)
			{
				// Waits at most 50 ms, so status is polled about 20 times a second unless Dispose
				// wakes the thread early.
				m_ReadWaitHandle.WaitOne(50);

				// The flag is checked again after waking, so a wake-up from Dispose does not start
				// another sweep.
				if(m_IsTerminate)
				{
					break;
				}

				// Locking the device keeps each sweep over all axes in one piece against other
				// code that locks the same instance.
				lock(this)
				{
					axisStatus = 0;

					for(iCheckAxis=0; iCheckAxis<m_AxisNum; iCheckAxis++)
					{
						axisStatus = GetAxisStatus(iCheckAxis);

						// Status is only passed on while a setup form exists and a handler is
						// attached. Otherwise the reads are still done but their results are
						// dropped.
						if(null != m_DelegateOnGetAxisStatus && null != m_SetupForm)
						{
							lock(m_DelegateOnGetAxisStatus)
							{
								m_DelegateOnGetAxisStatus(iCheckAxis, axisStatus);
							}
						}
							
					}
				}
			}
			m_ReadWaitHandleExit.Set();
		}
	} //End of UTBaseDevice for PCI8164
} //End of DRAVALIN.Device
