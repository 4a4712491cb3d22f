/*
 * Provides pointer-range helpers for Module1, a few native helper structs and a small About
 * dialog. The fill routines write one pointer value into each slot of a range. The move routines
 * copy a block of pointers with memmove_s, either forward from a start address or backward so that
 * the block ends at a given address. The construct routines build RecordVector elements one at a
 * time through AssignRecordVector. Most routines come in model-pointer and vector-pointer pairs
 * with identical bodies, and their extra tag, allocator or vector parameters are never read, so
 * they only widen the signature.
 */
using Microsoft.VisualC;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using std;

internal partial class Module1 {
    /// <summary>
    /// The return value is computed up front as the end of the written destination: for two
    /// records, destEnd is _Dest + 2. An empty range (_First == _Last) writes nothing and returns
    /// _Dest. The loop runs forward and uses the same offset on both sides, so a destination that
    /// overlaps ahead of the source would overwrite records before they are read.
    /// </summary>
    internal static unsafe RecordVector* MoveConstructRange(RecordVector* _First, RecordVector* _Last, RecordVector* _Dest) {
        RecordVector* source = _First;
        RecordVector* destEnd = _Dest + (_Last - _First);
        while (source != _Last) {
            // Each destination slot sits at the same offset as its source. AssignRecordVector builds the record
            // there from *source.
            AssignRecordVector(_Dest + (source - _First), source);
            source++;
        }
        return destEnd;
    }

    /// <summary>
    /// Writes the single pointer held in *_Val into _Count consecutive slots starting at _First.
    /// With _Count 3, slots _First[0] to _First[2] all receive that pointer; with 0, nothing is
    /// written. The casts to a triple pointer only reinterpret the slot, and the value stored is
    /// the pointer itself.
    /// </summary>
    internal static unsafe void FillModelPointers(ELNBackboneRenderingModel** _First, uint _Count, ELNBackboneRenderingModel** _Val, std.ModelPointerAllocator* _Al) {
        while (_Count > 0) {
            // The unsigned count is tested while still positive and decremented before the write,
            // so it stops at zero instead of wrapping.
            _Count--;
            *((ELNBackboneRenderingModel***)_First) = *((ELNBackboneRenderingModel***)_Val);
            _First++;
        }
    }

    /// <summary>
    /// Same count-based fill as FillModelPointers, applied to Vector3d pointer slots.
    /// </summary>
    internal static unsafe void FillVectorPointers(Vector3d** _First, uint _Count, Vector3d** _Val, std.Vector3dPointerAllocator* _Al) {
        while (_Count > 0) {
            _Count--;
            *((Vector3d***)_First) = *((Vector3d***)_Val);
            _First++;
        }
    }

    /// <summary>
    /// The body is empty because the elements are plain pointers: destroying the range releases
    /// nothing and leaves the pointed-to models alone.
    /// </summary>
    internal static unsafe void DestroyModelRange(ELNBackboneRenderingModel** _First, ELNBackboneRenderingModel** _Last, std.ModelPointerAllocator* _Al) {
    }

    /// <summary>
    /// Copies the pointers in [_First, _Last) to the block that starts at _Ptr and returns the slot
    /// just past the last one written. Each pointer is counted as four bytes, so three pointers
    /// move 12 bytes. memmove_s allows the source and destination to overlap, so elements can be
    /// shifted within one array.
    /// </summary>
    internal static unsafe ELNBackboneRenderingModel** MoveModelPointers(std.ModelPointerVector* vector, ELNBackboneRenderingModel** _First, ELNBackboneRenderingModel** _Last, ELNBackboneRenderingModel** _Ptr) {
        uint count = (uint)(_Last - _First);
        uint byteCount = count * 4;
        // With an empty range the call is skipped, and _Ptr + 0 (that is, _Ptr) is returned.
        if (count > 0) {
            memmove_s((void*)_Ptr, byteCount, (void*)_First, byteCount);
        }
        return _Ptr + count;
    }

    /// <summary>
    /// Range form of the fill: every slot from _First up to, but not including, _Last receives the
    /// pointer in *_Val. Equal bounds write nothing.
    /// </summary>
    internal static unsafe void FillModelRange(ELNBackboneRenderingModel** _First, ELNBackboneRenderingModel** _Last, ELNBackboneRenderingModel** _Val) {
        ELNBackboneRenderingModel** modelPtr = _First;
        while (modelPtr != _Last) {
            *((ELNBackboneRenderingModel***)modelPtr) = *((ELNBackboneRenderingModel***)_Val);
            modelPtr++;
        }
    }

