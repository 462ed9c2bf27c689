/*
 * Drives each motion call of a PCI8164 device from TestDevice and checks both the returned values
 * and the driver calls traced for them, in order where order matters. The checks expect moves,
 * homing and counter writes to take effect at once, while a jog keeps advancing until StopMove.
 * Profiles the caller doesn't give come from the settings Program.CreateDevice stores: StartVel
 * 100, MaxVel 10000, Accel and Decel 0.1, jog 100 to 2000, home 100 to 1000.
 */
using System;
using System.Threading;
using Xunit;
using DRAVALIN.Device;

namespace DRAVALIN.Tests
{
	public class MotionTests
	{
		[Fact]
		public void PulseFeedbackLimitAlarmAndInterruptCallsReachTheCard()
		{
			using(TestDevice card = new TestDevice())
			{
				MotionDevice device = card.Device;
				Assert.Equal(0, device.PulseOutMode(0, (PLS_OUTMODE)4));
				Assert.Equal(0, device.PulseInpMode(1, (PLS_INPMODE)2, 1));
				Assert.Equal(0, device.FeedbackSource(2, 1));
				// Axis 4 lies past the four axes: the call returns nonzero, yet it is still
				// traced.
				Assert.NotEqual(0, device.PulseOutMode(4, (PLS_OUTMODE)4));
				device.AxisLimitMode(3, 1);
				device.AxisSetAlarm(2, 1, 0);
				device.IntCcontrol(card.CardID, 1);
				device.MotionIntFactor(1, 0x30);
				// The interrupt factor 0x30 is traced in decimal as 48; IntCcontrol is checked
				// separately because its trace line doesn't start with _8164_set_.
				Assert.Equal(new string[] {
					"_8164_set_pls_outmode 0 4",
					"_8164_set_pls_iptmode 1 2 1",
					"_8164_set_feedback_src 2 1",
					"_8164_set_pls_outmode 4 4",
					"_8164_set_el 3 1",
					"_8164_set_alm 2 1 0",
					"_8164_set_int_factor 1 48" },
					Array.FindAll(card.Trace(), line => line.StartsWith("_8164_set_")));
				Assert.Contains("_8164_int_control 1 1", card.Trace());
			}
		}

		[Fact]
		public void CountersReadBackWhatWasSet()
		{
			using(TestDevice card = new TestDevice())
			{
				MotionDevice device = card.Device;
				device.SetPosition(1, 150);
				device.SetCommand(1, 200);
				Assert.Equal(150, device.GetPosition(1));
				Assert.Equal(200, device.GetCommand(1));
				// The error counter is command minus position: 200 - 150 = 50.
				Assert.Equal(50, device.GetPosErrCounter(1));
				device.ResetPosErrCounter(1);
				Assert.Equal(0, device.GetPosErrCounter(1));
				device.ResetPosTarget(1, 300);
				Assert.Equal(300, device.GetPosTarget(1));
			}
		}

		[Fact]
		public void PointToPointMovesLandWithTheStoredOrAGivenProfile()
		{
			using(TestDevice card = new TestDevice())
			{
				MotionDevice device = card.Device;
				device.AbsMove(0, 1000);
				device.RelMove(0, -250);
				// 1000 absolute, then -250 relative, gives 750 for position, command and target
				// alike.
				Assert.Equal(750, device.GetPosition(0));
				Assert.Equal(750, device.GetCommand(0));
				Assert.Equal(750, device.GetPosTarget(0));
				Assert.True(device.MotionDone(0));
				Assert.Equal(0, device.GetVelocity(0));
				// The poller holds the device's lock for each sweep, so no status read comes between.
				lock(device)
				{
					// Reads an axis beyond the four while holding the lock; axis 0 must still read
					// as done afterwards.
					device.GetPosition(9);
					Assert.True(device.MotionDone(0));
				}

				device.AbsMove(1, 500, 10, 20, 0.3, 0.4);
				device.RelMove(1, 100, 10, 20, 0.3, 0.4);
				device.AxisMoveRatio(1, 0.5);
				// On axis 1, 500 absolute plus 100 relative gives 600; the move ratio of 0.5
				// leaves that reading unchanged.
				Assert.Equal(600, device.GetPosition(1));
				Assert.Equal(new string[] {
					"_8164_start_ta_move 0 1000 100 10000 0.1 0.1",
					"_8164_start_tr_move 0 -250 100 10000 0.1 0.1",
					"_8164_start_ta_move 1 500 10 20 0.3 0.4",
					"_8164_start_tr_move 1 100 10 20 0.3 0.4",
					"_8164_set_move_ratio 1 0.5" },
					Array.FindAll(card.Trace(), line => line.StartsWith("_8164_start_") || line.StartsWith("_8164_set_move")));
			}
		}

