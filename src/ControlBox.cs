/*
 * Draws two clickable text labels near a base point and maps a mouse position back to the label it
 * hit.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;

namespace Win2
{
	public class ControlBox
	{
		private Microsoft.DirectX.Direct3D.Font gFont;
		private float t_w;
		private float t_h;
		private int bx, by;
		private Microsoft.DirectX.Direct3D.Device device;
		private string[] st = new string[]  {"Hide", "Close"};
		private Point [] pt = new Point[] {new Point(0, 0), new Point(40, 0)};

		public ControlBox(Microsoft.DirectX.Direct3D.Device device, int bx, int by)
		{
			this.bx = bx; this.by = by; this.device = device;
			gFont = new Microsoft.DirectX.Direct3D.Font(device, new System.Drawing.Font("Arial", 10, FontStyle.Bold | FontStyle.Underline));
			t_h = Math.Abs (gFont.Description.Height);
			// Character width is estimated as 9/16 of the font height, and Clicked uses it to size
			// each label's hit box.
			t_w = t_h * 9 / 16;
			for(int i=0; i<st.Length; ++i) {
				// The label offsets are shifted by the base point here, once.
				pt[i].X += bx;
				pt[i].Y += by;
			}
			
		}

		public void Draw(){
			for(int i=0; i< st.Length; ++i) {
				gFont.DrawText(null, st[i], new Rectangle(pt[i].X, pt[i].Y, 0, 0), 
					DrawTextFormat.NoClip, Color.OrangeRed);
			}
		}

		/// <summary>
		/// Returns 0 for Hide, 1 for Close, or -1. Each box spans the label's estimated width and
		/// one font height, edges excluded. Example: with t_h 16, t_w is 9, so Close spans x from
		/// bx+40 to bx+85.
		/// </summary>
		public int Clicked(int x, int y)
		{
			int maxx, maxy;
			for(int i=0; i<st.Length; ++i) {
				maxx = (int) (pt[i].X + st[i].Length * t_w);
				maxy = (int) (pt[i].Y + t_h);
				if(x > pt[i].X && x < maxx && y > pt[i].Y && y < maxy) {
					return i;
				}

			}
			return -1;
		}
	}
}
