/*
 * Holds a vertical text menu whose entries are plain strings or nested menus, drawn one per line
 * from x 15, y 30 in a large font. setPointer moves the highlight to the entry under the mouse,
 * and Draw colours that entry apart. menuClicked reports which entry a click hit, using the same
 * row geometry.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;

namespace Win2
{
	public class MenuClass : CollectionBase
	{
		public string menuTitle;
		private Microsoft.DirectX.Direct3D.Font gFont;
		private Microsoft.DirectX.Direct3D.Device device;
		private float t_w;
		private float t_h;
		/// <summary>
		/// Index of the highlighted entry; it keeps its value when the mouse is over no entry.
		/// </summary>
		public int pointer = 0;

		public MenuClass(Microsoft.DirectX.Direct3D.Device device, string menuTitle)
		{
			this.menuTitle = menuTitle;
			this.device = device;
			gFont = new Microsoft.DirectX.Direct3D.Font(device, new System.Drawing.Font("Arial", 24, FontStyle.Bold | FontStyle.Italic));
			t_h = Math.Abs (gFont.Description.Height);
			t_w = t_h * 9 / 16;
		}

		public void InsertMenuItem(string newMenuItem)
		{
			List.Add(newMenuItem);
		}

		public void InsertMenu(MenuClass newMenu)
		{
			List.Add(newMenu);
		}

		public void setPointer(int x, int y)
		{
			for(int i= 0; i< List.Count; ++i) {
				string item;
				// A nested menu shows its title; any other entry is cast to string.
				if (List[i].GetType() == typeof(MenuClass)) {
					item = ((MenuClass) List[i]).menuTitle;
				} else {
					item = (string) List[i];
				}
				// Row i covers y from 30 + i*t_h to 30 + (i+1)*t_h, edges excluded; the right edge
				// is item.Length*t_w measured from 0. Example: with t_h 32, t_w is 18, so row 1
				// covers y 62 to 94.
				if(x > 15 && x < item.Length * t_w && y > i*t_h+30 && y < (i+1)*t_h + 30){
					pointer = i;
					return;
				}
			}
		}

		public void Draw(){
			string item;
			System.Drawing.Color item_c;

			for(int i=0; i<List.Count; ++i) {
				if (List[i].GetType() == typeof(MenuClass)) {
					item = ((MenuClass) List[i]).menuTitle;
					item_c = Color.White;
					
				} else {
					item = (string) List[i];
					item_c = Color.WhiteSmoke;
				}

				// The highlight colour overrides the colour chosen by entry type.
				if (i == pointer) {
					item_c = Color.PaleGoldenrod;

					

				}
				gFont.DrawText(null, item, new Rectangle(15, 30 + (int) (i *t_h), 0, 0), 
					DrawTextFormat.NoClip, item_c);
				
			}
		}

		public int menuClicked(int x, int y)
		{
			string item;

			for(int i=0; i<List.Count; ++i) {
				if (List[i].GetType() == typeof(MenuClass)) {
					item = ((MenuClass) List[i]).menuTitle;
				} else {
					item = (string) List[i];
				}
				if(x > 15 && x < item.Length * t_w && y > i*t_h+30 && y < (i+1)*t_h + 30){

					return i;
				}
			}
			// Returns -1 when no entry lies under the point.
			return -1;
		}
	}
}
