using System;
using Xunit;

public unsafe class GeometryTests
{
    static void AssertVector(float x, float y, float z, float* v)
    {
        Assert.Equal(x, v[0], 5);
        Assert.Equal(y, v[1], 5);
        Assert.Equal(z, v[2], 5);
    }

    // (-1, 2, -2) takes the x < 0 branch of phi (π − asin), which FromSphericalCoords must turn back into
    // a negative x.
    [Theory]
    [InlineData(1f, 2f, 2f)]
    [InlineData(-1f, 2f, -2f)]
    public void SphericalCoordsRoundTrip(float x, float y, float z)
    {
        Vector3d v, back;
        SphericalCoords s;
        Module1.InitVector3d(&v, x, y, z);
        Module1.ToSphericalCoords(&v, &s);
        Assert.Equal(3f, s.r, 5);
        Module1.InitVector3d(&back, s);
        AssertVector(x, y, z, (float*)&back);
    }

    [Fact]
    public void VectorsCrossNormalizeAndLeaveZeroVectorAlone()
    {
        Vector3d ex, ey, cross, v, zero;
        Module1.InitVector3d(&ex, 1f, 0f, 0f);
        Module1.InitVector3d(&ey, 0f, 1f, 0f);
        Module1.SetCrossVector3d(&cross, &ex, &ey);
        AssertVector(0f, 0f, 1f, (float*)&cross);
        Module1.InitVector3d(&v, 0f, 3f, 4f);
        Assert.Equal(5f, Module1.LengthVector3d(&v));
        Assert.Equal(5f, Module1.LengthTuple3f((Tuple3f_t*)&v));
        Module1.NormalizeVector3d(&v);
        AssertVector(0f, 0.6f, 0.8f, (float*)&v);
        Module1.InitVector3d(&zero, 0f, 0f, 0f);
        Module1.NormalizeVector3d(&zero);
        AssertVector(0f, 0f, 0f, (float*)&zero);
    }

    // A quarter turn about z turns x into y, on both the double and the float path.
    [Fact]
    public void QuarterTurnAboutZTurnsXIntoY()
    {
        byte* q = stackalloc byte[168];
        double* m = stackalloc double[16];
        Module1.SetFromAxisAngle((Quaternion*)q, 0, 0, 1, 90);
        Module1.ToMatrix((Quaternion*)q, m);
        Assert.Equal(new[] { 0.0, 1.0, 0.0, -1.0, 0.0, 0.0, 1.0 },
            new[] { Math.Round(m[0], 12), m[1], m[2], m[4], Math.Round(m[5], 12), m[6], m[10] });

        float* quat = stackalloc float[4];
        float* fm = stackalloc float[16];
        float* x = stackalloc float[3] { 1f, 0f, 0f };
        float* turned = stackalloc float[3];
        Module1.BuildAxisAngleQuaternion(0f, 0f, 1f, (float)(Math.PI / 2), quat);
        Module1.BuildRotationMatrix(fm, quat[0], quat[1], quat[2], quat[3]);
        Module1.TransformPoint3(x, fm, turned);
        AssertVector(0f, 1f, 0f, turned);
    }

    // The four branches of SetFromMatrix: trace > 0, then half turns about x, y and z, where the
    // largest diagonal entry picks the branch; just short of 180° w is small but not 0, so a w of
    // the wrong sign shows as the inverse turn in the matrix made again from the quaternion.
    [Theory]
    [InlineData(0, 0, 1, 90)]
    [InlineData(1, 0, 0, 180)]
    [InlineData(0, 1, 0, 180)]
    [InlineData(0, 0, 1, 180)]
    [InlineData(1, 0, 0, 179.6)]
    [InlineData(0, 0, 1, 179.6)]
    public void SetFromMatrixGivesTheQuaternionBack(double x, double y, double z, double degrees)
    {
        byte* q = stackalloc byte[40];
        byte* back = stackalloc byte[40];
        double* m = stackalloc double[16];
        double* again = stackalloc double[16];
        Module1.SetFromAxisAngle((Quaternion*)q, x, y, z, degrees);
        Module1.ToMatrix((Quaternion*)q, m);
        Module1.SetFromMatrix((Quaternion*)back, m);
        for (int offset = 8; offset < 40; offset += 8)
            Assert.Equal(*(double*)(q + offset), *(double*)(back + offset), 6);
        Module1.ToMatrix((Quaternion*)back, again);
        for (int i = 0; i < 16; i++)
            Assert.Equal(m[i], again[i], 6);
    }

