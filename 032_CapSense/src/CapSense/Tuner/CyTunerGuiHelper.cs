using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using CapSense.Tuner.Controls.Charts;
using Steema.TeeChart;

namespace CapSense.Tuner
{
    public class CyTunerGuiHelper
    {
        /// <summary>
        /// Falls back to the default cursor when the bytes cannot be read as a cursor, so callers
        /// always get one.
        /// </summary>
        public static Cursor GetCustomCursor(byte[] file)
        {
            try
            {
                using (MemoryStream ms = new System.IO.MemoryStream(file))
                {
                    return new Cursor(ms);
                }
            }
            catch (Exception)
            {
                return Cursors.Default;
            }
        }

        /// <summary>
        /// Filling the TreeView of WidgetExplorer
        /// </summary>
        /// <param name="widgets"></param>
        public static void FillWidgetExplorerTree(TreeView tree, CyWidgetData widgets)
        {
            // Adds nodes to whatever the tree already has; nothing is cleared first.
            foreach (CyWidget widget in widgets)
            {
                string mode = string.Empty;
                switch (widget.Mode)
                {
                    case CyESensingMode.CSD:
                        mode = Resources.SensingMethodCsd;
                        break;
                    case CyESensingMode.CSX:
                        mode = Resources.SensingMethodCsx;
                        break;
#if !CAPSENSE_P4_V3_0
                    case CyESensingMode.ISX:
                        mode = Resources.SensingMethodIsx;
                        break;
#endif
                }

                TreeNode widgetNode = new TreeNode(String.Format("{0} ({1})", widget.Name, mode));
                // Node Name is the widget or sensor name so nodes can be found by key, and Tag
                // holds the object itself.
                widgetNode.Name = widget.Name;
                widgetNode.Tag = widget;
                tree.Nodes.Add(widgetNode);

                foreach (CySensor sensor in widget.Sensors)
                {
                    TreeNode sensorNode = new TreeNode(sensor.Name);
                    sensorNode.Name = sensor.Name;
                    sensorNode.Tag = sensor;
                    widgetNode.Nodes.Add(sensorNode);
                }
            }
        }

        /// <summary>
        /// Exporting chart to file. The chart will be exported with a fixed size of 480x640
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="chart"></param>
        public static void ExportChartToFile(String filename, CyChart chart)
        {
            // A hidden chart is skipped without writing any file.
            if (!chart.Visible)
            {
                return;
            }

            using (MemoryStream ms = new MemoryStream())
            {
                // Every format is set to 480 by 640 because the format chosen from the extension
                // is not known until later.
                chart.Chart.Export.Image.PNG.Width = 480;
                chart.Chart.Export.Image.PNG.Height = 640;

                chart.Chart.Export.Image.JPEG.Width = 480;
                chart.Chart.Export.Image.JPEG.Height = 640;

                chart.Chart.Export.Image.GIF.Width = 480;
                chart.Chart.Export.Image.GIF.Height = 640;

                ImageFormat format = CyTunerHelper.GetImageFormat(filename);
                // An extension other than png, jpg or gif writes nothing and gives no error.
                if (format == ImageFormat.Png)
                {
                    chart.Chart.Export.Image.PNG.Save(filename);
                }
                else if (format == ImageFormat.Jpeg)
                {
                    chart.Chart.Export.Image.JPEG.Save(filename);
                }
                else if (format == ImageFormat.Gif)
                {
                    chart.Chart.Export.Image.GIF.Save(filename);
                }
            }
        }

