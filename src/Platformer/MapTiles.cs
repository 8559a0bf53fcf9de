namespace Platformer
{
    /// <summary>
    /// Fixed slots of Map._tiles (filled by Map.LoadContent from the tile files of the same
    /// number) that GameScreen.CreateTile uses whatever material it is given.
    /// </summary>
    public enum MapTiles
    {
        // Stone edge under a floor. Map.LoadContent also loads file 67 into slot 70 (unlit) for
        // the edge of platforms, the one place the same bottom face gets its own material.
        tStone1 = 67,
        // Slot 68 is the one slot between the water pieces (59 to 66) and the platform slots
        // (69, 70) that the map code does not use.
        tTree = 68,
        // The tile set's stairs: Map's typem gives tileType.Stairs the tile number 90.
        tStairs = 90,
    }
}
