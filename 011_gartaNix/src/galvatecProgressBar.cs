/*
 * Draws a progress bar as a gradient-filled rectangle whose width is the value's share of the
 * range, with an optional centred percentage. The range setters silently ignore bad values, and
 * most setters end by calling ChangeLinearGradient to repaint. That method throttles repaints
 * against a counter advanced by a 1 ms timer. A skipped paint sets a pending flag that every tick
 * retries. Drawing goes through DrawAreas and SetMsg into an offscreen bitmap, which is then
 * copied to the screen in one call.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace gartaNix
{
	[ToolboxBitmap(typeof(Bitmap))]
	public class galvatecProgressBar : UserControl
	{
		private IContainer components = null; //required by designer


		#region user properties

		/// <summary>
		/// Accepts 0 up to one less than MaxValue; raising it above Value pulls Value up, e.g.
		/// range 0..100, Value 5, MinValue set to 10 gives Value 10.
		/// </summary>
		public int MinValue
		{
			get { return this.m_iMinValue; }
			set
			{
				if (value < 0) return;
				if (value >= this.m_iMaxValue) return;

				if (value > this.m_iValue)
				{
					this.m_iValue = value;
				}
				this.m_iMinValue = value;
				ChangeLinearGradient();
			}
		}

		/// <summary>
		/// Accepts values from 1 upward that exceed MinValue; lowering it below Value pulls Value
		/// down to it.
		/// </summary>
		public int MaxValue
		{
			get { return this.m_iMaxValue; }
			set
			{
				if (value < 1) return;
				if (value <= this.m_iMinValue) return;

				if (value < this.m_iValue)
				{
					this.m_iValue = value;
				}
				this.m_iMaxValue = value;
				ChangeLinearGradient();
			}
		}
		/// <summary>
		/// Starts at 1 so the initial range 0..1 has a non-zero span.
		/// </summary>
		private int m_iMaxValue = 1;

		/// <summary>
		/// Must lie between 1 and the current span; later range changes do not re-check it, and
		/// this setter does not repaint.
		/// </summary>
		public int Step
		{
			get { return this.m_iStep; }
			set
			{
				if (value < 1) return;
				if (value > this.Length) return;

				this.m_iStep = value;
			}
		}
		private int m_iStep = 1;

		/// <summary>
		/// The Min and Max setters keep MaxValue above MinValue, so this is at least 1 and the
		/// divisions in DrawAreas and SetMsg never divide by zero.
		/// </summary>
		private int Length
		{
			get { return m_iMaxValue - m_iMinValue; }
		}

		/// <summary>
		/// Out-of-range values are ignored, not clamped.
		/// </summary>
		public int Value
		{
			get { return this.m_iValue; }
			set
			{
				if (value < this.m_iMinValue || value > this.m_iMaxValue) return;
				this.m_iValue = value; ChangeLinearGradient();
			}
		}

		public Color GradientColor1
		{
			get { return this.m_c1; }
			set { m_c1 = value; ChangeLinearGradient(); }
		}
		private Color m_c1 = Color.White;

		public Color GradientColor2
		{
			get { return this.m_c2; }
			set { m_c2 = value; ChangeLinearGradient(); }
		}
		private Color m_c2 = Color.White;

		private int m_iAngleToGradient = 10;
		public int AngleToGradient
		{
			get { return this.m_iAngleToGradient; }
			set
			{
				// Degrees handed to the gradient brush; only 0 to 359 is kept.
				if (value < 0 || value > 359) return;
				this.m_iAngleToGradient = value; ChangeLinearGradient();
			}
		}

		public bool ShowPercentage
		{
			get { return this.m_bShowPercentage; }
			set { this.m_bShowPercentage = value; ChangeLinearGradient(); }
		}

		public Font PercentageFont
		{
			get { return m_PercentageFont; }
			set { m_PercentageFont = value; ChangeLinearGradient(); }
		}
		private Font m_PercentageFont = new Font("Verdana", 10);

		public Color PercentageFontColor
		{
			get { return this.m_PercentageFontColor; }
			set { m_PercentageFontColor = value; ChangeLinearGradient(); }
		}
		private Color m_PercentageFontColor = Color.Gray;
		#endregion //user properties


		public galvatecProgressBar()
		{
			// inits
			InitializeComponent();
			// No paint has been recorded yet, so the throttle lets this first draw through.
			ChangeLinearGradient();
			// Ticks from here on retry paints that the throttle deferred.
			this.tmrPaint.Enabled = true;
		}


		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The paint timer was created inside this container, so disposing the container
			// disposes the timer too.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion //Dispose


		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tmrPaint = new Timer(components);
			this.tmrPaint.Interval = 1;
			this.tmrPaint.Tick += new System.EventHandler(this.tmrPaint_Tick);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "galvatecProgressBar";
			this.Size = new System.Drawing.Size(440, 32);
		}
		#endregion


		#region methods
		/// <summary>
		/// Redraws with a Graphics from CreateGraphics instead of the one in the paint event, right
		/// after the background is drawn.
		/// </summary>
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
		{
			base.OnPaintBackground(pevent);
			this.ChangeLinearGradient();
		}

		private void ChangeLinearGradient()
		{
			// this keeps the screen flicker free
			Graphics gScreen = null;
			try
			{
				// skip some paints to conserve resources
				bool bFirst = false;

				// The field starts from the same converted value, so this holds until the first
				// paint finishes.
				if (this.m_dtPreviousPainted == Convert.ToDateTime(null))
				{
					bFirst = true;
				}

				// Ticks are 100-nanosecond units; a zero gap means the clock has not moved since
				// the last paint, so the paint is left to the timer.
				double dblPreviousDiff = Convert.ToDouble(DateTime.Now.Ticks) - Convert.ToDouble(this.m_dtPreviousPainted.Ticks);
				if (dblPreviousDiff == 0)
				{
					this.m_bRedrawPending = true;
					return;
				}

				int iIntervalToUse = 0;
				// something trial and error for this to look right more or less
				iIntervalToUse = (int)Math.Ceiling(330000 / dblPreviousDiff);
				// Shorter gaps give larger divisors: a 33,000-tick gap gives 10, so painting waits
				// until the tick counter is a multiple of 10; gaps of 330,000 ticks or more give 1
				// and always paint.
				if ((this.m_lIntervalToTimer % iIntervalToUse != 0) && (bFirst == false))
				{
					this.m_bRedrawPending = true;
					return;
				}

				gScreen = this.CreateGraphics();
				gScreen.Clear(this.BackColor);
			}
			catch (Exception)
			{
				// If the screen Graphics cannot be made, nothing is drawn and the pending flag
				// keeps its value.
				return;
			}

			// image width and height
			int iWidth = this.ClientRectangle.Width;
			// Bitmap needs positive dimensions, so a collapsed control still gets a 1-pixel image.
			if (iWidth == 0)
			{
				iWidth = iWidth + 1;
			}

			int iHeight = this.ClientRectangle.Height;
			if (iHeight == 0)
			{
				iHeight = iHeight + 1;
			}

			// to prevent flicker I have made a double buffer technique
			Bitmap bmpImage = null;
			Graphics gImage = null;
			try
			{
				// image to paint first
				bmpImage = new Bitmap(iWidth, iHeight);
				gImage = Graphics.FromImage(bmpImage);

				// The value area goes first so the percentage text lands on top of it.
				this.DrawAreas(gImage);
				this.SetMsg(gImage);

				// draw the result to screen (only once)
				gScreen.DrawImage(bmpImage, 0, 0);
			}
			catch (Exception ex)
			{
				string strError = "Error: " + ex.Message;
				if (ex.InnerException != null)
				{
					strError += "\n\nInner Exception: " + ex.InnerException.Message;
				}
			}
			finally
			{
				if (gImage != null)
				{
					gImage.Dispose();
				}

				if (bmpImage != null)
				{
					bmpImage.Dispose();
				}

				if (gScreen != null)
				{
					gScreen.Dispose();
				}

				// This runs even if drawing threw, so every attempt that got a screen Graphics
				// resets the throttle time and clears the pending flag.
				this.m_dtPreviousPainted = DateTime.Now;
				this.m_bRedrawPending = false;
			}
		}

		private void DrawAreas(Graphics gImage)
		{
			if (gImage == null)
			{
				return;
			}

			// draw the 'value' area
			Rectangle recValue = this.ClientRectangle;
			// Example: range 0..200, Value 50 and width 440 give 0.25 and a filled area 110 pixels
			// wide.
			double dblPercent = Convert.ToDouble(this.m_iValue - this.m_iMinValue) / Convert.ToDouble(this.Length);
			recValue.Width = Convert.ToInt32(dblPercent * Convert.ToDouble(recValue.Width));
			// if you don't add this, you get exception when the value is small
			if (recValue.Width == 0)
			{
				recValue.Width = 1;
			}

			LinearGradientBrush gbValue = new LinearGradientBrush(recValue, this.m_c1, this.m_c2, this.m_iAngleToGradient);
			GraphicsPath pathValue = null;
			try
			{
				// using Path here to have Smooth Edge effect
				pathValue = new GraphicsPath(FillMode.Winding);
				pathValue.AddRectangle(recValue);
				gImage.FillPath(gbValue, pathValue);
			}
			catch (Exception ex)
			{
				string strError = "Error: " + ex.Message;
				if (ex.InnerException != null)
				{
					strError += "\n\nInner Exception: " + ex.InnerException.Message;
				}
				return;
			}
			finally
			{
				if (pathValue != null)
				{
					pathValue.Dispose();
				}
			}

			// draw the 'rest' (empty space due value) area
			Rectangle recRest = this.ClientRectangle;
			// With the same numbers the remainder is 150/200 of 440 = 330 pixels starting at x
			// 110; it is only outlined in BackColor, not filled.
			dblPercent = Convert.ToDouble((this.m_iMaxValue - this.m_iValue)) / Convert.ToDouble(this.Length);
			recRest.Width = Convert.ToInt32(dblPercent * Convert.ToDouble(recRest.Width));
			recRest.X = recValue.Width;

			Pen penRest = null;
			try
			{
				penRest = new Pen(this.BackColor);
				gImage.DrawRectangle(penRest, recRest);
			}
			catch (Exception ex)
			{
				string strError = "Error: " + ex.Message;
				if (ex.InnerException != null)
				{
					strError += "\n\nInner Exception: " + ex.InnerException.Message;
				}
				return;
			}
			finally
			{
				if (penRest != null)
				{
					penRest.Dispose();
				}
			}
		}

		private void SetMsg(Graphics gImage)
		{
			if (gImage == null)
			{
				return;
			}

			if (this.m_bShowPercentage == false)
			{
				return;
			}

			// Math.Round rounds halves to even, so Value 25 in 0..200 (12.5) shows as "12 %".
			double dblPercentage = Convert.ToDouble(m_iValue - m_iMinValue) / Convert.ToDouble(m_iMaxValue - m_iMinValue) * 100;
			int iPercentage = Convert.ToInt32(Math.Round(dblPercentage));
			string strMsg = iPercentage.ToString() + " %";

			SizeF size = gImage.MeasureString(strMsg, this.m_PercentageFont);
			// Centres the text on the whole control, not on the filled area.
			double dblX = Convert.ToDouble(this.Width) * 0.5 - size.Width * 0.5;
			double dblY = Convert.ToDouble(this.Height) * 0.5 - size.Height * 0.5;

			SolidBrush sbBrush = new SolidBrush(this.m_PercentageFontColor);
			RectangleF rcText = new RectangleF((float)dblX, (float)dblY, size.Width, size.Height);
			try
			{
				gImage.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
				gImage.DrawString(strMsg, this.m_PercentageFont, sbBrush, rcText);
			}
			catch (Exception ex)
			{
				string strError = "Error: " + ex.Message;
				if (ex.InnerException != null)
				{
					strError += "\n\nInner Exception: " + ex.InnerException.Message;
				}
				return;
			}
			finally
			{
				if (sbBrush != null)
				{
					sbBrush.Dispose();
				}
			}
		}
		#endregion //methods


		/// <summary>
		/// Redraws at the new size right away.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			this.ChangeLinearGradient();
		}


		#region public methods
		public void PerformStep()
		{
			// Adding in long means a value near int.MaxValue cannot overflow before clamping; e.g.
			// Value 95, Step 10, Max 100 gives 100.
			long lValue = (long)this.m_iValue + this.m_iStep;

			if (lValue > this.m_iMaxValue)
			{
				this.m_iValue = this.m_iMaxValue;
			}
			else
			{
				this.m_iValue = (int)lValue;
			}

			ChangeLinearGradient();
		}

		#endregion //public methods


		#region user variables
		private int m_iMinValue;
		private int m_iValue;

		private bool m_bShowPercentage;
		#endregion //user variables


		#region paint variables
		private Timer tmrPaint;
		#endregion //paint variables


		#region intern variables
		/// <summary>
		/// Tick count that the paint throttle divides by its interval.
		/// </summary>
		private long m_lIntervalToTimer = 0;
		/// <summary>
		/// Time of the last paint; the converted-null value marks that no paint has happened yet.
		/// </summary>
		private DateTime m_dtPreviousPainted = Convert.ToDateTime(null);
		/// <summary>
		/// Set when a paint was skipped, so a later timer tick retries it.
		/// </summary>
		private bool m_bRedrawPending = false;
		#endregion //intern variables


		#region events
		private void tmrPaint_Tick(object sender, EventArgs e)
		{
			// Wraps to 0 after ten million ticks; 0 divides evenly by any interval, so that tick
			// is allowed to paint.
			this.m_lIntervalToTimer = this.m_lIntervalToTimer + 1;
			if (this.m_lIntervalToTimer > 10000000L)
			{
				this.m_lIntervalToTimer = 0;
			}
			if (this.m_bRedrawPending)
			{
				this.ChangeLinearGradient();
			}
		}
		#endregion //events
	}
}
