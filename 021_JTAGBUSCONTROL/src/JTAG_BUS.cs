/*
 * Draws a JTAG scan chain as a Windows Forms control: a red header with the device count, TDI,
 * TDO, TMS and TCK arrows with their bus lines, and one rounded box per device showing its name,
 * index, IR and DR. Device records live in a fixed 128-slot array. DeviceCount chooses how many
 * are drawn and sets the width, and DeviceSelected marks one, moving it to the second member when
 * it lands on the first of an adjacent id pair. Every size is a percentage of the control height
 * converted by CalcPercentInPixel, so OnResize and OnPaint scale together. OnPaint stores one path
 * per box; the mouse handlers hit-test these paths to select a device or, on double-click, open a
 * modal dialog that validates and writes back name, IR and DR, and the chain can be saved to and
 * reloaded from an XML file.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Xml;

namespace JTAG_BUS_CONTROL
{
    /// <summary>
    /// Holds up to DeviceMaxLenght device records. DeviceCount decides how many are drawn, saved
    /// and hit-tested, while GetDeviceData and SetDeviceData reach every slot up to the array size.
    /// </summary>
    public class JTAG_BUS : Control
    {
        /// <summary>
        /// Gives every one of the 128 slots a one-based default name, so slot 0 reads "DEVICE 1"
        /// and slot 127 "DEVICE 128"; IR, DR and JtagID stay at 0 until set.
        /// </summary>
        public JTAG_BUS()
        {
            int j = 0;
            int i = 0;
            for (i = 0; i < DeviceMaxLenght; i++)
            {
                j = (i + 1);
                // The field initializer has already allocated my_device_list before this body
                // runs, and because DeviceSettings is a struct the indexed assignment updates the
                // array element itself.
                my_device_list[i].Name = "DEVICE " + j.ToString();
            }
        }

        /////////////////////////////////////////////////////////////////////////
        // Create the control
        /////////////////////////////////////////////////////////////////////////
        protected override void OnCreateControl()
        {
            // Transparent back colors are allowed, left clicks are routed to onMouseDown for
            // selection, and double buffering lets the many separate shapes drawn by OnPaint reach
            // the screen as one image.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            MouseDown += new MouseEventHandler(onMouseDown);
            base.OnCreateControl();
            DoubleBuffered = true;
        }

        /////////////////////////////////////////////////////////////////////////
        // Count of JTAG device in table on control
        /////////////////////////////////////////////////////////////////////////
        public int DeviceCount
        {
            get
            {
                return (QuantityDev);
            }
            set
            {
                // Clamps the requested count to 0..DeviceMaxLenght, so 200 becomes 128 and -3
                // becomes 0, because every per-device array has that length.
                if (value > DeviceMaxLenght)
                {
                    value = DeviceMaxLenght;
                }
                if (value < 0)
                {
                    value = 0;
                }
                QuantityDev = value;
                // Width follows the count through CalcWidth. A change of Width raises OnResize,
                // which may widen the control again to fit the header text.
                base.Width = CalcWidth(QuantityDev);
                // Re-validates the selection through the DeviceSelected setter. With 3 devices and
                // no selection, device 0 becomes selected; shrinking from 5 to 2 with device 4
                // selected picks device 1; with a count of 0 the setter turns 0 into -1, leaving
                // nothing selected.
                if (DeviceSelected < 0)
                {
                    DeviceSelected = 0;
                }
                if (DeviceSelected >= QuantityDev)
                {
                    DeviceSelected = (QuantityDev - 1);
                }
                Invalidate();
            }
        }

        /////////////////////////////////////////////////////////////////////////
        // Selected JTAG device in table on control
        /////////////////////////////////////////////////////////////////////////
        public int DeviceSelected
        {
            get
            {
                return DeviceNumber;
            }
            set
            {
                // Accepts -1, meaning nothing selected, through DeviceCount - 1. Any other value,
                // including one at or past the count, clears the selection to -1.
                if( (value < DeviceCount) && (value >= -1) )
                {
                  DeviceNumber = value;

                  // When the chosen index is the first member of a pair, the selection moves to
                  // the second member. With an Is_Silicon_ES2_ID match in slot 0 followed by an
                  // Is_Silicon_CM3_ID match in slot 1, choosing 0 gives 1, and choosing 1 stays 1
                  // because slot 1 fails the first test. OnPaint relies on this when it colors a
                  // pair outline red.
                  if( IsDevicePSoC5ES2( value ) )
                  {
                    if( (Is_Silicon_ES2_ID( my_device_list[value].JtagID )) )
                    {
                        DeviceNumber = value = value + 1;
                    }
                  }

                  // Runs on the value possibly already moved by the block above and applies the
                  // same first-to-second shift to pairs found by IsDevicePSoC6.
                  if( IsDevicePSoC6( value ) )
                  {
                    if( (Is_PSoC6_ID( my_device_list[value].JtagID )) )
                    {
                        DeviceNumber = value = value + 1;
                    }
                  }
                }
                else
                {
                  DeviceNumber = -1;
                }

                Invalidate();
            }

        }
        
        /////////////////////////////////////////////////////////////////////////
        // Create JTAG device Rectangle figure with Radius angle
        /////////////////////////////////////////////////////////////////////////
        public GraphicsPath Create(float x, float y, float width, float height,
								   float radius)
        {
            // Builds a closed outline clockwise from the top edge. Each straight side is shortened
            // by radius at both ends, and a quarter arc fills each corner in between.
            GraphicsPath gp = new GraphicsPath();
            gp.StartFigure();
            gp.AddLine(x + radius, y, x + width - radius, y);
            // AddArc takes radius as both width and height of the arc's bounding box, so each
            // corner curve spans radius pixels with a curvature of radius/2. A start angle of 270
            // with a 90 degree sweep draws the top-right corner.
            gp.AddArc(x + width - radius, y, radius, radius, 270, 90);
            gp.AddLine(x + width, y + radius, x + width, y + height - radius);
            gp.AddArc(x + width - radius, y + height - radius, radius, radius, 0, 90);
            gp.AddLine(x + width - radius, y + height, x + radius, y + height);
            gp.AddArc(x, y + height - radius, radius, radius, 90, 90);
            gp.AddLine(x, y + height - radius, x, y + radius );
            gp.AddArc(x, y, radius, radius, 180, 90);
            gp.CloseFigure();
            return (gp);
        }

        /////////////////////////////////////////////////////////////////////////
        // Calculate 'Percent' From 'Height' In Pixel
        /////////////////////////////////////////////////////////////////////////
        private int CalcPercentInPixel(int Height, int Percent)
        {
            int result;
            // Scales Height by Percent/100 in double precision. The base works with any length,
            // not only the control height, and negative percentages such as textDeviceNumbY give
            // negative offsets.
            double tmp_res = (((double)Height) * (((double)Percent) / 100));
            // Convert.ToInt32 rounds to the nearest integer, with ties going to the even value:
            // 150 at 5% is 7.5 and gives 8, while 130 at 5% is 6.5 and gives 6.
            result = System.Convert.ToInt32(tmp_res);
            return (result);
        }

        /////////////////////////////////////////////////////////////////////////
        // Calc control width
        /////////////////////////////////////////////////////////////////////////
        private int CalcWidth(int Quantity)
        {
            int result = 0;
            // Here startIndent, endIndent, rectWidth and rectIndent are the class constants, that
            // is percentages of Height. With Height 100 and 3 devices the result is 40 + 10 + 3*60
            // + 2*30 = 290 pixels; 1 device gives 110; 0 devices give 20 because the gap term
            // turns negative.
            result = (CalcPercentInPixel(Height, startIndent) +
                      CalcPercentInPixel(Height, endIndent) +
                      Quantity * CalcPercentInPixel(Height, rectWidth) +
                      (Quantity - 1) * CalcPercentInPixel(Height, rectIndent));

            return (result);
        }
        /////////////////////////////////////////////////////////////////////////
        // Is_Silicon_ES2_ID
        /////////////////////////////////////////////////////////////////////////
        private bool Is_Silicon_ES2_ID(int id)
        {
            // The masks extract the most significant byte (byte0), the next byte (byte1) and the
            // least significant byte (byte3). Masking with the unsigned literal widens the
            // expression to long, so a negative id still yields its top byte as 0..255.
            byte byte0 = (byte)((id & 0xFF000000) >> 24);
            byte byte1 = (byte)((id & 0x00FF0000) >> 16);
            byte byte3 = (byte)((id & 0x000000FF) >> 0);

            // Matches when the top byte is at least 0x2E, the high nibble of byte1 is 1 and the
            // low byte is exactly 0x69. The low nibble of byte1 and all of byte2 are ignored.
            if ((byte0 >= 0x2E) && ((byte1 & 0xF0) == 0x10) && (byte3 == 0x69))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /////////////////////////////////////////////////////////////////////////
        // Is_Silicon_CM3_ID
        /////////////////////////////////////////////////////////////////////////
        private bool Is_Silicon_CM3_ID(int id)
        {
            byte byte0 = (byte)((id & 0xFF000000) >> 24);
            byte byte1 = (byte)((id & 0x00FF0000) >> 16);
            byte byte2 = (byte)((id & 0x0000FF00) >> 8);
            byte byte3 = (byte)((id & 0x000000FF) >> 0);

            // Because && binds tighter than ||, this accepts exactly two full 32-bit values, which
            // differ only in byte0 and byte2.
            if ((byte0 == 0x2B) && (byte1 == 0xA0) && (byte2 == 0x14) && (byte3 == 0x77) ||
                (byte0 == 0x4B) && (byte1 == 0xA0) && (byte2 == 0x04) && (byte3 == 0x77))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /////////////////////////////////////////////////////////////////////////
        // Is_PSoC6_ID
        /////////////////////////////////////////////////////////////////////////
        public static bool Is_PSoC6_ID( int id )
        {
          // Public and static, so callers can test an id without an instance. It uses the same
          // byte split as Is_Silicon_ES2_ID.
          byte byte0 = (byte)((id & 0xFF000000 ) >>24);
          byte byte1 = (byte)((id & 0x00FF0000 ) >>16);
          byte byte3 = (byte)((id & 0x000000FF ) >> 0);

          // Matches when the low nibble of the top byte is 0xE, the high nibble of byte1 is 2 and
          // the low byte is 0x69. The top nibble, the low nibble of byte1 and all of byte2 may
          // hold any value.
          if ((( byte0 & 0x0F) == 0x0E) && ((byte1 & 0xF0) == 0x20) && (byte3 == 0x69 ))
          {
            return true;
          }
          else
          {
            return false;
          }
        }
        /////////////////////////////////////////////////////////////////////////
        // Is_Silicon_6_CM_ID
        /////////////////////////////////////////////////////////////////////////
        private bool Is_Silicon_6_CM_ID(int id)
        {
            byte byte0 = (byte)((id & 0xFF000000) >> 24);
            byte byte1 = (byte)((id & 0x00FF0000) >> 16);
            byte byte2 = (byte)((id & 0x0000FF00) >> 8);
            byte byte3 = (byte)((id & 0x000000FF) >> 0);

            // Accepts a single exact 32-bit value. It shares byte1, byte2 and byte3 with the
            // second Is_Silicon_CM3_ID alternative and differs only in the top byte.
            if ((byte0 == 0x6B) && (byte1 == 0xA0) && (byte2 == 0x04) && (byte3 == 0x77))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /////////////////////////////////////////////////////////////////////////
        // IsDevicePSoC5ES2
        /////////////////////////////////////////////////////////////////////////
        private bool IsDevicePSoC5ES2( int index )
        {
          // Returns true when the slot belongs to an adjacent pair inside the current count: an
          // Is_Silicon_ES2_ID slot directly followed by an Is_Silicon_CM3_ID slot, seen from
          // either member. With IDs [ES2, CM3, other], indices 0 and 1 give true and 2 gives
          // false. A negative index, such as an empty selection, returns false before the array is
          // touched.
          if( index < 0 )
          {
            return false;
          }

          if( Is_Silicon_ES2_ID(my_device_list[index].JtagID ) )
          {
            // The partner must lie below DeviceCount, so a match in the last drawn slot never
            // pairs with whatever the next array slot holds.
            if( DeviceCount <= index + 1 )
            {
              return false;
            }
            if( Is_Silicon_CM3_ID(my_device_list[index + 1].JtagID) )
            {
              return true;
            }
          }
          else if( Is_Silicon_CM3_ID(my_device_list[index].JtagID) )
          {
            // A second-member match needs a slot before it. With only one device, or at index 0,
            // there is none.
            if( ( 1 >= DeviceCount ) || ( index - 1 < 0 ) )
            {
              return false;
            }
            if( Is_Silicon_ES2_ID(my_device_list[index - 1].JtagID) )
            {
              return true;
            }
          }
          else
          {
            return false;
          }

          return false;
        }
        /////////////////////////////////////////////////////////////////////////
        // IsDevicePSoC6
        /////////////////////////////////////////////////////////////////////////
        private bool IsDevicePSoC6( int index )
        {
          // Applies the same pairing rule as IsDevicePSoC5ES2, with Is_PSoC6_ID as the first
          // member and Is_Silicon_6_CM_ID as the second.
          if( index < 0 )
          {
            return false;
          }

          if( Is_PSoC6_ID( my_device_list[ index ].JtagID ) )
          {
            if( DeviceCount <= index + 1 )
            {
              return false;
            }
            if( Is_Silicon_6_CM_ID( my_device_list[ index + 1 ].JtagID ) )
            {
              return true;
            }
          }
          else if( Is_Silicon_6_CM_ID( my_device_list[ index ].JtagID ) )
          {
            if( ( 1 >= DeviceCount ) || ( index - 1 < 0 ) )
            {
              return false;
            }
            if( Is_PSoC6_ID( my_device_list[ index - 1 ].JtagID ) )
            {
              return true;
            }
          }
          else
          {
            return false;
          }

          return false;
        }
        /////////////////////////////////////////////////////////////////////////
        // When The Control Is Resized
        /////////////////////////////////////////////////////////////////////////
        protected override void OnResize(EventArgs e)
        {
            // calc size parameters
            int h = this.Height;

            // A Graphics for the window handle is needed only to measure the header string below.
            Graphics GR = Graphics.FromHwnd(this.Handle);
            string s = "JTAG Devices Detected: " + DeviceCount.ToString();
            // Uses the same text and the same 7% size as the header drawn by OnPaint, so the width
            // chosen here fits what gets drawn. Here textCaptureSize is the percentage constant;
            // OnPaint shadows it with a pixel value.
            int fontTextRectSize = CalcPercentInPixel(h, textCaptureSize);

            // Font takes the size in points, so the pixel count is used as a point size. It is
            // raised to 1 because a font of size 0 cannot be created.
            if (fontTextRectSize < 1)
            {
                fontTextRectSize = 1;
            }
            Font myFont = new Font("Arial", fontTextRectSize);
            SolidBrush TextBrush = new SolidBrush(Color.Red);
            textWidthJTAG = System.Convert.ToInt32(GR.MeasureString(s, myFont).Width);
            // Adds one thirtieth as a margin, so a measured width of 300 becomes 310.
            textWidthJTAG = textWidthJTAG + (textWidthJTAG / 30);

            int controlWidth = CalcWidth(QuantityDev);

            // With zero or one device the header can be wider than the chain, so the control takes
            // the larger of the two widths. With Height 100 and one device the chain needs 110
            // pixels, and a 310-pixel header wins.
            if ((QuantityDev == 1) || (QuantityDev == 0))
            {
                if (textWidthJTAG > controlWidth)
                {
                    // When the header decides the width, any selection of 1 or more is cleared
                    // through the DeviceSelected setter.
                    if (DeviceSelected >= 1)
                    {
                        DeviceSelected = -1;
                    }
                    base.Width = textWidthJTAG;
                }
                if (textWidthJTAG <= controlWidth)
                {
                    base.Width = controlWidth;
                }
            }

            // With two or more devices the chain width is used as computed, even when the header
            // text is longer.
            if (QuantityDev > 1)
            {
                base.Width = controlWidth;
            }

            Invalidate();
            base.OnResize(e);
        }

        /////////////////////////////////////////////////////////////////////////
        // when mouse button pressed
        /////////////////////////////////////////////////////////////////////////
        protected void onMouseDown(object sender, MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            int i = 0;
            int j;

            // Only the left button selects. Other buttons go to default and leave the selection as
            // it was.
            switch (e.Button)
            {
                case MouseButtons.Left:
                    // Hit-tests the paths that OnPaint stored in gp for the first DeviceCount
                    // devices. Each match is assigned in turn, so if paths overlapped the highest
                    // index would win. The DeviceSelected setter may move the choice to the second
                    // member of a pair, and it repaints.
                    for (j = 0; j < DeviceCount; j++)
                    {
                        i = j;
                        if (gp[j].IsVisible(p) == true)
                        {
                            DeviceSelected = i;
                        }
                    }
                    break;

                default:
                    break;
            }
        }
        /////////////////////////////////////////////////////////////////////////
        // when user made double mouse clicking on control
        /////////////////////////////////////////////////////////////////////////
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
			Point p = new Point(e.X, e.Y);
			int i = 0;

			// Opens the properties dialog for the device under the pointer. The clicks of the
			// double-click have already passed through onMouseDown, so that device is selected as
			// well. ShowDialog is modal, so the loop waits until the dialog closes.
			for (int j = 0; j < DeviceCount; j++)
			{
				i = j;
				if (gp[j].IsVisible(p) == true)
				{
					CreateDevicePropertiesForm(i);			
				}
			}
			base.OnMouseDoubleClick(e);
		}
		
		/////////////////////////////////////////////////////////////////////////
        // click to okay button
        /////////////////////////////////////////////////////////////////////////
		private void buttonOk_Click(object sender, EventArgs e)
		{
			ushort IRtmp = 0;
			ushort DRtmp = 0;
			bool IRerrorFlag = false;
			bool DRerrorFlag = false;			
			// One message serves every error; with Max_IR_DR at 128 it reads "Please enter the
			// value in range 1..128.".
			string DR_IR_out_of_range = "Please enter the value in range 1.." + Max_IR_DR + ".";
			
			// Clears both error marks first, so a message from an earlier press does not stay once
			// the input is valid.
			errorProvider.SetError(maskedTextBoxIR, "");
			errorProvider.SetError(maskedTextBoxDR, "");
			
			try
			{
				// ushort.Parse raises FormatException for an empty box or non-digits. The flag
				// records this so that both boxes can be reported together below.
				IRtmp = ushort.Parse( maskedTextBoxIR.Text );
			}
			catch (FormatException)
			{
				IRerrorFlag = true;
			}

			try
			{
				DRtmp = ushort.Parse( maskedTextBoxDR.Text );
			}
			catch (FormatException)
			{
				DRerrorFlag = true;
			}
			
			// Parse failures are reported before any range check, in this order: both boxes, then
			// IR alone, then DR alone. Each case returns early and leaves the dialog open.
			if ((IRerrorFlag == true) && (DRerrorFlag == true))
			{
				errorProvider.SetError(maskedTextBoxIR, DR_IR_out_of_range);
				errorProvider.SetError(maskedTextBoxDR, DR_IR_out_of_range);
				return;
			}
			if (IRerrorFlag == true)
			{
				errorProvider.SetError(maskedTextBoxIR, DR_IR_out_of_range);
				errorProvider.SetError(maskedTextBoxDR, "");
				return;
			}
			if (DRerrorFlag == true)
			{
				errorProvider.SetError(maskedTextBoxIR, "");
				errorProvider.SetError(maskedTextBoxDR, DR_IR_out_of_range);
				return;
			}

			// This pair of checks returns only when both values fall outside 1..Max_IR_DR, and
			// then it marks both boxes. If just one value is out of range, control passes on to
			// the single checks below.
			if ((IRtmp < 1) || (IRtmp > Max_IR_DR))
			    if ((DRtmp < 1) || (DRtmp > Max_IR_DR))
			    {
				    errorProvider.SetError(maskedTextBoxIR, DR_IR_out_of_range);
				    errorProvider.SetError(maskedTextBoxDR, DR_IR_out_of_range);
				    return;
			    }
			    	
			errorProvider.SetError(maskedTextBoxIR, "");
			errorProvider.SetError(maskedTextBoxDR, "");
			
			// IR is checked before DR. With IR 0 and DR 5 only the IR box is marked, and a DR
			// error shows only once IR is in range.
			if ((IRtmp < 1) || (IRtmp > Max_IR_DR))
			{
			    errorProvider.SetError(maskedTextBoxIR, DR_IR_out_of_range);
			    return;
		    }
		    else
		    {
			    errorProvider.SetError(maskedTextBoxIR, "");
			}

			if ((DRtmp < 1) || (DRtmp > Max_IR_DR))
			{
			    errorProvider.SetError(maskedTextBoxDR, DR_IR_out_of_range);
			    return;
			}
			else
			{
			    errorProvider.SetError(maskedTextBoxDR, "");
			}
			
			// Reached only when both values lie in 1..128. Writes into the slot that
			// CreateDevicePropertiesForm chose through devicePos, then closes the dialog, which
			// ends ShowDialog, and repaints the chain.
			my_device_list[devicePos].Name = textBoxName.Text;
			my_device_list[devicePos].IR = IRtmp;
			my_device_list[devicePos].DR = DRtmp;
			FormDeviceSettings.Close();
			Invalidate();
		}
		
		/////////////////////////////////////////////////////////////////////////
        // the button Cancel is pressed
        /////////////////////////////////////////////////////////////////////////
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// Closes without writing, so the slot keeps its earlier name, IR and DR.
			FormDeviceSettings.Close();
		}
		
		/////////////////////////////////////////////////////////////////////////
        // some key are pressed
        /////////////////////////////////////////////////////////////////////////
		private void FormDeviceSettings_KeyDown (object sender, KeyEventArgs e)
		{
			// Enter key is pressed
			if (e.KeyCode == Keys.Return)
				buttonOk_Click(sender, e);
				
			// Esc key is pressed
			if (e.KeyCode == Keys.Escape)
				buttonCancel_Click(sender, e);
		}
		
		/////////////////////////////////////////////////////////////////////////
        // the form of device properties
        /////////////////////////////////////////////////////////////////////////
		private void CreateDevicePropertiesForm(int deviceNumber)
		{
			// devicePos records which slot buttonOk_Click must write to. The text boxes are kept
			// in fields because the handlers read them after this method has built the form. Each
			// call creates a new form and new controls.
			devicePos = deviceNumber;
			FormDeviceSettings = new Form();
			ToolStrip toolStrip = new ToolStrip();
			ToolStripSeparator toolStripSeparator = new ToolStripSeparator();
			Panel panel = new Panel();
			textBoxName = new TextBox();
			maskedTextBoxIR = new MaskedTextBox();
			maskedTextBoxDR = new MaskedTextBox();
			Label labelDevice = new Label();
			Label labelName = new Label();
			Label labelIR = new Label();
			Label labelDR = new Label();
			Button buttonOk = new Button();
			buttonOk.Click += new EventHandler (buttonOk_Click);
			Button buttonCancel = new Button();
			buttonCancel.Click += new EventHandler(buttonCancel_Click);
			// The error provider belongs to this dialog and shows the range messages next to the
			// IR and DR boxes; NeverBlink keeps the icon steady.
			errorProvider = new ErrorProvider(FormDeviceSettings);
			((ISupportInitialize)errorProvider).BeginInit();
			// Enter and Escape reach this handler from any child control because KeyPreview is set
			// further down.
			FormDeviceSettings.KeyDown += new KeyEventHandler(FormDeviceSettings_KeyDown);
			errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
			errorProvider.ContainerControl = FormDeviceSettings;
			
			// toolStrip
			// 
			toolStrip.Dock = DockStyle.Bottom;
			toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			toolStrip.Items.AddRange(new ToolStripItem[] {
									  toolStripSeparator});
			toolStrip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
			toolStrip.Location = new Point(0, 121);
			toolStrip.Name = "toolStrip";
			toolStrip.RenderMode = ToolStripRenderMode.System;
			toolStrip.Size = new Size(246, 43);
			toolStrip.TabIndex = 0;
			toolStrip.Text = "toolStrip1";
			toolStrip.TextDirection = ToolStripTextDirection.Vertical90;
			// 
			// toolStripSeparator
			// 
			toolStripSeparator.Margin = new Padding(6, 0, 6, 35);
			toolStripSeparator.Name = "toolStripSeparator";
			toolStripSeparator.Size = new Size(232, 6);
			toolStripSeparator.TextDirection = ToolStripTextDirection.Vertical90;
			// 
			// panel
			// 
			panel.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
						| (AnchorStyles.Left | AnchorStyles.Right));
			panel.BackColor = Color.White;
			panel.BorderStyle = BorderStyle.FixedSingle;
			panel.Controls.Add(labelDR);
			panel.Controls.Add(labelIR);
			panel.Controls.Add(labelDevice);
			panel.Controls.Add(labelName);
			panel.Controls.Add(textBoxName);
			panel.Controls.Add(maskedTextBoxIR);
			panel.Controls.Add(maskedTextBoxDR);
			panel.Location = new Point(1, 1);
			panel.Name = "panel";
			panel.Size = new Size(244, 117);
			panel.TabIndex = 4;
			// 
			// textBoxName
			// 
			textBoxName.Location = new Point(77, 26);
			textBoxName.Name = "textBoxName";
			textBoxName.Size = new Size(139, 20);
			textBoxName.TabIndex = 0;
			textBoxName.Tag = "";
			textBoxName.Text = my_device_list[deviceNumber].Name;
			// The name box accepts at most 9 characters, and this limit holds for names shown in
			// the boxes.
			textBoxName.MaxLength = 9;
			// 
			// maskedTextBoxIR
			// 
			maskedTextBoxIR.Location = new Point(77, 51);
			maskedTextBoxIR.Name = "maskedTextBoxIR";
			maskedTextBoxIR.Size = new Size(139, 20);
			maskedTextBoxIR.TabIndex = 6;
			maskedTextBoxIR.ValidatingType = typeof(System.Int32);
			// In a MaskedTextBox mask each 0 stands for one digit, so the box admits at most three
			// digits, up to 999. buttonOk_Click then narrows that range to 1..Max_IR_DR.
			maskedTextBoxIR.Mask = "000";
			maskedTextBoxIR.Text = my_device_list[deviceNumber].IR.ToString();
			// 
			// maskedTextBoxDR
			// 
			maskedTextBoxDR.Location = new Point(77, 76);
			maskedTextBoxDR.Name = "maskedTextBoxDR";
			maskedTextBoxDR.Size = new Size(139, 20);
			maskedTextBoxDR.TabIndex = 6;
			maskedTextBoxDR.ValidatingType = typeof(System.Int32);
			maskedTextBoxDR.Mask = "000";
			maskedTextBoxDR.Text = my_device_list[deviceNumber].DR.ToString();
			// 
			// labelDevice
			// 
			labelDevice.AutoSize = true;
			labelDevice.BackColor = Color.Transparent;
			labelDevice.Font = new Font("Arial", 11.25F, FontStyle.Bold);
			labelDevice.ForeColor = Color.Black;
			labelDevice.ImeMode = ImeMode.NoControl;
			labelDevice.Location = new Point(2, 2);
			labelDevice.Name = "labelDevice";
			labelDevice.Size = new Size(87, 18);
			labelDevice.TabIndex = 8;
			// Shows the zero-based slot index, matching the "(i)" that OnPaint draws above each
			// box. Slot 2, for example, reads "Device 2(N)".
			labelDevice.Text = "Device " + deviceNumber + "(N)";
			// 
			// labelName
			// 
			labelName.AutoSize = true;
			labelName.BackColor = Color.Transparent;
			labelName.Font = new Font("Arial", 11.25F, FontStyle.Bold);
			labelName.ForeColor = SystemColors.ControlText;
			labelName.ImeMode = ImeMode.NoControl;
			labelName.Location = new Point(2, 28);
			labelName.Name = "labelName";
			labelName.Size = new Size(52, 18);
			labelName.TabIndex = 7;
			labelName.Text = "Name:";
			// 
			// labelIR
			// 
			labelIR.AutoSize = true;
			labelIR.BackColor = Color.Transparent;
			labelIR.Font = new Font("Arial", 11.25F, FontStyle.Bold);
			labelIR.ForeColor = SystemColors.ControlText;
			labelIR.ImeMode = ImeMode.NoControl;
			labelIR.Location = new Point(3, 53);
			labelIR.Name = "labelIR";
			labelIR.Size = new Size(35, 18);
			labelIR.TabIndex = 8;
			labelIR.Text = "IR#:";
			// 
			// labelDR
			// 
			labelDR.AutoSize = true;
			labelDR.BackColor = Color.Transparent;
			labelDR.Font = new Font("Arial", 11.25F, FontStyle.Bold);
			labelDR.ForeColor = SystemColors.ControlText;
			labelDR.ImeMode = ImeMode.NoControl;
			labelDR.Location = new Point(2, 78);
			labelDR.Name = "labelDR";
			labelDR.Size = new Size(42, 18);
			labelDR.TabIndex = 9;
			labelDR.Text = "DR#:";
			// 
			// buttonOk
			// 
			buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonOk.ForeColor = Color.Black;
			buttonOk.ImeMode = ImeMode.NoControl;
			buttonOk.Location = new Point(56, 132);
			buttonOk.Name = "buttonOk";
			buttonOk.Size = new Size(86, 24);
			buttonOk.TabIndex = 7;
			buttonOk.Text = "Ok";
			buttonOk.UseVisualStyleBackColor = true;
			// 
			// buttonCancel
			// 
			buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonCancel.ForeColor = Color.Black;
			buttonCancel.ImeMode = ImeMode.NoControl;
			buttonCancel.Location = new Point(148, 132);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new Size(86, 24);
			buttonCancel.TabIndex = 6;
			buttonCancel.Text = "Cancel";
			buttonCancel.UseVisualStyleBackColor = true;
			// 
			// FormDeviceSettings
			// 
			FormDeviceSettings.AutoScaleDimensions = new SizeF(6F, 13F);
			FormDeviceSettings.AutoScaleMode = AutoScaleMode.Font;
			FormDeviceSettings.ClientSize = new Size(246, 164);
			// Manual placement lets the next lines center the dialog over the form that contains
			// this control.
			FormDeviceSettings.StartPosition = FormStartPosition.Manual;
			// Centers the dialog by adding half the parent form's width to its left edge and
			// subtracting half the dialog's width. A form at X 100 that is 800 wide, with a dialog
			// 250 wide, gives 100 + 400 - 125 = 375. The vertical position is found the same way.
			// The control must have a parent for this to work.
			int x = Parent.FindForm().Location.X + Parent.FindForm().Width / 2 - FormDeviceSettings.Width / 2;
			int y = Parent.FindForm().Location.Y + Parent.FindForm().Height / 2 - FormDeviceSettings.Height / 2;
			FormDeviceSettings.Location = new Point(x, y);
			FormDeviceSettings.Controls.Add(buttonOk);
			FormDeviceSettings.Controls.Add(buttonCancel);
			FormDeviceSettings.Controls.Add(panel);
			FormDeviceSettings.Controls.Add(toolStrip);
			FormDeviceSettings.HelpButton = true;
			FormDeviceSettings.MaximizeBox = false;
			FormDeviceSettings.KeyPreview = true;
			// Equal minimum and maximum sizes fix the dialog at 254 by 198 pixels, and the
			// maximize and minimize boxes are removed.
			FormDeviceSettings.MaximumSize = new Size(254, 198);
			FormDeviceSettings.MinimizeBox = false;
			FormDeviceSettings.MinimumSize = new Size(254, 198);
			FormDeviceSettings.Name = "FormDeviceSettings";
			FormDeviceSettings.ShowIcon = false;
			FormDeviceSettings.Text = "Device Properties";
			// Blocks until buttonOk_Click or buttonCancel_Click closes the form, or until the user
			// closes it directly.
			FormDeviceSettings.ShowDialog();
		}

		/////////////////////////////////////////////////////////////////////////
		// return the settings of given device
		/////////////////////////////////////////////////////////////////////////
		public Boolean GetDeviceData(long index, out String name, out ushort ir, out ushort dr)
		{
			// Bounds are checked against the array capacity rather than DeviceCount, so slots
			// beyond the drawn chain can be read as well. An index outside 0..127 returns false
			// with an empty name and zero registers.
			if (index >= DeviceMaxLenght || index < 0)
			{
				name = "";
				ir = 0;
				dr = 0;
				return false;
			}

			name = my_device_list[index].Name;
			ir = my_device_list[index].IR;
			dr = my_device_list[index].DR;
			return true;
		}

		/////////////////////////////////////////////////////////////////////////
		// set the setting of given device
		/////////////////////////////////////////////////////////////////////////
		public Boolean SetDeviceData(long index, String name, ushort ir, ushort dr)
		{
			// Uses the same bounds as GetDeviceData. Nothing is invalidated here, so new values
			// appear only at the next repaint.
			if (index >= DeviceMaxLenght || index < 0)
			{
				name = "";
				ir = 0;
				dr = 0;
				return false;
			}

			my_device_list[index].Name = name;
			my_device_list[index].IR = ir;
			my_device_list[index].DR = dr;
			return true;
		}

		/////////////////////////////////////////////////////////////////////////
		// set the setting of given device
		/////////////////////////////////////////////////////////////////////////
		public Boolean SetDeviceData(long index, String name, int JtagID, ushort ir, ushort dr)
		{
			// Delegates the bounds check and the name, IR and DR writes to the other overload,
			// then stores JtagID. The id decides pair detection for selection and for the dashed
			// outlines in OnPaint.
			if (!SetDeviceData(index, name, ir, dr)) {
			  return false;
			}
			my_device_list[index].JtagID = JtagID;
			return true;
		}

		/************************************************************************
		 * access to information about device JTAG-chain, and create XML file
		 ***********************************************************************/
		public Boolean SaveJTAGSettingsToFile(String filePath)
		{
			XmlTextWriter xw;
			// Count and selection are read once, and only the first DeviceCount slots are written.
			int count = DeviceCount;
			int selected = DeviceSelected;

			try
			{
				// Only a failure to create the writer, such as a bad path or a locked file, is
				// turned into false here. Encoding.Default is the platform's default text
				// encoding.
				xw = new XmlTextWriter(filePath, System.Text.Encoding.Default);
			}
			catch (Exception)
			{
				return false;
			}

			xw.WriteStartDocument();
			xw.WriteStartElement("JTAG_CHAIN");
			// Output shape: a JTAG_CHAIN root with DEVICES and SELECTED attributes, holding one
			// DEVICE element per slot with an ADDRESS attribute and NAME, JTAG_ID, IR and DR
			// children in that order, e.g. <DEVICE ADDRESS="0"><NAME>DEVICE
			// 1</NAME><JTAG_ID>0</JTAG_ID><IR>4</IR><DR>35</DR></DEVICE>.
			xw.WriteAttributeString("DEVICES", count.ToString());
			xw.WriteAttributeString("SELECTED", selected.ToString());

			for (int i = 0; i < count; i++)
			{
				xw.WriteStartElement("DEVICE");
				xw.WriteAttributeString("ADDRESS", i.ToString());
				xw.WriteElementString("NAME", my_device_list[i].Name.ToString());
				// JtagID is written as a signed decimal, so ids with the top bit set appear
				// negative; LoadJTAGSettingsFromFile reads them back with int.Parse.
				xw.WriteElementString("JTAG_ID", my_device_list[i].JtagID.ToString());
				xw.WriteElementString("IR", my_device_list[i].IR.ToString());
				xw.WriteElementString("DR", my_device_list[i].DR.ToString());
				xw.WriteEndElement();
			}
			xw.WriteEndElement();
			xw.Close();
			return true;
		}
		/************************************************************************
		 * access to information in XML file, update device JTAG-chain properties
		 ***********************************************************************/
		public int LoadJTAGSettingsFromFile(String filePath)
		{
			int DevicesTemp = 0;
			int SelectedTemp = -1;
			int address = 0;
			// Return codes are -1 for a missing file, -2 for an index outside the slot array such
			// as ADDRESS 128, -3 for any other read or parse error, and 0 for success.
			if (!System.IO.File.Exists(filePath))
			{
				return -1;
			}
			XmlTextReader xr = new XmlTextReader(filePath);
			xr.WhitespaceHandling = WhitespaceHandling.None;
			// DTD processing is prohibited and no resolver is set, so the reader does not fetch
			// external entities or documents.
			xr.DtdProcessing = DtdProcessing.Prohibit;
			xr.XmlResolver = null;

			try
			{
				// The checks below must stay in the element order that SaveJTAGSettingsToFile
				// writes. Each ReadElementContentAs call consumes its element and leaves the
				// reader on the next node, so the next check in the same pass sees the following
				// sibling. That way the NAME, JTAG_ID, IR and DR of one device are consumed in a
				// single iteration.
				while (xr.Read())
				{
					if (xr.NodeType == XmlNodeType.Element && xr.Name == "JTAG_CHAIN")
					{
						DevicesTemp = int.Parse(xr.GetAttribute("DEVICES"));
						SelectedTemp = int.Parse(xr.GetAttribute("SELECTED"));
					}
					if (xr.NodeType == XmlNodeType.Element && xr.Name == "DEVICE")
					{
						// ADDRESS selects the slot that the following child elements write into. A
						// DEVICE without it makes GetAttribute return null and int.Parse throw,
						// which gives -3.
						address = int.Parse(xr.GetAttribute("ADDRESS"));
					}
					if (xr.NodeType == XmlNodeType.Element && xr.Name == "NAME")
					{
						// Slots are written directly as elements are read. An error partway
						// through therefore leaves earlier slots changed, while DeviceCount and
						// DeviceSelected keep their old values.
						my_device_list[address].Name = (string)xr.ReadElementContentAsString();
					}
					if (xr.NodeType == XmlNodeType.Element && xr.Name == "JTAG_ID")
					{
						string JtagID_tmp = (string)xr.ReadElementContentAsString();
						int JtagID = int.Parse(JtagID_tmp);
						my_device_list[address].JtagID = JtagID;
					}
					if (xr.NodeType == XmlNodeType.Element && xr.Name == "IR")
					{
						int ir_tmp = (int)xr.ReadElementContentAsInt();
						my_device_list[address].IR = (ushort)ir_tmp;
					}
					if (xr.NodeType == XmlNodeType.Element && xr.Name == "DR")
					{
						int dr_tmp = (int)xr.ReadElementContentAsInt();
						my_device_list[address].DR = (ushort)dr_tmp;
					}
				}
			}
			catch (Exception ex)
			{
				// Compares exact types to tell an IndexOutOfRangeException, caused by an ADDRESS
				// outside 0..127, apart from all other failures.
				System.IndexOutOfRangeException IndexExcp = new System.IndexOutOfRangeException();
				if(ex.GetType() == IndexExcp.GetType()){
					return -2;
				}
				
				return -3;
			}
			finally
			{
				if (xr != null)
					xr.Close();
			}
				
			// The count is applied before the selection, so the DeviceSelected setter checks
			// SELECTED against the loaded count, and an out-of-range SELECTED becomes -1. Setting
			// the count also resizes the control.
			DeviceCount = DevicesTemp;
			DeviceSelected = SelectedTemp;

			return 0;
		}

		/////////////////////////////////////////////////////////////////////////
		// convert number to string in order to print 0x value
		/////////////////////////////////////////////////////////////////////////
		private string FormatNumber(long number)
		{
			// Right-aligns the decimal value in a field of four characters, so 35 becomes "  35"
			// and 12345 stays "12345".
			return String.Format("{0,4}", number);
		}
		/////////////////////////////////////////////////////////////////////////
		// Event that drawing control
		/////////////////////////////////////////////////////////////////////////
		protected override void OnPaint(PaintEventArgs e)
		{
			// calc size parameters
			int h = this.Height;
			// These locals shadow the class constants of the same names: each constant is a
			// percentage and each local is the pixel value for the current height. With Height
			// 100, rectWidth is 60, rectHeight 40 and rectStartPos 70, so each box spans y 50 to
			// 90.
			int endIndent = CalcPercentInPixel(h, 10);
			int startIndent = CalcPercentInPixel(h, 40);
			int rectWidth = CalcPercentInPixel(h, 60);
			int rectHeight = CalcPercentInPixel(h, 40);
			int rectIndent = CalcPercentInPixel(h, 30);
			// The corner size is 1% of the box width, not of the height. A 60-pixel box gives 0.6,
			// which rounds to 1, and the clamp below keeps it at 1 or more.
			int rectRadius = CalcPercentInPixel(rectWidth, 1);
			int rectStartPos = CalcPercentInPixel(h, 70);

			if (rectRadius < 1)
			{
				rectRadius = 1;
			}
			int textRectSize = CalcPercentInPixel(h, 5);
			int textRectX = CalcPercentInPixel(rectWidth, 30);
			int textRectY = CalcPercentInPixel(rectHeight, 6);
			int textRectTMSSize = CalcPercentInPixel(h, 4);
			int textRectTMSX = CalcPercentInPixel(rectWidth, 2);
			int textRectTMSY = CalcPercentInPixel(rectHeight, 9);
			int textRectTCKSize = CalcPercentInPixel(h, 4);
			int textRectTCKX = CalcPercentInPixel(rectWidth, 2);
			int textRectTCKY = CalcPercentInPixel(rectHeight, 26);
			int textRectTDISize = CalcPercentInPixel(h, 4);
			int textRectTDIX = CalcPercentInPixel(rectWidth, 2);
			int textRectTDIY = CalcPercentInPixel(rectHeight, 69);
			int textRectTDOSize = CalcPercentInPixel(h, 4);
			int textRectTDOX = CalcPercentInPixel(rectWidth, 77);
			int textRectTDOY = CalcPercentInPixel(rectHeight, 69);
			int textRectIRSize = CalcPercentInPixel(h, 5);
			int textRectIRX = CalcPercentInPixel(rectWidth, 30);
			int textRectIRY = CalcPercentInPixel(rectHeight, 26);
			int textRectDRSize = CalcPercentInPixel(h, 5);
			int textRectDRX = CalcPercentInPixel(rectWidth, 30);
			int textRectDRY = CalcPercentInPixel(rectHeight, 46);
			int textTDISize = CalcPercentInPixel(h, 4);
			int textTDIX = CalcPercentInPixel(h, 1);
			int textTDIY = CalcPercentInPixel(h, 72);
			int textTDOSize = CalcPercentInPixel(h, 4);
			int textTDOX = CalcPercentInPixel(h, 1);
			int textTDOY = CalcPercentInPixel(h, 85);
			int textCaptureSize = CalcPercentInPixel(h, 7);
			int textCaptureX = CalcPercentInPixel(h, 3);
			int textCaptureY = CalcPercentInPixel(h, 3);
			int textDeviceNumbSize = CalcPercentInPixel(h, 4);
			int textDeviceNumbX = CalcPercentInPixel(h, 23);
			int textDeviceNumbY = CalcPercentInPixel(h, -9);
			int polyFigureX1 = CalcPercentInPixel(h, 2);
			int polyFigureY1 = CalcPercentInPixel(h, 79);
			int polyFigureHeight1 = CalcPercentInPixel(h, 5);
			int polyFigureX2 = CalcPercentInPixel(h, 10);
			int polyFigureY2 = CalcPercentInPixel(h, 92);
			int polyFigureHeight2 = CalcPercentInPixel(h, 5);
			int polyFigureTMSX1 = CalcPercentInPixel(h, 2);
			int polyFigureTMSY1 = CalcPercentInPixel(h, 23);
			int polyFigureTMSHeight1 = CalcPercentInPixel(h, 5);
			int polyFigureTCKX1 = CalcPercentInPixel(h, 2);
			int polyFigureTCKY1 = CalcPercentInPixel(h, 37);
			int polyFigureTCKHeight1 = CalcPercentInPixel(h, 5);
			int textTMSX = CalcPercentInPixel(h, 1);
			int textTMSY = CalcPercentInPixel(h, 16);
			int textTCKX = CalcPercentInPixel(h, 1);
			int textTCKY = CalcPercentInPixel(h, 30);
			int lineTMSStartPos = CalcPercentInPixel(rectHeight, 18);
			int lineTMSWidth = CalcPercentInPixel(h, 10);
			int lineTCKWidth = CalcPercentInPixel(h, 15);
			int lineTCKStartPos = CalcPercentInPixel(rectHeight, 34);
			int ellipseRadius = CalcPercentInPixel(h, 3);
			int rect = startIndent;
			string s;
			Font myFont;
			SolidBrush TextBrush, RectBrush;
			StringFormat drawFormat = new StringFormat();
			drawFormat.FormatFlags = StringFormatFlags.NoWrap;
			int controlWidth = Width;
			int PenWidth;

			// Line width grows by one pixel per 85 of height. Height 170 gives 2, and anything
			// below 85 gives 0, which is raised to 1.
			PenWidth = Height / 85;
			if (PenWidth == 0)
			{
				PenWidth = 1;
			}
			e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
			// This pen draws every bus line, arrow and box outline. Round caps and joins keep
			// polyline corners closed at larger widths.
			Pen PenRect = new Pen(Color.Blue, 0);
			PenRect.Width = PenWidth;
			PenRect.EndCap = LineCap.Round;
			PenRect.LineJoin = LineJoin.Round;
			// Control configuration 'Header'
			string s1 = "JTAG Devices Detected: ";
			int sDevCnt = DeviceCount;
			s = s1 + sDevCnt.ToString();

			if (textCaptureSize < 1)
			{
				textCaptureSize = 1;
			}
			// The header is red at 7% of the height, and it uses the same text OnResize measured
			// to choose the width.
			myFont = new Font("Arial", textCaptureSize);
			RectBrush = new SolidBrush(Color.Red);
			drawFormat.FormatFlags = StringFormatFlags.NoWrap;
			e.Graphics.DrawString(s, myFont, RectBrush, textCaptureX, textCaptureY, drawFormat);
			// TDI
			if (textTDISize < 1)
			{
				textTDISize = 1;
			}
			s = "TDI";
			myFont = new Font("Arial", textTDISize, FontStyle.Bold);
			e.Graphics.DrawString(s, myFont, Brushes.Black, textTDIX, textTDIY, drawFormat);
			// TDO
			if (textTDOSize < 1)
			{
				textTDOSize = 1;
			}
			s = "TDO";
			// The TDO label reuses the bold font created for TDI.
			e.Graphics.DrawString(s, myFont, Brushes.Black, textTDOX, textTDOY, drawFormat);
			// Lines that composite signal chain
			int controlWidthPen = controlWidth - PenWidth;

			if (DeviceCount > 0)
			{
				// With at least one device, a line runs at the TDI arrow's mid-height from its tip
				// to startIndent, the left edge of the first box.
				Point[] PointLines1 = 
				{
					new Point( (polyFigureX1+polyFigureHeight1+(CalcPercentInPixel(polyFigureHeight1, 70))),
					(polyFigureHeight1+polyFigureY1-(polyFigureHeight1/2)) ),
					new Point ( startIndent,(polyFigureHeight1+polyFigureY1-(polyFigureHeight1/2)) )
				};

				e.Graphics.DrawLines(PenRect, PointLines1);
			}

			// TDI
			Point[] PointLines2 =  
			{
				new Point( polyFigureX1,polyFigureY1 ),			// x1,y1
				new Point( polyFigureX1,(polyFigureHeight1+polyFigureY1) ),			// x1,y2
				new Point( (polyFigureX1+polyFigureHeight1),
				(polyFigureHeight1+polyFigureY1) ),				// x2,y3
				new Point( (polyFigureX1+polyFigureHeight1+(CalcPercentInPixel(polyFigureHeight1, 70))),
				(polyFigureHeight1+polyFigureY1-(polyFigureHeight1/2)) ),	// x3,y4
				new Point( (polyFigureX1+polyFigureHeight1),
				(polyFigureHeight1+polyFigureY1-(polyFigureHeight1)) ),		// x2,y1
				new Point( polyFigureX1,polyFigureY1 ),
			};
			// The TDI arrow is a closed outline pointing right: a square side of polyFigureHeight1
			// plus a tip 70% of that further out. With Height 100 (X 2, Y 79, height 5) the points
			// are (2,79), (2,84), (7,84), tip (11,82), (7,79) and back; the tip x is 2 + 5 + 4
			// because 3.5 rounds to 4.
			e.Graphics.DrawLines(PenRect, PointLines2);

			// TDO
			Point[] PointLines3 = 
			{
				new Point( polyFigureX2,polyFigureY2 ),			// x1,y1
				new Point( polyFigureX2,(polyFigureHeight2+polyFigureY2) ),		// x1,y2
				new Point( (polyFigureX2-polyFigureHeight2),
				(polyFigureHeight2+polyFigureY2) ),		// x2,y3
				new Point( (polyFigureX2-polyFigureHeight2-(CalcPercentInPixel(polyFigureHeight2, 70))),
				(polyFigureHeight2+polyFigureY2-(polyFigureHeight2/2))),	// x3,y4
				new Point( (polyFigureX2-polyFigureHeight2),
				polyFigureY2 ),	// x2,y1
				new Point( polyFigureX2,polyFigureY2 ),
			};

			// The TDO arrow mirrors it. It starts at polyFigureX2 and points left, so for Height
			// 100 its tip lies at x 10 - 5 - 4 = 1 and its mid-height is 92 + 5 - 2 = 95.
			e.Graphics.DrawLines(PenRect, PointLines3);

			// TMS
			Point[] PointLines4 = 
			{
				new Point( polyFigureTMSX1,polyFigureTMSY1 ),		// x1,y1
				new Point( polyFigureTMSX1,(polyFigureTMSHeight1+polyFigureTMSY1) ),	// x1,y2
				new Point( (polyFigureTMSX1+polyFigureTMSHeight1),
				(polyFigureTMSHeight1+polyFigureTMSY1) ),	// x2,y3
				new Point ( (polyFigureTMSX1+polyFigureTMSHeight1+(CalcPercentInPixel(polyFigureTMSHeight1, 70))),
				(polyFigureTMSHeight1+polyFigureTMSY1-(polyFigureTMSHeight1/2)) ),// x3,y4
				new Point( (polyFigureTMSX1+polyFigureTMSHeight1),
				(polyFigureTMSHeight1+polyFigureTMSY1-(polyFigureTMSHeight1)) ),	// x2,y1
				new Point( polyFigureTMSX1,polyFigureTMSY1 ),
			};

			// The TMS and TCK arrows use the TDI shape at 23% and 37% of the height. The bus lines
			// and device taps below meet them at their mid-height.
			e.Graphics.DrawLines(PenRect, PointLines4);
			// TCK
			Point[] PointLines5 = 
			{
				new Point( polyFigureTCKX1,polyFigureTCKY1 ),		// x1, y1
				new Point( polyFigureTCKX1,(polyFigureTCKHeight1+polyFigureTCKY1) ),	// x1, y2
				new Point( (polyFigureTCKX1+polyFigureTCKHeight1),
				(polyFigureTCKHeight1+polyFigureTCKY1) ),	// x2, y3
				new Point( (polyFigureTCKX1+polyFigureTCKHeight1+(CalcPercentInPixel(polyFigureTCKHeight1, 70))),
				(polyFigureTCKHeight1+polyFigureTCKY1-(polyFigureTCKHeight1/2)) ), // x3, y4
				new Point( (polyFigureTCKX1+polyFigureTCKHeight1),
				(polyFigureTCKHeight1+polyFigureTCKY1-(polyFigureTCKHeight1)) ), // x2, y1
				new Point( polyFigureTCKX1,polyFigureTCKY1 ),
			};
			e.Graphics.DrawLines(PenRect, PointLines5);

			// TDI/TDO/TMS/TCK signals
			e.Graphics.DrawString("TMS", myFont, Brushes.Black, textTMSX, textTMSY, drawFormat);
			e.Graphics.DrawString("TCK", myFont, Brushes.Black, textTCKX, textTCKY, drawFormat);

			// Lines 'connectors'
			if (DeviceCount > 0)
			{
				// TDO bus to TDI chain at the right edge
				Point[] PointLines6 = 
				{
					new Point( (controlWidth - PenWidth),
					(polyFigureHeight2+polyFigureY2-(polyFigureHeight2/2)) ),
					new Point( (controlWidth - PenWidth),
					(polyFigureHeight1+polyFigureY1-(polyFigureHeight1/2)) )
				};
				// At the right edge, inset by the pen width so the stroke stays inside the
				// control, a vertical line joins the TDO level to the TDI level. This closes the
				// loop from the last device back to the TDO arrow.
				e.Graphics.DrawLines(PenRect, PointLines6);
				// TDO bus
				Point[] PointLines7 = 
				{
					new Point( polyFigureX2,
					(polyFigureHeight2+polyFigureY2-(polyFigureHeight2/2)) ),
					new Point( (controlWidthPen),
					(polyFigureHeight2+polyFigureY2-(polyFigureHeight2/2)) )
				};

				// The TDO return line runs from the back edge of the TDO arrow to the same
				// right-edge x.
				e.Graphics.DrawLines(PenRect, PointLines7);
			}
			if (DeviceCount > 1)
			{
				// TDI chain to the right edge
				Point[] PointLines8 = 
				{
					new Point ( (controlWidth - PenWidth),
					(polyFigureHeight1+polyFigureY1-(polyFigureHeight1/2)) ),
					new Point ( (controlWidth - PenWidth - endIndent),
					(polyFigureHeight1+polyFigureY1-(polyFigureHeight1/2)) )
				};
				// The right-edge line sits at controlWidth - PenWidth, and this piece runs
				// endIndent pixels left from it toward the last box's right edge. With Height 100
				// and 3 devices that edge is at 40 + 3*60 + 2*30 = 280 in a control 290 wide.
				e.Graphics.DrawLines(PenRect, PointLines8);
			}
			// Line [TDI]>>[TDO]
			if (DeviceCount == 1)
			{
				// With one device the control may be wider than the chain to fit the header. The
				// link therefore runs from the box's right edge all the way to the right-edge line
				// instead of a fixed endIndent.
				Point[] PointLines9 = 
				{
					new Point( (startIndent+rectWidth),
					(polyFigureHeight1+polyFigureY1-(polyFigureHeight1/2)) ),
					new Point( controlWidthPen,
					(polyFigureHeight1+polyFigureY1-(polyFigureHeight1/2)) )
				};
				e.Graphics.DrawLines(PenRect, PointLines9);
			}

			// index of the previous Silicon block
			int prevSilicon = int.MinValue;
			// This translucent blue fill goes over the dashed outline of each paired block.
			SolidBrush RectBrush1 = new SolidBrush( Color.FromArgb( 30, Color.Blue ) );
			// Each pass draws one device at x = rect and then advances rect by rectWidth +
			// rectIndent, so box i starts at startIndent + i*(rectWidth + rectIndent).
			for (int i = 0; i < QuantityDev; i++)
			{
				// The path is rebuilt and stored on every paint. onMouseDown and
				// OnMouseDoubleClick hit-test these stored paths, so clicks use the geometry of
				// the latest paint.
				gp[i] = Create(rect, rectStartPos - rectHeight / 2, rectWidth,
				rectHeight, rectRadius);
				if (IsDevicePSoC5ES2(i) || IsDevicePSoC6(i))
				{
				  // prevSilicon holds the index where an outline was last drawn. The second member
				  // of a pair has that index just before it, so it does not draw a second outline;
				  // with [ES2, CM3], slot 0 draws and slot 1 is skipped.
				  if( prevSilicon != i - 1 )
				  {						    
				    // The outline covers two boxes and the gap between them, widened by
				    // pixelP5P6RectIdent on every side; unlike the other sizes, this margin is in
				    // fixed pixels. With Height 100 and i 0 the result is x 35, y 45, width 60 +
				    // 60 + 30 + 10 = 160, height 50.
				    Rectangle rect1 = new 
				      Rectangle( startIndent + (rectWidth + rectIndent) * i - pixelP5P6RectIdent,
				                 rectStartPos - rectHeight / 2 - pixelP5P6RectIdent,
				                 (rectWidth + rectWidth + rectIndent + 2 * pixelP5P6RectIdent),
				                 rectHeight + 2 * pixelP5P6RectIdent );

				    Color mPenColor;
				    float mPenWidth;

				    // The DeviceSelected setter moves a selection onto the second member of a
				    // pair. The outline therefore turns red, with the thicker pen, when that
				    // second member at index i + 1 is selected.
				    if( i == DeviceSelected - 1 )
				    {
				      mPenColor = Color.Red;
				      mPenWidth = pixelP5P6RectSizeSelected;
				    }
				    else
				    {
				      mPenColor = Color.Blue;
				      mPenWidth = pixelP5P6RectSize;				      
				    }

				    using( Pen RectPen = new 
				           Pen( mPenColor, mPenWidth ) )
				    {
				      RectPen.DashStyle = DashStyle.Dash;
				      e.Graphics.DrawRectangle( RectPen,
				                                rect1 );
				    }
				    // The fill is drawn after the dashed border and on top of it, and the box
				    // drawn next covers part of both.
				    e.Graphics.FillRectangle( RectBrush1,
				                              rect1 );

				    prevSilicon = i;
				  }
				}
				// The box gets its fill first, then the translucent red overlay if it is selected,
				// then the outline, so the border stays visible above both fills.
				e.Graphics.FillPath(Brushes.AliceBlue, gp[i]);
				if (i == DeviceSelected)
				{
					using (SolidBrush MyDarkRedBrush = new SolidBrush(Color.FromArgb(64, Color.Red)))
					{
						e.Graphics.FillPath(MyDarkRedBrush, gp[i]);
					}
				}
				e.Graphics.DrawPath(PenRect, gp[i]);
				//Text add in Rectangle
				if (textRectSize < 1)
				{
					textRectSize = 1;
				}
				myFont = new Font("Courier New", textRectSize, FontStyle.Bold);
				RectBrush = new SolidBrush(Color.Gray);
				TextBrush = new SolidBrush(Color.Black);
				SolidBrush NumberBrush = new SolidBrush(Color.Green);
				int sx = rect + textRectX;
				int sy = rectStartPos - rectHeight / 2 + textRectY;
				// The name starts 30% of the box width from its left edge and 6% of the box height
				// below its top.
				s = my_device_list[i].Name;
				e.Graphics.DrawString(s, myFont, TextBrush, sx, sy, drawFormat);
				//Device number
				if (textDeviceNumbSize < 1)
				{
					textDeviceNumbSize = 1;
				}
				s = "(" + i.ToString() + ")";
				myFont = new Font("Arial", textDeviceNumbSize);
				sx = rect + textDeviceNumbX;
				// textDeviceNumbY is a negative percentage, so the index in parentheses sits above
				// the box; with Height 100 that is 9 pixels above the top edge.
				sy = rectStartPos - rectHeight / 2 + textDeviceNumbY;
				e.Graphics.DrawString(s, myFont, TextBrush, sx, sy, drawFormat);
				//IR
				if (textRectIRSize < 1)
				{
					textRectIRSize = 1;
				}
				s = "IR#:";
				myFont = new Font("Courier New", textRectIRSize, FontStyle.Bold);
				// The measured width of the IR label sets where the value starts: the value begins
				// at the label's end, pulled back by 12% of that width. A 40-pixel label puts the
				// value 35 pixels right of sx.
				int s_hex_start = (int)e.Graphics.MeasureString(s, myFont).Width;
				sx = rect + textRectIRX;
				sy = rectStartPos - rectHeight / 2 + textRectIRY;
				e.Graphics.DrawString(s, myFont, NumberBrush, sx, sy, drawFormat);
				//Number IR
				s = FormatNumber(my_device_list[i].IR);
				myFont = new Font("Courier New", textRectIRSize, FontStyle.Bold | FontStyle.Underline);
				e.Graphics.DrawString(s, myFont, NumberBrush, (sx + s_hex_start -
				CalcPercentInPixel(s_hex_start, 12)), sy, drawFormat);
				//DR
				if (textRectDRSize < 1)
				{
					textRectDRSize = 1;
				}
				s = "DR#: ";
				myFont = new Font("Courier New", textRectDRSize, FontStyle.Bold);
				int DRLength = (int)e.Graphics.MeasureString(s, myFont).Width;
				sx = rect + textRectDRX;
				sy = rectStartPos - rectHeight / 2 + textRectDRY;
				e.Graphics.DrawString(s, myFont, NumberBrush, sx, sy, drawFormat);
				//Number
				s = FormatNumber(my_device_list[i].DR);
				myFont = new Font("Courier New", textRectDRSize, FontStyle.Bold | FontStyle.Underline);
				// Places the DR value using the IR label's width s_hex_start, less 12% of the DR
				// label's measured width DRLength.
				e.Graphics.DrawString(s, myFont, NumberBrush, (sx + s_hex_start - CalcPercentInPixel(DRLength, 12)),
										   sy, drawFormat);
				//TMS
				if (textRectTMSSize < 1)
				{
					textRectTMSSize = 1;
				}
				s = "TMS";
				myFont = new Font("Arial", textRectTMSSize, FontStyle.Bold);
				sx = rect + textRectTMSX;
				sy = rectStartPos - rectHeight / 2 + textRectTMSY;
				// The pin names TMS, TCK, TDI and TDO are drawn in gray inside each box, at fixed
				// fractions of the box's width and height.
				e.Graphics.DrawString(s, myFont, RectBrush, sx, sy, drawFormat);
				//TCK
				if (textRectTCKSize < 1)
				{
					textRectTCKSize = 1;
				}
				s = "TCK";
				myFont = new Font("Arial", textRectTCKSize, FontStyle.Bold);
				sx = rect + textRectTCKX;
				sy = rectStartPos - rectHeight / 2 + textRectTCKY;
				e.Graphics.DrawString(s, myFont, RectBrush, sx, sy, drawFormat);
				//TDI
				if (textRectTDISize < 1)
				{
					textRectTDISize = 1;
				}
				s = "TDI";
				myFont = new Font("Arial", textRectTDISize, FontStyle.Bold);
				sx = rect + textRectTDIX;
				sy = rectStartPos - rectHeight / 2 + textRectTDIY;
				e.Graphics.DrawString(s, myFont, RectBrush, sx, sy, drawFormat);
				//TDO
				if (textRectTDOSize < 1)
				{
					textRectTDOSize = 1;
				}
				s = "TDO";
				myFont = new Font("Arial", textRectTDOSize, FontStyle.Bold);
				sx = rect + textRectTDOX;
				sy = rectStartPos - rectHeight / 2 + textRectTDOY;
				e.Graphics.DrawString(s, myFont, RectBrush, sx, sy, drawFormat);
				// Draw line between device
				if (i != (QuantityDev - 1))
				{
					// Line between rect (>>)
					Point[] PointLines10 = 
					{
						new Point( (rect+rectWidth),
						(polyFigureHeight1+polyFigureY1-(polyFigureHeight1/2)) ),
						new Point( (rect+rectWidth+rectIndent),
						(polyFigureHeight1+polyFigureY1-(polyFigureHeight1/2)) )
					};

					// After every device except the last, a TDI-level line bridges the rectIndent
					// gap to the next box.
					e.Graphics.DrawLines(PenRect, PointLines10);

					// Junction dots mark where this device's TMS and TCK drops meet the buses. The
					// last device gets none because the buses end at its drop.
					e.Graphics.FillEllipse(Brushes.Blue,
						rect - lineTMSWidth - ellipseRadius / 2,
						polyFigureTMSHeight1+polyFigureTMSY1-(polyFigureTMSHeight1/2)-ellipseRadius/2,
						ellipseRadius, ellipseRadius);

					e.Graphics.FillEllipse(Brushes.Blue,
						rect - lineTCKWidth - ellipseRadius / 2,
						polyFigureTCKHeight1+polyFigureTCKY1-(polyFigureTCKHeight1/2)-ellipseRadius/2,
						ellipseRadius, ellipseRadius);

				}

				// Horizontal line 'TMS_Rect'
				Point[] PointLines11 = 
				{
					new Point( rect,
					(rectStartPos-rectHeight/2+lineTMSStartPos) ),
					new Point( (rect-lineTMSWidth),
					(rectStartPos-rectHeight/2+lineTMSStartPos) )
				};
				// Each box taps TMS and TCK from its left edge: a stub of lineTMSWidth (10%) or
				// lineTCKWidth (15%), then a vertical drop to the bus mid-height. The different
				// stub lengths keep the two drops apart.
				e.Graphics.DrawLines(PenRect, PointLines11);

				// line 'TMS_Rect' to 'TMS_Bus'
				Point[] PointLines12 = 
				{
					new Point( (rect-lineTMSWidth),
					(rectStartPos-rectHeight/2+lineTMSStartPos) ),
					new Point( (rect-lineTMSWidth),
					(polyFigureTMSHeight1+polyFigureTMSY1-(polyFigureTMSHeight1/2)) )
				};
				e.Graphics.DrawLines(PenRect, PointLines12);

				// Horizontal line 'TCK_Rect'
				Point[] PointLines13 =
				{
					new Point( rect,
					(rectStartPos-rectHeight/2+lineTCKStartPos) ),
					new Point( (rect-lineTCKWidth),
					(rectStartPos-rectHeight/2+lineTCKStartPos) )
				};
				e.Graphics.DrawLines(PenRect, PointLines13);

				// line 'TCK_Rect' to 'TCK_Bus'
				Point[] PointLines14 =
				{
					new Point( (rect-lineTCKWidth),
					(rectStartPos-rectHeight/2+lineTCKStartPos) ),
					new Point( (rect-lineTCKWidth),
					(polyFigureTCKHeight1+polyFigureTCKY1-(polyFigureTCKHeight1/2)) )
				};
				e.Graphics.DrawLines(PenRect, PointLines14);

				rect = (rect + rectWidth + rectIndent);
			}
			if (DeviceCount > 0)
			{
				// from TMS to Rect
				Point[] PointLines15 =
				{
					new Point( (polyFigureTMSX1+polyFigureTMSHeight1+
						(CalcPercentInPixel(polyFigureTMSHeight1, 70))),
					(polyFigureTMSHeight1+polyFigureTMSY1-(polyFigureTMSHeight1/2)) ),
					new Point( ((rect-lineTMSWidth-rectWidth-rectIndent)),
					(polyFigureTMSHeight1+polyFigureTMSY1-(polyFigureTMSHeight1/2)) )
				};
				// After the loop, rect is one step beyond the last box, so rect - rectWidth -
				// rectIndent is the last box's left edge, and subtracting lineTMSWidth gives its
				// TMS drop. With Height 100 and 3 devices rect ends at 310, so the bus from the
				// TMS arrow tip stops at 310 - 60 - 30 - 10 = 210.
				e.Graphics.DrawLines(PenRect, PointLines15);

				// from TCK to Rect
				Point[] PointLines16 =
				{
					new Point( (polyFigureTCKX1+polyFigureTCKHeight1+
						(CalcPercentInPixel(polyFigureTCKHeight1, 70))),
					(polyFigureTCKHeight1+polyFigureTCKY1-(polyFigureTCKHeight1/2)) ),
					new Point( ((rect-lineTCKWidth-rectWidth-rectIndent)),
					(polyFigureTCKHeight1+polyFigureTCKY1-(polyFigureTCKHeight1/2)) )
				};
				// The TCK bus ends the same way, at the last box's TCK drop, 15% of the height
				// left of its edge.
				e.Graphics.DrawLines(PenRect, PointLines16);
			}

			RectBrush.Dispose();
			PenRect.Dispose();
			RectBrush1.Dispose();

			// if control is disabled
			if (!Enabled)
			{
				// A disabled control is covered by a half-transparent gray hatch over its full
				// bounds. It is drawn last so it lies above everything else.
				Color Col = Color.FromArgb(128, Color.Gray);
				HatchBrush GrayBrush = new HatchBrush(
				HatchStyle.Percent70, Col, Color.Transparent);
				GraphicsPath gp_h = Create(0, 0, Width, Height, 1);
				e.Graphics.FillPath(GrayBrush, gp_h);
				GrayBrush.Dispose();
			}
			base.OnPaint(e);
		}

		/// <summary>
		/// Public IR and DR lengths available to callers as constants.
		/// </summary>
		public const ushort JTAG_IR_DEFAULT = 4;
		public const ushort JTAG_DR_DEFAULT = 35;

		public const ushort JTAG_IR_PS0C6 = 18;
		public const ushort JTAG_DR_PS0C6 = 35;

		/// <summary>
		/// This is the upper bound of the 1..Max_IR_DR range the properties dialog accepts for IR
		/// and DR; it also appears in the dialog's error text.
		/// </summary>
		private const int Max_IR_DR = 128;

		/// <summary>
		/// The layout constants below are percentages of the control height unless noted. CalcWidth
		/// and OnResize read them directly, while OnPaint recomputes same-named locals in pixels,
		/// some of them from the box width or height instead of the control height.
		/// </summary>
		private const int startIndent = 40; //  + TDI
		private const int endIndent = 10; //  + TDO
		private const int rectWidth = 60; // calcPercentRectWidth
		private const int rectHeight = 40; // calcPercentRectHeight
		private const int rectIndent = 30; // calcPercentRectIndent
		private const int rectRadius = 1; // calcPercentRectRadius
		/// <summary>
		/// This is the vertical center of every box; each box's top is this value less half of
		/// rectHeight.
		/// </summary>
		private const int rectStartPos = 70;
		private const int textRectSize = 5; // calcPercentTextRectSize
		private const int textRectX = 30; // calcPercentTextRectSize
		private const int textRectY = 6; // calcPercentTextRectY
		private const int textRectTMSSize = 4; // calcPercentTextRectTMSSize
		private const int textRectTMSX = 2; // calcPercentTextRectTMSSize
		private const int textRectTMSY = 9; // calcPercentTextRectTMSY
		private const int textRectTCKSize = 4; // calcPercentTextRectTCKSize
		private const int textRectTCKX = 2; // calcPercentTextRectTCKSize
		private const int textRectTCKY = 26; // calcPercentTextRectTCKY
		private const int textRectTDISize = 4; // calcPercentTextRectTDISize
		private const int textRectTDIX = 2; // calcPercentTextRectTDIX
		private const int textRectTDIY = 69; // calcPercentTextRectTDIY
		private const int textRectTDOSize = 4; // calcPercentTextRectTDOSize
		private const int textRectTDOX = 77; // calcPercentTextRectTDOSize
		private const int textRectTDOY = 69; // calcPercentTextRectTDOY
		private const int textRectIRSize = 5; // calcPercentTextRectIRHSize
		private const int textRectIRX = 30; // calcPercentTextRectIRHSize
		private const int textRectIRY = 26; // calcPercentTextRectIRHY
		private const int textRectDRSize = 5; // calcPercentTextRectDRHSize
		private const int textRectDRX = 30; // calcPercentTextRectDRHSize
		private const int textRectDRY = 46; // calcPercentTextRectDRY
		private const int textTDISize = 4; // calcPercentTextTDISize
		private const int textTDIX = 1; // calcPercentTextTDISize
		private const int textTDIY = 72; // calcPercentTextTDIY
		private const int textTDOSize = 4; // calcPercentTextTDOSize
		private const int textTDOX = 1; // calcPercentTextTDOSize
		private const int textTDOY = 85; // calcPercentTextTDOY
		private const int textCaptureSize = 7; // calcPercentTextCaptureSize
		private const int textCaptureX = 3; // calcPercentTextCaptureSize
		private const int textCaptureY = 3; // calcPercentTextCaptureY
		private const int textDeviceNumbSize = 4; // calcPercentTextDeviceNumbSize
		private const int textDeviceNumbX = 23; // calcPercentTextDeviceNumbSize
		/// <summary>
		/// The value is negative, so the device index is drawn above its box.
		/// </summary>
		private const int textDeviceNumbY = -9; // calcPercentTextDeviceNumbY
		private const int polyFigureX1 = 2; // x1 - calcPercentPolyFigureX1
		private const int polyFigureY1 = 79; // y1 - calcPercentPolyFigureY1
		private const int polyFigureHeight1 = 5; // height1 - calcPercentPolyFigureHeight1
		private const int polyFigureX2 = 10; // x2 - calcPercentPolyFigureX2
		private const int polyFigureY2 = 92; // y2 - calcPercentPolyFigureY2
		private const int polyFigureHeight2 = 5; // height2 - calcPercentPolyFigureHeight2
		private const int polyFigureTMSX1 = 2; // x1TMS - calcPercentPolyFigureTMSX1
		private const int polyFigureTMSY1 = 23; // y2TMS - calcPercentPolyFigureTMSY1
		private const int polyFigureTMSHeight1 = 5; // height1TMS - calcPercentPolyFigureTMSHeight1
		private const int polyFigureTCKX1 = 2; // x@TCK - calcPercentPolyFigureTCKX1
		private const int polyFigureTCKY1 = 37; // y1TCK - calcPercentPolyFigureTCKY1
		private const int polyFigureTCKHeight1 = 5; // height1_TCK - calcPercentPolyFigureTCKHeight1
		private const int textTMSX = 1; // calcPercentTextTMSX
		private const int textTMSY = 16; // calcPercentTextTMSY
		private const int textTCKX = 1; // calcPercentTextTCKX
		private const int textTCKY = 30; // calcPercentTextTCKY
		private const int lineTMSStartPos = 18;
		private const int lineTMSWidth = 10;
		private const int lineTCKWidth = 15;
		private const int lineTCKStartPos = 34;
		private const int ellipseRadius = 3;
		/// <summary>
		/// These three are pixel sizes, not percentages: the margin of a paired-block outline, and
		/// its pen width when selected or not.
		/// </summary>
		private const int pixelP5P6RectIdent = 5;
		private const int pixelP5P6RectSizeSelected = 2;
		private const float pixelP5P6RectSize = 1.5f;

        // JTAG device parameters structure
		private const int DeviceMaxLenght = 128;
		/// <summary>
		/// Holds one slot of device data: the display name, the JTAG id used for pair detection,
		/// and the IR and DR values shown in the box and edited in the dialog.
		/// </summary>
		private struct DeviceSettings
		{
			public String Name;
			public int JtagID;
			public ushort IR;
			public ushort DR;
		}
		
		// device count
		private int QuantityDev;
		/// <summary>
		/// Header width in pixels as measured by OnResize, including its one-thirtieth margin.
		/// </summary>
		private int textWidthJTAG;
		
		private TextBox textBoxName;
		private MaskedTextBox maskedTextBoxIR;	// Instruction register
		private MaskedTextBox maskedTextBoxDR;	// Data register
		
		// the selected device number
		private int DeviceNumber = -1;
		
		// initialize array of my_device_list
		private DeviceSettings[] my_device_list = new DeviceSettings[DeviceMaxLenght];
		
		// graphic path array for each device rectangle
		private GraphicsPath[] gp = new GraphicsPath[DeviceMaxLenght];
		
		/// <summary>
		/// Slot index that the open properties dialog edits; it is set before ShowDialog and read
		/// by buttonOk_Click.
		/// </summary>
		private int devicePos;
		
		/// <summary>
		/// The current properties dialog. CreateDevicePropertiesForm replaces it on each
		/// double-click, and the OK and Cancel handlers close it.
		/// </summary>
		private Form FormDeviceSettings;
		private ErrorProvider errorProvider;
    }
}
