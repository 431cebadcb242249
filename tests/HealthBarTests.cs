/*
 * Tests the UIHealthAlchemy bars and the personage demo on hand-built RectTransform trees. Bar
 * creates a MaterialHealhBar on an inactive object, so its image and Min/Max are in place before
 * Awake. Shown reads the _Value of whatever material the image currently holds. The first test
 * checks clamping, mapping into Min..Max and the per-bar material copy. The second test pages
 * through the demo's items and checks that its panels drive their bars.
 */
using UIHealthAlchemy;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>UIHealthAlchemy: the material bar and the personage demo.</summary>
public class HealthBarTests : HostTest
{
    static RectTransform Node(string name, Transform parent)
    {
        var t = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        t.SetParent(parent);
        return t;
    }

    static T Add<T>(string name, Transform parent) where T : Component => Node(name, parent).gameObject.AddComponent<T>();

    // A bar whose image shows a shared material, with its fields set before Awake.
    static MaterialHealhBar Bar(Material shared, Transform parent = null, float min = 0f, float max = 1f)
    {
        var go = Node("bar", parent).gameObject;
        // The object stays inactive until its fields are set, so Awake sees img, Min and Max;
        // SetActive(true) then wakes it.
        go.SetActive(false);
        var img = go.AddComponent<Image>();
        img.material = shared;
        var bar = go.AddComponent<MaterialHealhBar>();
        EngineHost.SetField(bar, "img", img);
        EngineHost.SetField(bar, "Min", min);
        EngineHost.SetField(bar, "Max", max);
        go.SetActive(true);
        return bar;
    }

    /// <summary>
    /// Reads the image's current material, which after Awake is the bar's own copy, not the shared
    /// one.
    /// </summary>
    static float Shown(HealthBarLogic bar) => bar.GetComponent<Image>().material.GetFloat("_Value");

    [Fact]
    public void MaterialBarClampsTheValueAndMapsItIntoMinMaxOnItsOwnCopy()
    {
        var shared = new Material(Shader.Find("UIHealthAlchemy/Bar")) { name = "Bar" };
        var bar = Bar(shared, null, 0.2f, 0.8f);
        EngineHost.SetField(bar, "value", 0.25f);
        EngineHost.Step();
        Material copy = bar.GetComponent<Image>().material;
        // A value of 0.25 maps into 0.2..0.8 as 0.2 + 0.25 × 0.6 = 0.35. The copy is named
        // currHealth, and the shared material keeps 0.
        Assert.Equal(0.35f, copy.GetFloat("_Value"), 4);
        Assert.Equal("currHealth", copy.name);
        Assert.Equal(0f, shared.GetFloat("_Value"));

        // Values outside 0..1 clamp at once: 1.3 becomes 1, shown as Max 0.8; -0.5 becomes 0,
        // shown as Min 0.2.
        bar.Value = 1.3f;
        Assert.Equal(1f, bar.Value);
        Assert.Equal(0.8f, Shown(bar), 4);
        bar.Value = -0.5f;
        EngineHost.Step(3);
        Assert.Equal(0f, bar.Value);
        Assert.Equal(0.2f, Shown(bar), 4);
        // Frames later the image still holds the same copy, so the bar does not make a new
        // material each update.
        Assert.Same(copy, bar.GetComponent<Image>().material);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void PersonageDemoPagesWithWrapAndFeedsThePanelBars()
    {
        var root = new GameObject("demo", typeof(RectTransform)).transform;
        RectTransform Paginator(string name)
        {
            var p = Node(name, root);
            Add<Text>("index", p);
            Add<Button>("prev", p);
            Add<Button>("next", p);
            return p;
        }
        RectTransform Items(int count)
        {
            var p = Node("items", root);
            for (int i = 0; i < count; i++) Node("item" + i, p);
            return p;
        }
        var shared = new Material(Shader.Find("UIHealthAlchemy/Bar")) { name = "Bar" };
        PersonagePanelLogic Panel()
        {
            var panel = Add<PersonagePanelLogic>("panel", root);
            foreach (string f in new[] { "healthBar", "manaBar", "experienceBar" })
                EngineHost.SetField(panel, f, Bar(shared, panel.transform));
            return panel;
        }
        RectTransform glassPages = Paginator("glass"), ringPages = Paginator("ring");
        // Two glass groups of five items share one paginator, and one ring group of three has the
        // other.
        RectTransform[] glass = { Items(5), Items(5) }, rings = { Items(3) };
        PersonagePanelLogic panel1 = Panel(), panel2 = Panel();
        var demo = root.gameObject.AddComponent<PersonageDemo>();
        EngineHost.SetField(demo, "glassPaginator", glassPages);
        EngineHost.SetField(demo, "ringPaginator", ringPages);
        EngineHost.SetField(demo, "glassParents", glass);
        EngineHost.SetField(demo, "ringsParents", rings);
        EngineHost.SetField(demo, "personagePanel1", panel1);
        EngineHost.SetField(demo, "personagePanel2", panel2);
        EngineHost.Step();

        string Index(RectTransform p) => p.Find("index").GetComponent<Text>().text;
        void Click(RectTransform p, string b) => p.Find(b).GetComponent<Button>().onClick.Invoke();
        bool Shows(RectTransform items, int i) => items.GetChild(i).gameObject.activeSelf;

        Assert.Equal("1", Index(glassPages));
        Click(glassPages, "next");
        Assert.Equal("2", Index(glassPages));
        // Going to page 2 shows item 1 and hides item 0 in every group on that paginator.
        Assert.True(Shows(glass[1], 1) && !Shows(glass[1], 0));
        Click(glassPages, "prev");
        // Going back from page 2 reaches 1 and then wraps to the last page, 5; the ring paginator
        // wraps from 1 to 3.
        Click(glassPages, "prev");
        Assert.Equal("5", Index(glassPages));
        Assert.True(Shows(glass[0], 4) && Shows(glass[1], 4) && !Shows(glass[0], 0));
        Click(ringPages, "prev");
        Assert.Equal("3", Index(ringPages));
        Assert.True(Shows(rings[0], 2) && !Shows(rings[0], 0));

        EngineHost.Step(600);
        foreach (PersonagePanelLogic panel in new[] { panel1, panel2 })
        {
            var bars = panel.GetComponentsInChildren<MaterialHealhBar>();
            // The bars keep the default Min 0 and Max 1, so each shown value equals the panel's
            // value.
            Assert.All(new[] { panel.Health, panel.Mana, panel.Experience }, v => Assert.InRange(v, 0.0001f, 1f));
            Assert.Equal(panel.Health, Shown(bars[0]));
            Assert.Equal(panel.Mana, Shown(bars[1]));
            Assert.Equal(panel.Experience, Shown(bars[2]));
        }
        Assert.Empty(EngineHost.Errors);
    }
}
