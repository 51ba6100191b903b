/*
 * Tests small shared helpers: a pair hash, list extensions, a JSON enum-key converter, a transform
 * search and a main-thread dispatcher. Each test builds its own input and checks the result
 * directly. The dispatcher test is the only one that depends on order: it asserts no instance
 * exists before creating any dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class UtilityTests : EngineTest
{
    [Fact]
    public void PerfectHashKeepsPairsApartAcrossSignsAndOrder()
    {
        var seen = new HashSet<long>();
        // Both bounds are inclusive, so 41 by 41 gives 1681 pairs. Each (a, b) and its swap (b, a)
        // must hash differently, or the set rejects the duplicate.
        for (int a = -20; a <= 20; a++)
            for (int b = -20; b <= 20; b++)
                Assert.True(seen.Add(MathUtil.PerfectHash(a, b)), a + "," + b);
    }

    [Fact]
    public void ListExtensionsShuffleChooseCountAndJoin()
    {
        var list = Enumerable.Range(0, 50).ToList();
        list.Shuffle(new System.Random(3));
        // Sorting back to 0..49 shows the shuffle only reordered the items; the next assert shows
        // that seed 3 actually moved some.
        Assert.Equal(Enumerable.Range(0, 50), list.OrderBy(i => i));
        Assert.NotEqual(Enumerable.Range(0, 50), list);

        // An empty list gives the element type's default, 0 for int.
        Assert.Equal(0, new List<int>().Choose());
        Assert.Equal(new Dictionary<string, int> { { "a", 2 }, { "b", 1 } }, new List<string> { "a", "b", "a" }.FrequencyDict());
        Assert.Equal("1, 2, 3", new List<int> { 1, 2, 3 }.ToPrettyString());
    }

    public enum Slot { Unknown, First, Second }

    class Holder
    {
        /// <summary>
        /// The converter receives the integer value of Slot.Unknown as its fallback for names the
        /// enum lacks.
        /// </summary>
        [JsonConverter(typeof(DefaultUnknownEnumConverter), (int)Slot.Unknown)]
        public Dictionary<Slot, int> Counts;
    }

    [Fact]
    public void UnknownEnumKeysFallBackToTheDefaultAndTheFirstValueWins()
    {
        var holder = JsonConvert.DeserializeObject<Holder>("{\"Counts\":{\"Second\":2,\"Removed\":7,\"Gone\":9,\"First\":1}}");
        // "Removed" and "Gone" both fall back to Unknown, and Unknown keeps 7, not 9.
        Assert.Equal(new Dictionary<Slot, int> { { Slot.Second, 2 }, { Slot.Unknown, 7 }, { Slot.First, 1 } }, holder.Counts);
        Assert.Null(JsonConvert.DeserializeObject<Holder>("{\"Counts\":null}").Counts);
    }

    [Fact]
    public void FindDeepChildLooksAtDirectChildrenBeforeSubtrees()
    {
        var root = new GameObject("root").transform;
        var a = new GameObject("a").transform; a.SetParent(root);
        var deep = new GameObject("target").transform; deep.SetParent(a);
        var direct = new GameObject("target").transform; direct.SetParent(root);
        // The nested "target" was attached first, yet the direct child wins.
        Assert.Same(direct, root.FindDeepChild("target"));
        Assert.Same(deep, a.FindDeepChild("target"));
        Assert.Null(root.FindDeepChild("missing"));
    }

    [Fact]
    public void DispatcherRunsQueuedWorkOnTheMainThreadAndStaysSingle()
    {
        Assert.Throws<Exception>(() => UnityMainThreadDispatcher.Instance());
        var first = new GameObject("dispatcher").AddComponent<UnityMainThreadDispatcher>();
        var second = new GameObject("copy").AddComponent<UnityMainThreadDispatcher>();
        Frames(1);
        Assert.Same(first, UnityMainThreadDispatcher.Instance());
        // The second dispatcher has been destroyed, so Unity's bool conversion makes it false.
        Assert.False(second);

        int mainThread = Environment.CurrentManagedThreadId, ranOn = -1;
        Task.Run(() => UnityMainThreadDispatcher.Instance().Enqueue(() => ranOn = Environment.CurrentManagedThreadId)).Wait();
        // Work queued from a pool thread does not run on that thread.
        Assert.Equal(-1, ranOn);
        Frames(1);
        Assert.Equal(mainThread, ranOn);
    }
}