    [Fact]
    public void TryNormalizeMatrixResetsADegenerateMatrix()
    {
        Matrix2d m;
        float* f = (float*)&m;
        Module1.IdentityMatrix2d(&m);
        f[0] = 0.6f; f[1] = 0.8f;
        Assert.True(Module1.TryNormalizeMatrix(&m));
        Assert.Equal(0.8f, f[1]);
        f[10] = 0.5f;
        Assert.False(Module1.TryNormalizeMatrix(&m));
        for (int i = 0; i < 16; i++)
            Assert.Equal(i % 5 == 0 ? 1f : 0f, f[i]);
    }

    // InitArcBall(640, 480) maps x 0..639 and y 0..479 onto -1..1.
    [Fact]
    public void ArcBallClickMapsOntoTheSphereOrItsRim()
    {
        ArcBall_t ball;
        Tuple2f_t pt;
        Module1.InitArcBall(&ball, 640f, 480f);
        pt.x = 319.5f; pt.y = 239.5f;
        Module1.ArcBallClick(&ball, &pt);
        AssertVector(0f, 0f, 1f, (float*)&ball);
        pt.x = 479.25f;
        Module1.ArcBallClick(&ball, &pt);
        AssertVector(0.5f, 0f, (float)Math.Sqrt(0.75), (float*)&ball);
        pt.x = 0f; pt.y = 0f;
        Module1.ArcBallClick(&ball, &pt);
        AssertVector(-(float)Math.Sqrt(0.5), (float)Math.Sqrt(0.5), 0f, (float*)&ball);
        Module1.SetArcBallBounds(&ball, 320f, 240f);
        pt.x = 159.5f; pt.y = 119.5f;
        Module1.ArcBallClick(&ball, &pt);
        AssertVector(0f, 0f, 1f, (float*)&ball);
    }

    // Hypot divides by the larger argument, whichever it is, and returns 0 for (0, 0).
    [Fact]
    public void NumericHelpers()
    {
        Assert.Equal(5.0, Module1.Hypot(3, -4), 12);
        Assert.Equal(5.0, Module1.Hypot(-4, 3), 12);
        Assert.Equal(0.0, Module1.Hypot(0, 0));
        Assert.Equal(243f, Module1.PowInt(3f, 5));
        Assert.Equal(0.25f, Module1.PowInt(2f, -2));
        float half = 2.5f, negativeHalf = -2.5f;
        Assert.Equal(3, Module1.RoundToNearestInt(&half));
        Assert.Equal(-3, Module1.RoundToNearestInt(&negativeHalf));
    }

    [Fact]
    public void RandomFloatInRangeStaysWithinBoundsAtItsDecimalPlaces()
    {
        float min = 1.5f, max = 2f;
        int places = 1;
        var seen = new System.Collections.Generic.HashSet<int>();
        for (int n = 0; n < 300; n++)
        {
            float r = Module1.RandomFloatInRange(&min, &max, &places);
            int tenths = (int)Math.Round(r * 10f);
            Assert.Equal(tenths / 10f, r);
            Assert.InRange(tenths, 15, 20);
            seen.Add(tenths);
        }
        Assert.Equal(6, seen.Count);
    }

    [Fact]
    public void MsvcrtMathImportsReachLibm()
    {
        Assert.Equal(Math.PI * 0.75, Module1.atan2(1.0, -1.0), 15);
        Assert.Equal(Math.PI / 4, Module1.atan(1.0), 15);
        Assert.Equal(2.5, Module1.fabs(-2.5));
    }

