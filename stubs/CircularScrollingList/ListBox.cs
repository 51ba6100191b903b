// Stand-in for the Circular Scrolling List asset (ListBox, ListBank) driven by src/ListPositionCtrl.cs: boxes move along the list axis, wrap around its bounds and show the bank's content.
using System;
using System.Reflection;
using UnityEngine;

public abstract class ListBank : MonoBehaviour
{
    public abstract string GetListContent(int index);
    public abstract int GetListLength();
}

public class ListBox : MonoBehaviour
{
    public int listBoxID;
    public ListBox lastListBox;
    public ListBox nextListBox;
    public UnityEngine.UI.Text content;
    public TMPro.TMP_Text contentTMP;
    [HideInInspector] public bool keepSliding;

    ListBank bank;
    int contentID;
    Vector3 slidingDistanceLeft;
    int slidingFramesLeft;

    // The game's ListPositionCtrl (ListPositionCtrl.Instance) is read by reflection: it lives in the game assembly.
    static Type ctrlType;
    sealed class CtrlView
    {
        readonly object c;
        public CtrlView(object c) { this.c = c; }
        T Get<T>(string name)
        {
            var t = c.GetType();
            var p = t.GetProperty(name);
            if (p != null) return (T)p.GetValue(c);
            var f = t.GetField(name);
            return f != null ? (T)f.GetValue(c) : default(T);
        }
        public Vector2 unitPos_L { get { return Get<Vector2>("unitPos_L"); } }
        public Vector2 lowerBoundPos_L { get { return Get<Vector2>("lowerBoundPos_L"); } }
        public Vector2 upperBoundPos_L { get { return Get<Vector2>("upperBoundPos_L"); } }
        public float slidingFactor { get { return Get<float>("slidingFactor"); } }
        public int slidingFrames { get { return Get<int>("slidingFrames"); } }
        public bool vertical { get { return Convert.ToInt32(Get<object>("direction")) == 0; } }
        public ListBox[] listBoxes { get { return Get<ListBox[]>("listBoxes") ?? new ListBox[0]; } }
    }
    static CtrlView Ctrl
    {
        get
        {
            if (ctrlType == null)
                foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                    if ((ctrlType = a.GetType("ListPositionCtrl")) != null) break;
            var c = ctrlType?.GetField("Instance", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as UnityEngine.Object;
            return c == null ? null : new CtrlView(c);
        }
    }
    bool Vertical { get { var c = Ctrl; return c == null || c.vertical; } }

    void Start() { SetInitialPosition(listBoxID); }

    void Update()
    {
        if (!keepSliding) return;
        if (slidingFramesLeft <= 1) { updatePosition(slidingDistanceLeft); keepSliding = false; return; }
        var c = Ctrl;
        var step = slidingDistanceLeft * (c != null ? c.slidingFactor : 0.2f);
        slidingDistanceLeft -= step;
        slidingFramesLeft--;
        updatePosition(step);
    }

    // Places the box at its slot: slot 0 in the middle, the others one unit apart.
    public void SetInitialPosition(int id)
    {
        listBoxID = id;
        var c = Ctrl;
        if (c == null) return;
        int count = c.listBoxes.Length;
        int slot = id <= count / 2 ? id : id - count;
        var unit = c.unitPos_L;
        transform.localPosition = Vertical ? new Vector3(0f, -unit.y * slot, transform.localPosition.z) : new Vector3(unit.x * slot, 0f, transform.localPosition.z);
        contentID = id < 0 ? 0 : id;
        UpdateContent();
    }

    public void SetListBank(ListBank listBank) { bank = listBank; }

    public void UpdateContent()
    {
        if (bank == null) return;
        int length = bank.GetListLength();
        if (length <= 0) return;
        contentID = ((contentID % length) + length) % length;
        var text = bank.GetListContent(contentID);
        if (content != null) content.text = text;
        if (contentTMP != null) contentTMP.text = text;
    }

    public void setSlidingDistance(Vector3 distance, int frames)
    {
        keepSliding = frames > 0;
        slidingFramesLeft = frames;
        slidingDistanceLeft = distance;
        if (!keepSliding) updatePosition(distance);
    }

    // One unit along the list axis: forward moves the boxes up (or left).
    public void unitMove(int unit, bool upperDir)
    {
        var c = Ctrl;
        if (c == null) return;
        var u = c.unitPos_L * unit;
        var d = Vertical ? new Vector3(0f, upperDir ? u.y : -u.y, 0f) : new Vector3(upperDir ? -u.x : u.x, 0f, 0f);
        setSlidingDistance(d, c.slidingFrames);
    }

    // Moves the box; a box pushed past a bound wraps to the other end and takes the neighbour's next content.
    public void updatePosition(Vector3 delta)
    {
        var p = transform.localPosition;
        if (Vertical) p.y += delta.y; else p.x += delta.x;
        transform.localPosition = p;
        var c = Ctrl;
        if (c == null) return;
        bool vertical = c.vertical;
        float pos = vertical ? p.y : p.x;
        float lower = vertical ? c.lowerBoundPos_L.y : c.lowerBoundPos_L.x;
        float upper = vertical ? c.upperBoundPos_L.y : c.upperBoundPos_L.x;
        float span = (vertical ? c.unitPos_L.y : c.unitPos_L.x) * c.listBoxes.Length;
        if (span <= 0f || (pos <= upper && pos >= lower)) return;
        bool aboveUpper = pos > upper;
        pos += aboveUpper ? -span : span;
        // the box now follows lastListBox (end of the list) or precedes nextListBox (start of it)
        bool toEnd = Vertical ? aboveUpper : !aboveUpper;
        if (toEnd && lastListBox != null) contentID = lastListBox.contentID + 1;
        else if (!toEnd && nextListBox != null) contentID = nextListBox.contentID - 1;
        UpdateContent();
        transform.localPosition = Vertical ? new Vector3(p.x, pos, p.z) : new Vector3(pos, p.y, p.z);
    }
}
