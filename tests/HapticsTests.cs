/*
 * Drives Module1's haptics routines against a raw 1484-byte block cast to RaldedexHaptics. Inputs
 * are set and results read by float, double, int and byte offsets, so fields are known only by
 * position. NewHaptics gives every test the same zeroed block with a box from -1 to 1. The GL
 * tests record display lists and read the rendered pixels back through GLContext, and each test
 * frees its block with Module1.delete.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class HapticsTests
{
    /// <summary>A zeroed RaldedexHaptics with the box (-1,-1,-1)..(1,1,1) at +1384.</summary>
    private static RaldedexHaptics* NewHaptics()
    {
        // Double slots 173 to 175 hold the box's minimum corner and 176 to 178 its maximum; slot
        // 173 is byte 1384, the offset in the summary.
        var a = (RaldedexHaptics*)Module1.NewZeroed(1484);
        for (int i = 0; i < 6; i++) *((double*)a + 173 + i) = i < 3 ? -1 : 1;
        return a;
    }

    /// <summary>
    /// F indexes in 4-byte float slots and B in bytes, so float slot 74 is byte 296; the tests mix
    /// both scales.
    /// </summary>
    private static float F(RaldedexHaptics* a, int slot) => *((float*)a + slot);
    private static byte B(RaldedexHaptics* a, int offset) => *((byte*)a + offset);

    [Theory]
    [InlineData(0.5, -0.5, 0.25, true)]
    [InlineData(1.0, 0.0, 0.0, false)]   // on a face counts as outside
    [InlineData(0.0, 0.0, -2.0, false)]
    public void UpdateToolPositionCopiesTheDevicePositionAndTestsTheBox(double x, double y, double z, bool inside)
    {
        var a = NewHaptics();
        *((double*)a + 168) = x; *((double*)a + 169) = y; *((double*)a + 170) = z;
        // Double slots 168 to 170 hold the device position. The result is also kept in byte 242,
        // the flag that the easing, halving and drawing tests set by hand.
        Assert.Equal(inside, Module1.HapticsUpdateToolPosition(a));
        foreach (int slot in new[] { 74, 77, 80 })
            Assert.Equal(new[] { (float)x, (float)y, (float)z }, new[] { F(a, slot), F(a, slot + 1), F(a, slot + 2) });
        Assert.Equal(inside ? 1 : 0, B(a, 242));
        Module1.delete(a);
    }

    [Theory]
    [InlineData(0, -1, 714)]
    [InlineData(0, 1, 715)]
    [InlineData(1, -1, 717)]
    [InlineData(1, 1, 716)]
    [InlineData(2, -1, 712)]
    [InlineData(2, 1, 713)]
    public void WorkspaceWallsPushBackFromTheWallBeyondAndFlagIt(int axis, int side, int flag)
    {
        // Worked case: float slot 66 is 50, and the tool sits at 1.5 on one axis, 0.5 past the
        // wall at 1. The force in slot 144 + axis is therefore 0.5 × 50 = 25, pointed back toward
        // the box. While byte 238 is on, only that wall's flag among bytes 712 to 717 is set.
        var a = NewHaptics();
        *((float*)a + 66) = 50;
        *((float*)a + 77 + axis) = side * 1.5f;
        *((byte*)a + 238) = 1;
        Module1.HapticsApplyWorkspaceWalls(a);
        for (int i = 0; i < 3; i++) Assert.Equal(i == axis ? -side * 25f : 0f, F(a, 144 + i));
        for (int f = 712; f < 718; f++) Assert.Equal(f == flag ? 1 : 0, B(a, f));
        Assert.Equal(0.1f, F(a, 177));

        *((byte*)a + 238) = 0;
        Module1.HapticsApplyWorkspaceWalls(a);
        for (int f = 712; f < 718; f++) Assert.Equal(0, B(a, f));
        Assert.Equal(0.0001f, F(a, 177));
        Module1.delete(a);
    }

    [Fact]
    public void EaseWorkspaceBoxEasesTheBoundsUntilTReachesOne()
    {
        var a = NewHaptics();
        // Bounds start at 0 with targets of 10 in double slots 179 to 184. Float slot 196 is t,
        // and byte 28 marks easing as active.
        for (int i = 0; i < 6; i++) { *((double*)a + 173 + i) = 0; *((double*)a + 179 + i) = 10; }
        *((float*)a + 196) = 0.25f;
        *((byte*)a + 28) = 1;
        Module1.HapticsEaseWorkspaceBox(a, 0.5f);
        Assert.Equal(0, *((double*)a + 173));   // not seen inside the box: no easing
        *((byte*)a + 242) = 1;
        Module1.HapticsEaseWorkspaceBox(a, 0.5f);
        Module1.HapticsEaseWorkspaceBox(a, 0.5f);
        // 8.125 fits each call moving every bound by t times its gap to the target, then adding
        // the step to t: 0 + 10 × 0.25 = 2.5 with t becoming 0.75, then 2.5 + 7.5 × 0.75 = 8.125
        // with t becoming 1.25.
        for (int i = 0; i < 6; i++) Assert.Equal(8.125, *((double*)a + 173 + i));
        Assert.Equal(1.25f, F(a, 196));
        // Once t is past 1, the bounds stay put and byte 28 is cleared.
        Module1.HapticsEaseWorkspaceBox(a, 0.5f);
        Assert.Equal(8.125, *((double*)a + 178));
        Assert.Equal(0, B(a, 28));
        Module1.delete(a);
    }

    [Fact]
    public void ShiftHistoryAndHalveRestartsTheEasingFromHalfTheTargets()
    {
        var a = NewHaptics();
        for (int i = 0; i < 6; i++) *((double*)a + 179 + i) = i + 1;
        *((byte*)a + 242) = 1; *((byte*)a + 715) = 1; *((float*)a + 196) = 0.5f;
        // Each bound restarts at half its target, so 1..6 becomes 0.5..3. The inside flag, wall
        // flag 715 and t are cleared, and byte 28 turns easing back on.
        Module1.ShiftHistoryAndHalve(a);
        for (int i = 0; i < 6; i++) Assert.Equal((i + 1) / 2.0, *((double*)a + 173 + i));
        Assert.Equal(new byte[] { 0, 1, 0 }, new[] { B(a, 242), B(a, 28), B(a, 715) });
        Assert.Equal(0f, F(a, 196));
        Module1.delete(a);
    }

    [Fact]
    public void MouseAndZoomControlsMoveTheView()
    {
        var a = NewHaptics();
        Module1.HapticsSetMousePosition(a, 10, 20);
        Assert.Equal(new[] { 10f, 20f }, new[] { F(a, 132), F(a, 133) });
        Module1.fnb(a, 50, 25);
        Assert.Equal(new[] { 1f, 0.5f }, new[] { F(a, 135), F(a, 136) });
        Module1.HapticsBeginViewDrag(a, 100, 50);
        Module1.HapticsDragView(a, 150, 100);   // a drag of (1, 1) in view units: x pans with it, y against it
        Assert.Equal(new[] { 1f, -1f, 3f, 2f }, new[] { F(a, 144), F(a, 145), F(a, 135), F(a, 136) });
        *((float*)a + 163) = 1;
        // Slot 163 is set first so the increase can be seen clearing it. Each z step is 20.1: one
        // increase takes slot 146 from 0 to 20.1, and two decreases take it to -20.1.
        Module1.HapticsIncreaseViewZ(a);
        Assert.Equal(new[] { 20.1f, 0f }, new[] { F(a, 146), F(a, 163) });
        Module1.HapticsDecreaseViewZ(a);
        Module1.HapticsDecreaseViewZ(a);
        Assert.Equal(-20.1f, F(a, 146), 4);
        Module1.delete(a);
    }

    /// <summary>
    /// The device code at byte 1312 is not passed through: 1 becomes 2, 4 becomes 1 and 2 becomes
    /// 0.
    /// </summary>
    [Theory]
    [InlineData(1, 2)]
    [InlineData(4, 1)]
    [InlineData(2, 0)]
    public void MapDeviceModeMapsTheDeviceType(int mode, int expected)
    {
        var a = NewHaptics();
        *(int*)((byte*)a + 1312) = mode;
        Assert.Equal(expected, Module1.MapDeviceMode(a));
        Module1.delete(a);
    }

    [Fact]
    public void SetAtomListCopiesTheListIntoTheHaptics()
    {
        var a = NewHaptics();
        // The 24-byte block imitates a vector with begin, end and capacity end at +12, +16 and
        // +20. Pointers are stored as 32-bit ints, so the test assumes a 32-bit process.
        var list = (byte*)Module1.@new(24);
        var atoms = (int*)Module1.@new(12);
        for (int i = 0; i < 3; i++) atoms[i] = 0x1000 * (i + 1);
        *(int*)(list + 12) = (int)atoms;
        *(int*)(list + 16) = *(int*)(list + 20) = (int)(atoms + 3);
        Module1.HapticsSetAtomList(a, (std.AtomVector*)list);
        // The haptics keeps its own copy, with begin at byte 284 and end at byte 288, and the test
        // frees that copy.
        int* first = *(int**)((byte*)a + 284);
        Assert.True(first != atoms);
        Assert.Equal(new[] { 0x1000, 0x2000, 0x3000 }, new[] { first[0], first[1], first[2] });
        Assert.Equal((int)(first + 3), *(int*)((byte*)a + 288));
        Module1.delete(first); Module1.delete(atoms); Module1.delete(list); Module1.delete(a);
    }

    [Fact]
    public void StartServoStartsTheServoAndShutdownDeviceShutsItDown()
    {
        var a = NewHaptics();
        *((int*)a + 344) = 1; *((int*)a + 345) = 2; *((byte*)a + 1152) = 1;
        Module1.HapticsStartServo(a);
        Assert.Equal(0u, Module1.hdlGetState());   // running, initialised, calibrated
        Assert.True(Module1.HapticsIsStateBitClear(a));
        Module1.HapticsShutdownDevice(a);
        Assert.Equal(new[] { -1, -1 }, new[] { *((int*)a + 344), *((int*)a + 345) });
        Assert.Equal(0, B(a, 1152));
        Assert.Equal(7u, Module1.hdlGetState());   // uninitialised, stopped, not calibrated
        Assert.False(Module1.HapticsIsStateBitClear(a));
        Module1.HapticsStartServo(a);
        Module1.HapticsShutdownDevice(a);   // the released handles stay released; the servo is stopped again
        Assert.Equal(new[] { -1, -1 }, new[] { *((int*)a + 344), *((int*)a + 345) });
        Assert.Equal(7u, Module1.hdlGetState());
        Module1.delete(a);
    }

    // A GL list that draws a square of half-size h about the origin, in the plane z = 0.
    private static uint SquareList(float h)
    {
        uint list = Module1.glGenLists(1);
        Module1.glNewList(list, 0x1300 /* GL_COMPILE */);
        Module1.glBegin(7 /* GL_QUADS */);
        Module1.glVertex2f(-h, -h); Module1.glVertex2f(h, -h); Module1.glVertex2f(h, h); Module1.glVertex2f(-h, h);
        Module1.glEnd();
        Module1.glEndList();
        return list;
    }

    private static int Rgb(byte[] px, int x, int y)
    {
        // Pixels are RGBA, row by row, GLContext.Size wide. Alpha is dropped and the colour is
        // packed as 0xRRGGBB to compare with hex constants.
        int i = (y * GLContext.Size + x) * 4;
        return px[i] << 16 | px[i + 1] << 8 | px[i + 2];
    }

    [Fact]
    public void DrawWorkspaceBoxDrawsTheCornersInTheColourOfThePushedWall()
    {
        var a = NewHaptics();
        // Halving the default bounds gives a box from -0.5 to 0.5, which the corner positions
        // below assume.
        for (int i = 0; i < 6; i++) *((double*)a + 173 + i) /= 2;
        // The wall-pushed flags by axis (x, y, z) and side (min, max).
        int[,] walls = { { 714, 715 }, { 717, 716 }, { 712, 713 } };
        var cases = new (bool state, int axis, int side, byte inside)[] {
            (true, 0, -1, 0), (true, 0, 1, 0), (true, 1, -1, 0), (true, 1, 1, 0), (true, 2, -1, 0), (true, 2, 1, 0),
            (true, -1, 0, 0),   // no wall pushed: yellow
            (true, -1, 0, 1),   // no wall pushed, tool seen inside: grey
            (false, 0, -1, 0),  // nothing drawn
        };
        using (var gl = new GLContext())
        {
            *(int*)((byte*)a + 780) = (int)SquareList(0.12f);
            uint edge = Module1.glGenLists(1);   // a unit edge along z
            Module1.glNewList(edge, 0x1300);
            Module1.glBegin(1 /* GL_LINES */);
            glVertex3f(0, 0, 0); glVertex3f(0, 0, 1);
            Module1.glEnd();
            Module1.glEndList();
            *(int*)((byte*)a + 776) = (int)edge;
            // The cosine and sine of 20° (π/9), the turn applied below, project each corner's x
            // and z onto the screen's x.
            double c = Math.Cos(Math.PI / 9), s = Math.Sin(Math.PI / 9);
            foreach (var (state, axis, side, inside) in cases)
            {
                for (int f = 712; f < 718; f++) *((byte*)a + f) = 0;
                if (axis >= 0) *((byte*)a + walls[axis, (side + 1) / 2]) = 1;
                *((byte*)a + 242) = inside;
                glClear(0x4000 /* GL_COLOR_BUFFER_BIT */);
                Module1.glPushMatrix();
                Module1.glRotatef(20, 0, 1, 0);   // the view turned about y, so no two corners overlap
                Module1.HapticsDrawWorkspaceBox(a, state);
                Module1.glPopMatrix();
                var px = gl.ReadPixels();
                Assert.Equal(0, Rgb(px, 32, 32));
                for (int corner = 0; corner < 8; corner++)
                {
                    // Bits 0, 1 and 2 of corner pick the x, y and z sides, so corner 5 is (0.5,
                    // -0.5, 0.5). A corner on the pushed wall is expected green, and one on the
                    // opposite side red.
                    var p = new[] { (corner & 1) - 0.5, (corner >> 1 & 1) - 0.5, (corner >> 2) - 0.5 };
                    int expected = !state ? 0 : axis < 0 ? (inside == 0 ? 0xFFFF00 : 0x808080) : p[axis] * side > 0 ? 0x00FF00 : 0xFF0000;
                    // Sampled beside the corner's centre, where no edge line runs.
                    Assert.Equal(expected, Rgb(px, (int)((p[0] * c + p[2] * s + 1) * 32) + 2, (int)((p[1] + 1) * 32) + 2));
                }
            }
        }
        Module1.delete(a);
    }

    [Fact]
    public void HapticsDrawCursorsDrawsBothMarkers()
    {
        var a = NewHaptics();
        *((float*)a + 77) = -0.5f;
        *((float*)a + 80) = 0.5f;
        using (var gl = new GLContext())
        {
            glClear(0x4000);
            Module1.agj = SquareList(1);
            Module1.HapticsDrawCursors(a);
            var px = gl.ReadPixels();
            // (x + 1) × 32 puts x = -0.5 at pixel 16 and 0.5 at pixel 48. The triplet at slot 77
            // must draw yellow, the one at slot 80 magenta, and the centre must stay black.
            Assert.Equal(new[] { 0xFFFF00, 0xFF00FF, 0 }, new[] { Rgb(px, 16, 32), Rgb(px, 48, 32), Rgb(px, 32, 32) });
        }
        Module1.delete(a);
    }

    /// <summary>
    /// glClear and glVertex3f come straight from libGL.so.1, the Linux GL library, beside the calls
    /// made through Module1.
    /// </summary>
    [DllImport("libGL.so.1")] private static extern void glClear(uint mask);
    [DllImport("libGL.so.1")] private static extern void glVertex3f(float x, float y, float z);
}
