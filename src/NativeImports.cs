/*
 * Declares the native functions that the module calls through P/Invoke, grouped by the library
 * that exports them, plus two small helpers built on the C heap. @new wraps malloc so that
 * zero-size requests and failures behave as C++ operator new does. delete hands blocks back to the
 * same heap's free, so memory from one must go to the other. NposPointer is filled through @new by
 * a static field initializer, so the first use of Module1 allocates it before the static
 * constructor's load stages run. The C++ library imports work in place on object storage that the
 * caller owns, while the graphics, video and device imports pass handles through as plain integers
 * or pointers.
 */
using std;

/// <summary>
/// The outside APIs that the module imports, under their Windows DLL names. Raldedex.dll.config
/// maps each DLL to its Linux library or to a stand-in in stubs/.
/// </summary>
internal partial class Module1
{
	// The C runtime (msvcrt.dll). Operator delete is the heap's free.
	[global::System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint="malloc", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	private static extern unsafe void* malloc(uint size);

	/// <summary>
	/// operator new: a zero size still gets its own block, and a failed allocation throws, as
	/// bad_alloc does.
	/// </summary>
	internal static unsafe void* @new(uint size)
	{
		// malloc(0) may return either null or a unique pointer, depending on the C library, so
		// asking for one byte gives every zero-size request its own non-null block; e.g. @new(0)
		// calls malloc(1).
		void* block = malloc(size == 0 ? 1u : size);
		// A null return is the only failure signal malloc gives, and the block it returns is not
		// cleared, so callers must initialise its contents themselves.
		if (block == null)
		{
			// Throwing means a caller never sees a null pointer and can use the result without a
			// check; NposSlot relies on this when it writes through the pointer straight away.
			throw new System.OutOfMemoryException();
		}
		return block;
	}

	[global::System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint="free", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void delete(void* pointer);

	/// <summary>
	/// Copies count bytes from src to dest even when the two ranges overlap, but only when count
	/// does not exceed destSize; it returns 0 on success and a nonzero error code otherwise, so the
	/// caller has to check the result.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint="memmove_s", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe int memmove_s(void* dest, uint destSize, void* src, uint count);

	/// <summary>
	/// Returns a pseudo-random value from 0 to the library's RAND_MAX. The sequence comes from the
	/// C runtime's own state, which every caller in the process shares, and it repeats from run to
	/// run unless it is seeded.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint="rand", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe int rand();

	/// <summary>
	/// Ends the process at once without running the exit lists or managed shutdown, so neither
	/// _exit_callback nor the handler registered for ProcessExit gets a turn.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint="abort", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void abort();

	/// <summary>
	/// Runs the C runtime's own exit handlers and flushes its streams without ending the process,
	/// so execution goes on after the call, but the runtime's termination work has already been
	/// done.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint="_cexit", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void _cexit();

	/// <summary>
	/// In _atexit_m_appdomain, every exit-list entry and the list's begin and end fields all pass
	/// through this call, while RunExitList casts the stored values straight back; the lists
	/// therefore stay usable only while the result equals the argument.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint="_encode_pointer", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _encode_pointer(void* ptr);

	/// <summary>
	/// Hands control to the C runtime's invalid-parameter handler without any details of the call;
	/// whether control comes back depends on which handler is installed.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint="_invalid_parameter_noinfo", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void _invalid_parameter_noinfo();

	// The C++ library (msvcp90.dll): the members of basic_string<char>, basic_ifstream<char>,
	// basic_stringstream<char> and _Lockit that the module calls.
	[global::System.Runtime.InteropServices.DllImport("msvcp90.dll", EntryPoint="??1?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@XZ", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void DestroyString(ScratchBuffer* s);

	/// <summary>
	/// Builds a copy of right in the storage at s, which must be uninitialised and large enough for
	/// the library's string object, and returns s; each string built this way needs exactly one
	/// DestroyString call to release its buffer.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("msvcp90.dll", EntryPoint="??0?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@ABV01@@Z", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe ScratchBuffer* CopyConstructString(ScratchBuffer* s, ScratchBuffer* right);

	/// <summary>
	/// Returns the character count without the terminating null; e.g. after AssignCString with a
	/// five-character text, it gives 5.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("msvcp90.dll", EntryPoint="?size@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBEIXZ", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint GetStringLength(ScratchBuffer* s);

	/// <summary>
	/// Searches s for the whole of pattern, starting at index offset, and returns the index of the
	/// first match. When there is no match, or offset lies past the end, it returns the npos value,
	/// so results are compared with *NposPointer. An empty pattern matches at offset whenever
	/// offset is within the length.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("msvcp90.dll", EntryPoint="?find@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBEIABV12@I@Z", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint FindInString(ScratchBuffer* s, ScratchBuffer* pattern, uint offset);

	/// <summary>
	/// Compares the strings character by character, as operator&lt; does, and a string that is a
	/// prefix of the other counts as less; e.g. ab is less than abc. The return is marshalled as
	/// one byte because the C++ bool is one byte wide, while a bare bool would be read as a
	/// four-byte BOOL.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("msvcp90.dll", EntryPoint="??$?M@DU?$char_traits@D@std@@V?$allocator@D@1@@std@@YA_NABV?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@0@0@Z", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.I1)]
	public static extern unsafe bool StringLessThan(ScratchBuffer* left, ScratchBuffer* right);

	/// <summary>
	/// Replaces the contents of s with the null-terminated text and returns s; the text is copied,
	/// so its own buffer may be freed afterwards.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("msvcp90.dll", EntryPoint="??4?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAEAAV01@PBD@Z", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe ScratchBuffer* AssignCString(ScratchBuffer* s, sbyte* text);

	/// <summary>
	/// Returns a pointer to the string's null-terminated characters inside its own storage. The
	/// pointer stays valid only until s is changed or destroyed, so the text must be copied before
	/// either happens.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("msvcp90.dll", EntryPoint="?c_str@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBEPBDXZ", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte* GetBufferText(ScratchBuffer* s);

	/// <summary>
	/// Closes the stream's file; when no file is open or closing fails, the stream's failbit is set
	/// and, under the default exception mask, no exception is raised.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("msvcp90.dll", EntryPoint="?close@?$basic_ifstream@DU?$char_traits@D@std@@@std@@QAEXXZ", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void CloseInputStream(InputStream* stream);

	/// <summary>
	/// Runs the string stream's destructor in place, which releases its buffer; the memory that
	/// holds the object itself stays with the caller.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("msvcp90.dll", EntryPoint="??1?$basic_stringstream@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@UAE@XZ", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void DestroyStringStream(std.StringStream* stream);

	/// <summary>
	/// Takes the library's lock for the given kind; FinalizeFacetNode uses kind 0 around the
	/// reference count, and each acquire must be matched by ReleaseLockit with the same kind, which
	/// is why that caller releases in a finally block.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("msvcp90.dll", EntryPoint="?_Lockit_ctor@_Lockit@std@@SAXH@Z", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void AcquireLockit(int kind);

	/// <summary>
	/// The kind must match the acquire; otherwise a different lock is released and the one that was
	/// taken stays held.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("msvcp90.dll", EntryPoint="?_Lockit_dtor@_Lockit@std@@SAXH@Z", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void ReleaseLockit(int kind);

	/// <summary>
	/// The import slot of string::npos: a pointer to the library's value.
	/// </summary>
	internal static unsafe uint* NposPointer = NposSlot();

	/// <summary>
	/// Runs once, while the type initializer runs. The slot lives on the C heap rather than the
	/// managed heap, so its address stays fixed for the life of the process and never needs
	/// pinning.
	/// </summary>
	private static unsafe uint* NposSlot()
	{
		// Four bytes is the width of the library's size type in this 32-bit layout; if the
		// allocation fails, @new throws here, and that failure turns into a failed initialisation
		// of the whole type.
		uint* slot = (uint*)@new(4);
		*slot = uint.MaxValue;
		// The slot holds uint.MaxValue, the npos value that FindInString returns when nothing
		// matches; callers read it through the pointer, just as code written against an imported
		// npos slot expects.
		return slot;
	}

	// OpenGL (opengl32.dll) and GLU (glu32.dll).
	[global::System.Runtime.InteropServices.DllImport("opengl32.dll", EntryPoint="glBegin", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glBegin(uint mode);

	/// <summary>
	/// Closes the vertex list that glBegin opened. The two calls must pair, and between them only
	/// vertex-level calls such as glTexCoord2f, glVertex2f and glColor3f are allowed.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("opengl32.dll", EntryPoint="glEnd", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glEnd();

	/// <summary>
	/// A capability stays on for all later drawing until glDisable turns it off, so a caller that
	/// enables one for a single object must disable it afterwards.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("opengl32.dll", EntryPoint="glEnable", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glEnable(uint cap);

	[global::System.Runtime.InteropServices.DllImport("opengl32.dll", EntryPoint="glDisable", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glDisable(uint cap);

	/// <summary>
	/// Sets the current texture coordinate, which applies to each following glVertex2f call until
	/// it changes, so it must come before the vertex it belongs to.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("opengl32.dll", EntryPoint="glTexCoord2f", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glTexCoord2f(float s, float t);

	/// <summary>
	/// Emits a vertex with z 0 and w 1, using the current colour and texture coordinate; it has an
	/// effect only between glBegin and glEnd.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("opengl32.dll", EntryPoint="glVertex2f", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glVertex2f(float x, float y);

	/// <summary>
	/// Overwrites a width-by-height region of an already-defined texture image at the given
	/// offsets, reading pixels laid out as format and type describe. The region must lie inside the
	/// texture, which is never resized.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("opengl32.dll", EntryPoint="glTexSubImage2D", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glTexSubImage2D(uint target, int level, int xoffset, int yoffset, int width, int height, uint format, uint type, void* pixels);

	/// <summary>
	/// Replays the commands that glNewList recorded under list; a name that holds no list does
	/// nothing.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("opengl32.dll", EntryPoint="glCallList", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glCallList(uint list);

	/// <summary>
	/// Sets the current colour with alpha 1, which every later vertex uses until it changes.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("opengl32.dll", EntryPoint="glColor3f", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glColor3f(float red, float green, float blue);

	/// <summary>
	/// Multiplies the current matrix by a scale, so it affects only vertices issued after the call,
	/// and it combines with earlier transforms in the order they were called.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("opengl32.dll", EntryPoint="glScalef", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glScalef(float x, float y, float z);

	/// <summary>
	/// Stacks a translation onto the current matrix; calling glPushMatrix beforehand lets
	/// glPopMatrix undo it.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("opengl32.dll", EntryPoint="glTranslatef", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glTranslatef(float x, float y, float z);

	/// <summary>
	/// Copies the top of the current matrix stack. Every push needs one later glPopMatrix, and too
	/// many pushes overflow the stack's fixed depth.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("opengl32.dll", EntryPoint="glPushMatrix", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glPushMatrix();

	/// <summary>
	/// Restores the matrix that the last glPushMatrix saved, which discards every transform made
	/// since then.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("opengl32.dll", EntryPoint="glPopMatrix", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glPopMatrix();

	/// <summary>
	/// Rotates by angle, in degrees, about the axis (x, y, z); e.g. glRotatef(90, 0, 0, 1) turns
	/// the x axis onto the y axis.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("opengl32.dll", EntryPoint="glRotatef", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glRotatef(float angle, float x, float y, float z);

	/// <summary>
	/// Reserves range consecutive display-list names and returns the first, so the names run from
	/// the result to the result plus range minus 1; it returns 0 when it cannot reserve them, e.g.
	/// when range is 0.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("opengl32.dll", EntryPoint="glGenLists", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint glGenLists(int range);

	/// <summary>
	/// Records every later GL command into list until glEndList; mode chooses whether the commands
	/// also run now, and recordings may not be nested.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("opengl32.dll", EntryPoint="glNewList", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glNewList(uint list, uint mode);

	/// <summary>
	/// Ends the recording that glNewList began; until this call, later commands keep going into the
	/// list.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("opengl32.dll", EntryPoint="glEndList", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glEndList();

	/// <summary>
	/// Creates a quadric object and returns it as an int, the pointer width in this 32-bit layout;
	/// a result of 0 means the allocation failed and must not be passed to the draw calls below.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("glu32.dll", EntryPoint="gluNewQuadric", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe int gluNewQuadric();

	/// <summary>
	/// Draws a cylinder along the z axis from 0 to height, tapering from baseRadius to topRadius,
	/// with slices divisions around the axis and stacks along it; a topRadius of 0 gives a cone.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("glu32.dll", EntryPoint="gluCylinder", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void gluCylinder(int quad, double baseRadius, double topRadius, double height, int slices, int stacks);

	/// <summary>
	/// Draws a sphere centred on the origin; more slices and stacks give a smoother surface but
	/// cost more vertices.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("glu32.dll", EntryPoint="gluSphere", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void gluSphere(int quad, double radius, int slices, int stacks);

	// Windows: user32, gdi32, AVIFile (avifil32), DrawDib (msvfw32).
	[global::System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint="MessageBoxW", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe int MessageBoxW(HWND__* hWnd, char* lpText, char* lpCaption, uint uType);

	/// <summary>
	/// Creates a memory device context that matches hdc, or the screen when hdc is null. It returns
	/// null on failure, and the context must later be freed with DeleteDC.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint="CreateCompatibleDC", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* CreateCompatibleDC(void* hdc);

	/// <summary>
	/// Takes the handle as an int, the handle width in this 32-bit layout; it returns nonzero on
	/// success and fails for an object that is still selected into a device context.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint="DeleteObject", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe int DeleteObject(int ho);

	/// <summary>
	/// Frees a context made by CreateCompatibleDC; the int passed here must be the same value that
	/// call returned.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint="DeleteDC", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe int DeleteDC(int hdc);

	/// <summary>
	/// Each call balances one AVIFileInit, and the streams and frame objects should be released
	/// before it.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("avifil32.dll", EntryPoint="AVIFileExit", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void AVIFileExit();

	/// <summary>
	/// Returns the frame at position lPos as a packed bitmap, a header followed by its bits, or
	/// null on failure. The memory belongs to the frame object and is reused by the next call, so
	/// the frame must be read or copied first.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("avifil32.dll", EntryPoint="AVIStreamGetFrame", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* AVIStreamGetFrame(int pg, int lPos);

	/// <summary>
	/// Releases the frame object; pointers that AVIStreamGetFrame returned from it must not be used
	/// afterwards.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("avifil32.dll", EntryPoint="AVIStreamGetFrameClose", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe int AVIStreamGetFrameClose(int pg);

	/// <summary>
	/// Drops one reference to the stream and returns how many remain; the stream is freed when the
	/// count reaches 0.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("avifil32.dll", EntryPoint="AVIStreamRelease", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint AVIStreamRelease(int pavi);

	/// <summary>
	/// Closes the DrawDib context and frees what it holds, returning nonzero on success.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("msvfw32.dll", EntryPoint="DrawDibClose", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe int DrawDibClose(int hdd);

	/// <summary>
	/// Draws the bitmap that lpbi and lpBits describe onto hdc, stretching the source rectangle at
	/// (xSrc, ySrc), dxSrc by dySrc in size, into the destination rectangle; e.g. a 320 by 240
	/// source drawn into a 640 by 480 destination doubles each pixel. It returns nonzero on
	/// success.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("msvfw32.dll", EntryPoint="DrawDibDraw", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe int DrawDibDraw(int hdd, int hdc, int xDst, int yDst, int dxDst, int dyDst, tagBITMAPINFOHEADER* lpbi, void* lpBits, int xSrc, int ySrc, int dxSrc, int dySrc, uint wFlags);

	// The haptic device's SDK (hdl.dll).
	[global::System.Runtime.InteropServices.DllImport("hdl.dll", EntryPoint="hdlStart", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void hdlStart();

	[global::System.Runtime.InteropServices.DllImport("hdl.dll", EntryPoint="hdlStop", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void hdlStop();

	/// <summary>
	/// The operation's handle is carried as an int, so it must be passed back exactly as it was
	/// received.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("hdl.dll", EntryPoint="hdlDestroyServoOp", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void hdlDestroyServoOp(int op);

	/// <summary>
	/// The device handle is carried as an int, like the operation handle above.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("hdl.dll", EntryPoint="hdlUninitDevice", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void hdlUninitDevice(int device);

	[global::System.Runtime.InteropServices.DllImport("hdl.dll", EntryPoint="hdlGetState", SetLastError=true)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint hdlGetState();
}
