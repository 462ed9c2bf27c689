using System;
using System.Windows.Forms;
using DRAVALIN.CommonUtility;

namespace DRAVALIN.Device
{
	/// <summary>
	/// Setup form of a motion device: shows every axis's status from the device's poller and
	/// drives the selected axis
	/// </summary>
	public class MotionSetupForm : Form, iSetupForm
	{
		private MotionDevice m_Device;
		private ListView m_AxisList;

		/// <summary>
		/// Constructor
		/// </summary>
		public MotionSetupForm()
		{
			Text = "Motion Setup";
			m_AxisList = new ListView();
			m_AxisList.Dock = DockStyle.Fill;
			m_AxisList.View = View.Details;
			m_AxisList.FullRowSelect = true;
			m_AxisList.MultiSelect = false;
			m_AxisList.HideSelection = false;
			m_AxisList.Columns.Add("Axis", 50);
			m_AxisList.Columns.Add("Status", 70);
			m_AxisList.Columns.Add("Position", 120);

			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.AutoSize = true;
			AddButton(buttons, "Servo On", delegate(int AxisNo) { m_Device.ServoON(AxisNo, 1); });
			AddButton(buttons, "Servo Off", delegate(int AxisNo) { m_Device.ServoON(AxisNo, 0); });
			AddButton(buttons, "Jog +", delegate(int AxisNo) { m_Device.Jog(AxisNo, MOVE_DIR.DIR_P); });
			AddButton(buttons, "Jog -", delegate(int AxisNo) { m_Device.Jog(AxisNo, MOVE_DIR.DIR_N); });
			AddButton(buttons, "Stop", delegate(int AxisNo) { m_Device.StopMove(AxisNo); });

			Controls.Add(m_AxisList);
			Controls.Add(buttons);
		}

		/// <summary>
		/// Binds the form to the device: a row for each axis, and the status from its poller
		/// </summary>
		/// <param name="aDevice">the device to drive</param>
		public void SetMotionStage(MotionDevice aDevice)
		{
			m_Device = aDevice;
			m_AxisList.Items.Clear();
			for(int iAxis = 0; iAxis < m_Device.AxisNum; iAxis++)
			{
				m_AxisList.Items.Add(new ListViewItem(new string[] { iAxis.ToString(), "", "" }));
			}
			m_Device.m_DelegateOnGetAxisStatus += OnGetAxisStatus;
		}

		/// <summary>
		/// Detaches from the poller, under the device's lock, so that a closed form gets no more calls
		/// </summary>
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			if(null != m_Device)
			{
				lock(m_Device)
				{
					m_Device.m_DelegateOnGetAxisStatus -= OnGetAxisStatus;
				}
			}
			base.OnFormClosed(e);
		}

		/// <summary>
		/// Adds a button that calls aAction with the selected axis
		/// </summary>
		private void AddButton(Control aParent, string aText, Action<int> aAction)
		{
			Button button = new Button();
			button.Text = aText;
			button.Click += delegate
			{
				if(m_AxisList.SelectedIndices.Count > 0)
					aAction(m_AxisList.SelectedIndices[0]);
			};
			aParent.Controls.Add(button);
		}

		/// <summary>
		/// Runs on the poller's thread: hands the axis's status and position to the form's thread.
		/// BeginInvoke does not wait, since Dispose on the form's thread waits for the poller.
		/// </summary>
		private void OnGetAxisStatus(int AxisNo, ushort Status)
		{
			double Pos = m_Device.GetPosition(AxisNo);
			try
			{
				if(IsHandleCreated)
				{
					BeginInvoke(new MethodInvoker(delegate
					{
						m_AxisList.Items[AxisNo].SubItems[1].Text = Status.ToString("X4");
						m_AxisList.Items[AxisNo].SubItems[2].Text = Pos.ToString();
					}));
				}
			}
			catch(InvalidOperationException)
			{
				// the handle was destroyed after the check: the form is gone
			}
		}
	}
}
