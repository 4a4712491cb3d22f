using Xunit;

public unsafe class VectorTests
{
    internal static std.DoubleVector* NewDoubleVector(params double[] values)
    {
        var v = (std.DoubleVector*)Module1.@new(24);
        *(int*)v = 0;
        *(int*)((byte*)v + 12) = *(int*)((byte*)v + 16) = *(int*)((byte*)v + 20) = 0;
        if (values.Length > 0)
        {
            Module1.AllocateDoubleStorage(v, (uint)values.Length);
            double* first = *(double**)((byte*)v + 12);
            for (int i = 0; i < values.Length; i++) first[i] = values[i];
            *(int*)((byte*)v + 16) = (int)(first + values.Length);
        }
        return v;
    }

    [Fact]
    public void AssignVectorRangeCopiesIntoNewStorage()
    {
        Assert.Equal(4, System.IntPtr.Size);
        var source = NewDoubleVector(1.5, -2, 3.25);
        var target = NewDoubleVector();
        Module1.AssignVectorRange(target, source);
        double* first = *(double**)((byte*)target + 12);
        Assert.Equal(new[] { 1.5, -2, 3.25 }, new[] { first[0], first[1], first[2] });
        Assert.Equal(24, *(int*)((byte*)target + 16) - (int)first);
    }
}
