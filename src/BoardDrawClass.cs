/*
 * Draws a 3D board with Direct3D, texturing each square with a slice of a tile bitmap and drawing
 * pieces as meshes, and also holds the game state and a computer opponent. The constructor loads
 * meshes, tile textures and piece bitmaps. NewGame then builds the black and red piece lists and a
 * BoardClass over them. User picks arrive as rays in TouchAt, which sets touchCol/touchRow or
 * toCol/toRow. userMove and computerMove then hide the moving and captured pieces and update the
 * board through those shared coordinates. DoMove records snapshots that DoTakeBack rolls back, and
 * findBestMove runs a depth-limited min/max search for black over copied boards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Threading;
using System.IO;

namespace Win2
{

	/// <summary>
	/// Capture points added to humanScore and compScore through getScore; for example, taking a
	/// horse adds 80. CARRIAGE times 10 is also passed as the carriage's numeric argument in
	/// initAllPieces.
	/// </summary>
	public enum ChessScore
	{
		CARRIAGE = 100,
		HORSE = 80,
		PAO = 60,
		ELEPHANT = 70,
		GUARD = 30,
		SOLDIER = 5,
		KING = 250
	}

	public class BoardDrawClass
	{
		/// <summary>
		/// Tile bitmaps are sliced as 512x512, so each square's slice is 512/9 ≈ 56.9 by 512/10 =
		/// 51.2 pixels.
		/// </summary>
		static int BM_Width = 512;
		static int BM_Height = 512;
		private readonly int width; 
		private readonly int height;
		/// <summary>
		/// Offsets that center the grid on the origin, with squares 6 units apart; for width 9,
		/// centerx = 9*6/2-3 = 24, so column 0 sits at x = -24 and column 8 at x = +24.
		/// </summary>
		public float centerx=0;
		public float centerz=0;
		public Device device; 

		private float BM_WSize = BM_Width/9f;
		private float BM_HSize = BM_Height/10f;

		public bool SquareClicked =false;
		/// <summary>
		/// Once PieceClicked is set, TouchAt looks for a target square instead of a red piece, and
		/// DrawBoardSurface highlights toCol/toRow.
		/// </summary>
		public bool PieceClicked = false;

		public MeshedChessPiece selectPiece = null;
		public MeshedChessPiece oppPiece = null;

		/// <summary>
		/// Indices 0-6 are black faces and 7-13 are red faces, in the order of the names in
		/// LoadAllPieceBmps.
		/// </summary>
		Bitmap[] bitmaps= new Bitmap[14];
		public BoardClass board;


		ChessList blkPieces;
		ChessList redPieces;

		public bool turnOfComputer = false;

		public bool isUserAnimate = false;

		public bool gameOver = false;
		public bool computerWin = false;
		/// <summary>
		/// History of snapshots; each Move holds the piece lists as they stood after a move.
		/// </summary>
		MoveList moves;
		/// <summary>
		/// Position in tilelist of the next tile to apply; ChangeTile wraps it around.
		/// </summary>
		private int tile_num=0;
		private string[] tilelist =null;

		/// <summary>
		/// Source and target squares shared by TouchAt, userMove, computerMove, DoMove, ResetVars
		/// and the square highlight.
		/// </summary>
		public int fromCol, fromRow;
		public int toCol,toRow;

		public int touchCol, touchRow;

		public int compScore = 0;
		public int humanScore = 0;

		/// <summary>
		/// Applies the current tile and then advances the index cyclically; with three tiles,
		/// successive calls use 0, 1, 2, 0, and so on. The application exits if the file no longer
		/// exists.
		/// </summary>
		public void ChangeTile()
		{
			if(!(new FileInfo(tilelist[tile_num]).Exists))
			{
				Application.Exit();
			}
			CreateTile(tilelist[tile_num]);
			tile_num = (tile_num+1)%tilelist.Length;
		}

		/// <summary>
		/// Slices the tile image into one texture per square; image row j goes to board row 9-j, so
		/// the top slice textures row 9, the black back row.
		/// </summary>
		public void CreateTile(string tfile)
		{
			Bitmap TileMap = null;
			try
			{
				TileMap = new Bitmap(tfile);
			}
			catch
			{
				Application.Exit();
			}
			for(int i=0; i<width; i++)
			{
				for(int j=0; j<height; j++)
				{
					Bitmap bitmap = TileMap.Clone(new RectangleF(i*BM_WSize, j*BM_HSize, BM_WSize,BM_HSize), TileMap.PixelFormat);
					tex_array[i,9-j] = new
						Texture(device,bitmap,Usage.SoftwareProcessing,Pool.Managed);
				}
			}
		}

		/// <summary>
		/// One texture per square, indexed [column, row]; allocated in the constructor before any
		/// tile is applied.
		/// </summary>
		Texture[,] tex_array;

		/// <summary>
		/// Pieces must exist before BoardClass is built over them, and board must be assigned
		/// before ResetVars, which reads it.
		/// </summary>
		public void NewGame()
		{
			turnOfComputer = false;
			gameOver = false;
			computerWin = false;

			blkPieces = new ChessList();
			redPieces = new ChessList();
			initAllPieces();

			board = new BoardClass(width,height,blkPieces,redPieces);
			StartTime = DateTime.Now;
			compScore = 0;
			humanScore = 0;


			moves = new MoveList();
			ResetVars();
		}

		/// <summary>
		/// Restores the second-to-last snapshot, the state before the latest move, and drops the
		/// last entry; with MoveCount 3 it restores moves[1] and removes moves[2]. With one or no
		/// entries it starts a new game instead.
		/// </summary>
		public void DoTakeBack()
		{
			if(moves.MoveCount>1)
			{
				blkPieces = new ChessList(((Move)moves[moves.MoveCount-2]).blkpieces);
				redPieces = new ChessList(((Move)moves[moves.MoveCount-2]).redpieces);
				foreach(ChessPiece p in blkPieces)
				{
					p.isHide = false;
					p.setXY();
				}
				foreach(ChessPiece p in redPieces)
				{
					p.isHide = false;
					p.setXY();
				}
				moves.removeElement(moves[moves.MoveCount-1]);
				board = new BoardClass(width,height,blkPieces,redPieces);
				ResetVars();
			}
			else
			{
				NewGame();
			}

		}

		/// <summary>
		/// Returns -1 when input is ignored or nothing is hit, 0 when a red piece takes focus
		/// (moving focus off the previous one), 1 for an empty target square and 2 for an occupied
		/// one; the first hit in column-major order wins.
		/// </summary>
		public int TouchAt(Vector3 V0, Vector3 V)
		{
			if(turnOfComputer || gameOver)
				return -1;

			if(!PieceClicked)
			{
				for(int i=0; i<width; i++)
				{
					for(int j=0; j<height; j++)
					{
						if(board[i,j]!=null && board[i,j].isRed() && board[i,j].Intersect(V0,V))
						{
							if(board[touchCol,touchRow]!=null)
								board[touchCol,touchRow].isFocusOn = false;
							touchCol = i;
							touchRow = j;
							board[i,j].isFocusOn = true;
							return 0;
						}
					}
				}
			}
			else
			{
				for(int i=0; i<width; i++)
				{
					for(int j=0; j<height; j++)
					{
						if(IntersectSquare(V0,V,i,j))
						{
							toCol = i;
							toRow = j;
							if(board[i,j]!=null)
								return 2;
							return 1;
						}
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// tex_array and device must be set before SetupDrawBoard, because ChangeTile writes
		/// textures with that device into the array.
		/// </summary>
		public BoardDrawClass(int width,int height,Device device)
		{
			this.width = width;
			this.height = height;
			centerx = this.width*6f/2f-3f;
			centerz = this.height*6f/2f-3f;

			this.device = device;
			tex_array = new Texture[width,height];

			SetupDrawBoard();
			NewGame();
		}

		/// <summary>
		/// Relative to the working directory.
		/// </summary>
		string XfileDir = "Xfiles/";
		string tilesDir = "Tiles/";

		/// <summary>
		/// The order of the names fixes the bitmap indices that initAllPieces relies on.
		/// </summary>
		private void LoadAllPieceBmps()
		{
			string[] names = { 
					"jiu1",
					"ma1",
					"pao1",
					"xiang1",
					"shi1",
					"bing1",
				"general1",
				"jiu2",
				"ma2",
				"pao2",
				"xiang2",
				"shi2",
				"bing2",
				"general2"

			};

			for (int i = 0; i<bitmaps.Length; i++)
			{
				bitmaps[i] = (Bitmap) System.Drawing.Image.FromFile("bitmaps/" + names[i] + ".bmp" );
			}
		}

		MeshClass SquareMesh=null;
		MeshClass PieceMesh=null;

		/// <summary>
		/// Meshes and bitmaps are loaded here, before the constructor calls NewGame, which builds
		/// pieces from them.
		/// </summary>
		private void SetupDrawBoard()
		{
			PieceMesh = new MeshClass(device,XfileDir+"chess_piece2.x");
			SquareMesh = new MeshClass(device,XfileDir+"chess_square1.x");

			tilelist = Directory.GetFiles(tilesDir,"*.bmp");
			ChangeTile();

			LoadAllPieceBmps();   // Load bitmaps 

		}



		/// <summary>
		/// Black (flag true) starts on rows 6-9 and red (flag false) on rows 0-3. The numeric
		/// argument differs by type, with 10000000 for kings and 200 for the middle soldier against
		/// 120 for the others.
		/// </summary>
		public void initAllPieces()
		{

			// Black Pieces
			blkPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[0],ChessType.CARRIAGE,0,9,(int)ChessScore.CARRIAGE*10, true,this));

			blkPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[0],ChessType.CARRIAGE,8,9,(int)ChessScore.CARRIAGE*10, true,this));

			blkPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[1],ChessType.HORSE,1,9,650, true,this));

			blkPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[1],ChessType.HORSE,7,9,650, true,this));

			blkPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[2],ChessType.PAO,1,7,700, true,this));

			blkPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[2],ChessType.PAO,7,7,700, true,this));

			blkPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[3],ChessType.ELEPHANT,2,9,180, true,this));

			blkPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[3],ChessType.ELEPHANT,6,9,180, true,this));

			blkPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[4],ChessType.GUARD,3,9,200, true,this));

			blkPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[4],ChessType.GUARD,5,9,200, true,this));

			blkPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[6],ChessType.KING,4,9,10000000, true,this));


			blkPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[5],ChessType.SOLDIER,0,6,120, true,this));

			blkPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[5],ChessType.SOLDIER,2,6,120, true,this));

			blkPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[5],ChessType.SOLDIER,4,6,200, true,this));

			blkPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[5],ChessType.SOLDIER,6,6,120, true,this));
			blkPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[5],ChessType.SOLDIER,8,6,120, true,this));


			// Red Pieces
			redPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[7],ChessType.CARRIAGE,0,0,(int)ChessScore.CARRIAGE*10, false,this));

			redPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[7],ChessType.CARRIAGE,8,0,(int)ChessScore.CARRIAGE*10, false,this));

			redPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[8],ChessType.HORSE,1,0,650, false,this));

			redPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[8],ChessType.HORSE,7,0,650, false,this));

			redPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[9],ChessType.PAO,1,2,700, false,this));

			redPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[9],ChessType.PAO,7,2,700, false,this));

			redPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[10],ChessType.ELEPHANT,2,0,180, false,this));

			redPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[10],ChessType.ELEPHANT,6,0,180, false,this));

			redPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[11],ChessType.GUARD,3,0,200, false,this));

			redPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[11],ChessType.GUARD,5,0,200, false,this));

			redPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[13],ChessType.KING,4,0,10000000, false,this));

			redPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[12],ChessType.SOLDIER,0,3,120, false,this));

			redPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[12],ChessType.SOLDIER,2,3,120, false,this));

			redPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[12],ChessType.SOLDIER,4,3,200, false,this));

			redPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[12],ChessType.SOLDIER,6,3,120, false,this));

			redPieces.addElement( new MeshedChessPiece(
				device, PieceMesh, bitmaps[12],ChessType.SOLDIER,8,3,120, false,this));

		}

		/// <summary>
		/// World x/z of a square's center; on a 9x10 board, (4,0) maps to (24-24, 0-27) = (0,-27).
		/// </summary>
		public PointF GetXZ(int i, int j)
		{
			return new PointF(i*6-centerx, j*6-centerz);

		}

		public void Draw()
		{
			DrawBoardSurface();
			DrawPieces();
		}

		public bool isDebug=false;
		/// <summary>
		/// While a piece is selected, the target square gets a diffuse colour with alpha 128, red
		/// 128, green 128 and blue 0; every other square uses the square mesh's own material.
		/// </summary>
		private void DrawBoardSurface()
		{
			for(int i=0; i<width; i++)
			{
				for(int j=0; j<height; j++)
				{
					device.Transform.World = Matrix.Translation(i*6-centerx,0,j*6-centerz);
					if(PieceClicked && i==toCol && j==toRow)
					{
						Material m = new Material();
						m.Diffuse = Color.FromArgb(128,128, 128,0);
						device.Material = m;
					}
					else
					{
						device.Material = SquareMesh.meshMaterials[0];
					}
					DrawSurfaceSquare(i,j);
				}
			}
		}

		/// <summary>
		/// Draws one textured square at height 1.001 using the texture sliced for that square.
		/// </summary>
		void DrawSurfaceSquare(int W, int H)
		{
			device.Transform.World = Matrix.Translation(W*6-centerx, 1.001f, H*6-centerz);
			device.SetTexture(0,tex_array[W,H]);
			SquareMesh.mesh.DrawSubset(0);
		}

		/// <summary>
		/// Hidden pieces are skipped, which removes moving and captured pieces from the board while
		/// their copies are handled elsewhere.
		/// </summary>
		void DrawPieces()
		{
			for(int i=0; i<width; i++)
			{
				for(int j=0; j<height; j++)
				{
					if(board[i,j]!=null && !board[i,j].isHide )
						board[i,j].Draw();
				}
			}
		}

		/// <summary>
		/// Moves the ray into the square's local space by the inverse of its translation, then
		/// tests it against PieceMesh; any hit counts. Vector3 is a struct, so the caller's ray is
		/// not changed.
		/// </summary>
		bool IntersectSquare(Vector3 V0,Vector3 V,int i,int j)
		{
			IntersectInformation info_NearestHit = new IntersectInformation();
			IntersectInformation[] info_AllHits = new IntersectInformation[4];

			Matrix t = Matrix.Translation(-i*6+centerx, 0, -j*6+centerz);
			V0.TransformCoordinate(t);
			V.TransformNormal(t);

			PieceMesh.mesh.Intersect(V0, V, out info_NearestHit, out info_AllHits);
			if(info_AllHits.Length>0)
				return true;
			else return false;
		}

		public void incMovingCnt()
		{
			board.incMovingCnt();
		}
		/// <summary>
		/// Unhides the pieces at the source and target squares and recomputes their positions.
		/// </summary>
		public void setSelectOn()
		{
			if(board[fromCol,fromRow]!=null)
			{
				board[fromCol,fromRow].isHide = false;
				board[fromCol,fromRow].setXY();
			}
			if(board[toCol,toRow]!=null)
			{
				board[toCol,toRow].isHide = false;
				board[toCol,toRow].setXY();
			}

		}

		/// <summary>
		/// Validates against the piece on the source square and remembers what stands on the
		/// target, or null, in oppPiece.
		/// </summary>
		public bool isValidMove(int Col, int Row)
		{
			if(board.isValidMove(board[fromCol,fromRow],Col,Row))
			{
				oppPiece = board[Col,Row];
				return true;
			}
			else
			{
				oppPiece = null;
				return false;
			}
		}

		/// <summary>
		/// UNDEFINED, or any unlisted type, scores 0.
		/// </summary>
		public ChessScore getScore(ChessType type)
		{
			switch(type)
			{
				case ChessType.CARRIAGE: return ChessScore.CARRIAGE;
				case ChessType.ELEPHANT:return ChessScore.ELEPHANT;
				case ChessType.GUARD:return ChessScore.GUARD;
				case ChessType.HORSE:return ChessScore.HORSE;
				case ChessType.KING:return ChessScore.KING;
				case ChessType.PAO:return ChessScore.PAO;
				case ChessType.SOLDIER:return ChessScore.SOLDIER;
			}
			return (ChessScore)0;
		}
		/// <summary>
		/// Re-validates before applying; the applied move is then saved as a snapshot numbered
		/// Count+1, which DoTakeBack later uses.
		/// </summary>
		public void DoMove()
		{
			moveFromTo from_to = new moveFromTo(fromCol, fromRow, toCol, toRow);
			if(board.isValidMove(board[fromCol,fromRow],toCol,toRow))
			{
				board.evaluationNmove(from_to,true);
				selectPiece.setXY();
				board.incMovingCnt();
				moves.addElement(new Move(moves.Count+1,blkPieces,redPieces));
			}
		}

		/// <summary>
		/// Clears the focus on the source and target squares, so board must already be built.
		/// </summary>
		public void ResetVars()
		{
			selectPiece = null;
			oppPiece = null;
			PieceClicked = false;
			SquareClicked = false;
			if(board[fromCol,fromRow]!=null)
				board[fromCol,fromRow].isFocusOn = false;
			if(board[toCol,toRow]!=null)
				board[toCol,toRow].isFocusOn = false;
			isUserAnimate = false;
			isDebug = false;
		}

		/// <summary>
		/// Copies are taken before the board changes, so selectPiece and oppPiece keep their
		/// pre-move state. Capturing the red player's opposing king ends the game as a human win.
		/// </summary>
		public void userMove()
		{
			selectPiece = (MeshedChessPiece)(board[fromCol,fromRow].GetCopy());
			if(board[toCol,toRow]!=null)
			{
				oppPiece = (MeshedChessPiece)(board[toCol,toRow].GetCopy());
				board[toCol,toRow].isHide = true; // for redraw all pieces
				humanScore += (int)getScore(oppPiece.type);
			}
			moveFromTo from_to = new moveFromTo(fromCol, fromRow, toCol, toRow);

			if(oppPiece!=null && oppPiece.type == (ChessType.KING))
			{
				gameOver = true;
				computerWin = false;
				turnOfComputer = false;
			}

			board[fromCol,fromRow].setXY();
			board[fromCol,fromRow].isHide = true;
			board.evaluationNmove(from_to,true);

		}


		public DateTime StartTime;

		/// <summary>
		/// Runs the search, then spins while isUserAnimate is true before copying the chosen move
		/// into the shared coordinates. It adds the captured type's points to compScore, and taking
		/// the king ends the game as a computer win.
		/// </summary>
		public void computerMove()
		{
			if(gameOver)
				return;

			turnOfComputer = true;
			compMove = findBestMove();

			do {} while(isUserAnimate);



			selectPiece = (MeshedChessPiece)(board[compMove.fromCol,compMove.fromRow].GetCopy());
			fromCol = compMove.fromCol;
			fromRow = compMove.fromRow;
			toCol = compMove.toCol;
			toRow = compMove.toRow;

			ChessPiece chTo = board[compMove.toCol,compMove.toRow];
			if(chTo != null)
			{
				compScore += (int)getScore(chTo.type);
				oppPiece  = (MeshedChessPiece)(chTo.GetCopy());
				chTo.isHide = true;
			}
			if(chTo != null && chTo.type == ChessType.KING)
			{
				gameOver = true;
				computerWin = true;
			}
			board[compMove.fromCol,compMove.fromRow].isHide = true;

			turnOfComputer = false;

		}

		public moveFromTo compMove;

		/// <summary>
		/// Tries every black move and scores each with minMove at ply 1. It keeps the first
		/// strictly highest score, and the best score so far is passed down as the cut-off bound.
		/// If black has no moves, the default move is returned.
		/// </summary>
		public moveFromTo findBestMove()
		{
			int bestValue = -1879048192;
			int value = 0;
			int mark_parent = -1879048192; // 부모 level에서의 minMove 값의 최대값
			moveFromTo bestMove=new moveFromTo();	//default constructor; default set to (0,0) 

			ChessList mySide = blkPieces;
			ChessPiece myPiece;
			ChessList squaresIcanMove;

			for(int i=0; i<mySide.Count; i++)
			{
				myPiece = (ChessPiece)mySide[i];
				squaresIcanMove = board.findValidMoves(myPiece);
				for(int j=0; j<squaresIcanMove.Count; j++)
				{
					Thread.Sleep(1);
					moveFromTo theMove = (moveFromTo) squaresIcanMove[j];
					value = minMove(blkPieces,redPieces,theMove,1,0,mark_parent);
					if(value > bestValue)
					{
						mark_parent = value;
						bestValue = value;
						bestMove.copyFrom(theMove); 
					}
				}
			}
			return bestMove;
		}

		/// <summary>
		/// Applies black's move on copied lists, then scores red's replies. Plies 1 and 2 recurse
		/// into maxMove, while ply 3 evaluates leaves without applying them: markParent +
		/// markPosition - evaluation, so 0 + 50 - 30 gives 20. The minimum is kept, and the search
		/// stops once it is at or below alphaP. A result below -1000000 is returned at once.
		/// </summary>
		public int minMove(ChessList blkSide, ChessList redSide, moveFromTo theMove, int ply, int markParent, int alphaP)
		{
			ChessList newBlkSide = new ChessList(blkSide);
			ChessList newRedSide = new ChessList(redSide);

			BoardClass nBoard = new BoardClass(width,height,newBlkSide,newRedSide);

			int markPosition = 0;

			int value = 1879048192;

			int mark_parent = 1879048192; // 부모 level에서의 minMove 값의 최소값

			int minValue = 0;

			markPosition = nBoard.evaluationNmove(theMove,true);
			if(markPosition < -1000000)
				return markPosition;

			ChessPiece theOppPiece;
			ChessList squaresIcanMove;

			for(int i=0; i<newRedSide.Count; i++)
			{
				theOppPiece = (ChessPiece)newRedSide[i];
				squaresIcanMove = nBoard.findValidMoves(theOppPiece);
				for(int j=0; j<squaresIcanMove.Count; j++)
				{
					moveFromTo mft = (moveFromTo) squaresIcanMove[j];
					if(ply>=3)
					{
						value = Math.Min(value, markParent+markPosition-nBoard.evaluationNmove(mft,false));
						if(value <= alphaP)	 // alphaP가 MaxValue가 되기 전에 return value;
							return value;
					}
					else
					{
						minValue = maxMove(newBlkSide,newRedSide,mft,ply+1, markParent+markPosition,mark_parent);
						if(minValue <= alphaP)	// alpha cut-off in its parent node
						{							  
							value = minValue;
							break;
						}
						if(minValue < value)
						{
							value = minValue;		// 다음 단계에서 min 값
							mark_parent = minValue;	// 현재 단계에서의 min 값(부모 단계에서 cut off하기 위해
						}
					}
				}
			}
			newRedSide = null;
			newBlkSide = null;
			return value;
		}
		/// <summary>
		/// Mirror of minMove for black's replies: the running score is markParent - markPosition, a
		/// ply-3 leaf adds its evaluation, and the maximum is kept. It stops once that maximum
		/// reaches betaP, and a result above 1000000 is returned at once.
		/// </summary>
		public int maxMove(ChessList blkSide, ChessList redSide, moveFromTo theMove, int ply, int markParent, int betaP)
		{
			ChessList newBlkSide = new ChessList(blkSide);
			ChessList newRedSide = new ChessList(redSide);

			BoardClass nBoard = new BoardClass(width,height,newBlkSide,newRedSide);

			int markPosition = 0;

			int value = -1879048192;

			int mark_parent = -1879048192; // 부모 level에서의 minMove 값의 최대값

			int maxValue = 0;

			markPosition = nBoard.evaluationNmove(theMove,true);
			if(markPosition > 1000000)
				return markPosition;

			ChessList squaresIcanMove;
			ChessPiece thePiece;

			for(int i=0; i<newBlkSide.Count; i++)
			{
				thePiece = (ChessPiece)newBlkSide[i];
				squaresIcanMove = nBoard.findValidMoves(thePiece);
				for(int j=0; j<squaresIcanMove.Count; j++)
				{
					moveFromTo mft = (moveFromTo) squaresIcanMove[j];
					if(ply>=3)
					{
						value = Math.Max(value, markParent-markPosition+nBoard.evaluationNmove(mft,false));
						if(value >= betaP)// betaP가 MinValue가 되기 전에 return value;
							return value;
					}
					else
					{
						maxValue = minMove(newBlkSide,newRedSide,mft,ply+1, markParent-markPosition,mark_parent);
						if(maxValue >= betaP)
						{
							value = maxValue; 						
							break;
						}
						if(maxValue > value)
						{
							mark_parent = maxValue;
							value = maxValue; 						
						}
					}
				}
			}
			newBlkSide = null;
			newRedSide =null;
			return value;
		}




	}
}
