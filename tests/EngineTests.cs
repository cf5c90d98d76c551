/*
 * Drives the map grid, pointer listener, image-number and localized-sprite components through the
 * engine's lifecycle and event calls, and checks what each one computes. Each test begins with
 * Host.Reset and builds GameObjects the way a scene would. It then relies on activation or
 * Host.Frame to run Awake and Start before it asserts. LoadMap is the shared path into MapInfo:
 * the config has to be assigned while the object is inactive, because activation is what reads it.
 * Two tests switch the current culture to one with a comma decimal separator, to show that number
 * parsing and formatting don't follow it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Wraper;
using Xunit;

// The project's components run through the engine stand-in as Unity runs them.
public class EngineTests
{
    // The scene's part: an inactive object gets its component and fields, then is activated (Awake).
    static MapInfo LoadMap(string json)
    {
        GameObject go = new GameObject("map");
        // Deactivating first holds back Awake, since AddComponent on an inactive object doesn't
        // run it, so mapInfoCfg is in place before anything reads it.
        go.SetActive(false);
        MapInfo map = go.AddComponent<MapInfo>();
        map.mapInfoCfg = new TextAsset(json);
        // Activation runs Awake, which parses mapInfoCfg; if the config were assigned after this
        // line the grid would never be loaded.
        go.SetActive(true);
        return map;
    }

    /// <summary>
    /// The tests don't rely on the order in which neighbour lists come back, so they compare them
    /// sorted ascending.
    /// </summary>
    static int[] Sorted(int[] cells) { return cells.OrderBy(i => i).ToArray(); }

    [Fact]
    public void MapGrid_AwakeLoadsTheConfigAndConverts()
    {
        Host.Reset();
        // 5 x 5 cells of 2 units at (10, 20); a cell index is x * gridY + y.
        MapInfo map = LoadMap("{\"mapGridX\":\"5\",\"mapGridY\":\"5\",\"mapGridSize\":\"2\",\"mapOffsetX\":\"10\",\"mapOffsetY\":\"20\"," +
            "\"unableGrids\":[\"1\",\"6\"],\"grassGrids\":[\"6\",\"12\"],\"shelters\":[\"3\",\"3\",\"8\"],\"waters\":[\"4\",\"4\"]}");

        Assert.Equal(5, map.gridX);
        Assert.Equal(5, map.gridY);
        Assert.Equal(2f, map.gridSize);
        // The offsets 10 and 20 become the transform's x and z, with y left at 0.
        Assert.Equal(new Vector3(10, 0, 20), map.transform.position);
        // Index 1 is x 0, y 1 under x * gridY + y (0 * 5 + 1), and it appears in unableGrids.
        Assert.Equal(MapGridType.Walk_Unable, map.getGridInfo(0, 1));
        // Index 6 is 1 * 5 + 1 and appears in both unableGrids and grassGrids, so the later list
        // decides the cell.
        Assert.Equal(MapGridType.Grass, map.getGridInfo(1, 1));   // blocked, then grass
        // Index 12 is 2 * 5 + 2, listed only in grassGrids.
        Assert.Equal(MapGridType.Grass, map.getGridInfo(2, 2));
        // Index 24 is in no list, so it keeps the default Walk_Able.
        Assert.Equal(MapGridType.Walk_Able, map.getGridInfo(4, 4));
        // Columns run 0 to 4, so x 5 is one past the edge; coordinates outside the grid give -1
        // instead of throwing.
        Assert.Equal(-1, map.getGridInfo(5, 0));
        Assert.Equal(-1, map.getGridInfo(0, -1));
        // Repeats are dropped on load: shelters [3, 3, 8] keep 3 and 8, and waters [4, 4] keep one
        // 4.
        Assert.Equal(new List<int> { 3, 8 }, map.shelters);
        Assert.Equal(new List<int> { 4 }, map.waters);

        // 13 = 2 * 5 + 3, so the x is 13 / 5 = 2 and the y is 13 % 5 = 3; getIndexByGridYX takes y
        // before x.
        Assert.Equal(2, map.getGridXByIndex(13));
        Assert.Equal(3, map.getGridYByIndex(13));
        Assert.Equal(13, map.getIndexByGridYX(3, 2));
        // A cell's world x is its centre: 10 + 3 * 2 + 2 / 2 = 17, which also round-trips back to
        // column 3 below.
        Assert.Equal(17f, map.getWorldXByGridX(3));               // from the offset
        // 20 + 1 * 2 + 1 = 23, the centre of row 1.
        Assert.Equal(23f, map.getWorldZByGridY(1));
        Assert.Equal(3, map.getGridXByWorldX(map.getWorldXByGridX(3)));
        // 15 - 10 = 5 units, and 5 / 2 = 2.5 floors to column 2.
        Assert.Equal(2, map.getGridXByWorldX(15));
        // 27.9 - 20 = 7.9, and 7.9 / 2 = 3.95 still floors to row 3 just short of the next edge.
        Assert.Equal(3, map.getGridYByWorldZ(27.9f));
        // 8.5 is 1.5 units left of the offset 10; the negative distance yields -1 rather than
        // truncating toward column 0.
        Assert.Equal(-1, map.getGridXByWorldX(8.5f));             // before the edge: outside
        // x 15 gives column 2 and z 27 gives row 3 (7 / 2 = 3.5), so the index is 2 * 5 + 3 = 13.
        Assert.Equal(13, map.getIndexByWorldXZ(15, 27));
        // 11 and 22 fall in column 0, row 1, index 1, which is a blocked cell.
        Assert.Equal(MapGridType.Walk_Unable, map.getGridInfoByWorldXZ(11, 22));

        // The old culture is put back in finally, so a failing assert can't leave later code
        // running under de-DE.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");         // a comma decimal separator
        // "1.5" still reads as 1.5 under a comma culture, so the config's numbers are parsed with
        // invariant rules.
        try { Assert.Equal(1.5f, LoadMap("{\"mapGridX\":\"1\",\"mapGridY\":\"1\",\"mapGridSize\":\"1.5\",\"mapOffsetX\":\"0\",\"mapOffsetY\":\"0\"}").gridSize); }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void MapGrid_SurroundCellsListsAndNewCreate()
    {
        Host.Reset();
        // Cell 12 is blocked, yet it shows up among the neighbours below, so getSurroundGrids
        // doesn't filter by cell type.
        MapInfo map = LoadMap("{\"mapGridX\":\"5\",\"mapGridY\":\"5\",\"mapGridSize\":\"1\",\"mapOffsetX\":\"0\",\"mapOffsetY\":\"0\",\"unableGrids\":[\"12\"]}");

        // Radius 1 gives the cell and its four edge neighbours, 12 ± 1 along y and 12 ± 5 along x,
        // with no diagonals.
        Assert.Equal(new[] { 7, 11, 12, 13, 17 }, Sorted(map.getSurroundGrids(12)));
        // Radius 2 gives the diamond of cells within Manhattan distance 2: 1 + 4 + 8 = 13.
        Assert.Equal(13, map.getSurroundGrids(12, 2).Length);
        // At cell 0 only the centre, y + 1 (index 1) and x + 1 (index 5) stay inside the grid.
        Assert.Equal(new[] { 0, 1, 5 }, Sorted(map.getSurroundGrids(0)));         // clipped at the corner
        // Only the quarter of the radius-2 diamond with non-negative steps survives: (0,0), (0,1),
        // (0,2), (1,0), (1,1) and (2,0), six cells.
        Assert.Equal(6, map.getSurroundGrids(0, 2).Length);

        // addSelter and addWater take x then y: (1, 2) is 1 * 5 + 2 = 7 and (4, 0) is 20, and
        // adding the same cell twice keeps one entry.
        map.addSelter(1, 2);
        map.addSelter(1, 2);
        map.addWater(4, 0);
        map.addWater(4, 0);
        Assert.Equal(new List<int> { 7 }, map.shelters);
        Assert.Equal(new List<int> { 20 }, map.waters);
        // Removing a cell twice, or removing water at (0, 0) which was never added, leaves the
        // lists as they were and raises no error.
        map.removeSelter(1, 2);
        map.removeSelter(1, 2);
        map.removeWater(0, 0);
        Assert.Empty(map.shelters);
        Assert.Equal(new List<int> { 20 }, map.waters);

        // NewCreate resets every cell to Walk_Able but keeps the grid size already loaded.
        map.NewCreate();
        Assert.Equal(MapGridType.Walk_Able, map.getGridInfo(2, 2));
        Assert.Equal(5, map.gridX);
        map.CreateOrLoad();                                        // no config any more: a blank grid
        Assert.Equal(MapGridType.Walk_Able, map.getGridInfo(2, 2));
        // The reload also empties the water list.
        Assert.Empty(map.waters);

        // Sizes of zero or below become 1.
        MapInfo small = LoadMap("{\"mapGridX\":\"0\",\"mapGridY\":\"-3\",\"mapGridSize\":\"0\",\"mapOffsetX\":\"0\",\"mapOffsetY\":\"0\"}");
        // gridX 0 and gridY -3 both clamp to 1 and the size 0 becomes 1, giving a 1 x 1 grid.
        Assert.Equal(new[] { 1, 1 }, new[] { small.gridX, small.gridY });
        Assert.Equal(1f, small.gridSize);
        // In a one-cell grid every neighbour falls outside, so only cell 0 is left.
        Assert.Equal(new[] { 0 }, small.getSurroundGrids(0));
    }

    /// <summary>
    /// Counts the clicks it handles, so a test can tell whether an event forwarded to this object
    /// was taken.
    /// </summary>
    class ClickTarget : MonoBehaviour, IPointerClickHandler
    {
        public int clicks;
        public void OnPointerClick(PointerEventData eventData) { clicks++; }
    }

    [Fact]
    public void PointerListeners_TwoSlotsRemoveAndSendTarget()
    {
        Host.Reset();
        GameObject button = new GameObject("button");
        // The listeners receive this same instance, which the second callback checks with
        // Assert.Same.
        PointerEventData data = new PointerEventData(null);
        List<string> calls = new List<string>();
        // Only two callback slots exist and they fill in order: a takes the first, b the second.
        button.SetOnClickListener(d => calls.Add("a"));
        button.SetOnClickListener(d => { Assert.Same(data, d); calls.Add("b"); });
        button.SetOnClickListener(d => calls.Add("c"));           // both slots taken: dropped

        // The event system's part.
        Assert.True(ExecuteEvents.Execute(button, data, ExecuteEvents.pointerClickHandler));
        // Both slots fire in slot order, and Execute returns true because the object now has a
        // click handler.
        Assert.Equal(new[] { "a", "b" }, calls);

        calls.Clear();
        button.RemoveOnClickListener(0);                           // order 0 clears the second slot
        ExecuteEvents.Execute(button, data, ExecuteEvents.pointerClickHandler);
        Assert.Equal(new[] { "a" }, calls);
        // The freed second slot takes b2, so a is still in the first.
        button.SetOnClickListener(d => calls.Add("b2"));
        button.RemoveOnClickListener(1);                           // order 1 clears the first
        calls.Clear();
        ExecuteEvents.Execute(button, data, ExecuteEvents.pointerClickHandler);
        Assert.Equal(new[] { "b2" }, calls);

        // With a SendEventTarget the callbacks fire only when the target handled the event.
        GameObject handles = new GameObject("handles");
        ClickTarget target = handles.AddComponent<ClickTarget>();
        // Clicks are forwarded to handles first; ClickTarget handles them, so b2 still runs and
        // the target counts exactly one click.
        button.SetSendEventTarget(handles);
        calls.Clear();
        ExecuteEvents.Execute(button, data, ExecuteEvents.pointerClickHandler);
        Assert.Equal(new[] { "b2" }, calls);
        Assert.Equal(1, target.clicks);
        // This target has no click or drag handler, so nothing is handled, and neither b2 nor the
        // new drag callback runs.
        button.SetSendEventTarget(new GameObject("ignores"));
        button.setOnDragListener(d => calls.Add("drag"));
        calls.Clear();
        ExecuteEvents.Execute(button, data, ExecuteEvents.pointerClickHandler);
        ExecuteEvents.Execute(button, data, ExecuteEvents.dragHandler);
        Assert.Empty(calls);
        // Calling SetSendEventTarget with no argument removes the target, and the drag callback
        // runs directly again.
        button.SetSendEventTarget();
        ExecuteEvents.Execute(button, data, ExecuteEvents.dragHandler);
        Assert.Equal(new[] { "drag" }, calls);

        int deselected = 0;
        button.SetOnDeSelectListener(d => deselected++);
        // OnDeselect is called on the EventTriggerListener component itself, the same component
        // the click callbacks live on.
        button.GetComponent<EventTriggerListener>().OnDeselect(data);
        Assert.Equal(1, deselected);

        // The listener goes at the end of the frame, with every callback.
        button.RemoveListener();
        // Right after RemoveListener the component is still attached, so events would still reach
        // it during the rest of this frame.
        Assert.NotNull(button.GetComponent<EventTriggerListener>());
        Host.Frame();
        Assert.Null(button.GetComponent<EventTriggerListener>());
        // With the component gone the object has no pointer handler, so Execute returns false and
        // no old callback runs.
        Assert.False(ExecuteEvents.Execute(button, data, ExecuteEvents.pointerClickHandler));
    }

    /// <summary>
    /// The sprite's rect is w by h with a centred pivot; ImageNum sizes its images from that rect,
    /// and tests identify sprites by name.
    /// </summary>
    static Sprite MakeSprite(string name, float w, float h)
    {
        Sprite s = Sprite.Create(new Texture2D((int)w, (int)h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    [Fact]
    public void ImageNum_OneImagePerCharacterPoolGrowsAndHides()
    {
        Host.Reset();
        GameObject row = new GameObject("row");
        // The row stays inactive until baseNumImage and numSprites are set, so ImageNum's startup
        // code finds them in place.
        row.SetActive(false);
        // The row's scale of 2 doesn't carry into the digit images, which keep a local scale of
        // one.
        row.transform.localScale = new Vector3(2, 2, 2);
        Image baseImage = new GameObject("digit").AddComponent<Image>();
        baseImage.transform.SetParent(row.transform, false);
        // Each digit image is sized to this height of 30, with its width taken from the sprite's
        // aspect.
        baseImage.rectTransform.sizeDelta = new Vector2(20, 30);
        ImageNum num = row.AddComponent<ImageNum>();
        num.baseNumImage = baseImage;
        // 0-9, then . + - *; the dot is narrower.
        num.numSprites = Enumerable.Range(0, 14).Select(i => MakeSprite("n" + i, i == 10 ? 20 : 40, 60)).ToArray();
        row.SetActive(true);

        // '-' is sprite 12, the digits are their own index and '.' is 10, so "-1.5" gives n12 n1
        // n10 n5.
        num.SetNum("-1.5");
        // Four characters leave the row with four child images, one per character.
        Assert.Equal(4, row.transform.childCount);
        Image[] images = Enumerable.Range(0, 4).Select(i => row.transform.GetChild(i).GetComponent<Image>()).ToArray();
        Assert.Equal(new[] { "n12", "n1", "n10", "n5" }, images.Select(i => i.sprite.name));
        Assert.All(images, i => Assert.True(i.gameObject.activeSelf));
        Assert.Equal(new Vector2(20, 30), images[0].rectTransform.sizeDelta);  // 40 x 60 at the base height 30
        // The dot's sprite is 20 x 60, and scaled to height 30 its width is 20 * 30 / 60 = 10.
        Assert.Equal(new Vector2(10, 30), images[2].rectTransform.sizeDelta);
        // Digit images get unit local scale and sit at the local origin, whatever the row's scale.
        Assert.Equal(Vector3.one, images[3].transform.localScale);
        Assert.Equal(Vector3.zero, images[3].transform.localPosition);

        // The float 7 is written as "7", a single character with no decimal part.
        num.SetNum(7f);
        Assert.Equal(4, row.transform.childCount);                // the pool keeps its images, hidden
        // Only the first image is used; the other three are deactivated rather than destroyed, so
        // a longer number can reuse them.
        Assert.Equal(new[] { true, false, false, false }, images.Select(i => i.gameObject.activeSelf));
        Assert.Equal("n7", images[0].sprite.name);

        // Clearing the sprite by hand makes any redraw show up.
        images[0].sprite = null;
        num.SetNum("7");                                           // the same value: nothing changes
        // The sprite stays null, so SetNum returned early on text equal to the last shown, even
        // though that came from the float 7.
        Assert.Null(images[0].sprite);

        // Invalid input such as "1x" makes SetNum throw FormatException.
        Assert.Throws<FormatException>(() => num.SetNum("1x"));

        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");         // a comma decimal separator
        try
        {
            // Under de-DE, 2.5 still becomes "2.5" with a dot (n10), so the float is formatted
            // with invariant rules.
            num.SetNum(2.5f);
            Assert.Equal(new[] { "n2", "n10", "n5" }, images.Take(3).Select(i => i.sprite.name));
            num.SetNum(1e10f);                                         // no exponent form
            // 1e10 is written in full as 10000000000, eleven digits, so eleven images are active
            // and the pool has grown past four.
            Assert.Equal(11, Enumerable.Range(0, row.transform.childCount).Count(i => row.transform.GetChild(i).gameObject.activeSelf));
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void LocalizedSprites_SwapForTheLanguageVersion()
    {
        Host.Reset();
        GameObject maps = new GameObject("maps");
        LocalizationSpriteMap spriteMap = maps.AddComponent<LocalizationSpriteMap>();
        // lan names the language; the null first entry doesn't stop the lookup from finding
        // btn_fr_fr.
        spriteMap.lan = "fr_fr";
        spriteMap.sprites = new[] { null, MakeSprite("btn_fr_fr", 10, 10) };
        // The object carries no LocalizationSpriteMap, so the manager's spriteMap stays null.
        LocalizationUIManagerWraper.SetLocalizationSprite(new GameObject("none"));
        Assert.Null(LocalizationUIManager.Instance.spriteMap);
        // SetLocalizationSprite takes the LocalizationSpriteMap from the given object and hands it
        // to LocalizationUIManager.Instance; later objects without one don't clear it.
        LocalizationUIManagerWraper.SetLocalizationSprite(maps);
        LocalizationUIManagerWraper.SetLocalizationSprite(new GameObject("none"));   // kept
        Assert.Same(spriteMap, LocalizationUIManager.Instance.spriteMap);

        Image button = new GameObject("button").AddComponent<Image>();
        button.sprite = MakeSprite("btn", 10, 10);
        // LocalizationImage swaps its Image's sprite when it starts, which is why the check waits
        // for Host.Frame.
        button.gameObject.AddComponent<LocalizationImage>();
        Image icon = new GameObject("icon").AddComponent<Image>();
        Sprite iconSprite = icon.sprite = MakeSprite("icon", 10, 10);
        icon.gameObject.AddComponent<LocalizationImage>();
        Host.Frame();
        // The localized sprite is the one named after the current sprite, an underscore and lan:
        // btn becomes btn_fr_fr.
        Assert.Equal("btn_fr_fr", button.sprite.name);
        // There is no icon_fr_fr, so the icon keeps the very same sprite instance.
        Assert.Same(iconSprite, icon.sprite);
    }
}
