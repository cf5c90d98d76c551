namespace PathFinder {
    /// <summary>
    /// The grid a path finder walks: whether cell (x, y) can be stepped on.
    /// </summary>
    public interface IPathFinder {
        bool isWalkable(int x, int y);
    }
}
