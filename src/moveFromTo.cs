/*
 * Holds one move as source and destination column and row; copyFrom overwrites all four fields
 * from another move.
 */
namespace Win2
{
	public class moveFromTo
	{
		public int fromCol, fromRow, toCol, toRow;

		public moveFromTo()
		{
		}

		public moveFromTo(int fromCol, int fromRow, int toCol, int toRow)
		{
			this.fromCol = fromCol;
			this.fromRow = fromRow;
			this.toCol = toCol;
			this.toRow = toRow;
		}

		public void copyFrom(moveFromTo aMove)
		{
			fromCol = aMove.fromCol;
			fromRow = aMove.fromRow;
			toCol = aMove.toCol;
			toRow = aMove.toRow;
		}
	}
}