		[Fact]
		public void JogRunsAtJogMaxVelInEitherDirectionUntilStopped()
		{
			using(TestDevice card = new TestDevice())
			{
				MotionDevice device = card.Device;
				device.Jog(2, MOVE_DIR.DIR_P);
				Assert.Equal(2000, device.GetVelocity(2));
				Assert.False(device.MotionDone(2));
				Thread.Sleep(50);
				device.StopMove(2);
				Assert.True(device.MotionDone(2));
				double stopped = device.GetPosition(2);
				// The 50 ms of jogging must have moved the axis forward, and the position must
				// stay put once stopped.
				Assert.True(stopped > 0);
				Thread.Sleep(20);
				Assert.Equal(stopped, device.GetPosition(2));

				device.Jog(2, MOVE_DIR.DIR_N);
				Assert.Equal(-2000, device.GetVelocity(2));
				device.StopMove(2);
				// The jog runs from JogStartVel 100 to minus JogMaxVel with Accel 0.1, and the
				// stop ramps down with Decel 0.1.
				Assert.Contains("_8164_tv_move 2 100 -2000 0.1", card.Trace());
				Assert.Contains("_8164_sd_stop 2 0.1", card.Trace());
			}
		}

		[Fact]
		public void SoftLimitsAreSentCutToWholeNumbersOrAsGiven()
		{
			using(TestDevice card = new TestDevice())
			{
				object value = null;
				// GetParameter hands back the device's own array, so changing an element here
				// changes the limits that EnableSoftLimit(0, 1) sends.
				card.Device.GetParameter("Velocity", ref value);
				((MotionVelocity[])value)[0].PositiveLimit = 100.7;
				((MotionVelocity[])value)[0].NegativeLimit = -50.9;
				card.Device.EnableSoftLimit(0, (short)1);
				card.Device.EnableSoftLimit(1, 300, -200);
				card.Device.DisableSoftLimit(1);
				// Each enable first disables the limit; the stored 100.7 and -50.9 are cut toward
				// zero to 100 and -50.
				Assert.Equal(new string[] {
					"_8164_disable_soft_limit 0",
					"_8164_set_soft_limit 0 100 -50",
					"_8164_enable_soft_limit 0 1",
					"_8164_disable_soft_limit 1",
					"_8164_set_soft_limit 1 300 -200",
					"_8164_enable_soft_limit 1 1",
					"_8164_disable_soft_limit 1" },
					Array.FindAll(card.Trace(), line => line.Contains("soft_limit")));
			}
		}

		[Fact]
		public void HomeMoveHomesWithTheSignOfTheDirection()
		{
			using(TestDevice card = new TestDevice())
			{
				MotionDevice device = card.Device;
				Assert.Equal(0, device.HomeConfig(3, 2, 1, 0, 1, 0));
				device.AbsMove(3, 500);
				Assert.Equal(0, device.HomeMove(3, MOVE_DIR.DIR_N));
				Assert.Equal(0, device.GetPosition(3));
				device.HomeMove(3, MOVE_DIR.DIR_P);
				Assert.Contains("_8164_set_home_config 3 2 1 0 1 0", card.Trace());
				// HomeMaxVel 1000 is sent negative for DIR_N and positive for DIR_P.
				Assert.Contains("_8164_home_move 3 100 -1000 0.1", card.Trace());
				Assert.Contains("_8164_home_move 3 100 1000 0.1", card.Trace());
			}
		}

		[Fact]
		public void CompareTriggerBuildsATableOnlyForSeveralPoints()
		{
			using(TestDevice card = new TestDevice())
			{
				card.Device.StartCompareTrigger(0, new int[] { 100 });
				card.Device.StartCompareTrigger(1, new int[] { 100, 200, 300 });
				card.Device.StopCompareTrigger(1);
				// A single point only loads the comparator and turns on auto compare; three points
				// also build a table of size 3 in between. Stopping clears the comparator to 0 0.
				Assert.Equal(new string[] {
					"_8164_set_trigger_comparator 0 1 1 100",
					"_8164_set_auto_compare 0 1",
					"_8164_set_trigger_comparator 1 1 1 100",
					"_8164_build_compare_table 1 100,200,300 3 1",
					"_8164_set_auto_compare 1 1",
					"_8164_set_trigger_comparator 1 1 0 0" },
					Array.FindAll(card.Trace(), line => line.Contains("compar")));
			}
		}

		[Fact]
		public void ServoTurnsOnlyForAnActiveAxis()
		{
			using(TestDevice card = new TestDevice())
			{
				MotionDevice device = card.Device;
				object value = null;
				device.GetParameter("Velocity", ref value);
				((MotionVelocity[])value)[1].Active = false;

				ushort before = device.GetAxisStatus(0);
				Assert.Equal(0, device.ServoON(0, 1));
				Assert.NotEqual(before, device.GetAxisStatus(0));
				Assert.Equal(0, device.ServoON(0, 0));
				Assert.Equal(before, device.GetAxisStatus(0));

				// An inactive axis and axis 4 both get 26 back with no servo call, so only the two
				// calls on axis 0 are traced.
				Assert.Equal(26, device.ServoON(1, 1));
				Assert.Equal(26, device.ServoON(4, 1));
				Assert.Equal(2, card.Count("_8164_set_servo"));
			}
		}
	}
}
