using UnityEngine;

/// <summary>
/// The prefabs that the scripts load or copy. Their art is missing, so each is a blank placeholder.
/// </summary>
public static class Prefabs
{
    static readonly string[] tileFamilies = { "CT", "SE", "SW", "NE", "NW", "NT", "ST", "ET", "WT", "NS", "EW", "DN", "DS", "DE", "DW" };

    /// <summary>
    /// Tiles/&lt;family&gt;&lt;n&gt; for n from 1 to variants, and Tiles/NOTILE: each an object tagged
    /// "Tile" on the layer named "Tile", with a box collider a cell wide and its Tile set for its family.
    /// </summary>
    public static void RegisterTiles(float tileSize, int variants)
    {
        Host.NameLayer(8, "Tile");
        foreach (string family in tileFamilies)
            for (int n = 1; n <= variants; n++) RegisterTile(family + n, family, tileSize);
        RegisterTile("NOTILE", "NOTILE", tileSize);
    }

    static void RegisterTile(string name, string family, float tileSize)
    {
        GameObject tile = new GameObject(name) { tag = "Tile", layer = LayerMask.NameToLayer("Tile") };
        tile.AddComponent<BoxCollider>().size = new Vector3(tileSize, 1, tileSize);
        tile.AddComponent<Tile>().Init(family);
        Host.RegisterPrefab("Tiles/" + name, tile);
    }

    /// <summary>The waypoint that the grid generator copies: an empty object.</summary>
    public static void RegisterWaypoint()
    {
        Host.RegisterPrefab("Waypoint", new GameObject("Waypoint"));
    }
}
