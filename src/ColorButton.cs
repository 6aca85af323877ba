using System;
using System.Drawing;

namespace SolreVex
{
	/// <summary>
	/// internal class ColorButton
	/// </summary>
	internal class ColorButton : System.Windows.Forms.Button
	{

#region Members

		/// <summary>
		/// Member variables
		/// </summary>
		private Color centerColor;

#endregion


#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		internal ColorButton()
		{
			// Hover and click change the button's look, so each of these handlers forces a repaint
			// that redraws the swatch over it.
			this.MouseEnter += new System.EventHandler(this.OnMouseEnter);
			this.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.ButtonPaint);
		}

#endregion


#region Routines

		/// <summary>
		/// Color that is shown on button
		/// </summary>
		internal Color CenterColor
		{
			get
			{
				return centerColor;
			}

			set
			{
				// Setting CenterColor does not repaint the button; the new colour shows only on
				// the next paint.
				centerColor = value;
			}
		}

		/// <summary>
		/// Invalidate the button
		/// </summary>
		private void OnMouseEnter(object sender, System.EventArgs e)
		{
			this.Invalidate();
		}

		/// <summary>
		/// Invalidate the button
		/// </summary>
		private void OnMouseLeave(object sender, System.EventArgs e)
		{
			this.Invalidate();
		}

		/// <summary>
		/// Invalidate the button
		/// </summary>
		private void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.Invalidate();
		}

		/// <summary>
		/// Here we go - do our thing
		/// </summary>
		private void ButtonPaint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			/// <summary>
			/// Create temporary Graphics
			/// </summary>
			Graphics g = e.Graphics;
				
			/// <summary>
			/// Client Rectangle
			/// </summary>
			System.Drawing.Rectangle clientRect = this.ClientRectangle;

			/// <summary>
			/// Rectangle for actual color
			/// </summary>
			byte ButtonSpace = 4;	// Space left and right
			byte ButtonWidth = 15;	// Width or button

			// The swatch leaves a 4 px margin and a 15 px strip on the right for the arrow. For a
			// 75x23 client area it is at (4,4), 55 wide and 14 high.
			System.Drawing.Rectangle colorRect = new Rectangle(clientRect.Left + ButtonSpace,
				clientRect.Top + ButtonSpace, clientRect.Width - ButtonSpace - ButtonWidth - 1,
				clientRect.Height - ButtonSpace * 2 - 1);

			/// <summary>
			/// Now Fill Rectangle with solid Brush
			/// </summary>
			SolidBrush sb = new SolidBrush(centerColor);
			g.FillRectangle(sb, colorRect);
			sb.Dispose();

			/// <summary>
			/// Draw Outline
			/// </summary>
			Pen p = new System.Drawing.Pen(Color.Black);
			g.DrawRectangle(p, colorRect);

			/// <summary>
			/// Upper Line
			/// </summary>
			Point p1 = new Point(clientRect.Width - 9, clientRect.Height / 2 - 1);
			Point p2 = new Point(clientRect.Width - 5, clientRect.Height / 2 - 1);
			g.DrawLine(p, p1, p2);

			/// <summary>
			/// Middle Line
			/// </summary>
			p1 = new Point(clientRect.Width - 8, clientRect.Height / 2);
			p2 = new Point(clientRect.Width - 6, clientRect.Height / 2);
			g.DrawLine(p, p1, p2);

			/// <summary>
			/// Bt Line
			/// </summary>
			p1 = new Point(clientRect.Width - 7, clientRect.Height / 2);
			p2 = new Point(clientRect.Width - 7, clientRect.Height / 2 + 1);
			g.DrawLine(p, p1, p2);

			/// <summary>
			/// Left grey line
			/// </summary>
			p.Dispose();
			p = new System.Drawing.Pen(SystemColors.ControlDark);
			p1 = new Point(clientRect.Width - 12, 4);
			p2 = new Point(clientRect.Width - 12, clientRect.Height - 5);
			g.DrawLine(p, p1, p2);

			/// <summary>
			/// Right white line
			/// </summary>
			p.Dispose();
			p = new System.Drawing.Pen(SystemColors.ControlLightLight);
			p1 = new Point(clientRect.Width - 11, 4);
			p2 = new Point(clientRect.Width - 11, clientRect.Height - 5);
			g.DrawLine(p, p1, p2);
			p.Dispose();
		}

#endregion

	}
}
