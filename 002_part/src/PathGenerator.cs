/*
 * Builds a random path of tile prefabs on a square grid in the XZ plane, loading numbered variants
 * from Resources. BuildPath places a fixed first piece, then walks a cursor: CreateNewTile fills
 * an empty cell or replaces an occupied one, PlaceCorrectTile takes candidates from
 * CreatePossibleTiles and trims them against the neighbours in RemoveImpossibleTiles, and
 * MoveInNewDirection steps the cursor and picks the next exit. Neighbours are found by physics
 * overlap queries at cell centres, not through pathTiles. The shared creationPhase decides how a
 * placed tile is recorded and how passage checks judge empty cells, and two closing passes then
 * add connectors at open junction sides.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/* 
 * Path generation script.
 * 
 * Imposed a random tile layout suitable for Unity.
 * 
*/

public class PathGenerator
{
    /// <summary>
    /// Ordered tiles of the path, with the first spawned piece at index 0; BuildPath grows it until
    /// its count reaches complexity, and an UPDATE replacement overwrites an entry in place instead
    /// of adding one.
    /// </summary>
    public List<Tile> pathTiles = new List<Tile>();

    private enum CreationPhase { CREATION, UPDATE, FINALIZE }
    /// <summary>
    /// Shared mode flag: CreateNewTile sets CREATION or UPDATE before each placement and
    /// CloseOpenPassages sets FINALIZE; PlaceCorrectTile reads it to decide how the new tile joins
    /// pathTiles, and isPassageAllowed reads it to judge empty cells and the first tile.
    /// </summary>
    private CreationPhase creationPhase;

    /// <summary>
    /// Declaration order UP, DOWN, LEFT, RIGHT matters, because GetDirection and CloseOpenPassages
    /// map indices 0 to 3 onto it through Enum.GetValues.
    /// </summary>
    private enum Directions { UP, DOWN, LEFT, RIGHT }
    
    /// <summary>
    /// Candidate Tile components taken from uninstantiated prefabs, rebuilt by CreatePossibleTiles
    /// for every placement and then trimmed by RemoveImpossibleTiles.
    /// </summary>
    private List<Tile> possibleTiles = new List<Tile>();
    /// <summary>
    /// Cells handed to PlaceConnector; only its count is read, to number connector names, and
    /// CloseOpenPassages replaces it with a new list on each pass.
    /// </summary>
    private List<Tile> connectorTiles = new List<Tile>();
    /// <summary>
    /// Number of numbered prefab variants per family that GetPrefab picks from; with 0,
    /// Random.Range(0, 0) returns 0, so only variant 1 is ever loaded.
    /// </summary>
    public int crossTiles;
    public int curveTiles;
    public int tSplitTiles;
    public int straightTiles;
    public int deadEndTiles;

    /// <summary>
    /// Edge length of one grid cell; every neighbour offset and every cursor step is exactly one
    /// tileSize.
    /// </summary>
    float tileSize;
    /// <summary>
    /// Cursor cell where the next tile goes; yPosition holds the world z coordinate because the
    /// grid lies in the XZ plane.
    /// </summary>
    float xPosition;
    float yPosition;

    /// <summary>
    /// comingDirection is the side the cursor entered the current cell from and goingDirection the
    /// side it will leave by; CreatePossibleTiles keys its candidate lists on this pair.
    /// </summary>
    Directions comingDirection;
    Directions goingDirection;

    /// <summary>
    /// Target number of entries in pathTiles; a value of 1 or less leaves only the first tile,
    /// since that tile is already counted before the walk starts.
    /// </summary>
    int complexity;

    // Phase update
    int indexTileToChange;
    /// <summary>
    /// Slot and name of the tile being replaced, written by CreateNewTile before it calls
    /// PlaceCorrectTile, which reads them; an index of -1 means the old tile was not in pathTiles.
    /// </summary>
    string nameTileChange;

