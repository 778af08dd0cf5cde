/*
 * Drives the game window the way a user does. Window turns world points into client pixels with
 * the device's view and projection, feeds them to the form's mouse handlers as clicks and hovers,
 * and renders until the shown move and the computer's reply are over. Each test gets a new window
 * in the opening position. The tests check a drawn pixel, a played move and its reply, a refused
 * move, the status line, the menu and the control box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Win2;
using Xunit;

public class GameFormTests
{
	// the game window, with its mouse handlers open to the tests
	internal class Window : GameForm
	{
		public Point At(float x, float y, float z)
		{
			Vector3 v = new Vector3(x, y, z);
			// View then projection, with no world matrix. TransformCoordinate divides by w, so X
			// and Y end in -1..1. X = Y = 0 lands at (Width/2, Height/2), and Y = 1 lands on pixel
			// row 0, because screen rows grow downward.
			v.TransformCoordinate(device.Transform.View);
			v.TransformCoordinate(device.Transform.Projection);
			return new Point((int) ((v.X + 1) * device.Viewport.Width / 2), (int) ((1 - v.Y) * device.Viewport.Height / 2));
		}

		public Point AtPiece(int col, int row)
		{
			ChessPiece p = board.board[col, row];
			return At(p.x, p.y, p.z);
		}

		public Point AtSquare(int col, int row)
		{
			// GetXZ gives the square's world x and z as the PointF's X and Y, and y = 0 is taken
			// as the board's plane.
			PointF xz = board.GetXZ(col, row);
			return At(xz.X, 0, xz.Y);
		}

		public void Click(Point p)
		{
			OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
		}

		public void Hover(Point p)
		{
			OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
		}

		// the user's move from square to square, and the computer's reply
		public void Move(int col, int row, int toCol, int toRow)
		{
			Click(AtPiece(col, row));
			Click(AtSquare(toCol, toRow));
			Play();
		}

		// renders until the move shown and the computer's reply are over
		public void Play()
		{
			// The do-while renders at least once and stops only when step is below zero and
			// thinker is null.
			do Render(); while(step >= 0 || thinker != null);
		}
	}

	Window game = NewWindow();

	// the game as the program builds it from the data files, in the opening position
	internal static Window NewWindow()
	{
		// The window reads its data files relative to the current directory, which is set to the
		// test assembly's folder.
		Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
		return new Window();
	}

	[Fact]
	public void RenderShowsTheBoardAndPiecesInTheWindow()
	{
		game.Show();
		game.Render();
		// DoEvents handles the messages from Show before the second Render, so the frame is drawn
		// into the visible window.
		Application.DoEvents();
		game.Render();
		// CopyFromScreen takes screen coordinates, so the client point over the red soldier at
		// (4,3) is converted first.
		Point p = game.PointToScreen(game.AtPiece(4, 3));
		using(Bitmap screen = new Bitmap(1, 1)) {
			using(Graphics g = Graphics.FromImage(screen)) g.CopyFromScreen(p, Point.Empty, new Size(1, 1));
			Assert.Equal(Color.FromArgb(200, 50, 50).ToArgb(), screen.GetPixel(0, 0).ToArgb());
		}
		game.Close();
	}

	[Fact]
	public void ClickingAPieceThenALegalSquareMovesItAndTheComputerAnswers()
	{
		ChessPiece soldier = game.board.board[4, 3];
		game.Click(game.AtPiece(4, 3));
		game.Click(game.AtSquare(4, 4));
		// The move is already animating after the second click, before any Render.
		Assert.True(game.board.isUserAnimate);
		game.Play();
		Assert.Same(soldier, game.board.board[4, 4]);
		Assert.False(soldier.isHide);
		Assert.Null(game.board.selectPiece);
		// compMove is the reply: its destination holds a black piece and its source is empty.
		moveFromTo reply = game.board.compMove;
		Assert.True(game.board.board[reply.toCol, reply.toRow].isBlk());
		Assert.Null(game.board.board[reply.fromCol, reply.fromRow]);
		Assert.False(game.board.turnOfComputer);
	}

	[Fact]
	public void ClickingASquareThePieceCannotReachLeavesTheBoard()
	{
		game.Click(game.AtPiece(4, 3));
		Assert.True(game.board.PieceClicked);
		// (3,4) is diagonal to the soldier, so the click drops the selection and starts no
		// thinker.
		game.Click(game.AtSquare(3, 4));
		Assert.False(game.board.PieceClicked);
		Assert.NotNull(game.board.board[4, 3]);
		Assert.Null(game.board.board[3, 4]);
		Assert.Null(game.thinker);
	}

	[Fact]
	public void StatusLineNamesThePieceUnderTheCursorTheScoresAndTheWinner()
	{
		game.Hover(game.AtPiece(1, 0));
		// The status starts with the scores and ends with the piece name under the cursor; the
		// computer's turn and then a finished game replace that ending.
		Assert.StartsWith("Red 0 : 0 Black   0:0", game.Status());
		Assert.EndsWith("HORSE", game.Status());
		game.board.turnOfComputer = true;
		Assert.EndsWith("Thinking...", game.Status());
		game.board.gameOver = game.board.computerWin = true;
		Assert.EndsWith("Black wins", game.Status());
	}

	// the middle of the menu's line i, in MenuClass's font
	static Point Item(int i)
	{
		// The menu lines start at y = 30, each one font height tall. With a height of 40, Item(2)
		// would be (40, 150).
		int height = new System.Drawing.Font("Arial", 24, FontStyle.Bold | FontStyle.Italic).Height;
		return new Point(40, 30 + i * height + height / 2);
	}

	static readonly Point FirstItem = Item(0), Board = Item(2);

	[Fact]
	public void MenuRunsItsCommandsAndOpensItsSubmenu()
	{
		game.Click(game.AtPiece(4, 3));
		// A click on a menu line while a piece is selected keeps the selection and opens a
		// submenu.
		game.Click(Board);
		Assert.True(game.board.PieceClicked);	// the menu click is not a board click
		Assert.NotSame(game.topMenu, game.menu);
		game.Click(FirstItem);	// Change Tile
		Assert.Same(game.topMenu, game.menu);
		game.Click(game.AtSquare(4, 4));
		game.Play();
		game.Move(0, 3, 0, 4);
		game.Click(Item(1));	// Take Back
		Assert.True(game.board.board[4, 4].isRed());
		Assert.NotNull(game.board.board[0, 3]);
		Assert.Null(game.board.board[0, 4]);
		game.Click(FirstItem);	// New Game
		Assert.NotNull(game.board.board[4, 3]);
		Assert.Equal(0, game.board.board.movingCnt);
	}

	[Fact]
	public void ControlBoxHidesTheMenuAndClosesTheWindow()
	{
		// Client pixels of the hide and close buttons at the window's top right.
		Point hide = new Point(715, 12), close = new Point(755, 12);
		game.Click(hide);
		Assert.False(game.menuOn);
		// While the menu is hidden, a click on the Board line opens no submenu.
		game.Click(Board);
		Assert.Same(game.topMenu, game.menu);
		game.Click(hide);
		Assert.True(game.menuOn);
		game.Click(Board);
		Assert.NotSame(game.topMenu, game.menu);
		// The window is shown first, so the close click acts on a created window and Created turns
		// false.
		game.Show();
		game.Click(close);
		Assert.False(game.Created);
	}
}
