/*
 * Opens the setup form of a TestDevice device, selects axis 0, presses its buttons, and waits for
 * the poller's status word to appear in the list.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using DRAVALIN.Device;

namespace DRAVALIN.Tests
{
	public class SetupFormTests
	{
		[Fact]
		public void TheFormShowsThePollersStatusAndDrivesTheSelectedAxis()
		{
			using(TestDevice card = new TestDevice())
			{
				Form form = (Form)card.Device.GetSetupForm();
				// Show creates the window handle, without which OnGetAxisStatus skips every
				// update.
				form.Show();
				ListView axes = form.Controls.OfType<ListView>().Single();
				Assert.Equal(4, axes.Items.Count);
				axes.Items[0].Selected = true;
				Click(form, "Servo On");
				Click(form, "Jog +");

				string moving = card.Device.GetAxisStatus(0).ToString("X4");
				Stopwatch watch = Stopwatch.StartNew();
				// DoEvents runs the updates that BeginInvoke queued on this thread; the 5 s limit
				// bounds the wait.
				while(axes.Items[0].SubItems[1].Text != moving && watch.ElapsedMilliseconds < 5000)
				{
					Application.DoEvents();
				}
				Assert.Equal(moving, axes.Items[0].SubItems[1].Text);
				Assert.Equal("0000", axes.Items[1].SubItems[1].Text);
				Assert.Equal(2000, card.Device.GetVelocity(0));

				Click(form, "Stop");
				Assert.Equal(0, card.Device.GetVelocity(0));
				// Closing detaches the form from the poller before the using block disposes the
				// device.
				form.Close();
			}
		}

		private static void Click(Form aForm, string aText)
		{
			aForm.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(button => button.Text == aText).PerformClick();
		}
	}
}