    /// <summary>
    /// Constructorization!
    /// </summary>
    /// <param name="complexityParameter">Complexity.</param>
    /// <param name="tileSizeParameter">Tile size.</param>
    /// <param name="positionToStart">Position to start.</param>
    public PathGenerator(int complexityParameter, float tileSizeParameter, Vector3 positionToStart,
        int crossNumber, int curveNumber, int tSplitNumber, int straightNumber, int deadEndNumber)
    {
        creationPhase = CreationPhase.CREATION;

        tileSize = tileSizeParameter;

        // Entering from the left and heading right makes the first cell's candidates ST, CT, NT
        // and EW, each of which opens both the left and the right side.
        comingDirection = Directions.LEFT;
        goingDirection = Directions.RIGHT;

        // These counts bound the random variant suffix in GetPrefab; for example curveNumber 3
        // lets an NE request load NE1, NE2 or NE3.
        crossTiles = crossNumber;
        curveTiles = curveNumber;
        tSplitTiles = tSplitNumber;
        straightTiles = straightNumber;
        deadEndTiles = deadEndNumber;

        complexity = complexityParameter;
    }

    /// <summary>
    /// Leaves every variant count at 0, so GetPrefab loads variant 1 of each numbered type.
    /// </summary>
    public PathGenerator(int complexityParameter, float tileSizeParameter, Vector3 positionToStart)
    {
        creationPhase = CreationPhase.CREATION;

        tileSize = tileSizeParameter;

        comingDirection = Directions.LEFT;
        goingDirection = Directions.RIGHT;

        complexity = complexityParameter;
    }

    /// <summary>
    /// Maps a type code to a prefab path under Resources/Tiles by appending a random 1-based
    /// variant number drawn from that family's count; Random.Range excludes its upper bound, so a
    /// count of 4 yields suffixes 1 to 4. Any code outside the five families, NOTILE included,
    /// loads the unnumbered Tiles/NOTILE prefab, which GetTile also returns as the marker for an
    /// empty cell.
    /// </summary>
    public GameObject GetPrefab(string tileType)
    {
        if (tileType == "CT")
        {
            return (GameObject) Resources.Load("Tiles/" + tileType + (UnityEngine.Random.Range(0, crossTiles) + 1));
        }

        if (tileType == "SE" || tileType == "SW" || tileType == "NE" || tileType == "NW")
        {
            return (GameObject) Resources.Load("Tiles/" + tileType + (UnityEngine.Random.Range(0, curveTiles) + 1));
        }

        if (tileType == "NT" || tileType == "ST" || tileType == "ET" || tileType == "WT")
        {
            return (GameObject)Resources.Load("Tiles/" + tileType + (UnityEngine.Random.Range(0, tSplitTiles) + 1));
        }

        if (tileType == "NS" || tileType == "EW")
        {
            return (GameObject)Resources.Load("Tiles/" + tileType + (UnityEngine.Random.Range(0, straightTiles) + 1));
        }

        if (tileType == "DN" || tileType == "DS" || tileType == "DE" || tileType == "DW")
        {
            return (GameObject)Resources.Load("Tiles/" + tileType + (UnityEngine.Random.Range(0, deadEndTiles) + 1));
        }

        return (GameObject) Resources.Load("Tiles/NOTILE");
    }

    /// <summary>
    /// Runs the whole generation: seeds the grid with a fixed piece, walks the cursor from
    /// positionToStart until pathTiles holds complexity tiles, then runs two FINALIZE passes. An
    /// iteration that replaces a listed tile leaves the count unchanged, so the walk only ends once
    /// enough cells have been newly added.
    /// </summary>
    public void BuildPath(Vector3 positionToStart)
    {
        // Make initial Tile so we have at least one to build around
        GameObject firstPrefab = GetPrefab("DE");
        // The first piece is a DE one cell left of the origin, named Tile1; isPassageAllowed looks
        // for that name, so a cell with Tile1 above, below or to its right reports that side
        // closed, while in FINALIZE a cell with Tile1 on its left reports that side open.
        GameObject tile = (GameObject)GameObject.Instantiate(firstPrefab, new Vector3(-tileSize, 0, 0), firstPrefab.transform.rotation);
        tile.name = "Tile1";
        Tile tileScript = (Tile)tile.GetComponent(typeof(Tile));
        
        // The spawned tile enters the path with the cell it stands on.
        tileScript.x = tile.transform.position.x;
        // Tile.y stores the world z coordinate, matching the XZ grid that GetTile probes.
        tileScript.y = tile.transform.position.z;
        pathTiles.Add(tileScript);
        
        xPosition = positionToStart.x;
        yPosition = positionToStart.z;
        // Each iteration places at the cursor cell and then moves it; the cursor may step back
        // onto a used cell, which CreateNewTile handles by replacing the tile there.
        while (pathTiles.Count < complexity)
        {
            CreateNewTile(new Vector3(xPosition, 0, yPosition));
            MoveInNewDirection();
        }
        
        // Call it twice!
        for (int i = 0; i < 2; i++)
        {
            // Each pass scans every junction in pathTiles again and recreates connectorTiles, so
            // the second pass numbers its connector names from the same starting count as the
            // first.
            CloseOpenPassages();
        }
    }

