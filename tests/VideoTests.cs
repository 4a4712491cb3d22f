/*
 * Tests the module's video player routines on a 320-byte player block whose fields are set by hand
 * at fixed offsets, along with the OpenGL and message-box code they rely on. NewPlayer runs
 * InitVidPlayer and then writes OpenHandle blocks and an optional pixel buffer into the offsets
 * listed in its summary. BindTexture creates the texture that the rendering tests read back or
 * draw with. Tests that call GL open a GLContext first, and the libGL and libc imports at the end
 * give direct access to texture readback, clearing, state queries and file-descriptor redirection.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class VideoTests
{
    /// <summary>
    /// 2048 × 2048 pixels of 3 bytes each, or 12,582,912 bytes.
    /// </summary>
    const int TextureBytes = 2048 * 2048 * 3;

    // An open object as the opening calls that the module lacks would give it (see stubs/): a
    // zeroed two-word heap block whose first word, the reference count, is 1.
    static int* OpenHandle()
    {
        // The release test expects both words of each such block to be 0 afterwards.
        var h = (int*)Module1.@new(8);
        h[0] = 1;
        h[1] = 0;
        return h;
    }

    static int At(VidPlayer* p, int offset) => *(int*)((byte*)p + offset);

    // A player as its opening code leaves it: InitVidPlayer, then the stream (+228) and frame
    // getter (+232), 64 x 48 frames (+280/+284), the DrawDib handle (+300), the DIB section
    // (+304) and its 2048 x 2048 RGB pixels (+312), each byte from pixel(index); none without it.
    static VidPlayer* NewPlayer(Func<int, byte> pixel = null)
    {
        var p = (VidPlayer*)Module1.NewZeroed(320);
        Module1.InitVidPlayer(p);
        // InitVidPlayer must fill +308; the render test writes into that block's second word.
        Assert.NotEqual(0, At(p, 308));
        // The pixel buffer exists only when a pixel function is given; otherwise +312 stays null.
        byte* bits = pixel == null ? null : (byte*)Module1.@new(TextureBytes);
        for (int i = 0; bits != null && i < TextureBytes; i++) bits[i] = pixel(i);
        // Pairs of offset and value, written in turn by the loop below.
        int[] words = { 228, (int)OpenHandle(), 232, (int)OpenHandle(), 280, 64, 284, 48,
            300, (int)OpenHandle(), 304, (int)OpenHandle(), 312, (int)bits };
        for (int i = 0; i < words.Length; i += 2) *(int*)((byte*)p + words[i]) = words[i + 1];
        return p;
    }

    // The bound GL_TEXTURE_2D that the opening code allocates: 2048 x 2048 RGB, nearest texels.
    static void BindTexture()
    {
        uint texture;
        glGenTextures(1, &texture);
        glBindTexture(3553, texture);
        glTexParameteri(3553, 0x2801 /* MIN_FILTER */, 0x2600 /* NEAREST */);
        glTexParameteri(3553, 0x2800 /* MAG_FILTER */, 0x2600);
        // A null data pointer allocates the texture's storage without uploading anything.
        glTexImage2D(3553, 0, 6407, 2048, 2048, 0, 6407, 5121, null);
    }

    [Fact]
    public void AdvancePlaybackCountsFramesAndWrapsAtTheCount()
    {
        // +276 is set to 10 and +292 to 40. The assertions expect +8 to be +4 divided by 40, so
        // 250 gives 6 and 390 gives 9. Reaching 400, which is 10 × 40, resets both to 0, while the
        // float at +0 keeps the total of 400/60.
        var p = (VidPlayer*)Module1.@new(320);
        *(float*)p = 0;
        *(int*)((byte*)p + 4) = 0;
        *(int*)((byte*)p + 276) = 10;
        *(int*)((byte*)p + 292) = 40;
        Module1.AdvancePlayback(p, 250);
        Assert.Equal(new[] { 250, 6 }, new[] { At(p, 4), At(p, 8) });
        Module1.AdvancePlayback(p, 140);
        Assert.Equal(new[] { 390, 9 }, new[] { At(p, 4), At(p, 8) });
        Module1.AdvancePlayback(p, 10);
        Assert.Equal(new[] { 0, 0 }, new[] { At(p, 4), At(p, 8) });
        Assert.Equal(400 / 60.0, *(float*)p, 4);
        Module1.delete(p);
    }

    // The +312 buffer starts zeroed and is the bitmap selected into the DC (its second word):
    // each texel is the colour of the source pixel that the 64 x 48 frame stretches onto it.
    [Fact]
    public void RenderFrameStretchesTheFrameIntoTheTexture()
    {
        // The GL calls below need the context this opens to be current.
        using (new GLContext())
        {
            BindTexture();
            var p = NewPlayer(i => 0);
            ((int*)At(p, 308))[1] = At(p, 312);
            var texels = new byte[TextureBytes];
            foreach (int frame in new[] { 3, 7 })
            {
                Module1.RenderFrame(p, frame);
                byte* dib = (byte*)Module1.AVIStreamGetFrame(At(p, 232), frame);
                // +288 must point past the frame's 40-byte header and 256 four-byte palette
                // entries, where the one-byte pixel indices begin.
                Assert.Equal((int)dib + 40 + 256 * 4, At(p, 288));
                glGetTexImage(3553, 0, 6407, 5121, texels);
                int mismatch = -1;
                for (int i = 0; i < TextureBytes && mismatch < 0; i++)
                {
                    // Maps a texel byte to its frame pixel. For example, byte 3 × (1024 × 2048 +
                    // 1024) is column 1024 and row 1024, so x = 32 and y = 24.
                    int x = i / 3 % 2048 * 64 / 2048, y = i / 3 / 2048 * 48 / 2048;
                    byte index = ((byte*)At(p, 288))[y * 64 + x];
                    // Channel i % 3 of the texel must equal the same byte of the palette entry
                    // that the pixel's index selects.
                    if (texels[i] != dib[40 + 4 * index + i % 3]) mismatch = i;
                }
                // Any mismatch keeps the index of the first differing byte, so a failure shows
                // where it happened.
                Assert.Equal(-1, mismatch);
            }
        }
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void DrawPlaybackFrameDrawsTheTexturedQuadWhenShownAndLeavesDepthTestingOn(byte shown)
    {
        byte[] rgb = { 200, 40, 90 };
        using (var gl = new GLContext())
        {
            BindTexture();
            Module1.glEnable(3553);
            glClear(0x4100 /* COLOR | DEPTH */);
            // Every pixel of the buffer repeats the same three bytes.
            var p = NewPlayer(i => rgb[i % 3]);
            *((byte*)p + 19) = shown;
            Module1.DrawPlaybackFrame(p);
            // Capability 2929 must still be enabled after drawing, whether or not the frame was
            // shown.
            Assert.Equal(1, glIsEnabled(2929));
            var px = gl.ReadPixels();
            // The pixel at row 32, column 32 of the four-bytes-per-pixel readback.
            int centre = (32 * GLContext.Size + 32) * 4;
            // Shown, the quad carries the texture's colour; hidden, the cleared black remains.
            Assert.Equal(shown == 1 ? rgb : new byte[3], new[] { px[centre], px[centre + 1], px[centre + 2] });
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ReleasingThePlayerReleasesEveryHandle(bool close)
    {
        var p = NewPlayer();
        // Before release the frame getter still returns a frame.
        Assert.NotEqual(0, (int)Module1.AVIStreamGetFrame(At(p, 232), 0));
        // Both release routines must clear each handle block at +228, +232, +300 and +304 to two
        // zero words.
        if (close) Module1.CloseVideoHandles(p); else Module1.ReleaseVideoResources(p);
        foreach (int offset in new[] { 228, 232, 300, 304 })
            Assert.Equal(new[] { 0, 0 }, new[] { ((int*)At(p, offset))[0], ((int*)At(p, offset))[1] });
    }

    [Fact]
    public void MessageBoxShowsItsStringsAndReturnsTheDefaultButton()
    {
        string path = Path.GetTempFileName();
        // Keeps a copy of stderr so it can be restored after the redirect.
        int saved = dup(2), file = open(path, 0x241 /* O_WRONLY | O_CREAT | O_TRUNC */, 0x180);
        dup2(file, 2);
        int answer;
        fixed (char* text = "Größe 2048 × 2048", caption = "Video")
            answer = Module1.MessageBox(null, text, caption, 0x104 /* MB_YESNO | MB_DEFBUTTON2 */);
        // stderr is restored before the file is closed, so later output does not go to a closed
        // descriptor.
        dup2(saved, 2);
        close(saved);
        close(file);
        // With default button 2 set, the expected answer is IDNO.
        Assert.Equal(7 /* IDNO */, answer);
        // The box must write "caption: text" and a newline, keeping the non-ASCII characters
        // intact.
        Assert.Equal("Video: Größe 2048 × 2048\n", File.ReadAllText(path));
        File.Delete(path);
    }

    [Fact]
    public void GLChecksAndShaderHandlerConstructAndDispose()
    {
        // A fresh GLChecks reports no quad-buffer support.
        Assert.False(new GLChecks().quadBufferSupported);
        new ShaderHandler().Dispose();
    }

    [DllImport("libGL.so.1")] static extern void glGenTextures(int n, uint* textures);
    [DllImport("libGL.so.1")] static extern void glBindTexture(uint target, uint texture);
    [DllImport("libGL.so.1")] static extern void glTexParameteri(uint target, uint name, int value);
    [DllImport("libGL.so.1")] static extern void glTexImage2D(uint target, int level, int internalFormat, int width, int height, int border, uint format, uint type, void* pixels);
    [DllImport("libGL.so.1")] static extern void glGetTexImage(uint target, int level, uint format, uint type, byte[] pixels);
    [DllImport("libGL.so.1")] static extern void glClear(uint mask);
    [DllImport("libGL.so.1")] static extern byte glIsEnabled(uint cap);
    [DllImport("libc.so.6")] static extern int dup(int fd);
    [DllImport("libc.so.6")] static extern int dup2(int fd, int fd2);
    [DllImport("libc.so.6")] static extern int open(string path, int flags, int mode);
    [DllImport("libc.so.6")] static extern int close(int fd);
}
