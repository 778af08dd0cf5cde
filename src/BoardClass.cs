/*
 * Holds a grid of pieces indexed by column and row, filled from the black and red piece lists, and
 * answers move questions for Chinese chess on a 9-column by 10-row board. isValidMove checks one
 * target square against the moving piece's rules. findValidMoves builds the move list for a piece,
 * mostly by trying candidate squares through isValidMove. evaluationNmove scores a move and, when
 * asked, applies it to the grid, the piece and the lists, keeping that shared state in step.
 * movingCnt counts moves made through incMovingCnt and feeds the scoring.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Win2
{
	public class BoardClass
	{
		/// <summary>
		/// Occupancy grid: null for an empty square, otherwise the piece standing on it; read and
		/// written through the indexer.
		/// </summary>
		MeshedChessPiece[,] pieces;
		/// <summary>
		/// These are the list objects the caller passed in, not copies; evaluationNmove removes
		/// captured pieces from them.
		/// </summary>
		ChessList blkPieces; 
		ChessList redPieces;
		/// <summary>
		/// Moves counted so far; evaluationNmove gives the horse opening bonus only while this is
		/// below 7.
		/// </summary>
		public int movingCnt = 0;

		/// <summary>
		/// col and row size the grid, while isValidMove assumes columns 0 to 8 and rows 0 to 9.
		/// Each piece is placed at its own col and row. Red pieces are placed after black, so a red
		/// piece overwrites a black one on a shared square.
		/// </summary>
		public BoardClass(int col, int row, ChessList blkPieces, ChessList redPieces)
		{
			this.blkPieces = blkPieces;
			this.redPieces = redPieces;
			pieces = new MeshedChessPiece[col, row];
			foreach(MeshedChessPiece aPiece in blkPieces)
			{
				this[aPiece.col, aPiece.row] = aPiece;
			}
			foreach(MeshedChessPiece aPiece in redPieces)
			{
				this[aPiece.col, aPiece.row] = aPiece;
			}
		}


		public MeshedChessPiece this[int i, int j] { 
			get { return pieces[i, j]; } 
			set { pieces[i, j] = value; } 
		}


		/// <summary>
		/// Black keeps to rows 5 to 9 and advances toward row 0; red keeps to rows 0 to 4 and
		/// advances toward row 9, with the river between rows 4 and 5. The bounds test runs before
		/// any indexer access, so callers may pass off-board squares. Staying put and landing on an
		/// own piece are rejected for every type.
		/// </summary>
		public bool isValidMove(ChessPiece movingFrom, int toCol, int toRow)
		{
			if ( toCol > 8 || toCol < 0 || toRow > 9 || toRow < 0 ) return false;

			ChessPiece moveTo = this[toCol, toRow];

			if (toCol == movingFrom.col && toRow == movingFrom.row) return false;	// don't move
			if ( moveTo != null && moveTo.isBlk() == movingFrom.isBlk()) return false;

			switch(movingFrom.type)
			{
				case ChessType.CARRIAGE:	//  車
					// Only squares strictly between the two ends are scanned, so the target may
					// hold an enemy, since own pieces were already rejected.
					if (toCol == movingFrom.col) {
						for(int i= Math.Min(toRow, movingFrom.row)+1; i < Math.Max(toRow, movingFrom.row); ++i) {
							if (this[toCol, i] != null) return false;
						}
						return true;
					} else if (toRow == movingFrom.row) {
						for(int i= Math.Min(toCol, movingFrom.col)+1; i < Math.Max(toCol, movingFrom.col); ++i) {
							if (this[i, toRow] != null) return false;
						}
						return true;
					}
					else {
						return false;					
					}
				case ChessType.HORSE:	// 馬		
					{				
						int difCol = toCol - movingFrom.col;
						int difRow = toRow - movingFrom.row;
						// difCol/2 or difRow/2 turns a step of 2 into 1 to find the blocking leg
						// square. Example: from (1,9) to (2,7), difRow is -2, so the leg (1,8)
						// must be empty.
						return (Math.Abs(difCol) == 2 && Math.Abs(difRow) == 1 &&  this[movingFrom.col+(difCol/2), movingFrom.row]== null ||
							Math.Abs(difRow) == 2 && Math.Abs(difCol) == 1 &&  this[movingFrom.col, movingFrom.row + (difRow/2)] == null);
					}
				case ChessType.PAO:	// 包
					{
						// cnt counts the pieces standing between source and target along the line.
						int cnt = 0;		
						if (toCol != movingFrom.col && toRow != movingFrom.row) {
							return false;			
						}
						if (toCol ==  movingFrom.col) {
							for(int i= Math.Min(toRow, movingFrom.row)+1; i < Math.Max(toRow, movingFrom.row); ++i) {			
								if (this[toCol, i] != null) {
									++cnt;
								}
							}
						} else {
							for(int i= Math.Min(toCol, movingFrom.col)+1; i < Math.Max(toCol, movingFrom.col); ++i) {
								if (this[i, toRow] != null) {
									++cnt;
								}
							}
						}
						// A quiet move needs a clear line and an empty target; a capture needs
						// exactly one screen piece and an enemy on the target.
						return (cnt == 0 && moveTo == null || cnt == 1 && moveTo != null && moveTo.isBlk() != movingFrom.isBlk());
					}
				case ChessType.ELEPHANT:	// 象
					{
						int difCol = toCol - movingFrom.col;
						int difRow = toRow - movingFrom.row;
						// Moves two squares diagonally with an empty midpoint; black must land on
						// row 5 or above, red on row 4 or below.
						return (Math.Abs(difCol) == 2 && Math.Abs(difRow) == 2 &&  
							this[movingFrom.col+(difCol/2), movingFrom.row+(difRow/2)]== null &&
							(movingFrom.isBlk() && toRow >= 5 ||
							!movingFrom.isBlk() && !(toRow > 4))) ;
						// don't overstep river

					}
				case ChessType.GUARD:	// 士
					// One diagonal step within columns 3 to 5, and rows 7 to 9 for black or rows 0
					// to 2 for red.
					return (Math.Abs(toCol - movingFrom.col) == 1 && Math.Abs(toRow - movingFrom.row) == 1 
						&& toCol >= 3 && toCol <= 5
						&& (movingFrom.isBlk() && toRow >= 7 ||
						!movingFrom.isBlk() && !(toRow > 2)));

				case ChessType.SOLDIER:	// 兵
					// A forward step is accepted on any row. A sideways step is accepted only once
					// the target row is past the river: row 4 or below for black, row 5 or above
					// for red. No backward move is accepted.
					if ( movingFrom.isBlk()) {
						if (toCol == movingFrom.col && toRow == movingFrom.row - 1) {
							return true;
						} else {
							return (toRow <=4 && (toRow == movingFrom.row && 
								Math.Abs(toCol - movingFrom.col) == 1));
						}
					} else {
						if (toCol == movingFrom.col && toRow == movingFrom.row + 1) {
							return true;
						}else {
							return(toRow >= 5 && toRow == movingFrom.row && 
								Math.Abs(toCol - movingFrom.col) == 1);

						}

					}
				// Any type not listed above falls here: one orthogonal step inside the same area
				// the guard uses.
				default:	// KING
					return (Math.Abs(toCol - movingFrom.col) + Math.Abs(toRow - movingFrom.row) == 1 
						&& toCol >= 3 && toCol <= 5
						&& (movingFrom.isBlk() && toRow >= 7 ||
						!movingFrom.isBlk() && !(toRow > 2)));
			}
		}


		/// <summary>
		/// Returns a new ChessList of moveFromTo entries for pc on the current grid; the grid is
		/// only read.
		/// </summary>
		public ChessList findValidMoves(ChessPiece pc)
		{
			ChessList aList  = new ChessList();
			ChessPiece moveTo = null;

			switch(pc.type)
			{
				// Walks each of the four rays until the first occupied square. It adds every empty
				// square, and adds the blocker only if it is an enemy. The bounds come from the
				// loop limits, not from isValidMove.
				case ChessType.CARRIAGE:	//  車
					for(int i= pc.col+1; i <= 8; ++i) {
						if ( (moveTo = this[i, pc.row]) != null) {
							if (moveTo.isBlk() != pc.isBlk()) {
								aList.addElement(new moveFromTo(pc.col, pc.row, i, pc.row));
							}
							break;
						} else {
							aList.addElement(new moveFromTo(pc.col, pc.row, i, pc.row));
						}
					}		
					for(int i= pc.col-1; i >= 0; --i) {
						if ( (moveTo = this[i, pc.row]) != null) {
							if (moveTo.isBlk() != pc.isBlk()) {
								aList.addElement(new moveFromTo(pc.col, pc.row, i, pc.row));
							}
							break;
						} else {
							aList.addElement(new moveFromTo(pc.col, pc.row, i, pc.row));
						}
					}		
					for(int i= pc.row+1; i <= 9; ++i) {
						if ( (moveTo = this[pc.col, i]) != null) {
							if (moveTo.isBlk() != pc.isBlk()) {
								aList.addElement(new moveFromTo(pc.col, pc.row, pc.col, i));
							}
							break;
						} else {
							aList.addElement(new moveFromTo(pc.col, pc.row, pc.col, i));
						}
					}		
					for(int i= pc.row-1; i >= 0; --i) {
						if ( (moveTo = this[pc.col, i]) != null) {
							if (moveTo.isBlk() != pc.isBlk()) {
								aList.addElement(new moveFromTo(pc.col, pc.row, pc.col, i));
							}
							break;
						} else {
							aList.addElement(new moveFromTo(pc.col, pc.row, pc.col, i));
						}
					}		
					break;
		
				case ChessType.PAO:	// 包
					// Tries every other square of the row and of the column, leaving the screen
					// and capture rules to isValidMove.
					for(int i=0; i <= 8; ++i) {
						if (i != pc.col && isValidMove(pc, i, pc.row)) {
							aList.addElement(new moveFromTo(pc.col, pc.row, i, pc.row));
						}
					}
					for(int i=0; i <= 9; ++i) {
						if (i != pc.row && isValidMove(pc, pc.col, i)) {
							aList.addElement(new moveFromTo(pc.col, pc.row, pc.col, i));
						}
					}
					break;

				case ChessType.HORSE:	// 馬
					// These offsets and the ones below may leave the board; isValidMove rejects
					// them before indexing the grid.
					for(int i= -2; i <= 2; i += 4) {	// i = -2, 2
						for(int j= -1; j <= 1; j += 2) {	// j= -1, 1
							if (isValidMove(pc, pc.col + i, pc.row + j)) {
								aList.addElement(new moveFromTo(pc.col, pc.row, pc.col + i, pc.row + j));
							}
						}	
					}
					for(int i= -1; i <= 1; i += 2) {	// i = -1, 1
						for(int j= -2; j <= 2; j += 4) {	// j= -2, 2
							if (isValidMove(pc, pc.col + i, pc.row + j)) {
								aList.addElement(new moveFromTo(pc.col, pc.row, pc.col + i, pc.row + j));
							}
						}	
					}
					break;
				case ChessType.ELEPHANT:

					for(int i= -2; i <= 2; i += 4) {	// i = -2, 2
						for(int j= -2; j <= 2; j += 4) {	// j= -2, 2
							if (isValidMove(pc, pc.col + i, pc.row + j)) {
								aList.addElement(new moveFromTo(pc.col, pc.row, pc.col + i, pc.row + j));
							}
						}	
					}
					
					break;
				case ChessType.GUARD:	// 士
					for(int i= -1; i <= 1; i += 2) {	// i = -1, 1
						for(int j= -1; j <= 1; j += 2) {	// j= -1, 1
							if (isValidMove(pc, pc.col + i, pc.row + j)) {
								aList.addElement(new moveFromTo(pc.col, pc.row, pc.col + i, pc.row + j));
							}
					
						}	
					}
					break;
				case ChessType.SOLDIER:	// 兵
					// Tries the forward step first, then the two sideways squares; isValidMove
					// filters each one and applies the river rule.
					if(pc.isBlk()) {
						if(isValidMove(pc, pc.col, pc.row - 1)) {
							aList.addElement(new moveFromTo(pc.col, pc.row, pc.col, pc.row - 1));
						}
					} else if(isValidMove(pc, pc.col, pc.row + 1)) {
						aList.addElement(new moveFromTo(pc.col, pc.row, pc.col, pc.row + 1));
					}
					for(int i= -1; i <= 1; i += 2) {	// i = -1, 1
						if (isValidMove(pc, pc.col + i, pc.row)) {
							aList.addElement(new moveFromTo(pc.col, pc.row, pc.col + i, pc.row));
						}
					}

					break;
				default:	// KING
					for(int i= -1; i <= 1; i += 2) {	// i = -1, 1
						if (isValidMove(pc, pc.col + i, pc.row)) {
							aList.addElement(new moveFromTo(pc.col, pc.row, pc.col+i, pc.row));
						}
					}	

					for(int j= -1; j <= 1; j += 2) {	// j= -1, 1
						if (isValidMove(pc, pc.col, pc.row + j)) {
							aList.addElement(new moveFromTo(pc.col, pc.row, pc.col, pc.row + j));
						}
					}	
					break;
			}
			return aList;
		}


		/// <summary>
		/// Returns a heuristic score for moving the piece on the from square to the to square. With
		/// doMove false nothing changes. With doMove true the same bonuses are added to the mover's
		/// Value, a captured piece is removed from its list, and the grid and piece coordinates are
		/// updated. The from square must hold a piece, since toMove is dereferenced.
		/// </summary>
		public int evaluationNmove(moveFromTo aMove, bool doMove)
		{
			ChessPiece takenPiece = this[aMove.toCol, aMove.toRow];
			ChessPiece toMove = this[aMove.fromCol, aMove.fromRow];	// moving piece!
			int Score = 0;

			// **** for pao
			// go to the center of the board
			int whoseTurn = toMove.isBlk()?-1:1;

			// whoseTurn is -1 for black and 1 for red. A pao gets +20 for entering centre column 4
			// and -20 for leaving it; moves along that column score nothing.
			switch(toMove.type) {
				case ChessType.PAO:
					if(aMove.toCol == 4 && aMove.fromCol != 4) {
						if(doMove) toMove.Value += 20;
						Score += 20;
					} else if(aMove.fromCol == 4 && aMove.toCol != 4) {
						if(doMove) toMove.Value -= 20;
						Score -= 20;
					}
					break;
				case ChessType.HORSE:
					// Horse opening bonus, only for moves from row 9 to row 7 while movingCnt is
					// below 7: 9 per column of sideways shift, signed by side. Example: a black
					// horse from (1,9) to (2,7) scores 9 * -1 * 1 = -9.
					if(movingCnt <7 && aMove.fromRow == 9 && aMove.toRow == 7) {
						if(doMove) toMove.Value += 9 * whoseTurn * (aMove.toCol - aMove.fromCol);
						Score += 9 * whoseTurn * (aMove.toCol - toMove.col);

					} 
					break;
				case ChessType.SOLDIER:
					if(toMove.isBlk() && aMove.toCol == 0 &&
						!toMove.isBlk() && aMove.toCol == 9) {
						if(doMove) toMove.Value -=8;
						Score -= 8;
					}
						else {
						// Soldiers get 3 per column moved, so a sideways step scores 3 and a
						// forward step scores 0.
						if(doMove) toMove.Value += 3 * Math.Abs(aMove.toCol - aMove.fromCol);
						Score += 3 * Math.Abs(aMove.toCol-aMove.fromCol);
					}
					break;
				case ChessType.CARRIAGE:
					break;

			}

			// A capture adds the taken piece's Value to the score.
			if(takenPiece != null) {
				Score += takenPiece.Value;
				if(doMove) {
					if (takenPiece.isBlk()) {
						blkPieces.removeElement(takenPiece);
					} else {
						redPieces.removeElement(takenPiece);
					}
					
				}
			} 
			// The from square is cleared before the to square is written. MoveTo only changes col
			// and row, so the draw position x,y,z stays as it was until setXY is called.
			if(doMove) {
				this[aMove.fromCol, aMove.fromRow] = null;
				// The cast holds because toMove was read from the grid, which stores
				// MeshedChessPiece.
				this[aMove.toCol, aMove.toRow] = (MeshedChessPiece) toMove;
				toMove.MoveTo(aMove.toCol, aMove.toRow);
			}

			return Score;
		}

		public void incMovingCnt()
		{
			++movingCnt;
		}
	}
}
