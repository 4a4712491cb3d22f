/*
 * Gives the tests a current OpenGL context with an off-screen surface to draw into and read back.
 * The constructor opens the X display, picks the first matching framebuffer config, then creates a
 * pbuffer and a context from it and makes them current, in that order. Dispose undoes this in
 * reverse.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// A current OpenGL context for tests: Mesa's GLX on the X display (Xvfb), drawing into a 64×64
/// pbuffer, as the program's window would give it. Dispose releases it.
/// </summary>
internal sealed class GLContext : IDisposable
{
    public const int Size = 64;
    private readonly IntPtr display, pbuffer, context;

    public GLContext()
    {
        // A null name opens the display named by the DISPLAY environment variable. Without one the
        // constructor throws.
        display = XOpenDisplay(null);
        if (display == IntPtr.Zero) throw new InvalidOperationException("no X display");
        // Attributes come as name, value pairs closed by 0, as GLX requires.
        int[] attributes = { 0x8010 /* GLX_DRAWABLE_TYPE */, 4 /* GLX_PBUFFER_BIT */, 0x8011 /* GLX_RENDER_TYPE */, 1 /* GLX_RGBA_BIT */,
            8 /* GLX_RED_SIZE */, 8, 9, 8, 10, 8, 12 /* GLX_DEPTH_SIZE */, 16, 0 };
        IntPtr configs = glXChooseFBConfig(display, XDefaultScreen(display), attributes, out int count);
        if (count == 0) throw new InvalidOperationException("no GLX config");
        // configs points to a native array of count entries. Only the first, GLX's best match, is
        // used.
        IntPtr config = Marshal.ReadIntPtr(configs);
        pbuffer = glXCreatePbuffer(display, config, new[] { 0x8041 /* GLX_PBUFFER_WIDTH */, Size, 0x8040 /* GLX_PBUFFER_HEIGHT */, Size, 0 });
        context = glXCreateNewContext(display, config, 0x8014 /* GLX_RGBA_TYPE */, IntPtr.Zero, true);
        // Drawing and reading both target the pbuffer, so ReadPixels sees what GL calls drew.
        glXMakeContextCurrent(display, pbuffer, pbuffer, context);
    }

    /// <summary>The RGBA pixels of the drawing, bottom row first.</summary>
    public byte[] ReadPixels()
    {
        // Four bytes per pixel, 16384 in all, and pixel (x, y) starts at (y × 64 + x) × 4.
        var pixels = new byte[Size * Size * 4];
        // glFinish waits for all queued drawing, so the read includes every earlier call.
        glFinish();
        glReadPixels(0, 0, Size, Size, 0x1908 /* GL_RGBA */, 0x1401 /* GL_UNSIGNED_BYTE */, pixels);
        return pixels;
    }

    public void Dispose()
    {
        // The context is released before it is destroyed, then the pbuffer goes, and the display
        // is closed last because every earlier call needs it.
        glXMakeContextCurrent(display, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
        glXDestroyContext(display, context);
        glXDestroyPbuffer(display, pbuffer);
        XCloseDisplay(display);
    }

    [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(string name);
    [DllImport("libX11.so.6")] private static extern int XDefaultScreen(IntPtr display);
    [DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr display);
    [DllImport("libGL.so.1")] private static extern IntPtr glXChooseFBConfig(IntPtr display, int screen, int[] attributes, out int count);
    [DllImport("libGL.so.1")] private static extern IntPtr glXCreatePbuffer(IntPtr display, IntPtr config, int[] attributes);
    [DllImport("libGL.so.1")] private static extern void glXDestroyPbuffer(IntPtr display, IntPtr pbuffer);
    [DllImport("libGL.so.1")] private static extern IntPtr glXCreateNewContext(IntPtr display, IntPtr config, int renderType, IntPtr share, bool direct);
    [DllImport("libGL.so.1")] private static extern bool glXMakeContextCurrent(IntPtr display, IntPtr draw, IntPtr read, IntPtr context);
    [DllImport("libGL.so.1")] private static extern void glXDestroyContext(IntPtr display, IntPtr context);
    [DllImport("libGL.so.1")] private static extern void glFinish();
    [DllImport("libGL.so.1")] private static extern void glReadPixels(int x, int y, int width, int height, uint format, uint type, byte[] pixels);
}
