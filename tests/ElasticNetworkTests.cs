/*
 * Drives the native elastic network routines through raw pointers into zeroed memory. Each test
 * writes node data at fixed byte offsets of a model, runs a calculation, and copies springs, mode
 * values and mode vectors back from other offsets. ResetModel clears the results but leaves the
 * nodes and cutoff, so the same model can be calculated again. The last tests check the display
 * lists, which need a current GL context, and the smaller super atom and mass helpers.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

public unsafe class ElasticNetworkTests
{
    // Four nodes of a tetrahedron (edges 3 and 4.24) and a fifth at 4.24 from three of them and
    // 5.2 from the first: rigid once the cutoff is above 4.24.
    static readonly float[] Net = { 0, 0, 0, 3, 0, 0, 0, 3, 0, 0, 0, 3, 3, 3, 3 };
    // An equilateral triangle of side 2.
    static readonly float[] Triangle = { 0, 0, 0, 2, 0, 0, 1, 1.7320508f, 0 };

    /// <summary>
    /// The tests rely on this block reading as zero, so fields they never write count as null
    /// pointers or zero counts.
    /// </summary>
    static byte* NewZeroed(int size) => (byte*)Module1.NewZeroed((uint)size);

    /// <summary>
    /// Builds a 1400-byte model with a copy of the coordinates, three floats per node. The int at
    /// +324 gets the node count (15 floats give 5 nodes), the pointer at +48 gets the float array,
    /// and SetCutoffRadius then stores the cutoff.
    /// </summary>
    static ElasticNetworkModel* NewModel(float[] positions, float storedCutoff)
    {
        var model = (ElasticNetworkModel*)NewZeroed(1400);
        var nodes = (float*)NewZeroed(positions.Length * 4);
        for (int i = 0; i < positions.Length; i++) nodes[i] = positions[i];
        *(int*)((byte*)model + 324) = positions.Length / 3;
        *(float**)((byte*)model + 48) = nodes;
        Module1.SetCutoffRadius(model, storedCutoff);
        return model;
    }

    /// <summary>
    /// Copies count doubles from the array whose pointer sits at the given byte offset. The copy,
    /// like the one in Floats, keeps results comparable after ResetModel clears the pointers.
    /// </summary>
    static double[] Doubles(ElasticNetworkModel* model, int offset, int count)
    {
        double* p = *(double**)((byte*)model + offset);
        return Enumerable.Range(0, count).Select(i => p[i]).ToArray();
    }

    static float[] Floats(ElasticNetworkModel* model, int offset, int count)
    {
        float* p = *(float**)((byte*)model + offset);
        return Enumerable.Range(0, count).Select(i => p[i]).ToArray();
    }

    /// <summary>
    /// Net has three pairs at 3, six at 4.24 and one at 5.2, so 3, 9 and 10 are the pair totals up
    /// to each of those distances.
    /// </summary>
    [Theory]
    [InlineData(35f, 3)]  // only the three edges of length 3
    [InlineData(45f, 9)]  // all but the 5.2 pair
    [InlineData(60f, 10)] // every pair
    public void CalculateNetworkAndGetSpringCountCountsThePairsWithinTheCutoff(float storedCutoff, int springs)
    {
        var model = NewModel(Net, storedCutoff);
        var bar = new ProgressBar();
        Assert.Equal(springs, Module1.CalculateNetworkAndGetSpringCount(model, bar));
        // The bar also ends at 5 of 5 for the three-node triangle, so its range does not follow
        // the node count.
        Assert.Equal(5, bar.Value);
        Assert.Equal(5, bar.Maximum);
        // The springs join the masses of their indices, with the distance as rest length.
        var first = *(byte**)*(SpringDirect***)((byte*)model + 56 + 12);
        // A rest length of 3 at +4 makes the first spring one of the three shortest pairs, and +8
        // holds the 0.01 spring constant.
        Assert.Equal(3f, *(float*)(first + 4));
        Assert.Equal(0.01f, *(float*)(first + 8));
        // Masses lie 88 bytes apart from the base pointer at +52, so the mass pointer at +16 is
        // the base plus 88 times the index at +24. For index 2 that is base + 176.
        Assert.Equal(*(int*)((byte*)model + 52) + 88 * *(int*)(first + 24), *(int*)(first + 16));
        Module1.ResetModel(model);
        Assert.Equal(0, *(int*)((byte*)model + 56 + 12));
    }

    [Fact]
    public void CalculateModesAndGetSpringCountGivesTheTriangleModes()
    {
        // Springs of k = 0.01 (a float): the breathing mode 3k and two in-plane modes 1.5k; the other six
        // (translations, rotations) are zero.
        var model = NewModel(Triangle, 25f);
        var bar = new ProgressBar();
        Assert.Equal(3, Module1.CalculateModesAndGetSpringCount(model, bar));
        Assert.Equal(5, bar.Value);
        // Three nodes give nine coordinates, and six of them are rigid motions, which leaves three
        // non-zero modes.
        Assert.Equal(3, Module1.GetModeCount(model));
        // +1168 holds the kept modes in ascending order. +1212 holds one value per coordinate; the
        // first six here are the zero ones.
        var modes = Doubles(model, 1168, 3);
        Assert.Equal(new[] { 0.015, 0.015, 0.03 }, modes.Select(v => Math.Round(v, 6)));
        Assert.All(Doubles(model, 1212, 6), v => Assert.True(Math.Abs(v) < 1e-12));
        // The vectors are stored one mode after another, nine floats each (three nodes times three
        // coordinates).
        var vectors = Floats(model, 80, 27);
        for (int m = 0; m < 3; m++)
            Assert.Equal(1.0, vectors.Skip(9 * m).Take(9).Sum(x => (double)x * x), 5);
        Module1.ResetModel(model);
    }

    [Fact]
    public void ResetModelThenASecondCalculationGivesTheSameResults()
    {
        var model = NewModel(Net, 45f);
        var bar = new ProgressBar();
        Assert.Equal(9, Module1.CalculateModesAndGetSpringCount(model, bar));
        var modes = Doubles(model, 1168, 9);
        var vectors = Floats(model, 80, 9 * 15);
        // Ascending, none zero, and together the Hessian's trace: 2k for each spring.
        Assert.Equal(modes.OrderBy(v => v), modes);
        // The smallest kept mode is clearly above zero, so no soft motion is left besides the six
        // rigid ones.
        Assert.True(modes[0] > 1e-4);
        // The 15 values sum to 9 springs × 2 × 0.01 = 0.18.
        Assert.Equal(0.18, Doubles(model, 1212, 15).Sum(), 6);

        Module1.ResetModel(model);
        // The nodes at +48 and the count at +324 are not among the cleared fields, which is why
        // the second run below needs nothing rebuilt.
        Assert.Equal(-1, Module1.GetEdgeCount(model));
        Assert.Equal(0, Module1.GetModeCount(model));
        foreach (int offset in new[] { 52, 56 + 12, 56 + 16, 80, 1168, 1212 })
            Assert.Equal(0, *(int*)((byte*)model + offset));

        // The second run repeats the first values exactly, compared against the arrays copied
        // before the reset.
        Assert.Equal(9, Module1.CalculateModesAndGetSpringCount(model, bar));
        Assert.Equal(modes, Doubles(model, 1168, 9));
        Assert.Equal(vectors, Floats(model, 80, 9 * 15));
        Module1.ResetModel(model);
    }

    [DllImport("libGL.so.1")] static extern void glClear(uint mask);

    [Fact]
    public void CreateDisplayListsRecordsACylinderAndASphereThatDraw()
    {
        // CreateDisplayLists must run while a context is current, because GL creates display lists
        // in the current context.
        using (var gl = new GLContext())
        {
            // A zeroed model is enough here. The call writes the two list names at +40 and +44.
            var model = (ElasticNetworkModel*)NewZeroed(1400);
            Module1.CreateDisplayLists(model);
            uint cylinder = *(uint*)((byte*)model + 40), sphere = *(uint*)((byte*)model + 44);
            Assert.NotEqual(0u, cylinder);
            Assert.NotEqual(cylinder, sphere);
            // At a tenth of their size: the sphere (radius 6) fills the middle, not the corners.
            Module1.glScalef(0.1f, 0.1f, 0.1f);
            glClear(0x4000);
            var blank = gl.ReadPixels();
            Module1.glCallList(sphere);
            var ball = gl.ReadPixels();
            // (32 × 64 + 32) × 4 is the red byte of the middle pixel, and index 0 is the red byte
            // of the bottom-left one.
            Assert.Equal(255, ball[(32 * GLContext.Size + 32) * 4]);
            Assert.Equal(0, ball[0]);
            // The cylinder (radius 2, height 1 along z), turned to be seen from the side.
            glClear(0x4000);
            // The rotation is applied on top of the scale, so the cylinder stays shrunk tenfold
            // while its z axis turns into the picture plane.
            Module1.glRotatef(90, 1, 0, 0);
            Module1.glCallList(cylinder);
            Assert.NotEqual(blank, gl.ReadPixels());
        }
    }

    [Fact]
    public void SuperAtomMassAndSpringFunctionsGiveTheirDocumentedResults()
    {
        var atom = (SuperAtom*)NewZeroed(8728);
        float* force = (float*)((byte*)atom + 124);
        force[0] = 3; force[1] = 4;
        // With force components 3 and 4 (length 5) and arguments 2 and 10, the energy reads back
        // as 0.25.
        Module1.SuperAtomUpdateForceRatio(atom, 2, 10);
        Assert.Equal(0.25f, Module1.GetAtomEnergy(atom));
        // The atom vector at +344 gets two atoms; CacheAtomVectorBounds caches first and count.
        var source = (std.CopyHelper*)NewZeroed(24);
        int* atoms = (int*)NewZeroed(8);
        atoms[0] = 11; atoms[1] = 22;
        *(int**)((byte*)source + 12) = atoms;
        *(int**)((byte*)source + 16) = *(int**)((byte*)source + 20) = atoms + 2;
        Module1.AssignAtomVector((std.CopyHelper*)((byte*)atom + 344), source);
        Module1.CacheAtomVectorBounds(atom);
        Assert.Equal(2, Module1.GetAtomCount(atom));
        int* cached = *(int**)((byte*)atom + 336);
        Assert.Equal(new[] { 11, 22 }, new[] { cached[0], cached[1] });

        var mass = (Mass*)NewZeroed(88);
        float* f = (float*)((byte*)mass + 48);
        f[0] = 0.0005f; f[1] = -0.0005f; f[2] = 0.0009f; f[3] = 1; f[4] = 2; f[5] = 3;
        // All three components are small, so the call returns false and zeroes them. With one
        // component at 0.002 it returns true and leaves it.
        Assert.False(Module1.ClearNegligibleForce(mass));
        Assert.Equal(new[] { 0f, 0f, 0f }, new[] { f[0], f[1], f[2] });
        f[1] = 0.002f;
        Assert.True(Module1.ClearNegligibleForce(mass));
        Assert.Equal(0.002f, f[1]);
        // The three floats after the force, at +60 to +68, are zeroed.
        Module1.ResetMassAccumulators(mass);
        Assert.Equal(new[] { 0f, 0f, 0f }, new[] { f[3], f[4], f[5] });
        *(int*)((byte*)mass + 4) = (int)Module1.@new(16);
        *(int*)((byte*)mass + 8) = 4;
        // The long read at +4 spans both the pointer at +4 and the int at +8, so one assert checks
        // that both are zeroed.
        Module1.ReleaseMassBuffer(mass);
        Assert.Equal(0L, *(long*)((byte*)mass + 4));
    }
}