    /// <summary>
    /// Places the block so that it ends at _Dest and returns its new start. For four pointers, dest
    /// is _Dest - 4 and 16 bytes are moved. Overlap with the source is handled by memmove_s, so a
    /// run can be shifted toward the end of the same array.
    /// </summary>
    internal static unsafe ELNBackboneRenderingModel** MoveModelPointersBackward(ELNBackboneRenderingModel** _First, ELNBackboneRenderingModel** _Last, ELNBackboneRenderingModel** _Dest) {
        // The count is signed so that _Dest - count steps back. A reversed range gives a negative
        // count, which skips the move and returns an address past _Dest.
        int count = (int)(_Last - _First);
        uint byteCount = (uint)(count * 4);
        ELNBackboneRenderingModel** dest = _Dest - count;
        if (count > 0) {
            memmove_s((void*)dest, byteCount, (void*)_First, byteCount);
        }
        return dest;
    }

    /// <summary>
    /// Returns adapter unchanged; the allocator argument is not read.
    /// </summary>
    internal static unsafe AllocatorAdapter* GetBaseAddressModel(AllocatorAdapter* adapter, std.ModelPointerAllocator* allocator) {
        return adapter;
    }

    /// <summary>
    /// A no-op for the same reason as DestroyModelRange.
    /// </summary>
    internal static unsafe void DestroyVectorRange(Vector3d** _First, Vector3d** _Last, std.Vector3dPointerAllocator* _Al) {
    }

    /// <summary>
    /// Vector3d counterpart of MoveModelPointers, with the same four bytes per pointer and the same
    /// result of _Ptr + count.
    /// </summary>
    internal static unsafe Vector3d** MoveVectorPointers(std.Vector3dPointerVector* vector, Vector3d** _First, Vector3d** _Last, Vector3d** _Ptr) {
        uint count = (uint)(_Last - _First);
        uint byteCount = count * 4;
        if (count > 0) {
            memmove_s((void*)_Ptr, byteCount, (void*)_First, byteCount);
        }
        return _Ptr + count;
    }

    /// <summary>
    /// Writes *_Val into every Vector3d pointer slot in [_First, _Last).
    /// </summary>
    internal static unsafe void FillVectorRange(Vector3d** _First, Vector3d** _Last, Vector3d** _Val) {
        Vector3d** vectorPtr = _First;
        while (vectorPtr != _Last) {
            *((Vector3d***)vectorPtr) = *((Vector3d***)_Val);
            vectorPtr++;
        }
    }

    /// <summary>
    /// Backward block move for Vector3d pointers; the result is _Dest minus the element count.
    /// </summary>
    internal static unsafe Vector3d** MoveVectorPointersBackward(Vector3d** _First, Vector3d** _Last, Vector3d** _Dest) {
        int count = (int)(_Last - _First);
        uint byteCount = (uint)(count * 4);
        Vector3d** dest = _Dest - count;
        if (count > 0) {
            memmove_s((void*)dest, byteCount, (void*)_First, byteCount);
        }
        return dest;
    }

    internal static unsafe AllocatorAdapter* GetBaseAddressVector(AllocatorAdapter* adapter, std.Vector3dPointerAllocator* allocator) {
        return adapter;
    }

    /// <summary>
    /// No-op destroy over a range of Atom pointer slots; _Al is not read.
    /// </summary>
    internal static unsafe void DestroyAtomRange(Atom*** _First, Atom*** _Last, std.yw* _Al) {
    }

    internal static unsafe AllocatorAdapter* GetBaseAddressAtom(AllocatorAdapter* adapter, std.yw* allocator) {
        return adapter;
    }

    /// <summary>
    /// Both buffer kinds are released through DestroyStringStream as std.StringStream pointers. Their layouts must
    /// therefore begin with that type.
    /// </summary>
    internal static unsafe void FreeDetailBufferA(boost.detail.zi* buffer) {
        DestroyStringStream((std.StringStream*)buffer);
    }

    internal static unsafe void FreeDetailBufferB(boost.detail.zj* buffer) {
        DestroyStringStream((std.StringStream*)buffer);
    }