    // A = [[2,0,1],[0,3,0],[1,0,5]] (1-based, stride 4). One Householder reflection on row 3
    // swaps axes 1 and 2 with a sign: d = (3, 2, 5), e = (0, 0, -1), Q = [[0,-1,0],[-1,0,0],[0,0,1]].
    // Column 1 of Q, (0,-1,0), is A's eigenvector of 3 and must stay with 3 in both sorts.
    [Fact]
    public void TridiagonalisingThenSortingKeepsEachVectorWithItsValue()
    {
        double* a = stackalloc double[16] { 0, 0, 0, 0, 0, 2, 0, 1, 0, 0, 3, 0, 0, 1, 0, 5 };
        double* d = stackalloc double[4];
        double* e = stackalloc double[4];
        Module1.ComputeSingularValueDecomposition(a, 3, d, e);
        Assert.Equal(new[] { 3.0, 2.0, 5.0, 0.0, 0.0, -1.0 }, new[] { d[1], d[2], d[3], e[1], e[2], e[3] });
        Assert.Equal(new[] { 0.0, -1.0, 0.0, -1.0, 0.0, 0.0, 0.0, 0.0, 1.0 },
            new[] { a[5], a[6], a[7], a[9], a[10], a[11], a[13], a[14], a[15] });

        Module1.SortEigenvalues(d, a, 3);
        Assert.Equal(new[] { 5.0, 3.0, 2.0 }, new[] { d[1], d[2], d[3] });
        Assert.Equal(new[] { 0.0, -1.0, 0.0 }, new[] { a[6], a[10], a[14] });
        Module1.SortSingularValues(d, a, 3);
        Assert.Equal(new[] { 2.0, 3.0, 5.0 }, new[] { d[1], d[2], d[3] });
        Assert.Equal(new[] { 0.0, -1.0, 0.0 }, new[] { a[6], a[10], a[14] });
    }

    // Squared distances from the origin, each element (key, atom number), sorted on the key
    // with the number carried along; the repeated key and the sorted tail must not stall the sort.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SortDistancesOrdersBySquaredDistance(bool asVector)
    {
        float[,] atoms = { { 3, 0, 0 }, { 0, 1, 0 }, { 0, 0, 2 }, { 1, 0, 0 }, { 0, 0, 0 }, { 4, 0, 0 } };
        byte* list = (byte*)Module1.@new(48);
        byte* vector = (byte*)Module1.@new(24);
        *(int*)(vector + 12) = (int)list;
        *(int*)(vector + 16) = *(int*)(vector + 20) = (int)(list + 48);
        Vector3d origin, atom;
        Module1.InitVector3d(&origin, 0f, 0f, 0f);
        for (int i = 0; i < 6; i++)
        {
            Module1.InitVector3d(&atom, atoms[i, 0], atoms[i, 1], atoms[i, 2]);
            *(float*)(list + i * 8) = Module1.SquaredDistance(&origin, &atom);
            *(int*)(list + i * 8 + 4) = i;
        }
        if (asVector)
            Module1.SortDistances((std.DistanceVector*)vector, 0f, 5f);
        else
            Module1.SortDistances((DistanceInfo*)list, 0f, 5f);
        var keys = new float[6];
        var atomsInOrder = new int[6];
        for (int i = 0; i < 6; i++)
        {
            keys[i] = *(float*)(list + i * 8);
            atomsInOrder[i] = *(int*)(list + i * 8 + 4);
        }
        Assert.Equal(new float[] { 0, 1, 1, 4, 9, 16 }, keys);
        Assert.Equal(4, atomsInOrder[0]);
        Assert.Equal(new[] { 2, 0, 5 }, new[] { atomsInOrder[3], atomsInOrder[4], atomsInOrder[5] });

        // An empty range (0, -1) and a one-element range end at once and change nothing.
        Module1.SortDistances((DistanceInfo*)list, 0f, -1f);
        Module1.SortDistances((DistanceInfo*)list, 5f, 5f);
        Assert.Equal(16f, *(float*)(list + 40));
        Module1.delete(vector);
        Module1.delete(list);
    }
}