    /// <summary>
    /// Converts 0 to 3 into UP, DOWN, LEFT, RIGHT by declaration order; an index outside that range
    /// makes Array.GetValue throw.
    /// </summary>
    Directions GetDirection(int direction)
    {
        Array array = Enum.GetValues(typeof(Directions));
        return (Directions) array.GetValue(direction);
    }

    /// <summary>
    /// Steps the cursor one cell along goingDirection, records the opposite side as
    /// comingDirection, and draws a new exit that differs from it. For example, with tileSize 2 at
    /// (0, 0) heading UP, the cursor moves to (0, 2), comingDirection becomes DOWN, and the next
    /// exit is UP, LEFT or RIGHT with equal chance.
    /// </summary>
    void MoveInNewDirection()
    {
        switch (goingDirection)
        {
            case (Directions.UP):
                comingDirection = Directions.DOWN;
                yPosition += tileSize;
                break;
            case (Directions.DOWN):
                comingDirection = Directions.UP;
                yPosition -= tileSize;
                break;
            case (Directions.LEFT):
                comingDirection = Directions.RIGHT;
                xPosition -= tileSize;
                break;
            case (Directions.RIGHT):
                comingDirection = Directions.LEFT;
                xPosition += tileSize;
                break;
            default:
                break;
        }

        // Set the random direction to go from prefab
        goingDirection = GetDirection(UnityEngine.Random.Range(0, 4));
        // Redrawing until the exit differs from the entry keeps CreatePossibleTiles out of its
        // empty same-side cases, so every candidate list built during the walk starts with four
        // entries.
        while (goingDirection == comingDirection) { goingDirection = GetDirection(UnityEngine.Random.Range(0, 4)); }
    }

