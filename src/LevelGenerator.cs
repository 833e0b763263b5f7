/*
 * Builds a random cave room on two tilemaps with a cellular automaton and places the player in it.
 * Start takes room size and tiles from PlayerState.gameState and gamestyle, then GenerateContinent
 * picks a room builder, which clears both tilemaps, fills the shared int grid map (1 wall, 0
 * floor), paints it and moves the player to an open cell. GenerateMap seeds noise, smooths it five
 * times and keeps only the largest 4-connected floor region, rebuilding the room when that region
 * is under minContinentArea.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class LevelGenerator : MonoBehaviour
{   

    [System.Serializable]
    public class GameStyle
    {
        public Tile wallTile;
        public RuleTile floorTile;
    }

    public enum RoomType
    {
        Eazy, Medium, Hard
    }


    //serialized resizable map
    public int widthEazy = 50;
    public int heightEazy = 50;
    public int widthMed = 50;
    public int heightMed = 50;
    public int widthHard = 50;
    public int heightHard = 50;

    public List<GameStyle> gameStyles;

    public Tile wallTile;
    
    public RuleTile floorTile;
    public Tilemap topTilesMap;
    public Tilemap bottomTilesMap;
    public Transform player;


    public GameObject enemyPrefab;

    [Header("")]

    public int fillPercentage = 45;
    public int minContinentArea = 100;

    /// <summary>
    /// Room size read only by the spawn-point search; stays 0 if gameState matches no RoomType.
    /// </summary>
    int widthTemp;
    int heightTemp;

    int[,] map;

    private void Start()
    {
        // gameState is compared with RoomType cast to int, so 0, 1 and 2 select Eazy, Medium and
        // Hard.
        switch (PlayerState.gameState)
        {
            case (int)RoomType.Eazy:
                widthTemp = widthEazy;
                heightTemp = heightEazy;
                break;

            case (int)RoomType.Medium:
                widthTemp = widthMed;
                heightTemp = heightMed;
                break;

            case (int)RoomType.Hard:
                widthTemp = widthHard;
                heightTemp = heightHard;
                break;
        }

        // Tundra reads gameStyles[1] and forest gameStyles[0], so the list needs two entries; an
        // unmatched style keeps the inspector's wallTile and floorTile.
        switch (PlayerState.gamestyle)
        {
            case "tundra":
                wallTile = gameStyles[1].wallTile;
                floorTile = gameStyles[1].floorTile;
                break;

            case "forest":
                wallTile = gameStyles[0].wallTile;
                floorTile = gameStyles[0].floorTile;

                break;

        }

       GenerateContinent();
    }

    private void GenerateMap(int width, int height)
    {
        map = new int[width, height];

        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {   
                // The outer ring is wall, and columns width-2 and width-3 are forced to wall too,
                // so with width 50 columns 0, 47, 48 and 49 start solid.
                if (i == 0 || i == width - 1 || j == 0 || j == height - 1)
                {
                    map[i, j] = 1;
                }
                
                else if (i == width -2 || i == width-3)
                {
                    map[i, j] = 1;
                }
                else
                {
                    // Integer Random.Range returns 0 to 99, so each inner cell becomes wall with
                    // fillPercentage-in-100 odds, 45% by default.
                    map[i, j] = Random.Range(0, 100) < fillPercentage ? 1 : 0;
                }
            }
        }

        for (int j = 0; j < 5; j++)
        {
            SmoothMap(width, height);
        }
        RemoveDisconnectedRegions(width, height);
    }

    /// <summary>
    /// Updates cells in place, so later cells in a pass see neighbours already changed in it. More
    /// than 4 wall neighbours makes a wall, fewer than 4 makes floor, exactly 4 keeps the cell.
    /// Edge cells stay wall: 3 off-grid neighbours plus 2 border walls give at least 5.
    /// </summary>
    private void SmoothMap(int width, int height)
    {
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                int surroundingWalls = GetSurroundingWallCount(i, j, width, height);
                if (surroundingWalls > 4)
                {
                    map[i, j] = 1;
                }
                else if (surroundingWalls < 4)
                {
                    map[i, j] = 0;
                }
            }
        }
    }

    /// <summary>
    /// Counts walls among the 8 neighbours, excluding the cell itself; each off-grid neighbour
    /// counts as a wall, so a corner starts at 5.
    /// </summary>
    private int GetSurroundingWallCount(int posX, int posY, int width, int height)
    {
        int wallCount = 0;
        for (int i = posX - 1; i <= posX + 1; i++)
        {
            for (int j = posY - 1; j <= posY + 1; j++)
            {
                if (i >= 0 && i < width && j >= 0 && j < height)
                {
                    if (i != posX || j != posY)
                    {
                        wallCount += map[i, j];
                    }
                }
                else
                {
                    wallCount++;
                }
            }
        }
        return wallCount;
    }

    private void RemoveDisconnectedRegions(int width, int height)
    {
        bool[,] visited = new bool[width, height];
        List<List<Vector2Int>> continents = new List<List<Vector2Int>>();

        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                // Each unvisited floor cell seeds one flood fill, so continents ends with one list
                // per 4-connected floor region.
                if (map[i, j] == 0 && !visited[i, j])
                {
                    List<Vector2Int> continent = new List<Vector2Int>();
                    FloodFill(i, j, visited, continent, width, height);
                    continents.Add(continent);
                }
            }
        }

        // Largest first, so index 0 is the region kept.
        continents.Sort((a, b) => b.Count.CompareTo(a.Count));

        // When even the largest region is under minContinentArea, GenerateContinent clears the
        // tilemaps and runs a fresh GenerateMap, SpawnTiles and PlaceSpawnPoint; after it returns,
        // the outer builder's SpawnTiles and PlaceSpawnPoint run again on the new map. With no
        // floor at all, continents is empty and nothing changes.
        if (continents.Count > 0 && continents[0].Count < minContinentArea)
        {
            foreach (Vector2Int pos in continents[0])
            {
                ConvertToWall(pos.x, pos.y);
            }
            GenerateContinent();
        }
        else if (continents.Count > 1)
        {
            // Every smaller region becomes wall, leaving one connected floor area.
            for (int i = 1; i < continents.Count; i++)
            {
                foreach (Vector2Int pos in continents[i])
                {
                    ConvertToWall(pos.x, pos.y);
                }
            }
        }
    }

    /// <summary>
    /// Recursive 4-way fill over floor cells; it stops at the grid edge, visited cells and walls,
    /// so diagonal contact does not join regions.
    /// </summary>
    private void FloodFill(int x, int y, bool[,] visited, List<Vector2Int> continent, int width, int height)
    {
        if (x < 0 || x >= width || y < 0 || y >= height || visited[x, y] || map[x, y] != 0)
        {
            return;
        }

        visited[x, y] = true;
        continent.Add(new Vector2Int(x, y));

        FloodFill(x + 1, y, visited, continent, width, height);
        FloodFill(x - 1, y, visited, continent, width, height);
        FloodFill(x, y + 1, visited, continent, width, height);
        FloodFill(x, y - 1, visited, continent, width, height);
    }

    /// <summary>
    /// Keeps grid and tilemaps in step: wall on the bottom map, floor removed from the top map.
    /// </summary>
    private void ConvertToWall(int x, int y)
    {
        map[x, y] = 1;
        Vector3Int cellPosition = new Vector3Int(x, y, 0);
        bottomTilesMap.SetTile(cellPosition, wallTile);
        topTilesMap.SetTile(cellPosition, null);
    }


    private void GenerateContinent()
    {
        switch (PlayerState.gameState)
        {
            case (int)RoomType.Eazy:
                GenerateEazyRoom();
                break;

            case (int)RoomType.Medium:
                GenerateNormalRoom();
                break;

            case (int)RoomType.Hard:
                GenerateHardRoom();
                break;
            default:
                break;
        }
    }

    private void GenerateEazyRoom()
    {
        topTilesMap.ClearAllTiles();
        bottomTilesMap.ClearAllTiles();
        GenerateMap(widthEazy, heightEazy);
        SpawnTiles(widthEazy, heightEazy);
        PlaceSpawnPoint(widthEazy, heightEazy);
    }

    private void GenerateNormalRoom()
    {
        topTilesMap.ClearAllTiles();
        bottomTilesMap.ClearAllTiles();
        GenerateMap(widthMed, heightMed);
        SpawnTiles(widthMed, heightMed);
        PlaceSpawnPoint(widthMed, heightMed);
    }

    private void GenerateHardRoom()
    {
        topTilesMap.ClearAllTiles();
        bottomTilesMap.ClearAllTiles();
        GenerateMap(widthHard, heightHard);
        SpawnTiles(widthHard, heightHard);
        PlaceSpawnPoint(widthHard, heightHard);
    }

    /// <summary>
    /// Walls go on bottomTilesMap and floors on topTilesMap, so each cell gets one tile.
    /// </summary>
    private void SpawnTiles(int width, int height)
    {
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                Vector3Int cellPosition = new Vector3Int(i, j, 0);
                if (map[i, j] == 1)
                {

                    bottomTilesMap.SetTile(cellPosition, wallTile);
                }
                else
                {
                    topTilesMap.SetTile(cellPosition, floorTile);
                }
            }
        }
    }

    private void PlaceSpawnPoint(int width, int height)
    {
        Vector3Int cellPos = FindRandomFloorTileAwayFromBorder();
        player.position = topTilesMap.GetCellCenterWorld(cellPos);
    }

    /// <summary>
    /// Retries random cells until one is floor with floor on all 8 neighbours. Integer Random.Range
    /// excludes its upper bound, so with widthTemp 50, x runs 1 to 48 and x-1, x+1 stay inside the
    /// grid.
    /// </summary>
    public Vector3Int FindRandomFloorTileAwayFromBorder()
    {
        Vector3Int randomTilePos;
        do
        {
            randomTilePos = new Vector3Int(Random.Range(1, widthTemp - 1), Random.Range(1, heightTemp - 1), 0);
        }
        while (IsNearWall(map, randomTilePos));
        return randomTilePos;
    }

    /// <summary>
    /// Returns true when the position or any of its 8 neighbours is wall, exactly as IsNearWall
    /// does.
    /// </summary>
    public bool IsInsideIsland(Vector3Int position)
    {
        if (IsNearWall(map, position))
            return true;
        return false;
    }
    /// <summary>
    /// Checks the cell and its 8 neighbours for wall; the position must lie at least one cell
    /// inside the grid.
    /// </summary>
    private bool IsNearWall(int[,] map, Vector3Int randomTilePos)
    {   
        return map[randomTilePos.x, randomTilePos.y] == 1 || map[randomTilePos.x + 1, randomTilePos.y] == 1 || map[randomTilePos.x - 1, randomTilePos.y] == 1 ||
                   map[randomTilePos.x, randomTilePos.y + 1] == 1 || map[randomTilePos.x, randomTilePos.y - 1] == 1 || map[randomTilePos.x + 1, randomTilePos.y + 1] == 1 || map[randomTilePos.x - 1, randomTilePos.y - 1] == 1 ||
                   map[randomTilePos.x + 1, randomTilePos.y - 1] == 1 || map[randomTilePos.x - 1, randomTilePos.y + 1] == 1;



    }
}
