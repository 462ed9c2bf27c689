/*
 * Declares P/Invoke entry points into the native 8164x64.dll motion library. They cover card
 * setup, single-axis moves, line and arc interpolation, home search, pulser-driven moves, signal
 * configuration, interrupts, counters, comparators, continuous and synchronized moves, and digital
 * I/O. Nothing here holds state or adds logic: each static extern method hands its arguments to
 * the default marshaler and passes the native result straight back, without checking it or
 * throwing. Every import sets SetLastError, so Marshal.GetLastWin32Error means something only if
 * it is read right after the call, before any other interop. Callers address hardware by a card
 * number or by an axis number, and this class never converts one into the other.
 */
using System;
using System.Runtime.InteropServices;

namespace DRAVALIN.Device
{
	/// <summary>
	/// Every member is static, so the class is used through its name and an instance would carry
	/// nothing. Argument widths (short, ushort, UInt32, int, double) must match the native
	/// prototypes exactly, because the marshaler copies values by type, not by meaning.
	/// </summary>
	public class PCI8164Wrapper
	{
		/// <summary>
		/// Native code calls this with one 16-bit axis number and expects no return value.
		/// </summary>
		public delegate void CallBackProcDelegate(short IntAxisNo);

		// -------------------- Basic Config / Card --------------------

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_initial(ref short ExistCards);

		/// <summary>
		/// Takes no card number, so it cannot be aimed at one card; whatever it releases is chosen
		/// inside the native library.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_close();

		/// <summary>
		/// CardId picks the card, while the three ref ushort arguments are passed as pointers to
		/// 16-bit unsigned slots, so each reported value is limited to 0..65535.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_version_Info(short CardId,
			ref ushort HardwareInfo, ref ushort SoftwareInfo, ref ushort DriverInfo);

		/// <summary>
		/// With DllImport's default CharSet the path is marshaled as a null-terminated ANSI string,
		/// so characters outside the system code page are altered before the native side receives
		/// it.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_config_from_file(String Filename);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_get_irq_channel(short CardNo, ref ushort IrqNo);

		/// <summary>
		/// BaseAddr is a 16-bit unsigned slot, so only an address that fits in 0..65535 can be
		/// reported through this declaration.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_get_base_addr(short CardNo, ref ushort BaseAddr);

		/// <summary>
		/// Unlike the card-level calls above, this one is keyed by axis. The delay is an unsigned
		/// 32-bit count, so negative values cannot be passed and the largest is 4294967295.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_delay_time(short AxisNo, UInt32 MiniSec);

		/// <summary>
		/// Mode and logic codes throughout the class are bare shorts with no enum, so any 16-bit
		/// value compiles and only the native side can reject an unknown one.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_pls_outmode(short AxisNo, short pls_outmode);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_pls_iptmode(short AxisNo, short pls_iptmode, short pls_logic);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_feedback_src(short AxisNo, short Src);

		// -------------------- Single-axis motion --------------------

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_tv_move(short AxisNO, double StrVel, double MaxVel, double Tacc);

		/// <summary>
		/// Takes the same arguments as _8164_tv_move plus SVacc; no velocity or time argument is
		/// range-checked before it crosses into native code.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_sv_move(short AxisNo, double StrVel, double MaxVel, double Tacc, double SVacc);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_v_change(short AxisNo, double NewVel, double Tacc);

		/// <summary>
		/// Takes a Tdec double, whereas _8164_emg_stop below carries only the axis number and so
		/// has no time argument to tune.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_sd_stop(short AxisNo, double Tdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_emg_stop(short AxisNo);

		/// <summary>
		/// Returns a double rather than a short, so code that stores every result of this class in
		/// a short needs an explicit cast here, and that cast drops any fraction: 1234.9 becomes
		/// 1234.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern double _8164_fix_speed_range(short AxisNo, double MaxVel);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_unfix_speed_range(short AxisNo);

		/// <summary>
		/// speed is passed as a pointer to a 64-bit double that the native side writes; the
		/// returned short is a separate value.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_get_current_speed(short AxisNo, ref double speed);

