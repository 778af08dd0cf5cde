/*
 * Defines the piece kinds and a table of their display names.
 */
using System;

namespace Win2
{
	[Serializable] 
	public enum ChessType {	CARRIAGE = 0, 
							HORSE, 
							PAO,
							ELEPHANT,
							GUARD,
							SOLDIER,
							KING,
							UNDEFINED=-1};

	public class TypeNames
	{
		/// <summary>
		/// Indexed by ChessType value; UNDEFINED (-1) has no entry.
		/// </summary>
		public static string[] data = { "CARRIAGE", "HORSE", "PAO", "ELEPHANT", "GUARD", "SOLDIER", "KING" };
	}

}
