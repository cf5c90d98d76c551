/*
 * Exercises the grid path finder, the looping vertical scroll list and the minimap marker wrapper
 * against a frame-driven host. Each test starts with Host.Reset, builds its objects, and only then
 * advances frames, because component setup, scroll updates and deferred destruction happen only
 * when frames run. Path tests read PathManager.nextPos until it returns the (-1, -1) end value.
 * List tests record every instantiate callback and map content children back to the indices those
 * callbacks reported. Minimap tests check marker local positions and z rotations under one shared
 * UI node.
 */
using System.Collections.Generic;
using PathFinder;
using UnityEngine;
using UnityEngine.UI;
using XMiniMap;
using Xunit;

public class PathScrollMinimapTests
{
    // 5 x 5 cells of 3 world units at (100, 200) or the origin; column 2 blocked on rows 0-3 (index = x * 5 + y).
    static MapInfo MakeMap(string x = "100", string z = "200")
    {
        GameObject go = new GameObject("map");
        // The object stays inactive while mapInfoCfg is assigned; activating it afterwards makes
        // Unity run the component's activation hooks with the config already in place.
        go.SetActive(false);
        MapInfo map = go.AddComponent<MapInfo>();
        map.mapInfoCfg = new TextAsset("{\"mapGridX\":\"5\",\"mapGridY\":\"5\",\"mapGridSize\":\"3\",\"mapOffsetX\":\"" + x + "\",\"mapOffsetY\":\"" + z + "\",\"unableGrids\":[\"10\",\"11\",\"12\",\"13\"]}");
        go.SetActive(true);
        return map;
    }

    static List<Vector3> Walk(PathManager pm)
    {
        List<Vector3> steps = new List<Vector3>();
        // Reads steps until nextPos gives a negative x, the end value. The 50-step cap ends the
        // test instead of hanging if the end value never comes.
        for (Vector3 p = pm.nextPos(); p.x >= 0 && steps.Count < 50; p = pm.nextPos()) steps.Add(p);
        return steps;
    }

    [Fact]
    public void PathGoesRoundTheWallToTheEnd()
    {
        Host.Reset();
        MakeMap();
        PathManager pm = PathManager.Instance;
        // One frame lets the new map and the manager finish setting up before a path is asked for.
        Host.Frame();
        // World to cell is (coordinate - offset) / 3: start (101 - 100) / 3 = 0 and (210 - 200) /
        // 3 = 3; end (113 - 100) / 3 = 4. Each step is a cell centre, e.g. x = 100 + 1 * 3 + 1.5 =
        // 104.5. The start cell itself is not returned.
        pm.findPath(101, 210, 113, 210);
        // Cell (0, 3) to (4, 3), over the wall's end through (2, 4); y holds world z.
        Assert.Equal(new List<Vector3> { new Vector3(104.5f, 210.5f, 0), new Vector3(107.5f, 213.5f, 0), new Vector3(110.5f, 210.5f, 0), new Vector3(113.5f, 210.5f, 0) }, Walk(pm));
        // Exhausted: the end value (-1, -1).
        Assert.Equal(new Vector3(-1, -1, 0), pm.nextPos());
    }

    [Fact]
    public void PathWithinOneCellKeepsThePreviousOne()
    {
        Host.Reset();
        MakeMap();
        PathManager pm = PathManager.Instance;
        Host.Frame();
        // Cell (0, 0) to (0, 4) runs straight up column 0; the first step is cell (0, 1), centred
        // at z = 200 + 3 + 1.5 = 204.5.
        pm.findPath(101, 201, 101, 213);
        Assert.Equal(new Vector3(101.5f, 204.5f, 0), pm.nextPos());
        // Start and end both fall in cell (2, 2), so the earlier path is kept and nextPos goes on
        // with its second step, cell (0, 2) at z 207.5.
        pm.findPath(107, 207, 108, 208);
        Assert.Equal(new Vector3(101.5f, 207.5f, 0), pm.nextPos());
    }