    /// <summary>
    /// Checks to see if a Tile exists in the position provided.
    /// </summary>
    /// <returns><c>true</c>, if tile existance was checked, <c>false</c> otherwise.</returns>
    /// <param name="position">Position.</param>
    bool CheckTileExistance(Vector3 position)
    {
        // Probes only the cell centre with a 0.1 radius sphere; the cell counts as occupied as
        // soon as one hit carries the Tile tag, and colliders with any other tag are ignored.
        Collider[] colliders = Physics.OverlapSphere(position, 0.1f);

        if (colliders.Length > 0)
        {
            foreach (Collider col in colliders)
            {
                if (col.tag == "Tile") { return true; }
            }
            return false;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Finds a tile's neighbour by offsetting its stored x and y by one tileSize, so the result
    /// depends on those fields, not on the tile's transform; for a tile at (4, 0) with tileSize 2,
    /// RIGHT probes world (6, 0, 0).
    /// </summary>
    Tile GetTile(Tile tile, Directions direction)
    {
        float x = tile.x;
        float y = tile.y;
        switch(direction)
        {
            case (Directions.UP):
                y += tileSize;
                break;
            case (Directions.DOWN):
                y -= tileSize;
                break;
            case (Directions.LEFT):
                x -= tileSize;
                break;
            case (Directions.RIGHT):
                x += tileSize;
                break;
            default:
                break;
        }
        return GetTile(new Vector3(x, 0, y));
    }

    /// <summary>
    /// Returns the Tile of the single collider at the position, or the NOTILE prefab's Tile when
    /// there are none or several, so callers detect an empty cell by comparing tileType with NOTILE
    /// rather than with null. Unlike CheckTileExistance it ignores tags, so any lone collider at
    /// the point is read as the tile.
    /// </summary>
    Tile GetTile(Vector3 position)
    {
        Collider[] colliders = Physics.OverlapSphere(position, 0.1f);
        Tile requestedTile = null;

        if (colliders.Length == 1)
        {
            requestedTile = (Tile) colliders[0].gameObject.GetComponent(typeof(Tile));
        }
        else
        {
            GameObject prefab = GetPrefab("NOTILE");
            requestedTile = (Tile)prefab.GetComponent(typeof(Tile));
        }

        return requestedTile;
    }

    /// <summary>
    /// Places a tile at the cursor cell. An empty cell is filled in CREATION; an occupied cell
    /// switches to UPDATE, captures the old tile's pathTiles slot and name, places the replacement,
    /// and only then destroys the old object. The slot and name must be captured first because
    /// PlaceCorrectTile reads them to put the replacement where the old tile was.
    /// </summary>
    bool CreateNewTile(Vector3 position)
    {
        if (!CheckTileExistance(position))
        {
            creationPhase = CreationPhase.CREATION;
            
            if (PlaceCorrectTile(position)) { return true; }
            else { return false; }
        }
        else
        {
            Tile foundTile = GetTile(position);
            creationPhase = CreationPhase.UPDATE;

            // Store index of found tile so you can modify it later
            indexTileToChange = pathTiles.IndexOf((Tile)foundTile);
            nameTileChange = foundTile.name;

            PlaceCorrectTile(position);
            
            // DestroyImmediate removes the old tile now rather than at frame end, so it does not
            // sit beside its replacement while generation continues within the same call.
            GameObject.DestroyImmediate(foundTile.gameObject);

            return true;
        }
    }

    /// <summary>
    /// Chooses and instantiates one tile at position and records it according to creationPhase. The
    /// loop body runs once, since tileGenerated is set on its first pass, and the method returns
    /// false only when CreatePossibleTiles produced no candidates.
    /// </summary>
    bool PlaceCorrectTile(Vector3 position)
    {
        CreatePossibleTiles();

        if (possibleTiles != null && possibleTiles.Count > 0)
        {
            bool tileGenerated = false;

            Tile tileNumber1 = null;
            while (tileGenerated == false)
            {
                // The probe is the CT prefab's Tile component with its x and y set to this cell;
                // RemoveImpossibleTiles and isPassageAllowed only read those coordinates to locate
                // the neighbours.
                GameObject location = GetPrefab("CT");
                tileNumber1 = (Tile)location.GetComponent(typeof(Tile));
                tileNumber1.x = position.x;
                tileNumber1.y = position.z;
                
                RemoveImpossibleTiles(tileNumber1);
                if (possibleTiles != null && possibleTiles.Count == 0)
                {
                    // With every candidate ruled out, PlaceConnector instantiates a piece fitted
                    // to the open neighbour sides, and that object becomes this step's tile; its
                    // _Close name is overwritten just below.
                    location = PlaceConnector(tileNumber1);
                }
                else {
                    // The survivor's tileType name is passed back to GetPrefab, which draws a
                    // fresh random variant of that type, so the instantiated prefab need not be
                    // the candidate object itself.
                    location = GetPrefab(possibleTiles[UnityEngine.Random.Range(0, possibleTiles.Count)].tileType.ToString());
                    location = (GameObject)GameObject.Instantiate(location, position, location.transform.rotation);
                }
                
                tileNumber1 = (Tile)location.GetComponent(typeof(Tile));

                // The number comes from the list size before any Add, so with three tiles in
                // pathTiles the new one becomes Tile4; an UPDATE replacement then takes the old
                // tile's name instead.
                tileNumber1.name = "Tile" + (pathTiles.Count + 1);
                tileGenerated = true;

                // Update tile X and Y first
                tileNumber1.x = xPosition;
                tileNumber1.y = yPosition;

                switch (creationPhase)
                {
                    case (CreationPhase.CREATION):
                        // As the tile is created, it enters the path
                        pathTiles.Add(tileNumber1);
                        break;

                    case (CreationPhase.UPDATE):
                        // Update the already created tile in the place with updated tiles
                        if (indexTileToChange != -1){
                            tileNumber1.name = nameTileChange;
                            // The replacement takes the old tile's slot, so pathTiles keeps its
                            // count and BuildPath needs a further iteration to grow it.
                            pathTiles[indexTileToChange] = tileNumber1;
                        }
                        else {
                            // The old tile was never in the path, so its replacement joins it.
                            pathTiles.Add(tileNumber1);
                        }
                        break;
                    // PlaceCorrectTile is private and called only from CreateNewTile, which always
                    // sets CREATION or UPDATE first, so this branch is not reached from there; a
                    // tile placed in FINALIZE would stay out of pathTiles.
                    case (CreationPhase.FINALIZE):
                        break;
                }
            }

            if (tileNumber1 != null) { return true; }
            else { return false; }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Fills possibleTiles with four candidate types for the current entry and exit pair, each one
    /// whose Tile.Init flags open both of those sides; the lists are symmetric, so UP from LEFT
    /// gives the same types as LEFT from UP. When entry and exit are the same side nothing is added
    /// and the list stays empty. Each GetPrefab call also rolls a random variant, and the entries
    /// are prefab components, not instances.
    /// </summary>
    void CreatePossibleTiles()
    {
        GameObject tilePrefab;
        possibleTiles.Clear();
        switch (goingDirection)
        {
            case (Directions.UP):
                switch (comingDirection)
                {
                    // An exit equal to the entry gets no candidates; MoveInNewDirection never
                    // produces that pair.
                    case (Directions.UP):
                        break;
                    case (Directions.DOWN):
                        GameObject DE = GetPrefab("ET");
                        possibleTiles.Add((Tile) DE.GetComponent(typeof(Tile)));

                        GameObject DC = GetPrefab("CT");
                        possibleTiles.Add((Tile) DC.GetComponent(typeof(Tile)));

                        GameObject DT = GetPrefab("WT");
                        possibleTiles.Add((Tile) DT.GetComponent(typeof(Tile)));
                        
                        GameObject DS = GetPrefab("NS");
                        possibleTiles.Add((Tile) DS.GetComponent(typeof(Tile)));
                        break;
                    case (Directions.LEFT):
                        GameObject tileCT = GetPrefab("CT");
                        possibleTiles.Add((Tile)tileCT.GetComponent(typeof(Tile)));

                        GameObject tileWT = GetPrefab("WT");
                        possibleTiles.Add((Tile)tileWT.GetComponent(typeof(Tile)));

                        GameObject tileNT = GetPrefab("NT");
                        possibleTiles.Add((Tile)tileNT.GetComponent(typeof(Tile)));

                        GameObject tileNW = GetPrefab("NW");
                        possibleTiles.Add((Tile)tileNW.GetComponent(typeof(Tile)));
                        break;
                    case (Directions.RIGHT):
                        GameObject tileET = GetPrefab("ET");
                        possibleTiles.Add((Tile)tileET.GetComponent(typeof(Tile)));

                        GameObject tileCE = GetPrefab("CT");
                        possibleTiles.Add((Tile)tileCE.GetComponent(typeof(Tile)));

                        GameObject tileNE = GetPrefab("NE");
                        possibleTiles.Add((Tile)tileNE.GetComponent(typeof(Tile)));

                        GameObject tileNTO = GetPrefab("NT");
                        possibleTiles.Add((Tile)tileNTO.GetComponent(typeof(Tile)));
                        break;
                }
                break;

            case (Directions.DOWN):
                switch (comingDirection)
                {
                    case (Directions.UP):
                        tilePrefab = GetPrefab("ET");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("CT");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("WT");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));
                        
                        tilePrefab = GetPrefab("NS");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));
                        break;
                    case (Directions.DOWN):
                        break;
                    case (Directions.LEFT):
                        tilePrefab = GetPrefab("ST");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("SW");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("CT");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("WT");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));
                        break;
                    case (Directions.RIGHT):
                        tilePrefab = GetPrefab("SE");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("ST");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("ET");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("CT");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));
                        break;
                }
                break;
            
            case (Directions.LEFT):
                switch (comingDirection)
                {
                    case (Directions.UP):
                        tilePrefab = GetPrefab("CT");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("WT");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("NT");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("NW");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));
                        break;
                    case (Directions.DOWN):
                        tilePrefab = GetPrefab("ST");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("SW");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("CT");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("WT");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));
                        break;
                    case (Directions.LEFT):
                        break;
                    case (Directions.RIGHT):
                        tilePrefab = GetPrefab("ST");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("CT");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("NT");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("EW");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));
                        break;
                }
                break;

            case (Directions.RIGHT):
                switch (comingDirection)
                {
                    case (Directions.UP):
                        tilePrefab = GetPrefab("ET");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("CT");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("NE");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("NT");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));
                        break;
                    case (Directions.DOWN):
                        tilePrefab = GetPrefab("SE");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("ST");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("ET");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("CT");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));
                        break;
                    case (Directions.LEFT):
                        tilePrefab = GetPrefab("ST");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("CT");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("NT");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));

                        tilePrefab = GetPrefab("EW");
                        possibleTiles.Add((Tile) tilePrefab.GetComponent(typeof(Tile)));
                        break;
                    case (Directions.RIGHT):
                        break;
                }
                break;
        }
    }
    /// <summary>
    /// Very imperfect way to remove impossible tiles from the database.
    /// </summary>
    /// <param name="tile">Tile.</param>
    void RemoveImpossibleTiles(Tile tile)
    {
        // UP DIRECTION
        if (!isPassageAllowed(tile, Directions.UP))
        {
            // Sides are filtered in order UP, DOWN, LEFT, RIGHT on one shared list, so later sides
            // can empty what earlier ones left. When the neighbour above blocks the passage, only
            // candidates whose type name contains S stay, such as NS, SE, SW, ST and DS; looping
            // from the end keeps indices valid while RemoveAt shifts later entries.
            for (int i = possibleTiles.Count - 1; i >= 0; i--)
            {
                if (!possibleTiles[i].tileType.ToString().Contains("S")
                    && possibleTiles[i].tileType.ToString() != "DS")
                {
                    possibleTiles.RemoveAt(i);
                }
            }
        }
        else
        {
            // When the passage above is open but the cell there is occupied, candidates whose name
            // contains S, plus EW, are dropped; an empty cell above, which GetTile reports as
            // NOTILE, removes nothing.
            for (int i = possibleTiles.Count - 1; i >= 0; i--){
                if (possibleTiles[i].tileType.ToString().Contains("S")
                    || possibleTiles[i].tileType.ToString() == "EW")
                {
                    if (GetTile(tile, Directions.UP).tileType.ToString() != "NOTILE")
                    {
                        possibleTiles.RemoveAt(i);
                    }
                }
            }
        }

        //DOWN DIRECTION
        if (!isPassageAllowed(tile, Directions.DOWN)){
            // The same test for the cell below keys on the letter N: NS, NE, NW, NT and DN stay
            // when that side is blocked.
            for (int i = possibleTiles.Count - 1; i >= 0; i--)
            {
                if (!possibleTiles[i].tileType.ToString().Contains("N")
                    && possibleTiles[i].tileType.ToString() != "DN")
                {
                    possibleTiles.RemoveAt(i);
                }
            }
        }
        else
        {
            // Open but occupied below drops every name containing N, and EW as well.
            for (int i = possibleTiles.Count - 1; i >= 0; i--){
                if (possibleTiles[i].tileType.ToString().Contains("N") || possibleTiles[i].tileType.ToString() == "EW")
                {
                    if (GetTile(tile, Directions.DOWN).tileType.ToString() != "NOTILE")
                    {
                        possibleTiles.RemoveAt(i);
                    }
                }
            }
        }

        //LEFT DIRECTION
        if (!isPassageAllowed(tile, Directions.LEFT))
        {
            // For the left side the key letter is E, so a blocked side keeps names such as EW, NE,
            // SE, ET and DE; EW stays because its name contains E.
            for (int i = possibleTiles.Count - 1; i >= 0; i--)
            {
               if (!possibleTiles[i].tileType.ToString().Contains("E")
                    && possibleTiles[i].tileType.ToString() != "DE")
                {
                    possibleTiles.RemoveAt(i);
                } 
            }
        }
        else { 
            // Open but occupied on the left drops every name containing E, and NS as well.
            for (int i = possibleTiles.Count-1; i >= 0; i--){
                if (possibleTiles[i].tileType.ToString().Contains("E")
                    || possibleTiles[i].tileType.ToString() == "NS")
                {
                    if (GetTile(tile, Directions.LEFT).tileType.ToString() != "NOTILE")
                    {
                        possibleTiles.RemoveAt(i);
                    }
                }    
            }
        }

        //RIGHT DIRECTION
        if (!isPassageAllowed(tile, Directions.RIGHT))
        {
            // The right side keys on W: EW, NW, SW, WT and DW stay when that side is blocked.
            for (int i = possibleTiles.Count - 1; i >= 0; i--)
            {
                if (!possibleTiles[i].tileType.ToString().Contains("W")
                    && possibleTiles[i].tileType.ToString() != "DW")
                {
                    possibleTiles.RemoveAt(i);
                }   
            }
        }
        else
        {
            // Open but occupied on the right drops every name containing W, and NS as well.
            for (int i = possibleTiles.Count-1; i >= 0; i--){
                if (possibleTiles[i].tileType.ToString().Contains("W") || possibleTiles[i].tileType.ToString() == "NS")
                {
                    if (GetTile(tile, Directions.RIGHT).tileType.ToString() != "NOTILE")
                    {
                        possibleTiles.RemoveAt(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Answers whether the neighbour on the given side lets the path through by reading that
    /// neighbour's flag for the side facing back, such as downAllowed for the cell above. An empty
    /// cell yields the NOTILE prefab's Tile from GetTile: in FINALIZE it counts as closed, in other
    /// phases it is open whenever that prefab's facing flag is set. Each call runs a fresh overlap
    /// query.
    /// </summary>
    bool isPassageAllowed(Tile actualTile, Directions direction)
    {
        Tile evaluatedTile = null;
        switch (direction)
        {
            case (Directions.UP):
                evaluatedTile = GetTile(actualTile, Directions.UP);
                if(evaluatedTile.name == "Tile1")
                {
                    return false;
                }
                if (evaluatedTile == null)
                {
                    if (creationPhase == CreationPhase.FINALIZE && evaluatedTile.tileType == TileType.NOTILE){
                        return false;
                    }
                    return true;
                }
                else
                {
                    if (evaluatedTile.downAllowed)
                    {
                        if (creationPhase == CreationPhase.FINALIZE && evaluatedTile.tileType == TileType.NOTILE){
                            return false;
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            case (Directions.DOWN):
                evaluatedTile = GetTile(actualTile, Directions.DOWN);
                if (evaluatedTile.name == "Tile1")
                {
                    return false;
                }
                if (evaluatedTile == null)
                {
                    if (creationPhase == CreationPhase.FINALIZE && evaluatedTile.tileType == TileType.NOTILE){
                        return false;
                    }
                    return true;
                }
                else
                {
                    if (evaluatedTile.upAllowed)
                    {
                        if (creationPhase == CreationPhase.FINALIZE && evaluatedTile.tileType == TileType.NOTILE){
                            return false;
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            case (Directions.LEFT):
                evaluatedTile = GetTile(actualTile, Directions.LEFT);
                // Only the left side treats Tile1 specially in FINALIZE, returning open without
                // checking flags; outside FINALIZE a Tile1 on the left is judged by its
                // rightAllowed like any other tile.
                if (creationPhase == CreationPhase.FINALIZE && evaluatedTile.name == "Tile1")
                {
                    return true;
                }
                if (evaluatedTile == null)
                {
                    if (creationPhase == CreationPhase.FINALIZE && evaluatedTile.tileType == TileType.NOTILE){
                        return false;
                    }
                    return true;
                }
                else
                {
                    if (evaluatedTile.rightAllowed)
                    {
                        if (creationPhase == CreationPhase.FINALIZE && evaluatedTile.tileType == TileType.NOTILE){
                            return false;
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            case (Directions.RIGHT):
                evaluatedTile = GetTile(actualTile, Directions.RIGHT);
                if (evaluatedTile.name == "Tile1")
                {
                    return false;
                }
                if (evaluatedTile == null)
                {
                    if (creationPhase == CreationPhase.FINALIZE && evaluatedTile.tileType == TileType.NOTILE){
                        return false;
                    }
                    return true;
                }
                else
                {
                    if (evaluatedTile.leftAllowed)
                    {
                        if (creationPhase == CreationPhase.FINALIZE && evaluatedTile.tileType == TileType.NOTILE){
                            return false;
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            default:
                break;
        }
        return false;
    }

    /// <summary>
    /// Closes the open passages. Acts as a safeguard for situations where placing conector pieces didn't
    /// work out because the game checked an unpopulated area.
    /// </summary>
    void CloseOpenPassages()
    {
        // Set directions for checking
        Array array = Enum.GetValues(typeof(Directions));

        // Reset tiles in case there are any
        connectorTiles = new List<Tile>();

        // Change phasing for updating any new open passages
        creationPhase = CreationPhase.FINALIZE;

        // Connectors are not added to pathTiles, which keeps this foreach valid, since changing
        // the list while enumerating it would throw. Only tiles with isCross set are scanned,
        // which Tile.Init sets for NT, ST, ET, WT and CT.
        foreach (Tile tile in pathTiles){
            if (tile.isCross)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    // Offset from the junction to the neighbour cell for the side being tested;
                    // for example RIGHT with tileSize 2 gives (2, 0).
                    float globalXPosition = 0;
                    float globalYPosition = 0;
                    Directions testDirection = (Directions)array.GetValue(i);
                    bool isDirectionAllowed = false;
                    switch (testDirection)
                    {
                        case (Directions.UP):
                            isDirectionAllowed = tile.upAllowed;
                            globalYPosition = tileSize;
                            break;
                        case (Directions.DOWN):
                            globalYPosition = -tileSize;
                            isDirectionAllowed = tile.downAllowed;
                            break;
                        case (Directions.LEFT):
                            globalXPosition = -tileSize;
                            isDirectionAllowed = tile.leftAllowed;
                            break;
                        case (Directions.RIGHT):
                            globalXPosition = tileSize;
                            isDirectionAllowed = tile.rightAllowed;
                            break;
                        default:
                            break;
                    }
                    // A side counts only when the junction itself opens it; a closed side never
                    // receives a connector, even when the cell beyond it is empty.
                    if (isDirectionAllowed)
                    {
                        if (GetTile(tile, testDirection).tileType == TileType.NOTILE)
                        {
                            // The empty cell's lookup result gets the neighbour coordinates
                            // written to it, since PlaceConnector both probes around and
                            // instantiates at tile.x and tile.y; the shape chosen then depends on
                            // that cell's own four neighbours under FINALIZE rules.
                            Tile tileNotile = GetTile(tile, testDirection);
                            tileNotile.x = tile.x + globalXPosition;
                            tileNotile.y = tile.y + globalYPosition;
                            PlaceConnector(GetTile(tile, testDirection));
                        }
                    }
                }
            }
        }
        
        // Go through cross tiles and query their tiles by direction
        // If a tile is found in a known direction, do nothing.
        // If a tile is not found in a known direction, place a connector piece.
    }

    /// <summary>
    /// Places correct connector piece according to the one provided, unless none is found.
    /// </summary>
    /// <param name="tile"></param>
    /// <returns></returns>
    GameObject PlaceConnector(Tile tile)
    {
        // The tree below tests the sides in order UP, DOWN, LEFT, RIGHT and maps the open set to a
        // type code: all four give CT, UP with RIGHT only gives NE, LEFT alone gives DW, and no
        // open side gives NOTILE, which GetPrefab loads as the unnumbered placeholder prefab.
        string direction = "NOTILE";
        
        // Exhaust all possibilities so they don't behave unexpectedly.
        if (isPassageAllowed(tile, Directions.UP))
        {
            if (isPassageAllowed(tile, Directions.DOWN))
            {
                if (isPassageAllowed(tile, Directions.LEFT))
                {
                    if (isPassageAllowed(tile, Directions.RIGHT))
                    {
                        direction = "CT";
                    }
                    else
                    {
                        direction = "WT";
                    }
                }
                else if (isPassageAllowed(tile, Directions.RIGHT))
                {
                    direction = "ET";
                }
                else
                {
                    direction = "NS";
                }
            }
            else if (isPassageAllowed(tile, Directions.LEFT))
            {
                if (isPassageAllowed(tile, Directions.RIGHT))
                {
                    direction = "NT";
                }
                else
                {
                    direction = "NW";
                }
            }
            else if (isPassageAllowed(tile, Directions.RIGHT))
            {
                direction = "NE";
            }
            else
            {
                direction = "DN";
            }

        }
        else if (isPassageAllowed(tile, Directions.DOWN))
        {
            if (isPassageAllowed(tile, Directions.LEFT))
            {
                if (isPassageAllowed(tile, Directions.RIGHT))
                {
                    direction = "ST";
                }
                else
                {
                    direction = "SW";
                }
            }
            else if (isPassageAllowed(tile, Directions.RIGHT))
            {
                direction = "SE";
            }
            else
            {
                direction = "DS";
            }
        }
        else if (isPassageAllowed(tile, Directions.LEFT))
        {
            if (isPassageAllowed(tile, Directions.RIGHT))
            {
                direction = "EW";
            }
            else
            {
                direction = "DW";
            }
        }
        else if (isPassageAllowed(tile, Directions.RIGHT))
        {
            direction = "DE";
        }
        else
        {
            direction = "NOTILE";
        }

        // Every call is counted, NOTILE results included, and the count feeds the connector's
        // name.
        connectorTiles.Add(tile);

        GameObject conectorTile = GetPrefab(direction);

        // Placed at the probe's stored cell, with y going to world z, not at the probe object's
        // own transform.
        conectorTile = (GameObject)GameObject.Instantiate(conectorTile, new Vector3(tile.x, 0, tile.y), conectorTile.transform.rotation);

        // Connectors are numbered after the path tiles: with 10 path tiles the first connector of
        // a pass is Tile11_Close; PlaceCorrectTile renames any connector it adopts as a path tile.
        conectorTile.name = "Tile" + (pathTiles.Count + connectorTiles.Count) + "_Close";

        return conectorTile;
    }
}
