/*
 * Draws a circular dial whose needle points at Angle degrees, on a PictureBox kept square in the
 * middle of the control, with degree labels placed around it. Setting Enabled to true starts a
 * background thread that asks the UI thread to repaint every RefreshPeriod milliseconds for as
 * long as enabled stays true. When the loop ends, it resets the caption and the angle and repaints
 * once more. The paint handler picks bright or grey colours from enabled, and the Resize handler
 * recomputes the dial's size and the label positions.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Threading;

namespace ArrowBox
{
    public partial class ArrowBoxControl : UserControl
    {
        object lockObject = new object();

        private double angle;
        /// <summary>
        /// Milliseconds the refresh thread sleeps between repaints; the constructor sets 40, and 0
        /// makes the loop repaint with no pause.
        /// </summary>
        public int RefreshPeriod { get; set; }

        /// <summary>
        /// Volatile because the refresh thread polls it while the UI thread writes it through
        /// Enabled.
        /// </summary>
        private volatile bool enabled;

        private Pen whitePen1 = new Pen(Color.White, 1);
        private Pen arrowPen = new Pen(Color.Black, 3);

        private Pen grayPen2 = new Pen(Color.Gray, 2);
        private Pen minorMarkPen = new Pen(Color.Gray, 1);
        private Pen majorMarkPen = new Pen(Color.Red, 2);

        private Pen darkGreyPen2 = new Pen(Color.DarkGray, 2);

        private SolidBrush bigCircleColor = new SolidBrush(Color.White);
        private SolidBrush greyBrush = new SolidBrush(SystemColors.Control);

        private Label lName = new Label();
        private Label l0 = new Label();
        private Label l45 = new Label();
        private Label l90 = new Label();
        private Label l180 = new Label();
        private Label l270 = new Label();

        /// <summary>
        /// Setting Text writes the caption label lName, not the control's own text.
        /// </summary>
        public override string Text
        {
            set { lName.Text = value; }
        }

        public double Angle
        {
            get { return angle; }
            set
            {
                // While disabled, the given value is dropped and the angle is reset to 0 on the
                // calling thread.
                if (enabled)
                {
                    Action ba = () =>
                    {
                        // The remainder keeps the sign, so 370 gives 10, 725.5 gives 5.5 and -30
                        // stays -30.
                        angle = value % 360;
                        Text = string.Format("Угол {0:0.00}°", angle);
                    };

                    // Invoke blocks a worker caller until the UI thread has stored the angle and
                    // updated the caption.
                    if (InvokeRequired)
                    {
                        Invoke(ba);
                    }
                    else
                    {
                        ba();
                    }
                }
                else
                {
                    angle = 0;
                }
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;

                if (enabled)
                {
                    // A refresh loop that is still running sees enabled again and carries on, so it
                    // is kept: joining it here would wait for ever.
                    if (refreshThread != null && refreshThread.IsAlive)
                    {
                        return;
                    }

                    // Only a finished thread reaches here, so Join returns at once and the thread
                    // is replaced.
                    if (refreshThread != null)
                    {
                        refreshThread.Join();
                        refreshThread = null;
                    }

                    refreshThread = new Thread(runRefresh);
                    refreshThread.Name = "ref" + thread_num;
                    // A background thread does not keep the process alive after the last form
                    // closes.
                    refreshThread.IsBackground = true;
                    refreshThread.Start();
                }
            }
        }

        private void runRefresh()
        {
            Action act = () => this.Refresh();

            enabled = true;

            while (enabled)
            {
                try
                {
                    if (!this.IsDisposed)
                    {
                        // Refresh only invalidates the picture box, so each pass queues one
                        // repaint and the actual painting happens later on the UI thread.
                        Invoke(act);
                    }
                }
                catch (ObjectDisposedException)
                {
                    // If the control is disposed between the IsDisposed check and Invoke, the loop
                    // resets its state and leaves without the final caption update or repaint.
                    Angle = 0;
                    Enabled = false;

                    return;
                }

                if (RefreshPeriod != 0)
                {
                    Thread.Sleep(RefreshPeriod);
                }
            }

            if (!this.IsDisposed)
            {
                this.Invoke(new Action(() => Text = "Угол не определен"));
            }

            // enabled is false here, so the setter assigns 0 directly without marshalling.
            Angle = 0;

            if (!this.IsDisposed)
            {
                Invoke(new Action(() => Refresh()));
            }
        }

        public ArrowBoxControl()
        {
            Graphics graphics = this.CreateGraphics();
            // Size is 792 divided by the horizontal DPI, in points: 8.25 pt at 96 DPI and 5.5 pt
            // at 144 DPI.
            this.Font = new Font(FontFamily.GenericSansSerif, 792 / graphics.DpiX, FontStyle.Bold, GraphicsUnit.Point, this.Font.GdiCharSet, this.Font.GdiVerticalFont);
            Font arial6B = new Font(FontFamily.GenericSansSerif, 792 / graphics.DpiX, FontStyle.Regular, GraphicsUnit.Point, this.Font.GdiCharSet, this.Font.GdiVerticalFont);
            graphics.Dispose();

            l0.Font = this.Font;
            l45.Font = this.Font;
            l90.Font = this.Font;
            l180.Font = this.Font;
            l270.Font = this.Font;
            // The caption uses the regular-weight font, while the degree labels use the bold
            // control font.
            lName.Font = arial6B;

            InitializeComponent();

            RefreshPeriod = 40;
            Text = "Угол не определен";
        }

        public void Refresh()
        {
            pictureBox1.Invalidate();
        }

        private void drawArrow(int x0, int y0, int r, double angl, Pen pen, PaintEventArgs e)
        {
            double l_angl = angl % 360;  
            // The angle is negated because screen y grows downward: for angl 90 and r 50, cos is 0
            // and sin is -1, so the end point is (x0, y0 - 50), straight up, which matches the 90°
            // label placed at the top.
            double l_xd = (double)r * Math.Cos((-l_angl * Math.PI) / 180);
            double l_yd = (double)r * Math.Sin((-l_angl * Math.PI) / 180);

            int x = (int)Math.Round(l_xd);
            int y = (int)Math.Round(l_yd);

            Point l_p1 = new Point(x0 + x, y0 + y);
            Point l_p2 = new Point(x0, y0);

            e.Graphics.DrawLine(pen, l_p2, l_p1);
        }

        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // The four pens and brushes are disposed and rebuilt on every paint so their colours
            // follow the current enabled state.
            minorMarkPen.Dispose();
            majorMarkPen.Dispose();
            bigCircleColor.Dispose();
            arrowPen.Dispose();
            if (enabled)
            {
                minorMarkPen = new Pen(Color.Gray, 1);
                majorMarkPen = new Pen(Color.Red, 2);
                bigCircleColor = new SolidBrush(Color.White);
                arrowPen = new Pen(Color.Black, 3);
            }
            else
            {
                minorMarkPen = new Pen(Color.Gray, 1);
                majorMarkPen = new Pen(Color.Gray, 2);
                bigCircleColor = new SolidBrush(Color.LightGray);
                arrowPen = new Pen(Color.Gray, 3);
            }

            // x0 doubles as the radius, which relies on Resize keeping the picture box square.
            int x0 = pictureBox1.Width / 2;
            int y0 = pictureBox1.Height / 2;
            int w = pictureBox1.Width;
            int h = pictureBox1.Height;

            e.Graphics.Clear(SystemColors.Control);

            int m = 0;
            e.Graphics.FillEllipse(bigCircleColor, new Rectangle(m, m, w - m * 2 - 1, h - m * 2 - 1));

            for (int i = 0; i < 360; i += 10)
            {
                // Ticks are full radii from the centre, every 10 degrees.
                drawArrow(x0, y0, x0, i, minorMarkPen, e);
            }

            drawArrow(x0, y0, x0, 45, majorMarkPen, e);
            drawArrow(x0, y0, x0, 0, majorMarkPen, e);
            drawArrow(x0, y0, x0, 90, majorMarkPen, e);
            drawArrow(x0, y0, x0, 180, majorMarkPen, e);
            drawArrow(x0, y0, x0, 270, majorMarkPen, e);

            m = 10;
            // A second disc, inset by 10 pixels, covers the inner part of every tick, leaving only
            // their outer 10 pixels visible as marks.
            e.Graphics.FillEllipse(bigCircleColor, new Rectangle(m, m, w - m * 2 - 1, h - m * 2 - 1));

            e.Graphics.DrawEllipse(grayPen2, new Rectangle(0, 0, w - 1, h - 1));
 
            // The needle stops 5 pixels short of the rim.
            int arr_rad = x0 - 5;

            drawArrow(x0, y0, arr_rad, angle, arrowPen, e);
        }

        private void graduate()
        {
            // Labels use fixed pixel offsets from the picture box and the control edges, so their
            // places follow the sizes set in Resize.
            l0.Top = this.Height / 2 - 7;
            l0.Left = pictureBox1.Left + pictureBox1.Width + 5;
            l0.Text = "0°";
            this.Controls.Add(l0);

            l90.Top = 12;
            l90.Left = (this.Width / 2) - 10;
            l90.Text = "90°";
            this.Controls.Add(l90);

            l180.Top = this.Height / 2 - 7;
            l180.Left = (pictureBox1.Left) - 37;
            l180.Text = "180°";
            this.Controls.Add(l180);

            l270.Top = this.Height - 23;
            l270.Left = (this.Width / 2) - 13;
            l270.Text = "270°";
            this.Controls.Add(l270);

            lName.Left = 0;
            lName.Top = 0;
            this.Controls.Add(lName);

            lName.Left = 0;
            lName.Top = 0;
            this.Controls.Add(lName);
        }

        private void ArrowBox_Resize(object sender, EventArgs e)
        {

            // 65 pixels are held back for the labels, then the larger side is cut to the smaller:
            // a 200×150 control gives 135×85, then 85×85, centred at (58, 33).
            pictureBox1.Size = new System.Drawing.Size(this.Width - 65, this.Height - 65);

            if (pictureBox1.Width > pictureBox1.Height)
            {
                pictureBox1.Width = pictureBox1.Height;
            }
            else
            {
                pictureBox1.Height = pictureBox1.Width;
            }

            pictureBox1.Location = new Point(this.Width / 2 - pictureBox1.Width / 2, this.Height / 2 - pictureBox1.Height / 2);

            // Labels are repositioned on every resize, after the picture box has its final size
            // and location.
            graduate();

            pictureBox1.Invalidate();
        }
    }
}
