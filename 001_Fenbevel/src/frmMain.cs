/*
 * Main window for one Device33. A one-second timer keeps calling Connect, the checked registers in
 * the list are read or written in bulk, and collected data frames drive two angle dials and two
 * velocity labels. Device messages are posted to the UI thread with BeginInvoke and end in
 * showMessage, which sets the status text and, by message code, switches the buttons and dials.
 * The list shares its PLL_config and resolution-control instances with the collection path, so
 * values edited in the grid set the clock and scale decoded angles and velocities.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Fenbevel.Registers;

namespace Fenbevel
{
	public partial class frmMain : Form
	{
		private Device33 device = new Device33();
		/// <summary>
		/// These three instances are also placed in the register list, so values read into them or
		/// edited in the grid are the ones btnCollect_Click and the progress decoding use.
		/// </summary>
		private PLL_config pllConfig = new PLL_config();
		private C1ResCntrl c1ResCntrl = new C1ResCntrl();
		private C2ResCntrl c2ResCntrl = new C2ResCntrl();
		/// <summary>
		/// Taken from the last COLLECTING_DATA_START; decoding of every later progress frame
		/// depends on it.
		/// </summary>
		private Device33.CollectDataSequence collectSequence;

		/// <summary>
		/// With dbg false the debug list is hidden and debug messages are never subscribed.
		/// </summary>
		public frmMain(bool dbg)
		{
			InitializeComponent();
			// Registers appear in the checked list in this order; the three shared fields are
			// reused here rather than new instances.
			BaseRegister[] registers = {
				pllConfig, new AFE_config(), new Mode_stat(), new Mask(), new CMP_lh(),
				new C1Coord(), new C1Vel(), new C1Stat(), new C1Mask(), new C1Cntrl(), c1ResCntrl, new C1Zero(),
				new C1EXInc(), new C1KampS(), new C1KampC(), new C1KbiasS(), new C1KbiasC(), new C1fbias(),
				new C1InDelay(), new C1ExPhShft(), new C1ADCS(), new C1ADCC(), new C1DAC_out(), new C1Ex(),
				new C2Coord(), new C2Vel(), new C2Stat(), new C2Mask(), new C2Cntrl(), c2ResCntrl, new C2Zero(),
				new C2EXInc(), new C2KampS(), new C2KampC(), new C2KbiasS(), new C2KbiasC(), new C2fbias(),
				new C2InDelay(), new C2ExPhShft(), new C2ADCS(), new C2ADCC(), new C2DAC_out(), new C2Ex()
			};
			foreach (BaseRegister reg in registers)
			{
				// Any register update refreshes the whole grid, whether or not that register is
				// the one shown.
				reg.RegUpdated += register_RegUpdated;
				clbRegisters.Items.Add(reg);
			}
			// The combo box lists every CollectDataSequence value, and btnCollect_Click casts
			// SelectedItem back to that enum.
			cbSequence.DataSource = Enum.GetValues(typeof(Device33.CollectDataSequence));
			device.MessageEvent += device_MessageEvent;
			lbDebug.Visible = dbg;
			if (dbg)
				device.DebugMessageEvent += device_DebugMessageEvent;
		}

		private void register_RegUpdated(byte address)
		{
			BeginInvoke(new Action(() => pgRegister.Refresh()));
		}

		private void device_MessageEvent(MessageEventParams param)
		{
			BeginInvoke(new Action(() => showMessage(param)));
		}

		private void device_DebugMessageEvent(DebugMessageParam param)
		{
			// Add returns the new item's index, and setting TopIndex to it scrolls the list to the
			// newest line.
			BeginInvoke(new Action(() => lbDebug.TopIndex = lbDebug.Items.Add(param.SourceClass + ": " + param.Message)));
		}

		private void showMessage(MessageEventParams param)
		{
			// Status text is set before the per-code handling, with stringParam1 appended when
			// present; codes not handled below only change this text.
			tsslStatus.Text = param.GetMessage();
			if (param.stringParam1 != null)
				tsslStatus.Text += " " + param.stringParam1;
			switch (param.Code)
			{
				case MessageEventParams.Codes.DEVICE_CONNECTED:
					setDeviceButtons(true);
					break;
				case MessageEventParams.Codes.DEVICE_DISCONNECTED:
				case MessageEventParams.Codes.DEVICE_CONNECTION_FAIL:
					setDeviceButtons(false);
					break;
				// Only the connection is dropped here; the timer keeps calling Connect every
				// second.
				case MessageEventParams.Codes.RECONNECT:
					device.Disconnect();
					break;
				case MessageEventParams.Codes.COLLECTING_DATA_START:
					// byteParam1 carries the sequence and intParam1 the progress maximum;
					// DeviceTests shows CollectData(64, C2VC_C1VC) reporting 256. A dial is
					// enabled only if its channel's C flag is in the sequence.
					collectSequence = (Device33.CollectDataSequence)param.byteParam1;
					pbCollect.Maximum = param.intParam1;
					if ((param.byteParam1 & (byte)Device33.CollectDataSequence.C1C) != 0)
						abChannel1.Enabled = true;
					if ((param.byteParam1 & (byte)Device33.CollectDataSequence.C2C) != 0)
						abChannel2.Enabled = true;
					break;
				case MessageEventParams.Codes.COLLECTING_DATA_PROGRESS:
					// Both channels are decoded from every frame; the resolutions come from the
					// shared control registers at this moment, not from the device.
					abChannel1.Angle = Device33.DataObtainer.GetC1Angle(param.byteArray1, c1ResCntrl.Coord_resolution, collectSequence);
					abChannel2.Angle = Device33.DataObtainer.GetC2Angle(param.byteArray1, c2ResCntrl.Coord_resolution, collectSequence);
					lblVelocity1.Text = string.Format("Скорость: {0:0.00} об/с", Device33.DataObtainer.GetC1Velocity(param.byteArray1, c1ResCntrl.Vel_resolution, collectSequence));
					lblVelocity2.Text = string.Format("Скорость: {0:0.00} об/с", Device33.DataObtainer.GetC2Velocity(param.byteArray1, c2ResCntrl.Vel_resolution, collectSequence));
					pbCollect.Value = param.intParam1;
					break;
				case MessageEventParams.Codes.COLLECTING_DATA_DONE:
				case MessageEventParams.Codes.COLLECTING_DATA_FAIL:
				case MessageEventParams.Codes.BREAK:
					// Done, fail and break all disable the dials; the progress bar keeps its last
					// value.
					abChannel1.Enabled = false;
					abChannel2.Enabled = false;
					break;
			}
		}

		/// <summary>
		/// Stop is enabled together with the rest, so it stays clickable when nothing is being
		/// collected.
		/// </summary>
		private void setDeviceButtons(bool enabled)
		{
			btnRead.Enabled = enabled;
			btnWrite.Enabled = enabled;
			btnReset.Enabled = enabled;
			btnCollect.Enabled = enabled;
			btnStop.Enabled = enabled;
		}

		/// <summary>
		/// An empty selection puts NO_REGS_SELECTED in the status bar and still returns the empty
		/// list, which both callers check before calling the device.
		/// </summary>
		private List<BaseRegister> checkedRegisters()
		{
			List<BaseRegister> regs = clbRegisters.CheckedItems.Cast<BaseRegister>().ToList();
			if (regs.Count == 0)
				showMessage(new MessageEventParams(MessageEventParams.Codes.NO_REGS_SELECTED));
			return regs;
		}

		/// <summary>
		/// Fires every 1000 ms until closing stops it, calling Connect whether or not a device is
		/// connected.
		/// </summary>
		private void tmrConnect_Tick(object sender, EventArgs e)
		{
			device.Connect();
		}

		private void clbRegisters_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Wraps the highlighted item, not the checked ones, in a new view on every selection
			// change.
			pgRegister.SelectedObject = new RegisterView((BaseRegister)clbRegisters.SelectedItem);
		}

		private void btnRead_Click(object sender, EventArgs e)
		{
			List<BaseRegister> regs = checkedRegisters();
			if (regs.Count > 0)
				device.ReadRegisters(regs);
		}

		private void btnWrite_Click(object sender, EventArgs e)
		{
			List<BaseRegister> regs = checkedRegisters();
			if (regs.Count > 0)
				device.WriteRegisters(regs);
		}

		private void btnReset_Click(object sender, EventArgs e)
		{
			device.Reset();
		}

		private void btnCollect_Click(object sender, EventArgs e)
		{
			// The clock comes from the grid's PLL_config before collection starts; in the tests
			// SetFclk(10, 0, 17) gives fclk 800000.
			Device33.DataObtainer.SetFclk(pllConfig.PLL_N, pllConfig.PLL_Q, pllConfig.ADC_cycle);
			// nudWords limits the count to 16 through 268435456.
			device.CollectData((int)nudWords.Value, (Device33.CollectDataSequence)cbSequence.SelectedItem);
		}

		private void btnStop_Click(object sender, EventArgs e)
		{
			// CANCELLING shows at once; the device's own BREAK message follows when the stop takes
			// effect.
			showMessage(new MessageEventParams(MessageEventParams.Codes.CANCELLING));
			device.Stop();
		}

		private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The timer stops first so no Connect starts during teardown, and messages are
			// unsubscribed so nothing is posted to the closing form.
			tmrConnect.Stop();
			device.MessageEvent -= device_MessageEvent;
			device.Stop();
			abChannel1.Enabled = false;
			abChannel2.Enabled = false;
			device.Disconnect();
		}

		/// <summary>
		/// Shows a register's fields in the PropertyGrid, which on Mono drops a setter's exception
		/// silently: a value out of a field's range is refused with the RegInputException message.
		/// </summary>
		private class RegisterView : CustomTypeDescriptor
		{
			private BaseRegister register;

			/// <summary>
			/// Starts from the register's own descriptor, so attributes and converters still come
			/// from the register's type.
			/// </summary>
			public RegisterView(BaseRegister register) : base(TypeDescriptor.GetProvider(register).GetTypeDescriptor(register))
			{
				this.register = register;
			}

			public override PropertyDescriptorCollection GetProperties()
			{
				return GetProperties(null);
			}

			public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
			{
				// Each property is wrapped in a FieldDescriptor bound to this register, so all
				// grid reads and writes go through it.
				return new PropertyDescriptorCollection(base.GetProperties(attributes).Cast<PropertyDescriptor>()
					.Select(field => new FieldDescriptor(register, field)).ToArray());
			}

			public override object GetPropertyOwner(PropertyDescriptor pd)
			{
				// The grid edits the register itself, never this wrapper.
				return register;
			}
		}

		/// <summary>
		/// Forwards one field's reads and writes to the register it was built with, ignoring the
		/// component argument the grid passes.
		/// </summary>
		private class FieldDescriptor : PropertyDescriptor
		{
			private BaseRegister register;
			private PropertyDescriptor field;

			public FieldDescriptor(BaseRegister register, PropertyDescriptor field) : base(field)
			{
				this.register = register;
				this.field = field;
			}

			public override Type ComponentType { get { return field.ComponentType; } }
			public override bool IsReadOnly { get { return field.IsReadOnly; } }
			public override Type PropertyType { get { return field.PropertyType; } }
			/// <summary>
			/// Reset is turned off, so the grid offers no reset to a default value.
			/// </summary>
			public override bool CanResetValue(object component) { return false; }
			public override void ResetValue(object component) { }
			public override bool ShouldSerializeValue(object component) { return field.ShouldSerializeValue(register); }

			public override object GetValue(object component)
			{
				return field.GetValue(register);
			}

			/// <summary>
			/// A setter failure may reach here wrapped as InnerException, so the filter checks both
			/// levels; exceptions of any other type still propagate.
			/// </summary>
			public override void SetValue(object component, object value)
			{
				try
				{
					field.SetValue(register, value);
				}
				catch (Exception ex) when ((ex.InnerException ?? ex) is RegInputException)
				{
					MessageBox.Show((ex.InnerException ?? ex).Message, register.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
	}
}