    /// <summary>
    /// Stores the search text in finder as a begin/end pair. The scan stops at the first zero byte,
    /// so for a three-character text end is begin + 3 and the terminator is excluded; an empty text
    /// gives end equal to begin. Begin is written at byte offset 0, end at offset 4 and a zero byte
    /// at offset 8, which fixes the layout finder must have. The method returns finder itself.
    /// </summary>
    internal static unsafe boost.algorithm.detail.StringFinder* InitStringSearch(boost.algorithm.detail.StringFinder* finder, j.CharArray* Search) {
        sbyte* end = (sbyte*)Search;
        while (*end != 0) {
            end++;
        }
        *((sbyte**)finder) = (sbyte*)Search;
        *((sbyte**)((byte*)finder + 4)) = end;
        *((byte*)finder + 8) = 0;
        return finder;
    }

    /// <summary>
    /// Runs the same offset-indexed loop as MoveConstructRange, returning _Dest plus the number of
    /// records.
    /// </summary>
    internal static unsafe RecordVector* MoveConstructRangeChecked(RecordVector* _First, RecordVector* _Last, RecordVector* _Dest, std.random_access_iterator_tag iteratorCategory, std._Nonscalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag checkedTag) {
        RecordVector* source = _First;
        RecordVector* destEnd = _Dest + (_Last - _First);
        while (source != _Last) {
            AssignRecordVector(_Dest + (source - _First), source);
            source++;
        }
        return destEnd;
    }

    /// <summary>
    /// Returns a default tag value and reads neither pointer.
    /// </summary>
    internal static unsafe std._Scalar_ptr_iterator_tag CreateModelIteratorTag(ELNBackboneRenderingModel*** first, ELNBackboneRenderingModel*** second) {
        return new std._Scalar_ptr_iterator_tag();
    }

    /// <summary>
    /// The same count-based fill as FillModelPointers; neither the allocator nor the tags change
    /// the result.
    /// </summary>
    internal static unsafe void FillModelPointersChecked(ELNBackboneRenderingModel** _First, uint _Count, ELNBackboneRenderingModel** _Val, std.ModelPointerAllocator* allocator, std._Scalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag checkedTag) {
        while (_Count > 0) {
            _Count--;
            *((ELNBackboneRenderingModel***)_First) = *((ELNBackboneRenderingModel***)_Val);
            _First++;
        }
    }

    internal static unsafe std._Scalar_ptr_iterator_tag CreateVectorIteratorTag(Vector3d*** first, Vector3d*** second) {
        return new std._Scalar_ptr_iterator_tag();
    }

    /// <summary>
    /// The count-based Vector3d fill; neither the allocator nor the tags change the result.
    /// </summary>
    internal static unsafe void FillVectorPointersChecked(Vector3d** _First, uint _Count, Vector3d** _Val, std.Vector3dPointerAllocator* allocator, std._Scalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag checkedTag) {
        while (_Count > 0) {
            _Count--;
            *((Vector3d***)_First) = *((Vector3d***)_Val);
            _First++;
        }
    }

    /// <summary>
    /// A no-op, like DestroyModelRange.
    /// </summary>
    internal static unsafe void DestroyModelRangeTagged(ELNBackboneRenderingModel** _First, ELNBackboneRenderingModel** _Last, std.ModelPointerAllocator* _Al, std._Scalar_ptr_iterator_tag pointerTag) {
    }

    /// <summary>
    /// The same forward block move as MoveModelPointers, returning _Dest + count.
    /// </summary>
    internal static unsafe ELNBackboneRenderingModel** MoveModelPointersCopy(ELNBackboneRenderingModel** _First, ELNBackboneRenderingModel** _Last, ELNBackboneRenderingModel** _Dest, std.ModelPointerAllocator* _Al) {
        uint count = (uint)(_Last - _First);
        uint byteCount = count * 4;
        if (count > 0) {
            memmove_s((void*)_Dest, byteCount, (void*)_First, byteCount);
        }
        return _Dest + count;
    }

    /// <summary>
    /// Reads the raw pointer stored in the iterator slot _It and returns it as is.
    /// </summary>
    internal static unsafe ELNBackboneRenderingModel** UnwrapModelIterator(ELNBackboneRenderingModel*** _It) {
        return *_It;
    }

    /// <summary>
    /// Advances _First itself up to _Last, writing *_Val into each slot it passes.
    /// </summary>
    internal static unsafe void FillModelRangeIter(ELNBackboneRenderingModel** _First, ELNBackboneRenderingModel** _Last, ELNBackboneRenderingModel** _Val) {
        while (_First != _Last) {
            *((ELNBackboneRenderingModel***)_First) = *((ELNBackboneRenderingModel***)_Val);
            _First++;
        }
    }

