/*
 * Builds red-black trees by hand in the layout the class summary gives, then runs the module's
 * iterator, find and assignment routines over them and checks the raw node links. NewTree
 * allocates the container, its proxy block that points back at it, and a head node. It fills each
 * node's key and value by kind, and Link wires the sorted nodes into a balanced shape whose empty
 * children point at the head. Each theory takes the isnil offset as its data, and Step, Same and
 * Assign pick the module routine for that kind, so one test body covers several kinds.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

/// <summary>
/// The red-black trees of NativeTrees.cs, built by hand: a 32-byte container with a proxy block at
/// +0 (the owner word of its iterators), the head at +24 and the size at +28. Trees are named by
/// their isnil offset: 53 ListContainer2, 65 ListContainer, 45 MapContainer, 29 IntKeyMap.
/// </summary>
public unsafe class TreeTests
{
    /// <summary>
    /// Each size is the isnil offset plus one, rounded up to a multiple of four (53 → 56, 65 → 68,
    /// 45 → 48, 29 → 32); any other offset also gets 32.
    /// </summary>
    static int NodeSize(int isnil) => isnil == 53 ? 56 : isnil == 65 ? 68 : isnil == 45 ? 48 : 32;

    static byte* Zeroed(int size) => (byte*)Module1.NewZeroed((uint)size);

    // An inline std::string (up to 15 chars).
    static void SetKey(byte* s, string text)
    {
        *(int*)(s + 20) = text.Length;
        *(int*)(s + 24) = 15;
        // The loop runs one past the text to write the terminating zero. The characters start at
        // s+4, so in a node whose string sits at +12 they begin at +16, which is where Key reads
        // them.
        for (int i = 0; i <= text.Length; i++) s[4 + i] = i < text.Length ? (byte)text[i] : (byte)0;
    }

    /// <summary>
    /// The length is read from +32, the string's length word at +20 inside a string at +12.
    /// </summary>
    static string Key(byte* node) => Marshal.PtrToStringAnsi((IntPtr)(node + 16), *(int*)(node + 32));

    // A balanced tree over nodes, whose keys are "b", "d", "f"... in order (IntKeyMap: 0, 2, 4...).
    // A ListContainer value holds the vector<double> {i, i + 0.5}, a MapContainer value the word 10i.
    static byte* NewTree(int isnil, byte*[] nodes)
    {
        byte* tree = Zeroed(32);
        *(byte**)tree = Zeroed(4);
        **(byte***)tree = tree;
        byte* head = Zeroed(NodeSize(isnil));
        // The head gets both its colour byte (isnil - 1) and its isnil flag set to 1.
        head[isnil - 1] = head[isnil] = 1;
        *(byte**)(tree + 24) = head;
        // After the loop the head takes the root at +4, the smallest node at +0 and the largest at
        // +8; with no nodes, all three point back at the head itself.
        for (int i = 0; i < nodes.Length; i++)
        {
            byte* n = nodes[i] = Zeroed(NodeSize(isnil));
            // Keys go up in steps of two ('b', 'd', 'f'... or 0, 2, 4...), so a search for an
            // in-between key such as "e" has a next node to land on.
            if (isnil == 29) *(int*)(n + 12) = 2 * i;
            else SetKey(n + 12, ((char)('b' + 2 * i)).ToString());
            if (isnil == 45) *(int*)(n + 40) = 10 * i;
            if (isnil == 65)
            {
                // The vector lives at n+40, so its first pointer is at n+52 and its last at n+56.
                // Only first is read back after the storage call, and last is set by hand to first
                // + 2.
                Module1.AllocateDoubleStorage((std.DoubleVector*)(n + 40), 2);
                double* first = *(double**)(n + 52);
                first[0] = i;
                first[1] = i + 0.5;
                *(double**)(n + 56) = first + 2;
            }
        }
        *(byte**)(head + 4) = Link(nodes, 0, nodes.Length - 1, head, head, isnil);
        *(byte**)head = nodes.Length > 0 ? nodes[0] : head;
        *(byte**)(head + 8) = nodes.Length > 0 ? nodes[nodes.Length - 1] : head;
        *(int*)(tree + 28) = nodes.Length;
        return tree;
    }

    /// <summary>
    /// Takes the middle of nodes[lo..hi] as the subtree root, gives it the parent passed in, and
    /// recurses into each half. With 7 nodes the root is index 3, its children are 1 and 5, and 0,
    /// 2, 4 and 6 are leaves.
    /// </summary>
    static byte* Link(byte*[] nodes, int lo, int hi, byte* parent, byte* head, int isnil)
    {
        // An empty range yields the head, so every missing child points at the head.
        if (lo > hi) return head;
        int mid = (lo + hi) / 2;
        byte* n = nodes[mid];
        *(byte**)(n + 4) = parent;
        // Colour is the parity of the index: odd-indexed nodes get 1, even-indexed ones get 0.
        n[isnil - 1] = (byte)(mid & 1);
        *(byte**)n = Link(nodes, lo, mid - 1, n, head, isnil);
        *(byte**)(n + 8) = Link(nodes, mid + 1, hi, n, head, isnil);
        return n;
    }

    /// <summary>
    /// For 65 and 45 the same increment runs whatever forward says, which is why the order test
    /// skips the backward walk for them.
    /// </summary>
    static void Step(int isnil, byte* it, bool forward)
    {
        if (isnil == 53 && forward) Module1.CheckConstIterator((std.ListContainer2.const_iterator*)it);
        if (isnil == 53 && !forward) Module1.ValidateIterator((std.ListContainer2.iterator*)it);
        if (isnil == 65) Module1.IncrementConstListIterator((std.ListContainer.const_iterator*)it);
        if (isnil == 45) Module1.IncrementConstMapIterator((std.MapContainer.const_iterator*)it);
        if (isnil == 29 && forward) Module1.ConstIteratorIncrement((std.IntKeyMap.const_iterator*)it);
        if (isnil == 29 && !forward) Module1.ConstIteratorDecrement((std.IntKeyMap.const_iterator*)it);
    }

    /// <summary>
    /// The 29 kind has only a not-equal routine here, so its result is negated.
    /// </summary>
    static bool Same(int isnil, byte* a, byte* b) =>
        isnil == 53 ? Module1.ConstIteratorEquals((std.ListContainer2.const_iterator*)a, (std.ListContainer2.const_iterator*)b)
        : isnil == 65 ? Module1.ConstListIteratorEquals((std.ListContainer.const_iterator*)a, (std.ListContainer.const_iterator*)b)
        : isnil == 45 ? Module1.ConstMapIteratorEquals((std.MapContainer.const_iterator*)a, (std.MapContainer.const_iterator*)b)
        : !Module1.ConstIteratorNotEqual((std.IntKeyMap.const_iterator*)a, (std.IntKeyMap.const_iterator*)b);

    [Theory]
    [InlineData(53)]
    [InlineData(65)]
    [InlineData(45)]
    [InlineData(29)]
    public void StepsVisitEveryNodeInOrderAndBack(int isnil)
    {
        var nodes = new byte*[7];
        byte* tree = NewTree(isnil, nodes);
        // An iterator is two words: the owner word copied from tree+0 and the current node at +4.
        // The end iterator points at the head.
        byte* it = stackalloc byte[8];
        byte* end = stackalloc byte[8];
        *(int*)it = *(int*)end = *(int*)tree;
        *(byte**)(it + 4) = nodes[0];
        *(byte**)(end + 4) = *(byte**)(tree + 24);
        for (int i = 0; i < nodes.Length; i++)
        {
            Assert.Equal((IntPtr)nodes[i], *(IntPtr*)(it + 4));
            Assert.False(Same(isnil, it, end));
            Step(isnil, it, true);
        }
        Assert.True(Same(isnil, it, end));
        // Step only increments for 65 and 45, so only 53 and 29 walk back.
        if (isnil == 65 || isnil == 45) return;
        // Stepping back from the end lands on the last node first, then on each earlier one.
        for (int i = nodes.Length - 1; i >= 0; i--)
        {
            Step(isnil, it, false);
            Assert.Equal((IntPtr)nodes[i], *(IntPtr*)(it + 4));
        }
    }

    [Theory]
    [InlineData(53)]
    [InlineData(65)]
    [InlineData(45)]
    public void FindLandsOnTheFirstKeyNotLess(int isnil)
    {
        var nodes = new byte*[5];
        byte* tree = NewTree(isnil, nodes);
        byte* key = stackalloc byte[28];
        byte* it = stackalloc byte[8];
        // With 5 nodes the keys are b, d, f, h and j. "f" matches index 2, "e" goes up to f, "a"
        // gives the first node, "j" the last, and "k" has no key not less than it, so -1 stands
        // for the end (the head).
        foreach (var (text, index) in new[] { ("f", 2), ("e", 2), ("a", 0), ("j", 4), ("k", -1) })
        {
            SetKey(key, text);
            if (isnil == 53) Module1.FindIterator((std.ListContainer2*)tree, (std.ListContainer2.iterator*)it, (std.ScratchBuffer*)key);
            if (isnil == 65) Module1.FindMapIterator((std.ListContainer*)tree, (std.ListContainer.iterator*)it, (std.ScratchBuffer*)key);
            if (isnil == 45) Module1.FindSetIterator((std.MapContainer*)tree, (std.MapContainer.iterator*)it, (std.ScratchBuffer*)key);
            // The found iterator must carry the tree's proxy as its owner word.
            Assert.Equal(*(int*)tree, *(int*)it);
            Assert.Equal(index < 0 ? *(IntPtr*)(tree + 24) : (IntPtr)nodes[index], *(IntPtr*)(it + 4));
        }
    }

    static void Assign(int isnil, byte* left, byte* right)
    {
        // Only 65 uses the list routine; every other kind goes to the map routine.
        if (isnil == 65) Module1.AssignListIterator((ListIteratorRef*)left, (ListIteratorRef*)right);
        else Module1.AssignMapIterator((MapIteratorRef*)left, (MapIteratorRef*)right);
    }

    [Theory]
    [InlineData(65)]
    [InlineData(45)]
    public void AssignReplacesTheNodesWithCopies(int isnil)
    {
        var nodes = new byte*[6];
        byte* source = NewTree(isnil, nodes);
        byte* target = NewTree(isnil, new byte*[2]);
        // Assigning the target to itself must leave its two nodes in place.
        Assign(isnil, target, target);
        Assert.Equal(2, *(int*)(target + 28));
        Assign(isnil, target, source);

        byte* head = *(byte**)(target + 24);
        Assert.Equal(6, *(int*)(target + 28));
        byte* it = stackalloc byte[8];
        *(int*)it = *(int*)target;
        *(byte**)(it + 4) = *(byte**)head;
        // Walks the copy in order beside the source nodes. Each copy must be a new node with an
        // equal key and colour, isnil 0, and a copied value.
        for (int i = 0; i < nodes.Length; i++)
        {
            byte* copy = *(byte**)(it + 4);
            byte* from = nodes[i];
            Assert.True(copy != from);
            Assert.Equal(Key(from), Key(copy));
            Assert.Equal(from[isnil - 1], copy[isnil - 1]);
            Assert.Equal(0, copy[isnil]);
            if (isnil == 45) Assert.Equal(10 * i, *(int*)(copy + 40));
            else
            {
                double* first = *(double**)(copy + 52);
                // The copied vector must own new storage holding {i, i + 0.5}, with last at first
                // + 2.
                Assert.True(first != *(double**)(from + 52));
                Assert.Equal(new[] { i, i + 0.5 }, new[] { first[0], first[1] });
                Assert.Equal((IntPtr)(first + 2), *(IntPtr*)(copy + 56));
                // The copy's vector at +40 has its own proxy, whose word points back at the
                // vector.
                Assert.Equal((IntPtr)(copy + 40), **(IntPtr**)(copy + 40));
            }
            // The last copy must be recorded as the head's rightmost node.
            if (i == nodes.Length - 1) Assert.Equal((IntPtr)copy, *(IntPtr*)(head + 8));
            Step(isnil, it, true);
        }
        Assert.Equal((IntPtr)head, *(IntPtr*)(it + 4));
        // The root, at head+4, must have the head as its parent.
        Assert.Equal((IntPtr)head, *(IntPtr*)(*(byte**)(head + 4) + 4));

        // Assigning an empty tree destroys the copies (their keys, vectors and proxies).
        Assign(isnil, target, NewTree(isnil, new byte*[0]));
        Assert.Equal(0, *(int*)(target + 28));
        // After emptying, the head's three links all point back at itself.
        Assert.Equal(new[] { (IntPtr)head, (IntPtr)head, (IntPtr)head }, new[] { *(IntPtr*)head, *(IntPtr*)(head + 4), *(IntPtr*)(head + 8) });
    }
}
