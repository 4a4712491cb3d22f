/*
 * Exercises the module's vector routines on hand-made 24-byte vector blocks. Each block's word at
 * +0 is the proxy pointer, and its words at +12, +16 and +20 hold the first, last and
 * end-of-storage pointers. NewDoubleVector and Build fill these blocks through a family's reserve
 * routine and then set last by hand. Family maps a name to an element size, a reserve routine and
 * an assignment routine, so one theory covers six families. The remaining tests cover reserve
 * limits, swapping with proxies, copy construction, checked iterator stepping, begin, end and size
 * on a vector of 24-byte elements, and assignment between hand-linked char sets.
 */
using System;
using Xunit;

public unsafe class VectorTests
{
    /// <summary>
    /// Zeroes the proxy word and the three pointers, reserves exactly values.Length doubles, copies
    /// them in and moves last to the end of the copy. With no values the pointers all stay 0.
    /// </summary>
    internal static std.DoubleVector* NewDoubleVector(params double[] values)
    {
        var v = (std.DoubleVector*)Module1.@new(24);
        *(int*)v = 0;
        *(int*)((byte*)v + 12) = *(int*)((byte*)v + 16) = *(int*)((byte*)v + 20) = 0;
        if (values.Length > 0)
        {
            Module1.AllocateDoubleStorage(v, (uint)values.Length);
            // The reserve call sets first; the values are written there directly.
            double* first = *(double**)((byte*)v + 12);
            for (int i = 0; i < values.Length; i++) first[i] = values[i];
            *(int*)((byte*)v + 16) = (int)(first + values.Length);
        }
        return v;
    }

    // The pointer word at byte offset of p.
    internal static byte* At(void* p, int offset) => *(byte**)((byte*)p + offset);

    // Element size, the family's reserve (_Buy) and its operator=.
    static (int size, Func<IntPtr, uint, bool> reserve, Action<IntPtr, IntPtr> assign) Family(string name) => name switch
    {
        "points" => (12, (v, n) => Module1.ReserveCapacity((std.PointVector*)v, n), (l, r) => Module1.AssignVector((std.PointVector*)l, (std.PointVector*)r)),
        "atoms" => (4, (v, n) => Module1.AllocateIntVectorStorage((std.IntVector*)v, n), (l, r) => Module1.AssignAtomVector((std.CopyHelper*)l, (std.CopyHelper*)r)),
        "floats" => (4, (v, n) => Module1.AllocateIntVectorStorage((std.IntVector*)v, n), (l, r) => Module1.AssignFloats((std.FloatVector*)l, (std.FloatVector*)r)),
        "doubles" => (8, (v, n) => Module1.AllocateDoubleStorage((std.DoubleVector*)v, n), (l, r) => Module1.AssignVectorRange((std.DoubleVector*)l, (std.DoubleVector*)r)),
        "distances" => (8, (v, n) => Module1.AllocateDoubleStorage((std.DoubleVector*)v, n), (l, r) => Module1.AssignFrom((std.DistanceVector*)l, (std.DistanceVector*)r)),
        "records" => (120, (v, n) => Module1.ReserveRecords((std.RecordVector*)v, n), (l, r) => Module1.AssignRecordVector((std.RecordVector*)l, (std.RecordVector*)r)),
        _ => throw new ArgumentException(name),
    };

    // A vector of the family with the given capacity and count elements of bytes seed, seed+1, ...
    static byte* Build(string family, int capacity, int count, byte seed)
    {
        // Family supplies the element size and the reserve routine. Reserve sets first and end for
        // capacity elements, and the first count * size bytes get seed, seed+1, and so on. For
        // example, "points" with count 2 and seed 1 gives 24 bytes holding 1 through 24.
        var f = Family(family);
        byte* v = (byte*)Module1.@new(24);
        *(int*)v = 0;
        f.reserve((IntPtr)v, (uint)capacity);
        byte* first = At(v, 12);
        // Bytes are filled without regard to element boundaries, so each family's elements hold a
        // plain byte pattern.
        for (int i = 0; i < count * f.size; i++) first[i] = (byte)(seed + i);
        *(int*)(v + 16) = (int)(first + count * f.size);
        return v;
    }