    /// <summary>
    /// Hands back the tag pointer it was given; the iterators are not read.
    /// </summary>
    internal static unsafe std.random_access_iterator_tag* ForwardRandomAccessTag(std.random_access_iterator_tag* tag, ELNBackboneRenderingModel*** first, ELNBackboneRenderingModel*** second) {
        return tag;
    }

    /// <summary>
    /// Returns a default tag value without reading the iterator.
    /// </summary>
    internal static unsafe std._Undefined_move_tag CreateUndefinedMoveTag(ELNBackboneRenderingModel*** iterator) {
        return new std._Undefined_move_tag();
    }

    /// <summary>
    /// The same backward move as MoveModelPointersBackward: a block of n pointers ends at _Dest and
    /// the result is _Dest - n.
    /// </summary>
    internal static unsafe ELNBackboneRenderingModel** MoveModelPointersBackwardChecked(ELNBackboneRenderingModel** _First, ELNBackboneRenderingModel** _Last, ELNBackboneRenderingModel** _Dest, std.random_access_iterator_tag _First_dest_cat, std._Undefined_move_tag moveTag, std._Range_checked_iterator_tag checkedTag) {
        int count = (int)(_Last - _First);
        uint byteCount = (uint)(count * 4);
        ELNBackboneRenderingModel** dest = _Dest - count;
        if (count > 0) {
            memmove_s((void*)dest, byteCount, (void*)_First, byteCount);
        }
        return dest;
    }

    internal static unsafe void DestroyVectorRangeTagged(Vector3d** _First, Vector3d** _Last, std.Vector3dPointerAllocator* _Al, std._Scalar_ptr_iterator_tag pointerTag) {
    }

    /// <summary>
    /// The forward Vector3d pointer block move, returning _Dest + count.
    /// </summary>
    internal static unsafe Vector3d** MoveVectorPointersCopy(Vector3d** _First, Vector3d** _Last, Vector3d** _Dest, std.Vector3dPointerAllocator* _Al) {
        uint count = (uint)(_Last - _First);
        uint byteCount = count * 4;
        if (count > 0) {
            memmove_s((void*)_Dest, byteCount, (void*)_First, byteCount);
        }
        return _Dest + count;
    }

    /// <summary>
    /// Returns the raw pointer held in the iterator slot.
    /// </summary>
    internal static unsafe Vector3d** UnwrapVectorIterator(Vector3d*** _It) {
        return *_It;
    }

    internal static unsafe void FillVectorRangeIter(Vector3d** _First, Vector3d** _Last, Vector3d** _Val) {
        while (_First != _Last) {
            *((Vector3d***)_First) = *((Vector3d***)_Val);
            _First++;
        }
    }

    internal static unsafe std.random_access_iterator_tag* ForwardVectorRandomAccessTag(std.random_access_iterator_tag* tag, Vector3d*** first, Vector3d*** second) {
        return tag;
    }

    internal static unsafe std._Undefined_move_tag CreateVectorUndefinedMoveTag(Vector3d*** iterator) {
        return new std._Undefined_move_tag();
    }

    /// <summary>
    /// The backward Vector3d move; with two pointers, 8 bytes land at _Dest - 2, which is returned.
    /// </summary>
    internal static unsafe Vector3d** MoveVectorPointersBackwardChecked(Vector3d** _First, Vector3d** _Last, Vector3d** _Dest, std.random_access_iterator_tag _First_dest_cat, std._Undefined_move_tag moveTag, std._Range_checked_iterator_tag checkedTag) {
        int count = (int)(_Last - _First);
        uint byteCount = (uint)(count * 4);
        Vector3d** dest = _Dest - count;
        if (count > 0) {
            memmove_s((void*)dest, byteCount, (void*)_First, byteCount);
        }
        return dest;
    }

    internal static unsafe std._Scalar_ptr_iterator_tag CreateAtomIteratorTag(Atom**** first, Atom**** second) {
        return new std._Scalar_ptr_iterator_tag();
    }

    internal static unsafe void DestroyAtomRangeTagged(Atom*** _First, Atom*** _Last, std.yw* _Al, std._Scalar_ptr_iterator_tag pointerTag) {
    }

    /// <summary>
    /// Stores the same begin pointer, end pointer and zero byte as InitStringSearch.
    /// </summary>
    internal static unsafe boost.algorithm.detail.StringFinder* InitStringSearchComparer(boost.algorithm.detail.StringFinder* finder, j.CharArray* Search, boost.algorithm.is_equal Comp) {
        sbyte* end = (sbyte*)Search;
        while (*end != 0) {
            end++;
        }
        *((sbyte**)finder) = (sbyte*)Search;
        *((sbyte**)((byte*)finder + 4)) = end;
        *((byte*)finder + 8) = 0;
        return finder;
    }

