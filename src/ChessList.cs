/*
 * Collection types for the game. ChessList holds pieces or moves, and Move stores a snapshot of
 * both sides' lists together with a count. MoveList is a list that also keeps its own MoveCount.
 * Move builds its snapshot through ChessList's copy constructor, so later changes to the live
 * pieces do not reach it.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Win2 
{
	public class ChessList : CollectionBase
	{
		public ChessList()
		{
			
		}	

		/// <summary>
		/// Each element is copied with GetCopy, a memberwise clone, so the pieces are new objects
		/// but any references they hold are shared. Every element must be a ChessPiece.
		/// </summary>
		public ChessList(ChessList aList)
		{
			for(int i=0; i < aList.Count; ++i) {
				ChessPiece aPiece = (ChessPiece) aList[i];
				addElement(aPiece.GetCopy());
			}
		}


		public void addElement(object newObject)
		{
			
			List.Add(newObject);
		}		

		public void removeAll()
		{
			List.Clear();
		}		

		/// <summary>
		/// Removal matches by Equals, which ChessPiece does not override, so the exact instance is
		/// needed. Any exception shows a message box and requests application exit; true is
		/// returned in every case.
		/// </summary>
		public bool removeElement(object O)
		{
			try {
				List.Remove(O);
			}
			catch{
				System.Windows.Forms.MessageBox.Show("ChessList error. Existing...");
				System.Windows.Forms.Application.Exit();
			}
			return true;
		}

		public Object this[int i] { 
			get { return List[i]; } 
			set { List[i] = value; } 
		}

	}

	public class Move
	{
		public int Count;
		public ChessList blkpieces;
		public ChessList redpieces;

		public Move(int Count, ChessList blks, ChessList reds)
		{
			this.blkpieces = new ChessList(blks);
			this.redpieces = new ChessList(reds);			
			this.Count = Count;

		}

	}

	public class MoveList : CollectionBase
	{
		/// <summary>
		/// Incremented by addElement, decremented after a removal that does not throw, and reset by
		/// removeAll.
		/// </summary>
		public int MoveCount;

		public MoveList()
		{
			MoveCount = 0;
		}

		public void addElement(object newObject)
		{
			
			List.Add(newObject);
			++MoveCount;
		}		

		public void removeAll()
		{
			List.Clear();
			MoveCount = 0;
		}		

		public bool removeElement(object O)
		{
			try {
				List.Remove(O);
				--MoveCount;
			}
			catch{
				System.Windows.Forms.MessageBox.Show("ChessList error. Existing...");
				System.Windows.Forms.Application.Exit();
			}
			return true;
		}


		public Object this[int i] { 
			get { return List[i]; } 
			set { List[i] = value; } 
		}

	}
}
