/*
 * Holds a piece's game data (type, side, board square, Value) and its 3-D draw position. A column
 * maps to x and a row to z, at 6 units per square, offset by the board centre.
 */
namespace Win2
{
	public class ChessPiece
	{
		private bool isBlack;
		public ChessType type;
		public int col, row, Value;
		public float x,y,z;
		public float centerx, centerz;
		public bool isFocusOn = false;
		public bool isHide = false;

		public ChessPiece(ChessType type, int col, int row, int Value, bool isBlack, BoardDrawClass board)
		{
			this.type = type;
			this.col = col;
			this.row = row;
			this.centerx = board.centerx;
			this.centerz = board.centerz;
			this.Value = Value;
			this.isBlack = isBlack;
			setXY();
			
		}

		public object GetCopy()
		{
			return this.MemberwiseClone();
		}

		public bool isBlk()
		{
			return isBlack;
		}

		public bool isRed()
		{
			return !isBlack;
		}

		public void MoveTo(int col, int row)
		{
			this.col = col;
			this.row = row;
		}


		public void setXY()
		{
			x = colToX(col);
			z = rowToY(row);
			y = 1.75f;
		}

		public void setXY(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public float colToX(int col)
		{
			// Example: column 0 maps to -centerx - 1, and each further column adds 6.
			return col * 6 - centerx - 1;
		}

		public float rowToY(int row)
		{
			return row * 6 - centerz + 1;
		}

		public string getTypeName()
		{
			// Relies on TypeNames.data being ordered by the ChessType integer values.
			return TypeNames.data[(int) type];	
		}
	}
}
