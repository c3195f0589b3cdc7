/*
 * Combinable flags in bits 24–26 for flipping and 90-degree tile rotation.
 */
using System;
using UnityEngine;


[Flags]
public enum tk2dTileFlags
{
	None = 0,
	FlipX = 0x01 << 24,
	FlipY = 0x01 << 25,
	Rot90 = 0x01 << 26,
}