    /// <summary>
    /// Advances the source and destination pointers together instead of indexing by offset, and
    /// returns the final destination position. Copying three records returns _Dest + 3, and the
    /// records are built in order from first to last.
    /// </summary>
    internal static unsafe RecordVector* CopyConstructForwardRange(RecordVector* _First, RecordVector* _Last, RecordVector* _Dest, std.forward_iterator_tag iteratorCategory, std._Nonscalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag checkedTag) {
        while (_First != _Last) {
            AssignRecordVector(_Dest, _First);
            _Dest++;
            _First++;
        }
        return _Dest;
    }

    /// <summary>
    /// The count-based fill without an allocator parameter; a count of zero writes nothing.
    /// </summary>
    internal static unsafe void FillModelPointersCount(ELNBackboneRenderingModel** _First, uint _Count, ELNBackboneRenderingModel** _Val) {
        while (_Count > 0) {
            _Count--;
            *((ELNBackboneRenderingModel***)_First) = *((ELNBackboneRenderingModel***)_Val);
            _First++;
        }
    }

    /// <summary>
    /// The Vector3d count-based fill without an allocator parameter.
    /// </summary>
    internal static unsafe void FillVectorPointersCount(Vector3d** _First, uint _Count, Vector3d** _Val) {
        while (_Count > 0) {
            _Count--;
            *((Vector3d***)_First) = *((Vector3d***)_Val);
            _First++;
        }
    }

    /// <summary>
    /// The forward move; the result is the slot after the last pointer written.
    /// </summary>
    internal static unsafe ELNBackboneRenderingModel** MoveModelPointersUndefinedChecked(ELNBackboneRenderingModel** _First, ELNBackboneRenderingModel** _Last, ELNBackboneRenderingModel** _Dest, std.ModelPointerAllocator* _Al, std._Undefined_move_tag moveTag, std._Range_checked_iterator_tag checkedTag) {
        uint count = (uint)(_Last - _First);
        uint byteCount = count * 4;
        if (count > 0) {
            memmove_s((void*)_Dest, byteCount, (void*)_First, byteCount);
        }
        return _Dest + count;
    }

    /// <summary>
    /// Dereferences the iterator slot once; the base tag is not read.
    /// </summary>
    internal static unsafe ELNBackboneRenderingModel** UnwrapModelIteratorChecked(ELNBackboneRenderingModel*** _It, std._Unchanged_checked_iterator_base_type_tag baseTag) {
        return *_It;
    }

    /// <summary>
    /// The backward move that ends at _Dest, returning the start of the moved block.
    /// </summary>
    internal static unsafe ELNBackboneRenderingModel** MoveModelPointersBackwardScalar(ELNBackboneRenderingModel** _First, ELNBackboneRenderingModel** _Last, ELNBackboneRenderingModel** _Dest, std.random_access_iterator_tag iteratorCategory, std._Scalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag checkedTag) {
        int count = (int)(_Last - _First);
        uint byteCount = (uint)(count * 4);
        ELNBackboneRenderingModel** dest = _Dest - count;
        if (count > 0) {
            memmove_s((void*)dest, byteCount, (void*)_First, byteCount);
        }
        return dest;
    }

    /// <summary>
    /// The forward Vector3d move, returning _Dest + count.
    /// </summary>
    internal static unsafe Vector3d** MoveVectorPointersUndefinedChecked(Vector3d** _First, Vector3d** _Last, Vector3d** _Dest, std.Vector3dPointerAllocator* _Al, std._Undefined_move_tag moveTag, std._Range_checked_iterator_tag checkedTag) {
        uint count = (uint)(_Last - _First);
        uint byteCount = count * 4;
        if (count > 0) {
            memmove_s((void*)_Dest, byteCount, (void*)_First, byteCount);
        }
        return _Dest + count;
    }

    internal static unsafe Vector3d** UnwrapVectorIteratorChecked(Vector3d*** _It, std._Unchanged_checked_iterator_base_type_tag baseTag) {
        return *_It;
    }

    /// <summary>
    /// The backward Vector3d move that ends at _Dest.
    /// </summary>
    internal static unsafe Vector3d** MoveVectorPointersBackwardScalar(Vector3d** _First, Vector3d** _Last, Vector3d** _Dest, std.random_access_iterator_tag iteratorCategory, std._Scalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag checkedTag) {
        int count = (int)(_Last - _First);
        uint byteCount = (uint)(count * 4);
        Vector3d** dest = _Dest - count;
        if (count > 0) {
            memmove_s((void*)dest, byteCount, (void*)_First, byteCount);
        }
        return dest;
    }