		/// <summary>
		/// Takes no axis or card number, so it works only on the numbers passed. minAccT and
		/// maxAccT go by pointer and can be written, and the double result, like that of
		/// _8164_fix_speed_range, is not a 16-bit code.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern double _8164_verify_speed(double StrVel, double MaxVel,
			ref double minAccT, ref double maxAccT, double MaxSpeed);

		/// <summary>
		/// The tr and sr entry points take a distance argument, Dist, while the ta and sa ones take
		/// a position, Pos; all four share StrVel, MaxVel, Tacc and Tdec.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_tr_move(short AxisNo, double Dist,
			double StrVel, double MaxVel, double Tacc, double Tdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_ta_move(short AxisNo, double Pos,
			double StrVel, double MaxVel, double Tacc, double Tdec);

		/// <summary>
		/// The sr and sa forms add SVacc and SVdec after the four shared profile arguments.
		/// Arguments travel by position, so swapping two of these doubles still compiles and
		/// reaches the card unnoticed.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sr_move(short AxisNo, double Dist,
			double StrVel, double MaxVel, double Tacc, double Tdec, double SVacc, double SVdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sa_move(short AxisNo, double Pos,
			double StrVel, double MaxVel, double Tacc, double Tdec, double SVacc, double SVdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_move_ratio(short AxisNo, double move_ratio);

		/// <summary>
		/// NewPos is a double, matching the Pos of the ta and sa moves rather than the int used by
		/// _8164_set_command.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_p_change(short AxisNo, double NewPos);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_pcs_logic(short AxisNo, short pcs_logic);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_sd_pin(short AxisNo, short Type);

		/// <summary>
		/// BcompPulse is a signed 16-bit value, so a compensation outside -32768..32767 pulses
		/// cannot be expressed through this call.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_backlash_comp(short AxisNo, short BcompPulse, short mode);

		/// <summary>
		/// T1 and T2 are unsigned 16-bit, so an int argument needs a cast, and an unchecked cast of
		/// 70000 wraps to 4464 (70000 minus 65536).
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_suppress_vibration(short AxisNo, UInt16 T1, UInt16 T2);

		/// <summary>
		/// idl_pulse is a signed short, unlike the unsigned times of _8164_suppress_vibration.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_idle_pulse(short AxisNo, short idl_pulse);

		/// <summary>
		/// This time argument is a double, whereas _8164_delay_time takes a UInt32, so fractional
		/// values pass here but would have to be truncated there.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_dwell_move(short AxisNo, double miniSecond);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_fa_speed(short AxisNo, double FA_speed);

		// -------------------- 2D interpolation --------------------

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_tr_move_xy(short CardNo,
			double DistX, double DistY, double StrVel, double MaxVel, double Tacc, double Tdec);

		/// <summary>
		/// The xy and zu entry points take only a card number and no axis array, so which axes move
		/// is fixed by the native side, not by the caller.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_ta_move_xy(short CardNo,
			double PosX, double PosY, double StrVel, double MaxVel, double Tacc, double Tdec);

		/// <summary>
		/// Follows the same ordering as the single-axis sr and sa moves, with SVacc and SVdec
		/// placed after Tdec.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sr_move_xy(short CardNo,
			double DistX, double DistY, double StrVel, double MaxVel, double Tacc, double Tdec,
			double SVacc, double SVdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sa_move_xy(short CardNo,
			double PosX, double PosY, double StrVel, double MaxVel, double Tacc, double Tdec,
			double SVacc, double SVdec);

		/// <summary>
		/// The parameters keep the names DistX and DistY here too. P/Invoke passes arguments by
		/// position, not by name, so only their order matters to the native side.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_tr_move_zu(short CardNo,
			double DistX, double DistY, double StrVel, double MaxVel, double Tacc, double Tdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_ta_move_zu(short CardNo,
			double PosX, double PosY, double StrVel, double MaxVel, double Tacc, double Tdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sr_move_zu(short CardNo,
			double DistX, double DistY, double StrVel, double MaxVel, double Tacc, double Tdec,
			double SVacc, double SVdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sa_move_zu(short CardNo,
			double PosX, double PosY, double StrVel, double MaxVel, double Tacc, double Tdec,
			double SVacc, double SVdec);

		// -------------------- N-axis line interpolation --------------------

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_tr_line2(short CardNo, short[] AxisArray,
			double DistX, double DistY, double StrVel, double MaxVel, double Tacc, double Tdec);

		/// <summary>
		/// short[] is blittable, so the marshaler pins AxisArray and passes a pointer to its first
		/// element with no length. The array must hold at least as many axis numbers as the native
		/// side reads, and a null array arrives as a null pointer.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_ta_line2(short CardNo, short[] AxisArray,
			double PosX, double PosY, double StrVel, double MaxVel, double Tacc, double Tdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sr_line2(short CardNo, short[] AxisArray,
			double DistX, double DistY, double StrVel, double MaxVel, double Tacc, double Tdec,
			double SVacc, double SVdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sa_line2(short CardNo, short[] AxisArray,
			double PosX, double PosY, double StrVel, double MaxVel, double Tacc, double Tdec,
			double SVacc, double SVdec);

		/// <summary>
		/// The line3 forms add a third coordinate, DistZ or PosZ, before StrVel; AxisArray is
		/// passed the same way as for line2.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_tr_line3(short CardNo, short[] AxisArray,
			double DistX, double DistY, double DistZ, double StrVel, double MaxVel, double Tacc, double Tdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_ta_line3(short CardNo, short[] AxisArray,
			double PosX, double PosY, double PosZ, double StrVel, double MaxVel, double Tacc, double Tdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sr_line3(short CardNo, short[] AxisArray,
			double DistX, double DistY, double DistZ, double StrVel, double MaxVel, double Tacc, double Tdec,
			double SVacc, double SVdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sa_line3(short CardNo, short[] AxisArray,
			double PosX, double PosY, double PosZ, double StrVel, double MaxVel, double Tacc, double Tdec,
			double SVacc, double SVdec);

		/// <summary>
		/// The line4 forms add a fourth coordinate, DistU or PosU. Each tr and ta call here
		/// therefore carries eight doubles, and each sr and sa call ten, which the compiler checks
		/// only by count and type.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_tr_line4(short CardNo, short[] AxisArray,
			double DistX, double DistY, double DistZ, double DistU, double StrVel, double MaxVel,
			double Tacc, double Tdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_ta_line4(short CardNo, short[] AxisArray,
			double PosX, double PosY, double PosZ, double PosU, double StrVel, double MaxVel,
			double Tacc, double Tdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sr_line4(short CardNo, short[] AxisArray,
			double DistX, double DistY, double DistZ, double DistU, double StrVel, double MaxVel,
			double Tacc, double Tdec, double SVacc, double SVdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sa_line4(short CardNo, short[] AxisArray,
			double PosX, double PosY, double PosZ, double PosU, double StrVel, double MaxVel,
			double Tacc, double Tdec, double SVacc, double SVdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_axis_option(short AxisNo, short option);

		// -------------------- 2D arcs --------------------

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_r_arc_xy(short CardNo,
			double OffsetCx, double OffsetCy, double OffsetEx, double OffsetEy, short DIR, double MaxVel);

		/// <summary>
		/// The r arc forms give centre and end as offsets (OffsetCx to OffsetEy), and the a forms
		/// give them as coordinates (Cx to Ey). Both take a DIR short and only MaxVel, with no
		/// start velocity or times.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_a_arc_xy(short CardNo,
			double Cx, double Cy, double Ex, double Ey, short DIR, double MaxVel);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_r_arc_zu(short CardNo,
			double OffsetCx, double OffsetCy, double OffsetEx, double OffsetEy, short DIR, double MaxVel);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_a_arc_zu(short CardNo,
			double Cx, double Cy, double Ex, double Ey, short DIR, double MaxVel);

		// -------------------- N-axis arcs --------------------

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_r_arc2(short CardNo, short[] AxisArray,
			double OffsetCx, double OffsetCy, double OffsetEx, double OffsetEy, short DIR, double MaxVel);

		/// <summary>
		/// Has the same argument list as _8164_start_a_arc_xy, with an AxisArray inserted after
		/// CardNo, pinned and passed as a bare pointer.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_a_arc2(short CardNo, short[] AxisArray,
			double Cx, double Cy, double Ex, double Ey, short DIR, double MaxVel);

		/// <summary>
		/// The xyu and yzu arcs take Tacc but no Tdec, and their sr and sa forms add only SVacc,
		/// with no SVdec. Argument lists copied from the arc2 or profiled xy forms will not compile
		/// here until the extra doubles are dropped.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_tr_arc_xyu(short CardNo,
			double OffsetCx, double OffsetCy, double OffsetEx, double OffsetEy, short DIR,
			double StrVel, double MaxVel, double Tacc);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_ta_arc_xyu(short CardNo,
			double Cx, double Cy, double Ex, double Ey, short DIR,
			double StrVel, double MaxVel, double Tacc);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sr_arc_xyu(short CardNo,
			double OffsetCx, double OffsetCy, double OffsetEx, double OffsetEy, short DIR,
			double StrVel, double MaxVel, double Tacc, double SVacc);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sa_arc_xyu(short CardNo,
			double Cx, double Cy, double Ex, double Ey, short DIR,
			double StrVel, double MaxVel, double Tacc, double SVacc);

		/// <summary>
		/// Has the same argument list as the xyu arcs; only the native entry point differs.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_tr_arc_yzu(short CardNo,
			double OffsetCx, double OffsetCy, double OffsetEx, double OffsetEy, short DIR,
			double StrVel, double MaxVel, double Tacc);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_ta_arc_yzu(short CardNo,
			double Cx, double Cy, double Ex, double Ey, short DIR,
			double StrVel, double MaxVel, double Tacc);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sr_arc_yzu(short CardNo,
			double OffsetCx, double OffsetCy, double OffsetEx, double OffsetEy, short DIR,
			double StrVel, double MaxVel, double Tacc, double SVacc);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sa_arc_yzu(short CardNo,
			double Cx, double Cy, double Ex, double Ey, short DIR,
			double StrVel, double MaxVel, double Tacc, double SVacc);

		/// <summary>
		/// The profiled arc2 forms carry both Tacc and Tdec, and their sr and sa forms add SVacc
		/// and SVdec, unlike the xyu and yzu arcs.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_tr_arc2(short CardNo, short[] AxisArray,
			double OffsetCx, double OffsetCy, double OffsetEx, double OffsetEy, short DIR,
			double StrVel, double MaxVel, double Tacc, double Tdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_ta_arc2(short CardNo, short[] AxisArray,
			double Cx, double Cy, double Ex, double Ey, short DIR,
			double StrVel, double MaxVel, double Tacc, double Tdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sr_arc2(short CardNo, short[] AxisArray,
			double OffsetCx, double OffsetCy, double OffsetEx, double OffsetEy, short DIR,
			double StrVel, double MaxVel, double Tacc, double Tdec, double SVacc, double SVdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sa_arc2(short CardNo, short[] AxisArray,
			double Cx, double Cy, double Ex, double Ey, short DIR,
			double StrVel, double MaxVel, double Tacc, double Tdec, double SVacc, double SVdec);

		// -------------------- 2D arcs with velocity profile --------------------

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_tr_arc_xy(short CardNo,
			double OffsetCx, double OffsetCy, double OffsetEx, double OffsetEy, short DIR,
			double StrVel, double MaxVel, double Tacc, double Tdec);

		/// <summary>
		/// These are separate entry points from _8164_start_r_arc_xy and _8164_start_a_arc_xy,
		/// distinguished by name rather than by overload, so picking a velocity profile means
		/// calling a different native function.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_ta_arc_xy(short CardNo,
			double Cx, double Cy, double Ex, double Ey, short DIR,
			double StrVel, double MaxVel, double Tacc, double Tdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_tr_arc_zu(short CardNo,
			double OffsetCx, double OffsetCy, double OffsetEx, double OffsetEy, short DIR,
			double StrVel, double MaxVel, double Tacc, double Tdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_ta_arc_zu(short CardNo,
			double Cx, double Cy, double Ex, double Ey, short DIR,
			double StrVel, double MaxVel, double Tacc, double Tdec);

		/// <summary>
		/// The sr and sa arcs end with SVacc and SVdec after Tdec, giving ten doubles in one call
		/// that the compiler checks only by count.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sr_arc_xy(short CardNo,
			double OffsetCx, double OffsetCy, double OffsetEx, double OffsetEy, short DIR,
			double StrVel, double MaxVel, double Tacc, double Tdec, double SVacc, double SVdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sa_arc_xy(short CardNo,
			double Cx, double Cy, double Ex, double Ey, short DIR,
			double StrVel, double MaxVel, double Tacc, double Tdec, double SVacc, double SVdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sr_arc_zu(short CardNo,
			double OffsetCx, double OffsetCy, double OffsetEx, double OffsetEy, short DIR,
			double StrVel, double MaxVel, double Tacc, double Tdec, double SVacc, double SVdec);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_sa_arc_zu(short CardNo,
			double Cx, double Cy, double Ex, double Ey, short DIR,
			double StrVel, double MaxVel, double Tacc, double Tdec, double SVacc, double SVdec);

		// -------------------- Home search --------------------

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_home_config(short AxisNo, short home_mode,
			short org_logic, short ez_logic, short ez_count, short erc_out);

		/// <summary>
		/// Takes StrVel, MaxVel and Tacc, the same three profile values as _8164_tv_move, and no
		/// Tdec.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_home_move(short AxisNo, double StrVel, double MaxVel, double Tacc);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_escape_home(short AxisNo, double StrVel, double MaxVel, double Tacc);

		/// <summary>
		/// ORGOffset is the one argument this call adds to the profile of _8164_home_move.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_home_search(short AxisNo, double StrVel, double MaxVel,
			double Tacc, double ORGOffset);

		// -------------------- Handwheel / pulser control --------------------

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_pulser_iptmode(short AxisNo, short InputMode, short Inverse);

		/// <summary>
		/// The pulser moves are bounded by a single SpeedLimit double rather than by StrVel, MaxVel
		/// and acceleration times.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_pulser_vmove(short AxisNo, double SpeedLimit);

		/// <summary>
		/// Dist is a double here, like the Dist of _8164_start_tr_move.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_pulser_pmove(short AxisNo, double Dist, double SpeedLimit);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_pulser_home_move(short AxisNo, short HomeType, double SpeedLimit);

		/// <summary>
		/// PDV and PMG are signed 16-bit values passed through unchanged.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_pulser_ratio(short AxisNo, short PDV, short PMG);

		/// <summary>
		/// AxisArray is pinned and passed without a length, as in the line2 moves.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_pulser_r_line2(short CardNo, short[] AxisArray,
			double DistX, double DistY, double SpeedLimit);

		/// <summary>
		/// Unlike the other pulser calls, this one takes MaxVel instead of SpeedLimit, matching the
		/// argument list of _8164_start_r_arc2 exactly.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_pulser_r_arc2(short CardNo, short[] AxisArray,
			double OffsetCx, double OffsetCy, double OffsetEx, double OffsetEy, short DIR, double MaxVel);

		// -------------------- State Reading, Setting --------------------

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_motion_done(short AxisNo);

		/// <summary>
		/// The signal setters from here to _8164_set_sd take logic and mode values as bare shorts
		/// per axis; nothing on the managed side limits their range.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_alm(short AxisNo, short alm_logic, short alm_mode);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_el(short AxisNo, short el_mode);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_inp(short AxisNo, short inp_enable, short inp_logic);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_erc(short AxisNo, short erc_logic, short erc_on_time);

		/// <summary>
		/// on_off is a short, not a bool, so callers pass a number and no bool marshaling is
		/// involved.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_servo(short AxisNo, short on_off);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_sd(short AxisNo, short enable, short sd_logic,
			short sd_latch, short sd_mode);

		/// <summary>
		/// io_sts comes back as one 16-bit unsigned word; which bit stands for which signal is
		/// defined by the native library, not by this class.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_get_io_status(short AxisNo, ref ushort io_sts);

		// -------------------- Interrupt --------------------

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_int_control(UInt16 CardNo, UInt16 intFlag);

		/// <summary>
		/// int_factor is an unsigned 32-bit value keyed by axis, while _8164_int_control above
		/// takes its card number as a UInt16 rather than a short.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_int_factor(short AxisNo, UInt32 int_factor);

		/// <summary>
		/// The event handle comes back through a ref IntPtr, which is as wide as a native handle.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_int_enable(short CardNo, ref IntPtr phEvent);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_int_disable(short CardNo);

		/// <summary>
		/// Both statuses come back through pointers to unsigned 32-bit slots, so the error and
		/// event words are read in one call.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_get_int_status(short AxisNo,
			ref UInt32 error_int_status, ref UInt32 event_int_status);

		/// <summary>
		/// The delegate is converted to a native function pointer at this call, and this
		/// declaration does not hold on to it. Keep the delegate object referenced elsewhere for as
		/// long as interrupts may arrive, or the garbage collector can reclaim it and leave the
		/// native side with a dangling pointer.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_link_interrupt(short CardNo, CallBackProcDelegate callBackProc);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_axis_stop_int(short AxisNo, short axis_stop_int);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_mask_axis_stop_int(short AxisNo, short int_mask);

		// -------------------- Position / Counter --------------------

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_get_position(short AxisNo, ref double Pos);

		/// <summary>
		/// Positions are doubles here, while _8164_get_command and _8164_set_command use int.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_position(short AxisNo, double Pos);

		/// <summary>
		/// Cmd is a 32-bit int; converting a double position to it with an unchecked cast drops the
		/// fraction and overflows for values outside the int range.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_get_command(short AxisNo, ref int Cmd);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_command(short AxisNo, int Cmd);

		/// <summary>
		/// error_counter is a signed 16-bit slot, so readings are limited to -32768..32767.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_get_error_counter(short AxisNO, ref short error_counter);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_reset_error_counter(short AxisNo);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_get_general_counter(short AxisNo, ref double CntValue);

		/// <summary>
		/// Setting the counter takes a CntSrc code as well as the value, while
		/// _8164_get_general_counter reads back only the value.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_general_counter(short AxisNo, short CntSrc, double CntValue);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_get_target_pos(short AxisNo, ref double TargetPos);

		/// <summary>
		/// Takes a plain double TargetPos, while _8164_get_target_pos reads one back through a
		/// pointer.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_reset_target_pos(short AxisNo, double TargetPos);

		/// <summary>
		/// rest_command and rdp_command are 32-bit ints written through pointers, like Cmd in
		/// _8164_get_command.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_get_rest_command(short AxisNo, ref int rest_command);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_check_rdp(short AxisNo, ref int rdp_command);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_ltc_logic(short AxisNo, short ltc_logic);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_get_latch_data(short AxisNo, short LatchNo, ref double Pos);

		/// <summary>
		/// The limits are 32-bit ints, not doubles like positions, so a double limit needs a cast
		/// that drops its fraction.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_soft_limit(short AxisNo, int PLimit, int NLimit);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_disable_soft_limit(short AxisNo);

		/// <summary>
		/// Carries only an Action code; the only call here that carries limit values is
		/// _8164_set_soft_limit.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_enable_soft_limit(short AxisNo, short Action);

		/// <summary>
		/// Tolerance is a signed 16-bit value, and On_Off is a short, not a bool.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_error_counter_check(short AxisNo,
			short Tolerance, short On_Off);

		// -------------------- Comparator --------------------

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_general_comparator(short AxisNo, short CmpSrc,
			short CmpMethod, short CmpAction, double data);

		/// <summary>
		/// Data is a double, while _8164_set_compare_mode takes only shorts and its value goes
		/// separately through _8164_set_compare_data.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_trigger_comparator(short AxisNo, short CmpSrc,
			short CmpMethod, double Data);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_trigger_type(short AxisNo, short TriggerType);

		/// <summary>
		/// Data receives a double through a pointer; CompType is a bare short code.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_check_compare_data(short AxisNo, short CompType, ref double Data);

		/// <summary>
		/// com_sts is a 16-bit unsigned word, read the same way as io_sts in _8164_get_io_status.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_check_compare_status(short AxisNo, ref ushort com_sts);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_auto_compare(short AxisNo, short SelectSrc);

		/// <summary>
		/// Four doubles follow the axis number, and since they travel by position, swapping OldVel
		/// and NewVel would still compile.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_cmp_v_change(short AxisNo, double Res_Dist,
			double OldVel, double NewVel, double AccTime);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_force_comp_output(short AxisNo);

		/// <summary>
		/// CompNo appears both here and in _8164_set_compare_data, which is the only call that
		/// carries the position for a given comparator number.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_compare_mode(short AxisNo, short CompNo,
			short CmpSrc, short CmpMethod, short CmpAction);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_compare_data(short AxisNo, short CompNo, double Pos);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_rotary_counter(short AxisNo, short ResetSrc);

		/// <summary>
		/// Start, End and Interval are doubles passed by value; Device is a bare short code.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_build_compare_function(short AxisNo, double Start,
			double End, double Interval, short Device);

		/// <summary>
		/// TableArray is pinned and passed as a pointer to its first double, and Size is the only
		/// length the native side receives, so it must not exceed TableArray.Length. For example, a
		/// 100-element array with Size 120 would let native code read 20 doubles past its end.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_build_compare_table(short AxisNo, double[] TableArray,
			int Size, short Device);

		// -------------------- Continuous motion function --------------------

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_continuous_move(short AxisNO, short conti_flag);

		/// <summary>
		/// Has no ref argument, so the returned short is the only thing this call reports.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_check_continuous_buffer(short AxisNo);

		// -------------------- Synchronized motion --------------------

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_tr_move_all(short TotalAxes, short[] AxisArray,
			double[] DistArray, double[] StrVelArray, double[] MaxVelArray,
			double[] TaccArray, double[] TdecArray);

		/// <summary>
		/// TotalAxes is the only count the native side receives. Each array is pinned and passed
		/// without its length, so each must hold at least TotalAxes entries.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_ta_move_all(short TotalAxes, short[] AxisArray,
			double[] PosArray, double[] StrVelArray, double[] MaxVelArray,
			double[] TaccArray, double[] TdecArray);

		/// <summary>
		/// The sr and sa forms add SVaccArray and SVdecArray, giving eight arrays that all follow
		/// the same length rule.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_sr_move_all(short TotalAxes, short[] AxisArray,
			double[] DistArray, double[] StrVelArray, double[] MaxVelArray,
			double[] TaccArray, double[] TdecArray, double[] SVaccArray, double[] SVdecArray);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_sa_move_all(short TotalAxes, short[] AxisArray,
			double[] PosArray, double[] StrVelArray, double[] MaxVelArray,
			double[] TaccArray, double[] TdecArray, double[] SVaccArray, double[] SVdecArray);

		/// <summary>
		/// Takes a single axis number, FirstAxisNo, rather than an array, so it cannot list the
		/// axes itself.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_start_move_all(short FirstAxisNo);

		/// <summary>
		/// Takes the same single-axis argument as _8164_start_move_all.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_stop_move_all(short FirstAxisNo);

		/// <summary>
		/// Takes four bare short codes for one axis, none of them checked on the managed side.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_sync_option(short AxisNo, short SyncStopOn,
			short CstopOutputOn, short SyncOption1, short SyncOption2);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_sync_stop_mode(short AxisNo, short StopMode);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_sync_signal_source(short AxisNo, short SyncAxis);

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_set_sync_signal_mode(short AxisNo, short mode);

		// -------------------- Digital I/O --------------------

		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_d_output(short CardNo, short ChNo, short value);

		/// <summary>
		/// dio_sts comes back as a 16-bit unsigned word keyed by card rather than by axis, while
		/// _8164_d_output above writes one channel at a time through ChNo and value.
		/// </summary>
		[DllImport("8164x64.dll", SetLastError = true)]
		public static extern short _8164_get_dio_status(short CardNo, ref ushort dio_sts);
	}
}
