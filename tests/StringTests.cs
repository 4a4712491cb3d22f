/*
 * Builds 28-byte std::string images in raw memory, with text from +4, length at +20 and capacity
 * at +24. These feed Module1's string, logic_error, tokenizer, vector-of-strings and record
 * routines, and results are checked by offset. Init is the common start: each string begins empty
 * with capacity 15, and WriteAnsiStringToStream then fills it.
 */
using System;
using System.Collections.Generic;
using Xunit;

public unsafe class StringTests
{
    /// <summary>
    /// Longer than the capacity of 15 that Init gives each empty string, so assigning it has to
    /// grow past that start.
    /// </summary>
    const string Long = "a string longer than fifteen chars";

    // An empty std::string in place at s, then given text through WriteAnsiStringToStream.
    internal static std.ScratchBuffer* Init(void* s, string text)
    {
        *(int*)((byte*)s + 24) = 15;
        *(int*)((byte*)s + 20) = 0;
        *((byte*)s + 4) = 0;
        // Length 0 and a terminator at +4 are written first, so the write starts from a valid
        // empty string.
        Module1.WriteAnsiStringToStream(null, text, (std.ScratchBuffer*)s);
        return (std.ScratchBuffer*)s;
    }

    internal static std.ScratchBuffer* NewString(string text) => Init(Module1.@new(28), text);

    internal static string Text(void* s) => new string(Module1.GetBufferText((std.ScratchBuffer*)s));

    [Fact]
    public void WriteAnsiStringToStreamReplacesTheText()
    {
        // The logic_error image holds its message string at +12. The texts alternate short and
        // long, so each write replaces a text of the other size.
        byte* error = (byte*)Module1.@new(40);
        foreach (var text in new[] { "short", Long, "tiny", Long + Long, "" })
        {
            Init(error + 12, text);
            Assert.Equal(text, new string(Module1.GetLogicErrorWhat((std.logic_error*)error)));
            Assert.Equal((uint)text.Length, Module1.GetStringLength((std.ScratchBuffer*)(error + 12)));
        }
    }

    [Fact]
    public void LongStringSurvivesCopyComparisonAndDestruction()
    {
        var original = NewString(Long);
        var copy = (std.ScratchBuffer*)Module1.@new(28);
        std.ScratchBuffer.AssignFrom(copy, original);
        Assert.True(Module1.GetBufferText(copy) != Module1.GetBufferText(original));
        Assert.Equal(Long, Text(copy));
        // CompareKeys acts as less-than: equal strings give false, a proper prefix sorts first,
        // and a text starting with "a" sorts before "b" whatever the lengths.
        Assert.False(Module1.CompareKeys(null, copy, original));
        Assert.True(Module1.CompareKeys(null, original, NewString(Long + "!")));
        Assert.False(Module1.CompareKeys(null, NewString(Long + "!"), original));
        Assert.True(Module1.CompareKeys(null, NewString("a string longer"), NewString("b")));
        std.ScratchBuffer.ResetState(copy);
        Assert.True(*(int*)((byte*)copy + 20) == 0 && *(int*)((byte*)copy + 24) == 15 && Text(copy) == "");
        Assert.Equal(Long, Text(original));
    }

    [Theory]
    [InlineData("a,b,c", ",", 3)]
    [InlineData("abc", ",", 1)]
    [InlineData("", ",", 0)]
    [InlineData("one::two::three::four::five", "::", 5)]
    public void CountTokensCountsDelimitedParts(string text, string delimiter, int expected)
    {
        // The text is at +0 and the delimiter at +28; an empty text counts as zero tokens, not
        // one.
        byte* tokenizer = (byte*)Module1.@new(56);
        Init(tokenizer, text);
        Init(tokenizer + 28, delimiter);
        Assert.Equal(expected, Module1.CountTokens((StringTokenizer*)tokenizer));
    }

