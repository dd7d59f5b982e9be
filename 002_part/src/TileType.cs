/*
 * Lists fifteen named tile kinds, with NOTILE for no tile.
 */
using UnityEngine;


public enum TileType {NW,NE,NT,NS,EW,ET,WT,CT,SW,ST,SE,DN,DS,DW,DE,NOTILE}
