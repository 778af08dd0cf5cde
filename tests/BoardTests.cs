/*
 * Checks BoardClass's Xiangqi rules on the opening position of a new game window, where red holds
 * rows 0 to 4 and black rows 5 to 9 of the nine columns. Can asks isValidMove. Put makes a move
 * through evaluationNmove, and the tests use it even for moves no piece could make, such as a
 * soldier from (0,3) to (1,5), to build the positions they need. Later tests count generated
 * moves, weigh and make captures, pick a piece with a downward ray through TouchAt, and take moves
 * back after moves played by clicks.
 */
using Microsoft.DirectX;
using Win2;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BoardTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test starts from its own opening position.
	/// </summary>
	BoardClass b = GameFormTests.NewWindow().board.board;

	bool Can(int col, int row, int toCol, int toRow)
	{
		return b.isValidMove(b[col, row], toCol, toRow);
	}

	void Put(int col, int row, int toCol, int toRow)
	{
		// With true the move is made on the board, not only scored.
		b.evaluationNmove(new moveFromTo(col, row, toCol, toRow), true);
	}

	[Fact]
	public void CarriageAndPaoNeedTheLineAsTheirRulesSay()
	{
		Assert.True(Can(0, 0, 0, 2));
		Assert.False(Can(0, 0, 0, 4));	// own soldier between
		Assert.False(Can(0, 0, 1, 1));
		Assert.True(Can(1, 2, 1, 5));
		Assert.True(Can(1, 2, 1, 9));	// captures over the black pao
		Assert.False(Can(1, 2, 1, 7));	// capture without a screen
		Assert.False(Can(1, 2, 1, 8));	// a move over a screen
		// This puts a second piece between the pao and the black horse, in the line the pao needs.
		Put(0, 3, 1, 5);
		Assert.False(Can(1, 2, 1, 9));	// two screens
	}

	[Fact]
	public void HorseAndElephantAreStoppedByTheBlockingPoint()
	{
		Assert.True(Can(1, 0, 2, 2));
		Assert.False(Can(1, 0, 3, 1));	// leg at (2,0)
		Assert.True(Can(2, 0, 4, 2));
		// The guard is pushed straight onto (3,1), the point halfway along the elephant's diagonal
		// to (4,2).
		Put(3, 0, 3, 1);
		Assert.False(Can(2, 0, 4, 2));	// eye at (3,1)
		// At (2,4) the elephant stands on red's last row, so (4,6) lies across the river.
		Put(2, 0, 2, 4);
		Assert.False(Can(2, 4, 4, 6));	// over the river
		Assert.True(Can(2, 9, 4, 7));
		Put(2, 9, 2, 5);
		Assert.False(Can(2, 5, 4, 3));
	}

	[Fact]
	public void GuardsAndKingStayInThePalace()
	{
		Assert.True(Can(3, 0, 4, 1));
		Assert.False(Can(3, 0, 2, 1));
		Assert.True(Can(4, 0, 4, 1));
		Assert.False(Can(4, 0, 4, 2));
		Put(3, 0, 4, 2);
		// The guard is at (4,2) inside the palace, and (3,3) is one row past it.
		Assert.False(Can(4, 2, 3, 3));
		Put(4, 0, 3, 2);
		Assert.False(Can(3, 2, 2, 2));
		Assert.False(Can(3, 2, 3, 3));
		Assert.True(Can(5, 9, 4, 8));
		Put(4, 9, 4, 7);
		Assert.True(Can(4, 7, 3, 7));
		// (4,7) is inside black's palace, but (4,6) is outside it.
		Assert.False(Can(4, 7, 4, 6));
	}

	[Fact]
	public void SoldiersGoForwardAndSidewaysOnlyOverTheRiver()
	{
		Assert.True(Can(0, 3, 0, 4));
		Assert.False(Can(0, 3, 0, 2));
		Assert.False(Can(2, 3, 1, 3));
		Assert.True(Can(0, 6, 0, 5));
		Assert.False(Can(0, 6, 0, 7));
		Assert.False(Can(0, 6, 1, 6));
		// At (2,5) the red soldier has crossed the river, so it may now step sideways; black's
		// soldier at (4,4) may too, but never backwards.
		Put(2, 3, 2, 5);
		Assert.True(Can(2, 5, 1, 5));
		Put(4, 6, 4, 4);
		Assert.True(Can(4, 4, 3, 4));
		Assert.False(Can(4, 4, 4, 5));
	}

	[Fact]
	public void OpeningPositionHas44MovesASide()
	{
		int red = 0, black = 0;
		for(int col=0; col<9; col++)
			for(int row=0; row<10; row++)
				if(b[col, row] != null) {
					int n = b.findValidMoves(b[col, row]).Count;
					if(b[col, row].isRed()) red += n; else black += n;
				}
		Assert.Equal(44, red);
		Assert.Equal(44, black);
		// Pao at (1,2): up (1,3) to (1,6) is 4, plus the capture at (1,9) over (1,7) is 5; down to
		// (1,1) is 1; left to (0,2) is 1; right (2,2) to (6,2) is 5, stopped by the other pao;
		// 4+1+1+1+5 = 12.
		Assert.Equal(12, b.findValidMoves(b[1, 2]).Count);
	}

	[Fact]
	public void CaptureScoresTheTakenPieceAndTakesItFromItsSide()
	{
		ChessList blk = new ChessList(), red = new ChessList();
		for(int col=0; col<9; col++)
			for(int row=0; row<10; row++)
				if(b[col, row] != null)
					(b[col, row].isBlk() ? blk : red).addElement(b[col, row]);
		// The board is built from lists of its own, so blk counts the black pieces this board
		// holds.
		BoardClass board = new BoardClass(9, 10, blk, red);
		ChessPiece horse = board[1, 9];
		ChessPiece pao = board[1, 2];
		int value = pao.Value;

		// With false the move is only scored: 20 for the pao to the centre column, 650 for taking
		// the horse.
		Assert.Equal(20, board.evaluationNmove(new moveFromTo(1, 2, 4, 2), false));
		Assert.Equal(value, pao.Value);	// only weighed, not made
		Assert.Equal(650, board.evaluationNmove(new moveFromTo(1, 2, 1, 9), false));
		Assert.Same(horse, board[1, 9]);
		Assert.Equal(16, blk.Count);
		Assert.Equal(650, board.evaluationNmove(new moveFromTo(1, 2, 1, 9), true));
		Assert.Equal(15, blk.Count);
		foreach(ChessPiece p in blk)
			Assert.NotSame(horse, p);
		Assert.True(board[1, 9].isRed());
		Assert.Null(board[1, 2]);
	}

	[Fact]
	public void TouchAtPicksTheRedPieceUnderARayCastDown()
	{
		BoardDrawClass game = GameFormTests.NewWindow().board;
		ChessPiece horse = game.board[7, 0];
		Assert.Equal(0, game.TouchAt(new Vector3(horse.x, 50, horse.z), new Vector3(0, -1, 0)));
		Assert.Equal(7, game.touchCol);
		Assert.Equal(0, game.touchRow);
		Assert.True(horse.isFocusOn);
		ChessPiece black = game.board[7, 9];
		Assert.Equal(-1, game.TouchAt(new Vector3(black.x, 50, black.z), new Vector3(0, -1, 0)));
	}

	/// <summary>
	/// One character group per square, column by column: "." when empty, otherwise the piece's type
	/// name and whether it is black.
	/// </summary>
	static string Position(BoardClass board)
	{
		string s = "";
		for(int col=0; col<9; col++)
			for(int row=0; row<10; row++)
				s += board[col, row] == null ? "." : board[col, row].getTypeName() + board[col, row].isBlk();
		return s;
	}

	[Fact]
	public void TakeBackAfterTheGameWentOnRestoresThePositionBeforeTheLastMove()
	{
		GameFormTests.Window game = GameFormTests.NewWindow();
		// Move plays the user's move and the computer's reply, so before is the position after one
		// full turn.
		game.Move(4, 3, 4, 4);
		string before = Position(game.board.board);
		game.Move(0, 3, 0, 4);
		// Taking back undoes the last user move and its reply; the second round shows this works
		// again after more play.
		game.board.DoTakeBack();
		Assert.Equal(before, Position(game.board.board));
		game.Move(2, 3, 2, 4);
		game.board.DoTakeBack();
		Assert.Equal(before, Position(game.board.board));

		// removeAll on a list holding one move brings MoveCount back to 0.
		MoveList moves = new MoveList();
		moves.addElement(new Move(1, new ChessList(), new ChessList()));
		moves.removeAll();
		Assert.Equal(0, moves.MoveCount);
	}
}