    [Theory]
    [InlineData("a,,bc,", ",", "", 0, "a/bc")]
    [InlineData("a|b", "", "|", 0, "a/|/b")]
    [InlineData("a,,b|", ",", "|", 1, "a//b/|/")]
    public void RefreshCacheStateGivesTheNextToken(string text, string dropped, string kept, int keepEmpty, string expected)
    {
        // Image layout: kept delimiters at +0, dropped ones at +28, a keep-empty flag at +60, and
        // the range to scan as pointers at +72 and +80. A valid byte sits at +84 and the current
        // token at +88, seeded with "stale" to show it is overwritten.
        byte* cache = (byte*)Module1.@new(116);
        Init(cache, kept);
        Init(cache + 28, dropped);
        *(short*)(cache + 56) = 0;
        *(int*)(cache + 60) = keepEmpty;
        cache[64] = 0;
        Init(cache + 88, "stale");
        sbyte* first = Module1.GetBufferText(NewString(text));
        *(sbyte**)(cache + 72) = first;
        *(sbyte**)(cache + 80) = first + text.Length;
        var tokens = new List<string>();
        while (Module1.RefreshCacheState((boost.TokenIterator*)cache) != null && cache[84] != 0) tokens.Add(Text(cache + 88));
        Assert.Equal(expected, string.Join("/", tokens));
        Assert.Equal("", Text(cache + 88));
    }

    [Fact]
    public void AssignLinesCopiesStringsInEachCase()
    {
        // (target size, target capacity, source count)
        foreach (var (size, capacity, count) in new[] { (3, 3, 2), (1, 4, 3), (1, 1, 3), (2, 2, 0) })
        {
            // The four cases cover a source that fits the target's size, one that needs the spare
            // capacity, one that needs new storage, and an empty source.
            byte* target = Lines(capacity, size, "old"), source = Lines(count, count, "new");
            byte* oldFirst = VectorTests.At(target, 12);
            Module1.AssignLines((std.TripleVector*)target, (std.TripleVector*)source);
            byte* first = VectorTests.At(target, 12);
            Assert.Equal(count * 28, *(int*)(target + 16) - (int)first);
            // Storage may move only when the source outgrows the capacity, and then the new
            // capacity equals the size.
            Assert.True(count > capacity ? *(int*)(target + 20) == *(int*)(target + 16) : first == oldFirst);
            for (int i = 0; i < count; i++) Assert.Equal(Text(VectorTests.At(source, 12) + i * 28), Text(first + i * 28));
        }
    }

    /// <summary>
    /// Fills the first count strings alternately short and long so both kinds are copied, and sets
    /// the end pointer at +16 by hand.
    /// </summary>
    static byte* Lines(int capacity, int count, string prefix)
    {
        byte* v = (byte*)Module1.@new(24);
        Module1.ReserveTriples((std.TripleVector*)v, (uint)capacity);
        byte* first = VectorTests.At(v, 12);
        for (int i = 0; i < count; i++) Init(first + i * 28, i % 2 == 0 ? prefix + i : prefix + i + Long);
        *(int*)(v + 16) = (int)(first + count * 28);
        return v;
    }

    [Fact]
    public void FileRecordsCopyAndRelease()
    {
        // Two CoordData (three doubles, then a vector<int> with its proxy at +24), the second with 2 ints.
        byte* left = (byte*)Module1.@new(48), right = (byte*)Module1.@new(48);
        foreach (byte* c in new[] { left, right })
        {
            for (int i = 0; i < 48; i++) c[i] = 0;
            *(int**)(c + 24) = (int*)Module1.@new(4);
        }
        ((double*)right)[2] = 7.5;
        Module1.AllocateIntVectorStorage((std.IntVector*)(right + 24), 2);
        int* ints = *(int**)(right + 36);
        ints[0] = 4; ints[1] = 9;
        *(int**)(right + 40) = ints + 2;
        Module1.AssignCoordData((FileHandle.CoordData*)left, (FileHandle.CoordData*)right);
        int* copied = *(int**)(left + 36);
        // The ints must land in new storage, with the end pointer two past the new begin.
        Assert.True(((double*)left)[2] == 7.5 && copied != ints && copied[0] == 4 && copied[1] == 9 && *(int**)(left + 40) == copied + 2);
        Module1.DestroyCoordData((FileHandle.CoordData*)left);
        var line = NewString(Long);
        Module1.ReleaseLine(null, line, false);
        Assert.Equal("", Text(line));
        Module1.CloseLoader((StandardFileLoader*)Module1.@new(64));
    }
}
