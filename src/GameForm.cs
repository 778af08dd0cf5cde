/*
 * Runs a windowed Direct3D board game: Main renders a frame about every 20 ms and pumps Windows
 * messages between frames, so rendering and the mouse handlers share the UI thread. Mouse
 * positions become picking rays that BoardDrawClass turns into a touched piece or target square. A
 * valid user move is animated while a background thread computes the computer's reply, and Render
 * animates that reply once the thread ends. While step is non-negative or thinker is set, board
 * clicks and menu commands are ignored.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Win2
{
	public class GameForm : Form
	{
		const int Frames = 15;	// frames a move is shown moving
		public Device device;
		public BoardDrawClass board;
		public MenuClass topMenu, menu;
		public bool menuOn = true;
		public Thread thinker = null;	// the computer's move
		public int step = -1;	// frame of the move shown moving, -1 when none
		private ControlBox controlBox;
		private Microsoft.DirectX.Direct3D.Font statusFont;
		private string pieceName = "";

		[STAThread]
		static void Main()
		{
			GameForm form = new GameForm();
			form.Show();
			while(form.Created) {
				form.Render();
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		public GameForm()
		{
			Text = "Win2";
			FormBorderStyle = FormBorderStyle.None;
			ClientSize = new Size(800, 600);
			PresentParameters presentParams = new PresentParameters();
			presentParams.Windowed = true;
			presentParams.SwapEffect = SwapEffect.Discard;
			device = new Device(0, DeviceType.Hardware, this, CreateFlags.SoftwareVertexProcessing, presentParams);
			// behind the red side, rows 0 to 3
			device.Transform.View = Matrix.LookAtLH(new Vector3(0, 55, -70), new Vector3(0, 0, 0), new Vector3(0, 1, 0));
			// The 800/600 aspect ratio matches the fixed client size set above; changing one
			// without the other stretches the view.
			device.Transform.Projection = Matrix.PerspectiveFovLH((float)Math.PI / 4, 800f / 600f, 1f, 1000f);

			board = new BoardDrawClass(9, 10, device);
			topMenu = menu = new MenuClass(device, "Menu");
			topMenu.InsertMenuItem("New Game");
			topMenu.InsertMenuItem("Take Back");
			MenuClass boardMenu = new MenuClass(device, "Board");
			boardMenu.InsertMenuItem("Change Tile");
			topMenu.InsertMenu(boardMenu);
			controlBox = new ControlBox(device, ClientSize.Width - 90, 5);
			statusFont = new Microsoft.DirectX.Direct3D.Font(device, new System.Drawing.Font("Arial", 12));
		}

		public void Render()
		{
			// Polled once per frame: when the computer's thread has ended, its move is animated
			// from this frame on.
			if(thinker != null && !thinker.IsAlive) {
				thinker = null;
				ShowMove();
			}
			MeshedChessPiece p = board.selectPiece;
			if(step >= 0) {
				// Because step is incremented before use, the piece is drawn at f = 1/15 through
				// 15/15, so the last frame puts it exactly on the destination square.
				float f = (float) ++step / Frames;
				p.x = p.colToX(board.fromCol) * (1 - f) + p.colToX(board.toCol) * f;
				p.z = p.rowToY(board.fromRow) * (1 - f) + p.rowToY(board.toRow) * f;
			}

			device.Clear(ClearFlags.Target, Color.Black, 1f, 0);
			device.BeginScene();
			board.Draw();
			if(step >= 0) {
				if(board.oppPiece != null)
					board.oppPiece.Draw();
				p.Draw();
			}
			if(menuOn)
				menu.Draw();
			controlBox.Draw();
			statusFont.DrawText(null, Status(), new Rectangle(15, ClientSize.Height - 30, 0, 0), DrawTextFormat.NoClip, Color.White);
			device.EndScene();
			device.Present();

			// After the last frame the animation ends; DoMove is called only when the animation
			// was not the user's, then selection is re-enabled and the move variables are reset.
			if(step == Frames) {
				step = -1;
				if(!board.isUserAnimate)
					board.DoMove();
				board.setSelectOn();
				board.ResetVars();
			}
		}

		void ShowMove()
		{
			step = 0;
			pieceName = board.selectPiece.getTypeName();
		}

		public string Status()
		{
			TimeSpan t = DateTime.Now - board.StartTime;
			// Elapsed time is whole minutes and two-digit seconds, so 125 seconds shows as 2:05.
			string s = "Red " + board.humanScore + " : " + board.compScore + " Black   " + (int) t.TotalMinutes + ":" + t.Seconds.ToString("00") + "   " + pieceName;
			if(board.gameOver)
				return s + (board.computerWin ? "   Black wins" : "   Red wins");
			return board.turnOfComputer ? s + "   Thinking..." : s;
		}

		void Ray(int x, int y, out Vector3 V0, out Vector3 V)
		{
			// Unprojecting at depth 0 and 1 gives points on the near and far planes; V runs from
			// the first to the second, and the identity world matrix keeps the ray in world space.
			V0 = Vector3.Unproject(new Vector3(x, y, 0), device.Viewport, device.Transform.Projection, device.Transform.View, Matrix.Identity);
			V = Vector3.Unproject(new Vector3(x, y, 1), device.Viewport, device.Transform.Projection, device.Transform.View, Matrix.Identity) - V0;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			menu.setPointer(e.X, e.Y);
			if(step >= 0 || thinker != null)
				return;
			Vector3 V0, V;
			Ray(e.X, e.Y, out V0, out V);
			if(board.TouchAt(V0, V) == 0)
				pieceName = board.board[board.touchCol, board.touchRow].getTypeName();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			int i = controlBox.Clicked(e.X, e.Y);
			if(i == 0)
				menuOn = !menuOn;
			else if(i == 1)
				Close();
			if(i >= 0)
				return;
			// Menu clicks are handled before the busy check, but MenuCommand itself ignores them
			// while a move is animating or being computed.
			if(menuOn && (i = menu.menuClicked(e.X, e.Y)) >= 0) {
				MenuCommand(((IList) menu)[i]);
				return;
			}
			if(step >= 0 || thinker != null)
				return;

			Vector3 V0, V;
			Ray(e.X, e.Y, out V0, out V);
			switch(board.TouchAt(V0, V)) {
				case 0:
					board.fromCol = board.touchCol;
					board.fromRow = board.touchRow;
					board.PieceClicked = true;
					break;
				case 1:
				case 2:
					if(!board.isValidMove(board.toCol, board.toRow)) {
						board.ResetVars();
						break;
					}
					board.userMove();
					board.incMovingCnt();
					board.isUserAnimate = true;
					ShowMove();
					if(!board.gameOver) {
						// As a background thread, an unfinished search does not keep the process
						// alive after the window closes; Render notices when it ends.
						thinker = new Thread(new ThreadStart(board.computerMove));
						thinker.IsBackground = true;
						thinker.Start();
					}
					break;
			}
		}

		void MenuCommand(object item)
		{
			if(step >= 0 || thinker != null)
				return;
			if(item is MenuClass) {
				// A submenu item only descends into that menu; after any command the menu returns
				// to the top level.
				menu = (MenuClass) item;
				return;
			}
			switch((string) item) {
				case "New Game": board.NewGame(); break;
				case "Take Back": board.DoTakeBack(); break;
				case "Change Tile": board.ChangeTile(); break;
			}
			menu = topMenu;
		}
	}
}