        /// <summary>
        /// Exporting the visible charts, stacked vertically, to one image file
        /// </summary>
        /// <param name="filename"></param>
        public static void ExportChartsToFile(String filename, CyChart chart1, CyChart chart2, CyChart chart3, CyChart chart4)
        {
            using (MemoryStream ms1 = new MemoryStream())
            {
                using (MemoryStream ms2 = new MemoryStream())
                {
                    using (MemoryStream ms3 = new MemoryStream())
                    {
                        using (MemoryStream ms4 = new MemoryStream())
                        {
                            CyChart[] charts = new[] { chart1, chart2, chart3, chart4 };

                            // Each visible chart is 300 pixels tall; one chart gets 900 and two
                            // get 450 each, so those cases fill 900; three or four give 900 or
                            // 1200.
                            int imageHeight = 300;
                            int visibleCount = 0;
                            for (int i = 0; i < charts.Length; i++)
                            {
                                if (charts[i].Visible)
                                {
                                    visibleCount++;
                                }
                            }

                            if (visibleCount == 1)
                            {
                                imageHeight *= 3;
                            }
                            else if (visibleCount == 2)
                            {
                                imageHeight = (int)(imageHeight * 1.5);
                            }

                            // All four charts are rendered, even hidden ones, so the four bitmaps
                            // keep their slots in the array.
                            for (int i = 0; i < charts.Length; i++)
                            {
                                charts[i].Chart.Export.Image.Bitmap.Width = 1280;
                                charts[i].Chart.Export.Image.Bitmap.Height = imageHeight;
                            }


                            chart1.Chart.Export.Image.Bitmap.Save(ms1);
                            chart2.Chart.Export.Image.Bitmap.Save(ms2);
                            chart3.Chart.Export.Image.Bitmap.Save(ms3);
                            chart4.Chart.Export.Image.Bitmap.Save(ms4);

                            Bitmap[] bitmaps = new Bitmap[] { new Bitmap(ms1), new Bitmap(ms2), new Bitmap(ms3), new Bitmap(ms4) };

                            // The canvas is 1280 wide and holds visible charts only, drawn top to
                            // bottom in argument order.
                            using (Bitmap bitmap = new Bitmap(1280, imageHeight * visibleCount))
                            using (Graphics g = Graphics.FromImage(bitmap))
                            {
                                int curY = 0;
                                for (int i = 0; i < charts.Length; i++)
                                {
                                    if (charts[i].Visible)
                                    {
                                        g.DrawImage(bitmaps[i], 0, curY);
                                        curY += bitmaps[i].Height;
                                    }
                                }

                                ImageFormat format = CyTunerHelper.GetImageFormat(filename);
                                // With an unknown extension the image is built but never saved.
                                if (format != null)
                                {
                                    bitmap.Save(filename, format);
                                }
                            }

                            // The four source bitmaps are disposed only here, so an exception
                            // above leaves them undisposed.
                            for (int i = 0; i < bitmaps.Length; i++)
                            {
                                bitmaps[i].Dispose();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Displaying message in MessageBox.
        /// </summary>
        /// <param name="owner">Owner form.</param>
        /// <param name="format">Message string.</param>
        /// <param name="args">Params for format string.</param>
        /// <summary>
        /// The message in a box of its own (automation mode: on the console).
        /// </summary>
        public static void ShowErrorMessage(bool isAutomationMode, String message)
        {
            if (isAutomationMode)
            {
                Console.WriteLine(message);
            }
            else
            {
                MessageBox.Show(message, TunerResources.TunerError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void ShowErrorMessage(bool isAutomationMode, ICyMessageHost owner, String format, params string[] args)
        {
            // Automation mode writes to the console so no dialog blocks an unattended run.
            var message = string.Format(format, args);
            if (isAutomationMode)
            {
                Console.WriteLine(message);
            }
            else
            {
                owner.ShowError(message);
            }
        }

        #region EllipsizeText

        /// <summary>
        /// Keeps the start and end of the text around "..."; for 10 characters trimming 4, it keeps
        /// the first 3 and the last 3.
        /// </summary>
        static string TrimMiddleChars(string text, int trimCharCount)
        {
            if (trimCharCount <= 0)
            {
                return text;
            }
            int totalLength = text.Length;
            int firstFontLen = (totalLength - trimCharCount) / 2;
            int replacementLen = (totalLength - trimCharCount - firstFontLen);
            string firstFont = text.Remove(firstFontLen);
            string lastFont = text.Substring(totalLength - replacementLen);
            return firstFont + "..." + lastFont;
        }

        /// <summary>
        /// Trims one more character each time until the width falls below maxTextWidth; if nothing
        /// fits, the full text is returned.
        /// </summary>
        static public string EllipsizeText(string text, Font font, int maxTextWidth)
        {
            Graphics graphics = new Label().CreateGraphics();
            for (int i = 0; i < text.Length; i++)
            {
                string delimitedText = TrimMiddleChars(text, i);
                if (Convert.ToInt32(graphics.MeasureString(delimitedText, font).Width) < maxTextWidth)
                {
                    return delimitedText;
                }
            }

            return text;
        }
        #endregion


        /// <summary>
        /// Finds the screen for the form bounds. In case the GUI is first opened, the window bounds are empty
        /// and null is returned, otherwise the current form is lying on one of the screens and it is returned
        /// </summary>
        /// <param name="bounds"></param>
        /// <returns></returns>
        static public Screen FindScreenForBounds(Rectangle formBounds)
        {
            // Empty bounds mean no saved window position yet.
            if (formBounds.IsEmpty)
            {
                return null;
            }
            Screen[] screens = Screen.AllScreens;
            foreach (Screen screen in screens)
            {
                // The whole form has to fit inside a screen's working area; a window that
                // straddles two screens gives null.
                if (screen.WorkingArea.Contains(formBounds))
                {
                    return screen;
                }
            }
            return null;
        }

        #region NUD Support
        public static void SetError(Control ctl, string errMsg, ErrorProvider errProvider)
        {
            errProvider.SetError(ctl, errMsg);
        }

        /// <summary>
        /// Helper.
        /// </summary>
        /// <param name="nud"></param>
        /// <param name="value"></param>
        public static void SetNudValue(NumericUpDown nud, double value)
        {
            decimal dec = (decimal)value;
            if (dec < nud.Minimum)
            {
                dec = nud.Minimum;
            }
            else if (dec > nud.Maximum)
            {
                dec = nud.Maximum;
            };
            nud.Value = dec;
        }

        /// <summary>
        ///   Updates Min, Max, Value (if value > max or value < min)
        /// </summary>
        public static void SetNudValueExt(NumericUpDown nud, double value)
        {
            decimal dec = (decimal)value;
            if (dec < nud.Minimum)
            {
                nud.Minimum = dec;
            }
            else if (dec > nud.Maximum)
            {
                nud.Maximum = dec;
            };
            nud.Value = dec;
        }


#if !CAPSENSE_P4_V3_0
        public static bool ValidateNumeric(NumericUpDown num, double min, double max, string paramName, ErrorProvider errProvider)
        {
            // Validates the typed text instead of Value, since the text can hold something the
            // control has not yet accepted.
            bool isValid = CyUtils.ValidateDoubleString(num.Text, min, max);
            // An empty message clears the error indicator on the control.
            string errMsg = isValid ? "" : String.Format(Resources.RangeErrorFmt, paramName, min, max);
            SetError(num, errMsg, errProvider);
            return isValid;
        }
#endif
        #endregion
    }
}
