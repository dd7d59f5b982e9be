/*
 * Describes one grid cell of the generated path: its type code, which of its four sides let the
 * path through, whether it counts as a junction, and its grid coordinates; Init fills these from a
 * type code name.
 */
using UnityEngine;
 
public class Tile : MonoBehaviour{
	/// <summary>
	/// Defaults to NOTILE with every side closed until serialized prefab values or Init set them.
	/// </summary>
	[SerializeField] public TileType tileType = TileType.NOTILE;
	/// <summary>
	/// Init sets this for NT, ST, ET, WT and CT; PathGenerator adds connectors at open sides only
	/// around tiles with this flag.
	/// </summary>
	[SerializeField] public bool isCross = false;
	[SerializeField] public bool upAllowed = false;
	[SerializeField] public bool downAllowed = false;
	[SerializeField] public bool leftAllowed = false;
	[SerializeField] public bool rightAllowed = false;
	/// <summary>
	/// Grid coordinates kept apart from the transform; y holds the world z position, and
	/// PathGenerator offsets these values to find neighbours and to place connectors.
	/// </summary>
	[SerializeField] public float x = 0;
	[SerializeField] public float y = 0;

	/// <summary>
	/// Sets type and flags from a type code; a code matching no case changes none of them.
	/// </summary>
	public void Init(string type){
		switch(type){
			// The empty-cell type opens all four sides.
			case("NOTILE"):
				tileType = TileType.NOTILE;
				isCross = false;
				upAllowed = true;
				downAllowed = true;
				leftAllowed = true;
				rightAllowed = true;
				break;

			// STRAIGHT
			case("NS"):
				tileType = TileType.NS;
				isCross = false;
				upAllowed = true;
				downAllowed = true;
				leftAllowed = false;
				rightAllowed = false;
				break;
			case("EW"):
				tileType = TileType.EW;
				isCross = false;
				upAllowed = false;
				downAllowed = false;
				leftAllowed = true;
				rightAllowed = true;
				break;

			// DEAD END
			case("DN"):
				tileType = TileType.DN;
				isCross = false;
				upAllowed = true;
				downAllowed = false;
				leftAllowed = false;
				rightAllowed = false;
				break;
			case("DS"):
				tileType = TileType.DS;
				isCross = false;
				upAllowed = false;
				downAllowed = true;
				leftAllowed = false;
				rightAllowed = false;
				break;
			case("DE"):
				tileType = TileType.DE;
				isCross = false;
				upAllowed = false;
				downAllowed = false;
				leftAllowed = false;
				rightAllowed = true;
				break;
			case("DW"):
				tileType = TileType.DW;
				isCross = false;
				upAllowed = false;
				downAllowed = false;
				leftAllowed = true;
				rightAllowed = false;
				break;

			// CURVES
			case("NE"):
				tileType = TileType.NE;
				isCross = false;
				upAllowed = true;
				downAllowed = false;
				leftAllowed = false;
				rightAllowed = true;
				break;
			case("SE"):
				tileType = TileType.SE;
				isCross = false;
				upAllowed = false;
				downAllowed = true;
				leftAllowed = false;
				rightAllowed = true;
				break;
			case("NW"):
				tileType = TileType.NW;
				isCross = false;
				upAllowed = true;
				downAllowed = false;
				leftAllowed = true;
				rightAllowed = false;
				break;
			case("SW"):
				tileType = TileType.SW;
				isCross = false;
				upAllowed = false;
				downAllowed = true;
				leftAllowed = true;
				rightAllowed = false;
				break;

			// T JUNCTIONS
			case("NT"):
				tileType = TileType.NT;
				isCross = true;
				upAllowed = true;
				downAllowed = false;
				leftAllowed = true;
				rightAllowed = true;
				break;
			case("ST"):
				tileType = TileType.ST;
				isCross = true;
				upAllowed = false;
				downAllowed = true;
				leftAllowed = true;
				rightAllowed = true;
				break;
			case("ET"):
				tileType = TileType.ET;
				isCross = true;
				upAllowed = true;
				downAllowed = true;
				leftAllowed = false;
				rightAllowed = true;
				break;
			case("WT"):
				tileType = TileType.WT;
				isCross = true;
				upAllowed = true;
				downAllowed = true;
				leftAllowed = true;
				rightAllowed = false;
				break;

			// CROSSES
			case("CT"):
				tileType = TileType.CT;
				isCross = true;
				upAllowed = true;
				downAllowed = true;
				leftAllowed = true;
				rightAllowed = true;
				break;
		}
		// Runs after the switch for every code, so the coordinates are cleared even when the code
		// matched nothing, and callers must set x and y after Init.
		x = 0;
		y = 0;
	}
}
