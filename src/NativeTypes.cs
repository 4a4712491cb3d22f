// The native C++ classes that the module handles through pointers. Only their size matters,
// and their fields where the code reads them by name; all else is reached by byte offset.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

/// <summary>
/// Two floats in 8 bytes, with x at offset 0 and y at 4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass]
internal struct Vector2d {
    public float x;
    public float y;
}
/// <summary>
/// Laid out the same as Vector2d, 8 bytes with x at 0 and y at 4, so a pointer to either type reads
/// the same two floats.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass]
internal struct Tuple2f_t {
    public float x;
    public float y;
}
/// <summary>
/// Three floats in 12 bytes: x at 0, y at 4 and z at 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=0xc), NativeCppClass]
internal struct Vector3d {
    public float x;
    public float y;
    public float z;
}
/// <summary>
/// The same 12-byte layout as Vector3d; ArcBall_t below embeds two of these back to back.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=0xc), NativeCppClass]
internal struct Tuple3f_t {
    public float x;
    public float y;
    public float z;
}
/// <summary>
/// Four floats in 16 bytes: x at 0, y at 4, z at 8 and w at 12.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=0x10), NativeCppClass]
internal struct Vector4d {
    public float x;
    public float y;
    public float z;
    public float w;
}
/// <summary>
/// The same 16-byte layout as Vector4d.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=0x10), NativeCppClass]
internal struct Tuple4f_t {
    public float x;
    public float y;
    public float z;
    public float w;
}
/// <summary>
/// 12 bytes, holding theta at 0, phi at 4 and r at 8 in that order.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=0xc), NativeCppClass]
internal struct SphericalCoords {
    public float theta;
    public float phi;
    public float r;
}
/// <summary>
/// 32 bytes with no padding, because every member is four-byte aligned: StVec fills 0..12, EnVec
/// fills 12..24, AdjustWidth sits at 24 and AdjustHeight at 28, for a total of 8 floats.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=0x20), NativeCppClass]
internal struct ArcBall_t {
    public Tuple3f_t StVec;
    public Tuple3f_t EnVec;
    public float AdjustWidth;
    public float AdjustHeight;
}
/// <summary>
/// The Windows bitmap info header, 40 bytes with no padding. The two 16-bit fields share one word,
/// biPlanes at 12 and biBitCount at 14, so biCompression lands at 16, biSizeImage at 20 and
/// biClrImportant at 36. Windows expects biSize to hold 40, the size of this structure, and reads a
/// positive biHeight as a bottom-up image.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=0x28), NativeCppClass]
internal struct tagBITMAPINFOHEADER {
    public uint biSize;
    public int biWidth;
    public int biHeight;
    public ushort biPlanes;
    public ushort biBitCount;
    public uint biCompression;
    public uint biSizeImage;
    public int biXPelsPerMeter;
    public int biYPelsPerMeter;
    public uint biClrUsed;
    public uint biClrImportant;
}
[NativeCppClass]
internal struct FileHandle {
    /// <summary>
    /// FileHandle itself declares no size; only this nested block does, and it is 48 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size=0x30), NativeCppClass] internal struct CoordData { }
}
[NativeCppClass] internal struct Allocator { }
[NativeCppClass] internal struct Atom { }
[NativeCppClass] internal struct AtomLinkedList { }
[NativeCppClass] internal struct AtomListNode { }
/// <summary>
/// A 44-byte block, while ELNBackboneData below takes 120.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=0x2c), NativeCppClass] internal struct BackboneData { }
[NativeCppClass] internal struct BlockHolder { }
[NativeCppClass] internal struct ButtonHandle { }
[NativeCppClass] internal struct CheckBoxHandle { }
[NativeCppClass] internal struct Cone { }
[StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct DistanceInfo { }
[StructLayout(LayoutKind.Sequential, Size=0x78), NativeCppClass] internal struct ELNBackboneData { }
[NativeCppClass] internal struct ELNBackboneRenderingModel { }
[NativeCppClass] internal struct ElasticNetworkModel { }
[NativeCppClass] internal struct Errors { }
[NativeCppClass] internal struct HWND__ { }
[NativeCppClass] internal struct HandleSlotA { }
[NativeCppClass] internal struct HandleSlotB { }
[NativeCppClass] internal struct Haptics { }
[NativeCppClass] internal struct InputStream { }
/// <summary>
/// LowerBound passes the address 8 bytes into a string-keyed tree as a pointer to this type and
/// gives it, with two keys, to CompareKeys. Each such container therefore holds its comparer at +8.
/// </summary>
[NativeCppClass] internal struct KeyComparer { }
[NativeCppClass] internal struct LambdaPb { }
[NativeCppClass] internal struct LambdaPc { }
[NativeCppClass] internal struct LambdaPd { }
[NativeCppClass] internal struct ListAllocator { }
[NativeCppClass] internal struct ListHolderQf { }
[NativeCppClass] internal struct ListHolderQn { }
[NativeCppClass] internal struct ListHolderQo { }
[NativeCppClass] internal struct ListHolderQp { }
[NativeCppClass] internal struct ListComparerHolder { }
[NativeCppClass] internal struct MapComparerHolder { }
[NativeCppClass] internal struct ListAllocatorHolder { }
[NativeCppClass] internal struct MapAllocatorHolder { }
[NativeCppClass] internal struct ListIteratorRef { }
[NativeCppClass] internal struct ListLinkAllocator { }
[NativeCppClass] internal struct ListNodeAllocator { }
[NativeCppClass] internal struct MapAllocator { }
[NativeCppClass] internal struct MapIteratorRef { }
[NativeCppClass] internal struct MapLinkAllocator { }
[NativeCppClass] internal struct MapNodeAllocator { }
[NativeCppClass] internal struct Mass { }
/// <summary>
/// Matrix2d and Matrix4f_t below are both 64 bytes, while Matrix3f_t between them is 36.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=0x40), NativeCppClass] internal struct Matrix2d { }
[StructLayout(LayoutKind.Sequential, Size=0x24), NativeCppClass] internal struct Matrix3f_t { }
[StructLayout(LayoutKind.Sequential, Size=0x40), NativeCppClass] internal struct Matrix4f_t { }
/// <summary>
/// A single 4-byte word.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=0x4), NativeCppClass] internal struct NativeHandle { }
[NativeCppClass] internal struct NodeHolder { }
[NativeCppClass] internal struct PinnedHandle { }
[NativeCppClass] internal struct Quaternion { }
[NativeCppClass] internal struct RaldedexHaptics { }
[NativeCppClass] internal struct SphereSorter { }
/// <summary>
/// 28 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=0x1c), NativeCppClass] internal struct SpringDirect { }
[NativeCppClass] internal struct StandardFileLoader { }
[NativeCppClass] internal struct StringTokenizer { }
[NativeCppClass] internal struct SuperAtom { }
[NativeCppClass] internal struct TreeRoot { }
[NativeCppClass] internal struct Vector { }
[NativeCppClass] internal struct VectorBase { }
[NativeCppClass] internal struct VectorIterator2 { }
[NativeCppClass] internal struct DoubleVectorIterator { }
[NativeCppClass] internal struct VidPlayer { }
[NativeCppClass] internal struct Wrapper { }
[NativeCppClass] internal struct ZeroedRh { }
[NativeCppClass] internal struct ZeroedRi { }
[NativeCppClass] internal struct ZeroedRj { }
[NativeCppClass] internal struct ZeroedRk { }

namespace std {
    /// <summary>
    /// Every vector type in this group is 24 bytes; DoubleVector below shows how the shown code
    /// reads that size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size=0x18), NativeCppClass] internal struct CoordVector { }
    [StructLayout(LayoutKind.Sequential, Size=0x18), NativeCppClass] internal struct DistanceVector { }
    /// <summary>
    /// 24 bytes. DestroyListValue and CopyListValue treat its first word as the proxy, pass the
    /// address at +8 to AllocateBufferHolder, and use the first, last and end element pointers at
    /// +12, +16 and +20. A copy stores its last pointer only when AllocateDoubleStorage reports
    /// success for GetDoubleVectorSize(from) elements.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size=0x18), NativeCppClass] internal struct DoubleVector { }
    [StructLayout(LayoutKind.Sequential, Size=0x18), NativeCppClass] internal struct EntryVector { }
    [StructLayout(LayoutKind.Sequential, Size=0x18), NativeCppClass] internal struct FloatVector { }
    [StructLayout(LayoutKind.Sequential, Size=0x18), NativeCppClass] internal struct IntVector { }
    [StructLayout(LayoutKind.Sequential, Size=0x18), NativeCppClass] internal struct LineVector { }
    [StructLayout(LayoutKind.Sequential, Size=0x18), NativeCppClass] internal struct PointVector { }
    [StructLayout(LayoutKind.Sequential, Size=0x18), NativeCppClass] internal struct SpringDirectVector { }
    [StructLayout(LayoutKind.Sequential, Size=0x18), NativeCppClass] internal struct TiVector { }
    [StructLayout(LayoutKind.Sequential, Size=0x18), NativeCppClass] internal struct TripleVector { }
    [StructLayout(LayoutKind.Sequential, Size=0x18), NativeCppClass] internal struct ModelPointerVector { }
    [StructLayout(LayoutKind.Sequential, Size=0x18), NativeCppClass] internal struct Vector3dPointerVector { }
    [StructLayout(LayoutKind.Sequential, Size=0x18), NativeCppClass] internal struct RecordVector { }
    /// <summary>
    /// The string to vector&lt;double&gt; map, 32 bytes in all. Its comparer is at +8, its head
    /// node pointer at +24 and its element count at +28; CopyTree clears and then refills those
    /// last two. Its nodes are ListNodeStorage._Node, with the isnil byte at 65.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size=0x20), NativeCppClass]
    internal struct ListContainer {
        /// <summary>
        /// Each of these 8-byte iterators keeps a word at 0, which StepTreeIterator reports when it
        /// is zero, and the current node pointer at +4, which the step overwrites in place.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass] internal struct iterator { }
        [StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass] internal struct const_iterator { }
    }
    /// <summary>
    /// The same 32-byte container shape, for the tree whose nodes are Tree._Node with the isnil
    /// byte at 53.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size=0x20), NativeCppClass]
    internal struct ListContainer2 {
        [StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass] internal struct iterator { }
        [StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass] internal struct const_iterator { }
    }
    /// <summary>
    /// The map from a string key to one 4-byte word. Its nodes are 48 bytes with isnil at 45, and
    /// AssignMapTree copies their values through CopyMapValue.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size=0x20), NativeCppClass]
    internal struct MapContainer {
        [StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass] internal struct iterator { }
        [StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass] internal struct const_iterator { }
    }
    /// <summary>
    /// Its const iterators step with the isnil byte at 29.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size=0x20), NativeCppClass]
    internal struct IntKeyMap {
        [StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass] internal struct iterator { }
        [StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass] internal struct const_iterator { }
    }
    [NativeCppClass]
    internal struct Tree {
        /// <summary>
        /// 56 bytes: the links at 0, 4 and 8, then a 40-byte value from 12 whose key string is read
        /// at 12. The colour byte follows at 52 and isnil at 53, and two padding bytes round the
        /// node up to 56.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size=0x38), NativeCppClass] internal struct _Node { }
    }
    [NativeCppClass]
    internal struct ListNodeStorage {
        /// <summary>
        /// 68 bytes, the nodeSize that AssignListTree passes to CopyTree. It holds the links at
        /// 0..12, the 28-byte key string at 12, the 24-byte DoubleVector at 40, the colour at 64,
        /// isnil at 65 and two padding bytes. For example, the vector's first pointer sits at node
        /// offset 12 + 40 = 52.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size=0x44), NativeCppClass] internal struct _Node { }
    }
    [NativeCppClass]
    internal struct MapNodeStorage {
        /// <summary>
        /// 48 bytes, the nodeSize that AssignMapTree passes to CopyTree. The key string spans
        /// 12..40, the copied word sits at 40, the colour at 44 and isnil at 45, and two bytes of
        /// padding follow.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size=0x30), NativeCppClass] internal struct _Node { }
    }
    [NativeCppClass]
    internal struct IntKeyMapNodeStorage {
        [StructLayout(LayoutKind.Sequential, Size=0x20), NativeCppClass] internal struct _Node { }
    }
    /// <summary>
    /// Each of these iterator types is 8 bytes, the same size as the tree iterators above.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct CheckedIterator { }
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct DoubleConstIterator { }
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct DoubleIterator { }
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct EntryConstIterator { }
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct EntryIterator { }
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct IntIterator { }
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct IteratorPair { }
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct KeyPair { }
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct LineIterator { }
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct ListCursor { }
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct ListRange { }
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct PointConstIterator { }
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct PointIterator { }
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct RecordIterator { }
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct SpringDirectIterator { }
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct TripleIterator { }
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct VectorIterator { }
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct kh { }
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct TiIterator { }
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct CoordIterator { }
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct StringIterator { }
    /// <summary>
    /// The pair that a ListContainer node stores from its offset 12. DestroyListValue reads its key
    /// string at 0 and its vector at +28, so with the 24-byte vector the pair spans 52 bytes,
    /// ending at node offset 64 where the colour byte starts.
    /// </summary>
    [NativeCppClass] internal struct ListValueStorage { }
    [NativeCppClass] internal struct NodeValue { }
    [NativeCppClass] internal struct MapValueStorage { }
    [NativeCppClass] internal struct IntKeyMapValueStorage { }
    [NativeCppClass] internal struct IntKeyMapComparerHolder { }
    [NativeCppClass] internal struct IntKeyMapAllocatorHolder { }
    [NativeCppClass] internal struct AllocatorAdapter { }
    /// <summary>
    /// CopyListValue hands AllocateBufferHolder the address 8 bytes into the source vector, typed
    /// as this.
    /// </summary>
    [NativeCppClass] internal struct ComparableHandle { }
    [NativeCppClass] internal struct CoordAllocator { }
    [NativeCppClass] internal struct EntryAllocator { }
    [NativeCppClass] internal struct HeadPointer { }
    [NativeCppClass] internal struct LineAllocator { }
    [NativeCppClass] internal struct NodeAllocator { }
    [NativeCppClass] internal struct RecordAllocator { }
    [NativeCppClass] internal struct SetAllocator { }
    [NativeCppClass] internal struct TiAllocator { }
    [NativeCppClass] internal struct fc { }
    [NativeCppClass] internal struct IntKeyMapAllocator { }
    [NativeCppClass] internal struct IntKeyMapNodeAllocator { }
    [NativeCppClass] internal struct IntKeyMapLinkAllocator { }
    [NativeCppClass] internal struct ModelPointerAllocator { }
    [NativeCppClass] internal struct Vector3dPointerAllocator { }
    [NativeCppClass] internal struct yw { }
    [NativeCppClass] internal struct Allocator { }
    [NativeCppClass] internal struct AllocatorHolder { }
    /// <summary>
    /// DestroyListValue and CopyListValue reach this through the vector's own address, so it starts
    /// at the vector's offset 0, in front of the element pointers.
    /// </summary>
    [NativeCppClass] internal struct BufferHolder { }
    [NativeCppClass] internal struct ContainerBase { }
    [NativeCppClass] internal struct SequenceBase { }
    [NativeCppClass] internal struct CoordContainer { }
    [NativeCppClass] internal struct SpringDirectContainer { }
    [NativeCppClass] internal struct FiNode { }
    [NativeCppClass] internal struct FjNode { }
    [NativeCppClass] internal struct SpringDirectBuffer { }
    [NativeCppClass] internal struct js { }
    [NativeCppClass] internal struct jt { }
    [NativeCppClass] internal struct LineContainer { }
    [NativeCppClass] internal struct kg { }
    [NativeCppClass] internal struct ki { }
    [NativeCppClass] internal struct ln { }
    [NativeCppClass] internal struct lo { }
    [NativeCppClass] internal struct TiContainer { }
    [NativeCppClass] internal struct uf { }
    [NativeCppClass] internal struct uk { }
    [NativeCppClass] internal struct ul { }
    [NativeCppClass] internal struct um { }
    [NativeCppClass] internal struct ut { }
    [NativeCppClass] internal struct uu { }
    [NativeCppClass] internal struct DoubleIteratorA { }
    [NativeCppClass] internal struct DoubleIteratorB { }
    [NativeCppClass] internal struct EyState { }
    [NativeCppClass] internal struct EzState { }
    [NativeCppClass] internal struct FaState { }
    [NativeCppClass] internal struct FbState { }
    [NativeCppClass] internal struct ListStateA { }
    [NativeCppClass] internal struct ListStateB { }
    [NativeCppClass] internal struct ListStateC { }
    [NativeCppClass] internal struct ListStateD { }
    [NativeCppClass] internal struct uv { }
    [NativeCppClass] internal struct uw { }
    [NativeCppClass] internal struct ya { }
    [NativeCppClass] internal struct yb { }
    /// <summary>
    /// Both exception types here are 40 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size=0x28), NativeCppClass] internal struct logic_error { }
    [StructLayout(LayoutKind.Sequential, Size=0x28), NativeCppClass] internal struct runtime_error { }
    [NativeCppClass] internal struct StateBase { }
    [NativeCppClass] internal struct RangeState { }
    [NativeCppClass] internal struct StringStream { }
    [NativeCppClass] internal struct tj { }
    [NativeCppClass] internal struct tk { }
    [NativeCppClass] internal struct AtomVector { }
    [NativeCppClass] internal struct IntKeyComparer { }
    [NativeCppClass] internal struct random_access_iterator_tag { }
    [NativeCppClass] internal struct forward_iterator_tag { }
    [NativeCppClass] internal struct _Scalar_ptr_iterator_tag { }
    [NativeCppClass] internal struct _Nonscalar_ptr_iterator_tag { }
    [NativeCppClass] internal struct _Range_checked_iterator_tag { }
    [NativeCppClass] internal struct _Swap_move_tag { }
    [NativeCppClass] internal struct _Undefined_move_tag { }
    [NativeCppClass] internal struct _Unchanged_checked_iterator_base_type_tag { }
    [NativeCppClass] internal struct _Different_checked_iterator_base_type_tag { }
    /// <summary>
    /// These three types are each a single 4-byte word.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size=0x4), NativeCppClass] internal struct _Aux_cont { }
    [StructLayout(LayoutKind.Sequential, Size=0x4), NativeCppClass] internal struct _Container_base_aux { }
    [StructLayout(LayoutKind.Sequential, Size=0x4), NativeCppClass] internal struct _Iterator_base_aux { }
    /// <summary>
    /// 8 bytes, twice the size of the single-word types above.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size=0x8), NativeCppClass] internal struct _Fac_node { }
    [NativeCppClass]
    internal struct locale {
        [NativeCppClass] internal struct facet { }
    }
}

namespace boost {
    [StructLayout(LayoutKind.Sequential, Size=0x54), NativeCppClass] internal struct kw { }
    /// <summary>
    /// CharSeparator is 68 bytes and TokenIterator below is 116.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size=0x44), NativeCppClass] internal struct CharSeparator { }
    [NativeCppClass] internal struct tv { }
    [StructLayout(LayoutKind.Sequential, Size=0x14), NativeCppClass] internal struct ub { }
    [StructLayout(LayoutKind.Sequential, Size=0x74), NativeCppClass] internal struct TokenIterator { }
    namespace algorithm {
        [NativeCppClass] internal struct is_equal { }
        namespace detail {
            [NativeCppClass] internal struct FinderState { }
            /// <summary>
            /// 12 bytes.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Size=0xc), NativeCppClass] internal struct StringFinder { }
        }
    }
    namespace detail {
        [NativeCppClass] internal struct zi { }
        [NativeCppClass] internal struct zj { }
    }
}

namespace j {
    [NativeCppClass] internal struct CharArray { }
}

// The C++ runtime's start-up types (<CrtImplementationDetails>).
namespace k {
    /// <summary>
    /// A single 4-byte word.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size=4), NativeCppClass] internal struct LanguageSupport { }
    internal class ThisModule { }
    internal class Progress {
        /// <summary>
        /// The states are numbered in declaration order: NotStarted is 0, Started is 1 and
        /// Completed is 2.
        /// </summary>
        internal enum State { NotStarted, Started, Completed }
    }
}

/// <summary>
/// Numbered implicitly 0, 1 and 2, running from __uninitialized through __initializing to
/// __initialized.
/// </summary>
internal enum __enative_startup_state { __uninitialized, __initializing, __initialized }