    [Theory]
    [InlineData("points")]
    [InlineData("atoms")]
    [InlineData("floats")]
    [InlineData("doubles")]
    [InlineData("distances")]
    [InlineData("records")]
    public void AssignCoversSizeCapacityNewStorageAndEmptySource(string family)
    {
        // The cases are (target size, capacity, source count): (3, 3, 2) shrinks within capacity,
        // (1, 4, 3) grows within capacity, (1, 1, 3) exceeds capacity, and (2, 2, 0) assigns an
        // empty source.
        int s = Family(family).size;
        // (target size, target capacity, source count)
        foreach (var (size, capacity, count) in new[] { (3, 3, 2), (1, 4, 3), (1, 1, 3), (2, 2, 0) })
        {
            byte* target = Build(family, capacity, size, 100);
            byte* source = Build(family, count, count, 1);
            // The old first and end pointers are kept to tell whether assignment reused the
            // storage.
            byte* oldFirst = At(target, 12), oldEnd = At(target, 20);
            Family(family).assign((IntPtr)target, (IntPtr)source);
            byte* first = At(target, 12), last = At(target, 16), end = At(target, 20);
            // For example, points in case (1, 4, 3) must end with 3 × 12 = 36 bytes between first
            // and last.
            Assert.Equal(count * s, (int)(last - first));
            // When the source fits, the storage must be reused. Otherwise the new storage must be
            // exactly full, with end equal to last.
            if (count <= capacity) Assert.True(first == oldFirst && end == oldEnd);
            else Assert.True(end == last);
            // The target's bytes must match the source's seed pattern byte for byte.
            for (int i = 0; i < count * s; i++) Assert.Equal(At(source, 12)[i], first[i]);
        }
    }

    [Fact]
    public void ReserveAboveTheLimitThrowsLengthError()
    {
        byte* v = (byte*)Module1.@new(24);
        // Each reserve is given a count too large for its element type and must throw
        // InvalidOperationException with this message.
        foreach (Action reserve in new Action[] {
            () => Module1.ReserveCapacity((std.PointVector*)v, 357913942),
            () => Module1.AllocateIntVectorStorage((std.IntVector*)v, 0x40000000),
            () => Module1.AllocateSpringDirectStorage((std.SpringDirectVector*)v, 0x40000000),
            () => Module1.AllocateDoubleStorage((std.DoubleVector*)v, 536870912),
            () => Module1.ReserveTriples((std.TripleVector*)v, 153391690),
            () => Module1.ReserveRecords((std.RecordVector*)v, 35791395),
            () => Module1.ReserveEntries((std.EntryVector*)v, 178956971),
            () => Module1.ReserveLines((std.LineVector*)v, 51130564),
            () => Module1.ReserveCoords((std.CoordVector*)v, 89478486),
            () => Module1.ReserveTi((std.TiVector*)v, 214748365) })
            Assert.Equal("vector<T> too long", Assert.Throws<InvalidOperationException>(reserve).Message);
    }

    /// <summary>
    /// Links the owner and a new 4-byte block both ways: the block holds the owner's address, and
    /// the owner's first word holds the block.
    /// </summary>
    static int* Proxy(void* owner)
    {
        int* block = (int*)Module1.@new(4);
        *block = (int)owner;
        *(int**)owner = block;
        return block;
    }

    [Fact]
    public void SwapIteratorLinksSwapsContentsAndProxies()
    {
        var a = NewDoubleVector(1, 2);
        var b = NewDoubleVector(3);
        int* pa = Proxy(a), pb = Proxy(b);
        byte* firstA = At(a, 12);
        Module1.SwapIteratorLinks(a, b);
        // After the swap, b owns a's two doubles (its end is firstA + 16) and a holds the single
        // value 3.
        Assert.True(At(b, 12) == firstA && At(b, 20) == firstA + 16 && *(double*)At(a, 12) == 3);
        // The proxy blocks change owners as well, and each one is re-pointed at its new owner.
        Assert.True(*(int**)a == pb && *pb == (int)a && *(int**)b == pa && *pa == (int)b);
    }

    [Fact]
    public void CopyElementsConstructsAtomVectorCopy()
    {
        // Three 4-byte atoms in storage for five, so the bytes are 7 through 18.
        byte* source = Build("atoms", 5, 3, 7);
        byte* copy = (byte*)Module1.@new(24);
        std.CopyHelper.CopyElements((std.CopyHelper*)copy, (std.CopyHelper*)source);
        // The copy gets its own proxy, whose word points back at the copy.
        Assert.Equal((int)copy, **(int**)copy);
        byte* first = At(copy, 12);
        // The copy's storage is new and sized to the 3 elements, not to the source's capacity of
        // 5, so last and end both sit at first + 12.
        Assert.True(first != At(source, 12) && At(copy, 16) == first + 12 && At(copy, 20) == first + 12);
        for (int i = 0; i < 12; i++) Assert.Equal((byte)(7 + i), first[i]);
    }