    /// <summary>
    /// Reinterprets the character array as a pointer to its first byte; nothing is copied.
    /// </summary>
    internal static unsafe sbyte* ToSbytePointer(j.CharArray* r) {
        return (sbyte*)r;
    }

    /// <summary>
    /// Returns the address of the terminating zero byte, the same end value InitStringSearch
    /// stores. For an empty text it returns r itself.
    /// </summary>
    internal static unsafe sbyte* FindStringEnd(j.CharArray* r) {
        sbyte* end = (sbyte*)r;
        while (*end != 0) {
            end++;
        }
        return end;
    }

    internal static unsafe std.random_access_iterator_tag* ForwardModelRandomAccessTag(std.random_access_iterator_tag* tag, ELNBackboneRenderingModel*** iterator) {
        return tag;
    }

    /// <summary>
    /// The count-based fill; the iterator category and checked tag are not read.
    /// </summary>
    internal static unsafe void FillModelPointersRangeChecked(ELNBackboneRenderingModel** _First, uint _Count, ELNBackboneRenderingModel** _Val, std.random_access_iterator_tag iteratorCategory, std._Range_checked_iterator_tag checkedTag) {
        while (_Count > 0) {
            _Count--;
            *((ELNBackboneRenderingModel***)_First) = *((ELNBackboneRenderingModel***)_Val);
            _First++;
        }
    }

    internal static unsafe std.random_access_iterator_tag* ForwardVectorRandomAccessTagSingle(std.random_access_iterator_tag* tag, Vector3d*** iterator) {
        return tag;
    }

    /// <summary>
    /// The Vector3d count-based fill with the same unread tag parameters.
    /// </summary>
    internal static unsafe void FillVectorPointersRangeChecked(Vector3d** _First, uint _Count, Vector3d** _Val, std.random_access_iterator_tag iteratorCategory, std._Range_checked_iterator_tag checkedTag) {
        while (_Count > 0) {
            _Count--;
            *((Vector3d***)_First) = *((Vector3d***)_Val);
            _First++;
        }
    }

    /// <summary>
    /// The forward move returning _Dest + count; four pointers move 16 bytes.
    /// </summary>
    internal static unsafe ELNBackboneRenderingModel** MoveModelPointersCopyUnchecked(ELNBackboneRenderingModel** _First, ELNBackboneRenderingModel** _Last, ELNBackboneRenderingModel** _Dest, std.ModelPointerAllocator* _Al) {
        uint count = (uint)(_Last - _First);
        uint byteCount = count * 4;
        if (count > 0) {
            memmove_s((void*)_Dest, byteCount, (void*)_First, byteCount);
        }
        return _Dest + count;
    }

    internal static unsafe Vector3d** MoveVectorPointersCopyUnchecked(Vector3d** _First, Vector3d** _Last, Vector3d** _Dest, std.Vector3dPointerAllocator* _Al) {
        uint count = (uint)(_Last - _First);
        uint byteCount = count * 4;
        if (count > 0) {
            memmove_s((void*)_Dest, byteCount, (void*)_First, byteCount);
        }
        return _Dest + count;
    }

    /// <summary>
    /// Writes before decrementing, unlike the other count fills, but the result is the same: _Count
    /// slots receive *_Val.
    /// </summary>
    internal static unsafe void FillModelPointersRangeOnly(ELNBackboneRenderingModel** _First, uint _Count, ELNBackboneRenderingModel** _Val, std._Range_checked_iterator_tag checkedTag) {
        while (0 < _Count) {
            *((ELNBackboneRenderingModel***)_First) = *((ELNBackboneRenderingModel***)_Val);
            _Count--;
            _First++;
        }
    }

    internal static unsafe void FillVectorPointersRangeOnly(Vector3d** _First, uint _Count, Vector3d** _Val, std._Range_checked_iterator_tag checkedTag) {
        while (0 < _Count) {
            *((Vector3d***)_First) = *((Vector3d***)_Val);
            _Count--;
            _First++;
        }
    }