    [Fact]
    public void PathTestAsksForItsPath()
    {
        Host.Reset();
        MakeMap("0", "0");
        PathManager pm = PathManager.Instance;
        Host.Frame();
        // The PathTest component asks for its path on a frame. With the map at the origin, its
        // last step is the centre of cell (3, 3): 3 * 3 + 1.5 = 10.5.
        new GameObject("test").AddComponent<PathTest>();
        Host.Frame();
        List<Vector3> steps = Walk(pm);
        Assert.Equal(new Vector3(10.5f, 10.5f, 0), steps[steps.Count - 1]);
    }

    // A 100-high view with its content; items are 30 high, or the grid's cells.
    static GameObject MakeList(out RectTransform content, List<KeyValuePair<Transform, int>> shown, GridLayoutGroup grid = null)
    {
        GameObject go = new GameObject("list");
        // The list is built inactive and activated only after content and template are set, so the
        // scroll rect never starts without them.
        go.SetActive(false);
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        content = new GameObject("content").AddComponent<RectTransform>();
        content.SetParent(go.transform);
        if (grid != null)
        {
            GridLayoutGroup g = content.gameObject.AddComponent<GridLayoutGroup>();
            g.constraint = grid.constraint; g.constraintCount = grid.constraintCount; g.cellSize = grid.cellSize; g.spacing = grid.spacing;
        }
        GameObject item = new GameObject("item");
        item.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 30);
        // The template stays inactive; the assertions after FillScroll check that the shown copies
        // are active.
        item.SetActive(false);
        LoopVerticalScrollRect list = go.AddComponent<LoopVerticalScrollRect>();
        list.content = content;
        list.template = item;
        go.SetActive(true);
        // Every item the list creates is recorded with its index, including items created again
        // after being scrolled away, so shown can hold several entries for one index.
        go.SetInstantiateCallback((t, i) => shown.Add(new KeyValuePair<Transform, int>(t, i)));
        return go;
    }

    static List<int> Shown(RectTransform content, List<KeyValuePair<Transform, int>> shown)
    {
        List<int> result = new List<int>();
        for (int c = 0; c < content.childCount; c++)
            result.Add(shown.Find(p => p.Key == content.GetChild(c)).Value);
        result.Sort();
        return result;
    }

    [Fact]
    public void FillScrollShowsTheItemsThatFillTheView()
    {
        Host.Reset();
        var shown = new List<KeyValuePair<Transform, int>>();
        RectTransform content;
        GameObject go = MakeList(out content, shown);
        // With a 100-high view and 30-high items, rows at 0, 30, 60 and 90 reach into the view, so
        // 4 of the 10 items are created at once, before any frame.
        go.FillScroll(10);
        Assert.Equal(new[] { 0, 1, 2, 3 }, shown.ConvertAll(p => p.Value));
        // Item i sits at y = -30 * i, so item 3 is at -90.
        Assert.Equal(new Vector2(0, -90), ((RectTransform)shown[3].Key).anchoredPosition);
        Assert.True(shown[0].Key.gameObject.activeSelf);
        Host.Frame();
        Assert.Equal(new List<int> { 0, 1, 2, 3 }, Shown(content, shown));
    }

    [Fact]
    public void ScrollingAddsAtOneEndAndRemovesAtTheOther()
    {
        Host.Reset();
        var shown = new List<KeyValuePair<Transform, int>>();
        RectTransform content;
        GameObject go = MakeList(out content, shown);
        go.FillScroll(30);
        // Scrolled by 65, the view covers 65 to 165: item 2 (60 to 90) through item 5 (150 to 180)
        // overlap it, and 0 and 1 are removed.
        content.anchoredPosition = new Vector2(0, 65);
        Host.Frame();
        Assert.Equal(new List<int> { 2, 3, 4, 5 }, Shown(content, shown));
        Assert.Equal(new Vector2(0, -150), ((RectTransform)shown.Find(p => p.Value == 5).Key).anchoredPosition);
        content.anchoredPosition = new Vector2(0, 500);
        // Several frames are run so the list can catch up after a jump much larger than one item.
        Host.Frames(3);
        // The view covers 500 to 600, which is items 16 (480 to 510) through 19 (570 to 600); item
        // 16 sits at -16 * 30 = -480.
        Assert.Equal(new List<int> { 16, 17, 18, 19 }, Shown(content, shown));
        Assert.Equal(new Vector2(0, -480), ((RectTransform)shown.Find(p => p.Value == 16).Key).anchoredPosition);
        // Past the end of the list nothing is added.
        content.anchoredPosition = new Vector2(0, 2000);
        Host.Frames(3);
        Assert.Empty(Shown(content, shown));
        content.anchoredPosition = new Vector2(0, 0);
        Host.Frames(3);
        Assert.Equal(new List<int> { 0, 1, 2, 3 }, Shown(content, shown));
        // Coming back to the top, items are created again upward, so the last callback is for item
        // 0 at (0, 0).
        Assert.Equal(new Vector2(0, 0), ((RectTransform)shown[shown.Count - 1].Key).anchoredPosition);
        // Nothing is added or removed while the view stays put.
        int made = shown.Count;
        Host.Frames(3);
        Assert.Equal(made, shown.Count);
    }

    [Fact]
    public void ClearScrollEmptiesAndOtherObjectsAreLeftAlone()
    {
        Host.Reset();
        var shown = new List<KeyValuePair<Transform, int>>();
        RectTransform content;
        GameObject go = MakeList(out content, shown);
        go.FillScroll(10);
        go.ClearScroll();
        Host.Frames(2);
        Assert.Equal(0, content.childCount);
        // ClearScroll removes the children without firing the instantiate callback, so the count
        // stays at the 4 from FillScroll.
        Assert.Equal(4, shown.Count);

        GameObject plain = new GameObject("plain");
        // This object has no LoopVerticalScrollRect, so these three calls create nothing and fire
        // no callback.
        plain.FillScroll(10);
        plain.SetInstantiateCallback((t, i) => shown.Add(new KeyValuePair<Transform, int>(t, i)));
        plain.ClearScroll();
        Assert.Equal(4, shown.Count);
        Assert.Equal(0, plain.transform.childCount);
    }

    [Fact]
    public void GridLayoutFillsRowsOfFixedColumns()
    {
        Host.Reset();
        var shown = new List<KeyValuePair<Transform, int>>();
        RectTransform content;
        GridLayoutGroup grid = new GameObject("g").AddComponent<GridLayoutGroup>();
        grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        grid.constraintCount = 2;
        grid.cellSize = new Vector2(50, 30);
        grid.spacing = new Vector2(5, 10);
        GameObject go = MakeList(out content, shown, grid);
        // Two columns of 50 x 30 cells with spacing 5 x 10 give rows at y 0, 40 and 80, all within
        // the 100-high view, so all 5 items appear.
        go.FillScroll(5);
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, shown.ConvertAll(p => p.Value));
        // Item 3 is column 1, row 1: x = 50 + 5 = 55, y = -(30 + 10) = -40. Item 4 starts row 2 at
        // y = -80.
        Assert.Equal(new Vector2(55, -40), ((RectTransform)shown[3].Key).anchoredPosition);
        Assert.Equal(new Vector2(0, -80), ((RectTransform)shown[4].Key).anchoredPosition);
        content.anchoredPosition = new Vector2(0, 50);
        // The view now covers 50 to 150, so row 0 (0 to 30) drops out, taking items 0 and 1, and
        // rows 1 and 2 remain.
        Host.Frame();
        Assert.Equal(new List<int> { 2, 3, 4 }, Shown(content, shown));
        content.anchoredPosition = new Vector2(0, 0);
        Host.Frame();
        Assert.Equal(new List<int> { 0, 1, 2, 3, 4 }, Shown(content, shown));
    }

    static GameObject Marker(string name)
    {
        GameObject go = new GameObject(name);
        // A RectTransform lets the marker be placed as a UI child of the minimap node.
        go.AddComponent<RectTransform>();
        return go;
    }

    static void AssertNear(Vector3 expected, Vector3 actual)
    {
        // Positions come from scaling and rotation in floats, so they are compared within 0.001
        // rather than exactly.
        Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
    }

    [Fact]
    public void MinimapMarkersAddedMovedAndRemoved()
    {
        Host.Reset();
        RectTransform node = new GameObject("node").AddComponent<RectTransform>();
        MinimapWaper.SetMinimapUIRect(node);
        // Minimap centred at world (10, 0, 20), scale 2, rotated 90 degrees about z.
        MinimapWaper.SetParams(new Vector3(10, 0, 20), 2, new Vector3(0, 0, 90));
        GameObject a = Marker("a");
        MinimapWaper.Fresh(new[] { new MapMailData(a, new Vector3(13, 5, 24), new Vector3(0, 30, 0), FreshState.Add) });
        Assert.Same(node, a.transform.parent);
        // World x and z become map x and y: offset (3, 4) times 2 is (6, 8), and turning that by
        // 90 degrees gives (-8, 6). World y 5 is ignored.
        AssertNear(new Vector3(-8, 6, 0), a.transform.localPosition);
        // The marker's z angle is the map's 90 minus its world yaw: 90 - 30 = 60, and later 90 -
        // 90 = 0.
        Assert.Equal(60, a.transform.localEulerAngles.z, 3);
        MinimapWaper.Fresh(new[] { new MapMailData(a, new Vector3(10, 0, 21), new Vector3(0, 90, 0), FreshState.Update) });
        // Offset (0, 1) times 2 is (0, 2), which turns to (-2, 0).
        AssertNear(new Vector3(-2, 0, 0), a.transform.localPosition);
        Assert.Equal(0, a.transform.localEulerAngles.z, 3);
        MinimapWaper.Fresh(new[] { new MapMailData(a, Vector3.zero, Vector3.zero, FreshState.Remove) });
        // Destruction takes effect only on the next frame, after which Unity's == null check on
        // the destroyed object is true.
        Host.Frame();
        Assert.True(a == null);
        Assert.Equal(0, node.childCount);
    }

    [Fact]
    public void MinimapFocusCancelAndDispose()
    {
        Host.Reset();
        RectTransform node = new GameObject("node").AddComponent<RectTransform>();
        MinimapWaper.SetMinimapUIRect(node);
        MinimapWaper.SetParams(new Vector3(0, 0, 0), 1, Vector3.zero);
        GameObject a = Marker("a"), b = Marker("b");
        MinimapWaper.Fresh(new[] {
            new MapMailData(a, new Vector3(4, 0, 2), Vector3.zero, FreshState.Add),
            new MapMailData(b, new Vector3(-1, 0, 1), Vector3.zero, FreshState.Add) });
        // Focusing on a's world point at scale 3 centres the map there: b becomes (-1 - 4, 1 - 2)
        // * 3 = (-15, -3).
        MinimapWaper.FocusOn(new Vector3(4, 0, 2), 3);
        AssertNear(Vector3.zero, a.transform.localPosition);
        AssertNear(new Vector3(-15, -3, 0), b.transform.localPosition);
        // Cancelling the focus puts back the SetParams centre and scale, so positions return to
        // raw x and z.
        MinimapWaper.CancleFocus();
        AssertNear(new Vector3(4, 2, 0), a.transform.localPosition);
        AssertNear(new Vector3(-1, 1, 0), b.transform.localPosition);
        MinimapWaper.Dispose();
        Host.Frame();
        Assert.True(a == null && b == null);
        Assert.Equal(0, node.childCount);
    }
}
