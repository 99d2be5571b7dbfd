/*
 * Runs the lab and helper scripts on hand-built objects outside any scene and checks what they log
 * or show. Logs are read by capturing standard output. Pointer state is set through EngineHost,
 * and time is advanced with Player.Wait.
 */
using System.Linq;
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class LabTests : GameTest
{
    /// <summary>
    /// Example: 123456789 splits as 1 hundred million, 2345 ten-thousands and 6789 left over.
    /// Unsigned, -5 shows as 0. Signed, the sign goes to the Negative text, and 0 counts as +.
    /// </summary>
    [Theory]
    [InlineData(123456789, false, "Billion 1, Million 2345, Other 6789")]
    [InlineData(20000, false, "Million 2")]
    [InlineData(-5, false, "Other 0")]
    [InlineData(-120003, true, "Negative -, Million 12, Other 3")]
    [InlineData(7, true, "Negative +, Other 7")]
    [InlineData(0, true, "Negative +, Other 0")]
    public void NumberSplitsIntoHundredMillionTenThousandAndRest(long value, bool signed, string shown)
    {
        var panel = new GameObject("Panel");
        TextProcessorHelper.NumberProcessor(value, panel, signed);

        Assert.Equal(shown, Shown(panel));
    }

    /// <summary>
    /// 0.1234 shows 12.34 with two decimals, but 0.00123, at or below one percent, shows 0.123 with
    /// three. A negative unsigned value shows 0.
    /// </summary>
    [Theory]
    [InlineData(0.1234f, false, "Value 12.34")]
    [InlineData(0.00123f, false, "Value 0.123")]
    [InlineData(-0.2f, false, "Value 0")]
    [InlineData(-0.0456f, true, "Negative -, Value 4.56")]
    public void FractionShowsAsPercentWithMoreDecimalsAtOrBelowOnePercent(float value, bool signed, string shown)
    {
        var panel = new GameObject("Panel");
        TextProcessorHelper.PercentageProcessor(value, panel, signed);

        Assert.Equal(shown, Shown(panel));
    }

    /// <summary>
    /// Transform.Find makes any missing child, and GetComponent adds an empty Text to it. A part
    /// the processor never set therefore reads as empty and is left out.
    /// </summary>
    static string Shown(GameObject panel) => string.Join(", ", new[] { "Negative", "Billion", "Million", "Other", "Value" }
        .Select(part => (part, text: panel.transform.Find("Text_" + part + (part == "Negative" ? "Text" : part == "Value" ? "" : "Value")).GetComponent<Text>()))
        .Where(p => p.text.enabled && p.text.text != "").Select(p => p.part + " " + p.text.text));

    [Fact]
    public void BorderLabsLogsTheItemWidthTheTickerScrolls()
    {
        var item = new GameObject("Item");
        var layout = item.AddComponent<HorizontalLayoutGroup>();
        layout.spacing = 20;
        layout.padding.left = 30;
        new GameObject("Image").transform.parent = item.transform;
        item.transform.GetChild(0).GetComponent<Image>().sprite = new Sprite();
        new GameObject("Text").transform.parent = item.transform;
        item.transform.GetChild(1).GetComponent<Text>().text = "新聞 ab";
        var labs = new GameObject("Labs").AddComponent<BorderLabs>();
        labs.GO = item;

        // Expected 199 = padding 30 + sprite width 100 + spacing 20 + text width 49. In the text,
        // the two CJK characters count 14 each, and the space and two letters count 7 each.
        Assert.Equal("199", Output(labs.Test).Trim());
    }

    [Fact]
    public void ResolutionLabsLogsItsRectHeightAtStart()
    {
        var go = new GameObject("Panel");
        ((RectTransform)go.transform).sizeDelta = new Vector2(1080, 1920);
        go.AddComponent<resolutionLabs>();

        // Expects the rect height, which the stub takes from sizeDelta.y, to be logged once time
        // has advanced.
        Assert.Equal("1920", Output(() => Player.Wait(0.02f)).Trim());
    }

    [Fact]
    public void TouchManagerLogsTheColliderUnderAHeldPointer()
    {
        Start("Disclaimer");
        new GameObject("Touch").AddComponent<TouchManager>();
        var box = new GameObject("Box");
        box.transform.position = new Vector3(1, -2);
        box.AddComponent<BoxCollider2D>();

        Assert.Equal("", Output(() => Player.Wait(0.1f)));
        Assert.Equal("Box", Output(() => Player.Tap("Box")).Trim());
    }

    [Fact]
    public void DragDropKeepsThePointerOffsetAndEasesOutOnRelease()
    {
        var drag = new GameObject("Drag").AddComponent<DragDropScene>();
        drag.transform.position = new Vector3(100, 200);
        EngineHost.SetPointer(new Vector3(150, 260), true);
        drag.OnPointerDown(new PointerEventData());

        EngineHost.SetPointer(new Vector3(300, 300), true);
        Output(() => drag.OnDrag(new PointerEventData()));
        Player.Wait(0.1f);
        // Example: pressing at (150, 260) on an object at (100, 200) keeps an offset of (-50,
        // -60). Dragging to (300, 300) places it at (250, 240).
        Assert.Equal((250f, 240f), (drag.transform.position.x, drag.transform.position.y));

        EngineHost.SetPointer(new Vector3(400, 400), false);
        drag.OnPointerUp(new PointerEventData());
        Player.Wait(0.5f);
        // Released toward (400, 400), the target is (350, 340). After 0.5 s, x is still short of
        // it, and after 2 more seconds it has arrived.
        Assert.InRange(drag.transform.position.x, 320, 349.9f);
        Player.Wait(2);
        Assert.Equal((350f, 340f), (drag.transform.position.x, drag.transform.position.y));
    }

    [Fact]
    public void TestZenvavioLogsItsPanelPosition()
    {
        var labs = new GameObject("Labs").AddComponent<TestZenvavio>();
        labs.TestPanel2 = new GameObject("TestPanel2");
        ((RectTransform)labs.TestPanel2.transform).anchoredPosition = new Vector2(12, -34.5f);

        Assert.Equal("(12.00, -34.50)", Output(labs.tesjff).Trim());
    }

    [Fact]
    public void PlayGamesWrapperAsksTheBridgeForItsJavaClassWithTheClient()
    {
        var client = new GoogleApiClient();

        var wrapper = new Games_BaseGamesApiMethodImpl<Result>(client);

        Assert.Equal("com/google/android/gms/games/Games$BaseGamesApiMethodImpl", wrapper.ClassName);
        // The wrapper's single argument is the very client instance passed in.
        Assert.Same(client, Assert.Single(wrapper.Arguments));
    }
}