    /// <summary>
    /// The forward move of model pointers; the tags and allocator do not affect the copy.
    /// </summary>
    internal static unsafe ELNBackboneRenderingModel** MoveModelPointersScalarChecked(ELNBackboneRenderingModel** _First, ELNBackboneRenderingModel** _Last, ELNBackboneRenderingModel** _Dest, std.ModelPointerAllocator* allocator, std._Scalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag checkedTag) {
        uint count = (uint)(_Last - _First);
        uint byteCount = count * 4;
        if (count > 0) {
            memmove_s((void*)_Dest, byteCount, (void*)_First, byteCount);
        }
        return _Dest + count;
    }

    /// <summary>
    /// The forward move of Vector3d pointers; the tags and allocator do not affect the copy.
    /// </summary>
    internal static unsafe Vector3d** MoveVectorPointersScalarChecked(Vector3d** _First, Vector3d** _Last, Vector3d** _Dest, std.Vector3dPointerAllocator* allocator, std._Scalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag checkedTag) {
        uint count = (uint)(_Last - _First);
        uint byteCount = count * 4;
        if (count > 0) {
            memmove_s((void*)_Dest, byteCount, (void*)_First, byteCount);
        }
        return _Dest + count;
    }
}

namespace std {
/// <summary>
/// Passes both pointers unchanged to Module1.CopyConstructAtomVector. The struct declares no fields
/// of its own, so all of the copying happens there.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=0x18), DebugInfoInPDB, MiscellaneousBits(0x40), NativeCppClass]
public struct CopyHelper {
    [SpecialName]
    public static unsafe void CopyElements(CopyHelper* left, CopyHelper* right) {
        Module1.CopyConstructAtomVector(left, right);
    }
}

/// <summary>
/// Copying is forwarded to Module1.CopyConstructString and teardown to Module1.DestroyString. No
/// work is done in the struct itself.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=0x1c), DebugInfoInPDB, MiscellaneousBits(0x40), NativeCppClass, UnsafeValueType]
public struct ScratchBuffer {
    [SpecialName]
    public static unsafe void AssignFrom(ScratchBuffer* left, ScratchBuffer* right) {
        Module1.CopyConstructString(left, right);
    }

    [SpecialName]
    public static unsafe void ResetState(ScratchBuffer* buffer) {
        Module1.DestroyString(buffer);
    }
}

/// <summary>
/// Assignment is forwarded to AssignSwapHelper. This struct keeps no managed fields.
/// </summary>
[DebugInfoInPDB, NativeCppClass, MiscellaneousBits(0x40)]
internal struct SwapHelper {
    [SpecialName]
    public static unsafe void SwapWith(SwapHelper* left, SwapHelper* right) {
        Module1.AssignSwapHelper(left, right);
    }
}

/// <summary>
/// Assignment has an empty body because the struct declares no fields, so there is nothing to copy.
/// </summary>
[DebugInfoInPDB, NativeCppClass, MiscellaneousBits(0x40)]
internal struct TrivialAllocator {
    [SpecialName]
    public static unsafe void AssignTrivial(TrivialAllocator* left, TrivialAllocator* right) {
    }
}

/// <summary>
/// An empty assignment: the struct declares no fields.
/// </summary>
[DebugInfoInPDB, NativeCppClass, MiscellaneousBits(0x40)]
internal struct TrivialTraits {
    [SpecialName]
    public static unsafe void AssignNoOp(TrivialTraits* left, TrivialTraits* right) {
    }
}

[DebugInfoInPDB, NativeCppClass, MiscellaneousBits(0x40)]
internal struct NoOpTraits {
    [SpecialName]
    public static unsafe void MoveNoOp(NoOpTraits* left, NoOpTraits* right) {
    }
}

/// <summary>
/// An empty copy: no fields to transfer.
/// </summary>
[DebugInfoInPDB, NativeCppClass, MiscellaneousBits(0x40)]
internal struct NoOpAllocator {
    [SpecialName]
    public static unsafe void CopyNoOp(NoOpAllocator* left, NoOpAllocator* right) {
    }
}

[DebugInfoInPDB, MiscellaneousBits(0x40), NativeCppClass]
internal struct NoOpCopier {
    [SpecialName]
    public static unsafe void SwapNoOp(NoOpCopier* left, NoOpCopier* right) {
    }
}

[NativeCppClass, MiscellaneousBits(0x40), DebugInfoInPDB]
internal struct NoOpMover {
    [SpecialName]
    public static unsafe void AssignNoOpMover(NoOpMover* left, NoOpMover* right) {
    }
}
}

