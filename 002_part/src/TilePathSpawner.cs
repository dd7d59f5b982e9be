using UnityEngine;

/// <summary>
/// Lays the tile path from this object's position when the level starts.
/// </summary>
public class TilePathSpawner : MonoBehaviour {

	public int complexity = 10;
	public float tileSize = 10f;
	// Number of numbered prefab variants per tile family
	public int crossTiles = 1;
	public int curveTiles = 1;
	public int tSplitTiles = 1;
	public int straightTiles = 1;
	public int deadEndTiles = 1;

	public PathGenerator path;

	void Start ()
	{
		path = new PathGenerator(complexity, tileSize, transform.position, crossTiles, curveTiles, tSplitTiles, straightTiles, deadEndTiles);
		path.BuildPath(transform.position);
	}
}