    [Theory]
    [InlineData(8)]
    [InlineData(24)]
    [InlineData(44)]
    public void CheckedIteratorAdvancesByItsStride(int stride)
    {
        // A three-element vector of the given stride, with an iterator owned through the vector's
        // proxy and starting at first.
        byte* v = (byte*)Module1.@new(24);
        Proxy(v);
        byte* first = (byte*)Module1.@new((uint)(3 * stride));
        *(byte**)(v + 12) = first;
        *(byte**)(v + 16) = first + 3 * stride;
        byte* it = (byte*)Module1.@new(8);
        *(int*)it = *(int*)v;
        *(byte**)(it + 4) = first;
        // Offsets accumulate: +3 lands one past the third element, then -2 lands on element 1.
        // With stride 24 that is first + 72, then first + 24.
        foreach (var (offset, expected) in new[] { (3, 3), (-2, 1) })
        {
            if (stride == 8) Module1.AdvanceDoubleIterator((std.DoubleIterator*)it, offset);
            else if (stride == 24) Module1.OffsetIterator((DoubleVectorIterator*)it, offset);
            else Module1.InitAtOffset((std.ListRange*)it, offset);
            Assert.True(At(it, 4) == first + expected * stride);
        }
    }

    [Fact]
    public void SizeAndBeginEndIteratorsOfA24ByteVectorStopAtItsLastElement()
    {
        // Two of four 24-byte slots are used: last is first + 48 and end is first + 96.
        byte* v = (byte*)Module1.@new(24);
        int* proxy = Proxy(v);
        byte* first = (byte*)Module1.@new(4 * 24);
        *(byte**)(v + 12) = first;
        *(byte**)(v + 16) = first + 2 * 24;
        *(byte**)(v + 20) = first + 4 * 24;
        byte* begin = (byte*)Module1.@new(8), end = (byte*)Module1.@new(8);
        Module1.MakeBeginIterator((Vector*)v, (DoubleVectorIterator*)begin);
        Module1.MakeEndIterator((Vector*)v, (DoubleVectorIterator*)end);
        Assert.Equal(2u, Module1.GetVectorSize((Vector*)v));
        // Both iterators carry the vector's proxy, and end stops at last (first + 48), not at end
        // of storage.
        Assert.True(*(int**)begin == proxy && At(begin, 4) == first && *(int**)end == proxy && At(end, 4) == first + 48);
        // The distance is counted in elements, so 48 bytes give 2.
        Assert.Equal(2, Module1.VectorDistance((VectorBase*)end, (VectorBase*)begin));
    }

    // A set<char> of the chars of text, each the left child of the one before (so in falling order).
    static byte* CharSet(string text)
    {
        // The head is built self-linked. Each character's node becomes the left child of the one
        // before, and the first becomes the root. For "ma" the root is 'm' with 'a' on its left;
        // the head's +0 ends at 'a' and its +8 at the root.
        byte* set = (byte*)Module1.@new(32), head = CharNode(null, 0, 1), parent = head;
        // Writes start at the head's root slot, and afterwards at each new node's left link (+0).
        byte** link = (byte**)(head + 4);
        *(byte**)(set + 24) = head;
        *(int*)(set + 28) = text.Length;
        foreach (char c in text)
        {
            byte* node = CharNode(head, (byte)c, 0);
            *(byte**)(node + 4) = parent;
            *link = parent = node;
            link = (byte**)node;
        }
        *(byte**)head = parent;
        *(byte**)(head + 8) = At(head, 4);
        return set;
    }

    /// <summary>
    /// A 16-byte node: left, parent and right links at +0, +4 and +8, the value at +12, byte +13
    /// set to 1, and the isnil flag at +14.
    /// </summary>
    static byte* CharNode(byte* head, byte value, byte isnil)
    {
        byte* node = (byte*)Module1.@new(16);
        *(byte**)node = *(byte**)(node + 4) = *(byte**)(node + 8) = head == null ? node : head;
        node[12] = value;
        node[13] = 1;
        node[14] = isnil;
        return node;
    }

    [Fact]
    public void AssignTrCopiesTheSetAndAssignTqEmptiesIt()
    {
        // The one-node "z" set is replaced by a copy of "ma".
        byte* left = CharSet("z"), right = CharSet("ma");
        Module1.AssignRangeState((std.RangeState*)left, (std.RangeState*)right);
        byte* head = At(left, 24), root = At(head, 4);
        // The copied root is a new node, with the head as its parent and as its right link.
        Assert.True(root != At(At(right, 24), 4) && At(root, 4) == head && At(root, 8) == head);
        // Reads the root, the head's leftmost and the head's rightmost, expecting 'm', 'a' and
        // 'm'.
        Assert.Equal("mam", $"{(char)root[12]}{(char)(*(byte**)head)[12]}{(char)At(head, 8)[12]}");
        Assert.True(*(byte**)root == *(byte**)head && *(byte**)(*(byte**)root + 4) == root && *(int*)(left + 28) == 2);
        // Assigning an empty set must leave the head linked only to itself and the size at 0.
        Module1.AssignFinderState((boost.algorithm.detail.FinderState*)left, (boost.algorithm.detail.FinderState*)CharSet(""));
        Assert.True(At(head, 4) == head && *(byte**)head == head && At(head, 8) == head && *(int*)(left + 28) == 0);
    }
}