namespace DORNEMEX {
    /// <summary>
    /// A fixed dialog that shows static text in a docked group box. It has no event handlers and no
    /// state beyond its controls.
    /// </summary>
    public class About : Form {
        private GroupBox groupBox8;
        private Label label14;
        private Label label13;
        private Label label10;
        private Label label11;
        private Label label12;
        /// <summary>
        /// Read only by Finalize, which disposes it when it is set.
        /// </summary>
        private Container components;

        /// <summary>
        /// If InitializeComponent throws, the finally block disposes the partly built form before
        /// the exception leaves the constructor. Setting the flag after a successful call skips
        /// that disposal.
        /// </summary>
        public About() {
            bool initialized = false;
            try {
                this.InitializeComponent();
                initialized = true;
            } finally {
                if (!initialized) {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// A private method called from Dispose(true), not an override, so the runtime does not run
        /// it as a finalizer. The null check allows a form that has no container.
        /// </summary>
        private void Finalize() {
            if (this.components != null) {
                this.components.Dispose();
            }
        }

        /// <summary>
        /// All controls are created, configured and added between SuspendLayout and ResumeLayout,
        /// so the form is laid out once at the end. The group box fills the client area. Labels
        /// docked Top stack under its caption and labels docked Bottom stack above its lower edge,
        /// while label12 keeps a fixed location. The icon is loaded from the form's resources. The
        /// disabled maximize and minimize boxes, the hidden taskbar entry and the CenterParent
        /// start position make the dialog open centred on its parent.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(About));
            this.groupBox8 = new GroupBox();
            this.label14 = new Label();
            this.label13 = new Label();
            this.label10 = new Label();
            this.label11 = new Label();
            this.label12 = new Label();
            this.groupBox8.SuspendLayout();
            base.SuspendLayout();
            this.groupBox8.BackColor = Color.DimGray;
            this.groupBox8.Controls.Add(this.label14);
            this.groupBox8.Controls.Add(this.label13);
            this.groupBox8.Controls.Add(this.label10);
            this.groupBox8.Controls.Add(this.label11);
            this.groupBox8.Controls.Add(this.label12);
            this.groupBox8.Cursor = Cursors.Hand;
            this.groupBox8.Dock = DockStyle.Fill;
            this.groupBox8.Font = new Font("Lucida Sans Unicode", 10f);
            this.groupBox8.ForeColor = Color.White;
            this.groupBox8.Location = new Point(0, 0);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new Size(0x155, 0x133);
            this.groupBox8.TabIndex = 8;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "About";
            this.label14.AutoSize = true;
            this.label14.Dock = DockStyle.Bottom;
            this.label14.Location = new Point(3, 270);
            this.label14.Name = "label14";
            this.label14.Size = new Size(0xa9, 0x11);
            this.label14.TabIndex = 4;
            this.label14.Text = "Contact: contact@university.example";
            this.label13.AutoSize = true;
            this.label13.Dock = DockStyle.Top;
            this.label13.Location = new Point(3, 0x29);
            this.label13.Name = "label13";
            this.label13.Size = new Size(0x105, 0x11);
            this.label13.TabIndex = 3;
            this.label13.Text = "Jane Doe and John Roe";
            this.label10.AutoSize = true;
            this.label10.Dock = DockStyle.Bottom;
            this.label10.Location = new Point(3, 0x11f);
            this.label10.Name = "label10";
            this.label10.Size = new Size(0x116, 0x11);
            this.label10.TabIndex = 2;
            this.label10.Text = "Department of Computing, Example University";
            this.label11.AutoSize = true;
            this.label11.Dock = DockStyle.Top;
            this.label11.Location = new Point(3, 0x18);
            this.label11.Name = "label11";
            this.label11.Size = new Size(0xc6, 0x11);
            this.label11.TabIndex = 1;
            this.label11.Text = "Software Version: Alpha 0.1";
            this.label12.AutoSize = true;
            this.label12.Location = new Point(7, 0x1d);
            this.label12.Name = "label12";
            this.label12.Size = new Size(0, 0x11);
            this.label12.TabIndex = 0;
            base.AutoScaleDimensions = new SizeF(7f, 15f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x155, 0x133);
            base.Controls.Add(this.groupBox8);
            base.Font = new Font("Lucida Sans Unicode", 8.25f);
            this.ForeColor = SystemColors.ControlLightLight;
            base.Icon = (Icon)manager.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "About";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// With disposing true, the component container is released first, and base.Dispose(true)
        /// still runs in the finally block if that throws. With disposing false, only the base
        /// class cleanup runs.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                try {
                    this.Finalize();
                } finally {
                    base.Dispose(true);
                }
            } else {
                base.Dispose(false);
            }
        }
    }
}
