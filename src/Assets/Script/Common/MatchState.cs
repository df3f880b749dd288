/*
 * Bit flags; HasSymbolAndMatch is HasSymbol | HasMatch, since 0b01 | 0b10 = 0b11.
 */
using UnityEngine;

enum MatchState
{
	HasSymbol = 0b_01,
	HasMatch = 0b_10,
	HasSymbolAndMatch = 0b_11,
}
