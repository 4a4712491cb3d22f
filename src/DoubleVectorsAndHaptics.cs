/*
 * Reads and writes fields of native structures at fixed byte offsets, in three groups: helpers for
 * a linked node container whose nodes carry a string at offset 12, helpers for a growable array of
 * doubles, and accessors on a Haptics block. The array helpers share one layout: an owner word at
 * offset 0 that iterators copy, an allocator handle at 8, and first, last and end-of-storage
 * pointers at 12, 16 and 20. From these, size is (last − first) / 8 and capacity is (end − first)
 * / 8. Iterators hold the owner word at offset 0 and a position at offset 4. Comparing or
 * subtracting two iterators first checks that both owner words are equal and nonzero, and calls
 * _invalid_parameter_noinfo otherwise. AllocateDoubleStorage sets up the buffer that the fill and
 * copy helpers write into, and FreeDoubleStorage resets it.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Reads the 32-bit word at offset 24 of the container and returns that value itself,
    /// reinterpreted as a node link pointer, not the address of the field. GetRightLinkPtr and
    /// GetLeftLinkPtr read the same word. Addresses throughout this class are stored and read as
    /// 32-bit ints, so every offset assumes 4-byte pointers.
    /// </summary>
    internal static unsafe std.Tree._Node** GetHeadLinkPtr(std.ListContainer2* list)
    {
        return (std.Tree._Node**)*(int*)((nint)list + 24);
    }

    /// <summary>
    /// AdvanceCursor moves the range by _Off, treating the range's start as a ListCursor. The same
    /// pointer is returned so calls can be chained.
    /// </summary>
    internal static unsafe std.ListRange* InitAtOffset(std.ListRange* range, int _Off)
    {
        AdvanceCursor((std.ListCursor*)range, _Off);
        return range;
    }

    /// <summary>
    /// The owner word is cleared first, so it stays zero if the check fails. The check requires a
    /// non-null container and a _Ptr between the container's first (offset 12) and last (offset 16)
    /// pointers inclusive, so the one-past-the-end position is accepted. Example: first 0x1000 and
    /// last 0x1058 accept 0x1058 but reject 0x1060. Only after the check are the owner word (from
    /// the container's offset 0) and the position (at offset 4) stored.
    /// </summary>
    internal static unsafe std.ListCursor* MakeCursor(std.ListCursor* cursor, BackboneData* _Ptr, std._Container_base_aux* _Pvector)
    {
        *(int*)cursor = 0;
        if (_Pvector == null || (uint)*(int*)((nint)_Pvector + 12) > (uint)_Ptr || (uint)_Ptr > (uint)*(int*)((nint)_Pvector + 16))
            _invalid_parameter_noinfo();
        *(int*)cursor = *(int*)_Pvector;
        *(BackboneData**)((nint)cursor + 4) = _Ptr;
        return cursor;
    }

    /// <summary>
    /// Stores the node before the list's owner word. Unlike MakeCursor, nothing checks where the
    /// node lies; the only test is for a null list.
    /// </summary>
    internal static unsafe std.ListContainer2.iterator* MakeListIterator(std.ListContainer2.iterator* it, std.Tree._Node* _Pnode, std.ListContainer2* _Plist)
    {
        *(int*)it = 0;
        *(std.Tree._Node**)((nint)it + 4) = _Pnode;
        if (_Plist == null)
            _invalid_parameter_noinfo();
        *(int*)it = *(int*)_Plist;
        return it;
    }

    /// <summary>
    /// Two iterators are equal when their node pointers at offset 4 match. Before that comparison,
    /// the owner words must be nonzero and equal. A zeroed iterator, or two iterators built from
    /// different lists, go to _invalid_parameter_noinfo.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ConstIteratorEquals(std.ListContainer2.const_iterator* it, std.ListContainer2.const_iterator* _Right)
    {
        uint _Left = (uint)*(int*)it;
        if (_Left == 0 || _Left != (uint)*(int*)_Right)
            _invalid_parameter_noinfo();
        return *(int*)((nint)it + 4) == *(int*)((nint)_Right + 4);
    }

    /// <summary>
    /// Applies the same owner checks as ConstIteratorEquals and returns the negated node
    /// comparison.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ConstIteratorNotEquals(std.ListContainer2.const_iterator* it, std.ListContainer2.const_iterator* _Right)
    {
        uint _Left = (uint)*(int*)it;
        if (_Left == 0 || _Left != (uint)*(int*)_Right)
            _invalid_parameter_noinfo();
        return *(int*)((nint)it + 4) != *(int*)((nint)_Right + 4);
    }

    /// <summary>
    /// Zeroes only the first 32-bit word and leaves the rest of the object untouched; ResetStateB
    /// and the later reset helpers do the same.
    /// </summary>
    internal static unsafe std.ListStateA* ResetStateA(std.ListStateA* state) { *(int*)state = 0; return state; }

    internal static unsafe std.ListStateB* ResetStateB(std.ListStateB* state) { *(int*)state = 0; return state; }

    /// <summary>
    /// These address two flag bytes inside a node, at offsets 52 and 53. DestroyNodeSubtree stops
    /// at a node whose byte at offset 53 is nonzero.
    /// </summary>
    internal static unsafe sbyte* GetNodeIsNilPtr(std.Tree._Node* _Pnode) => (sbyte*)((nint)_Pnode + 52);
    internal static unsafe sbyte* GetNodeIsHeadPtr(std.Tree._Node* _Pnode) => (sbyte*)((nint)_Pnode + 53);

    /// <summary>
    /// Frees a chain of nodes and everything hanging below them. It stops at the first node whose
    /// byte at offset 53 is nonzero, so a starting node with that flag set is left alone and
    /// nothing is freed.
    /// </summary>
    internal static unsafe void DestroyNodeSubtree(std.ListContainer2* list, std.Tree._Node* _Rootnode)
    {
        std.Tree._Node* next = _Rootnode;
        if (*((sbyte*)_Rootnode + 53) == 0)
        {
            do
            {
                // Clears the branch under the link at offset 8 first; if that child has its
                // offset-53 flag set, the call returns at once.
                DestroyNodeSubtree(list, *(std.Tree._Node**)((nint)next + 8));
                // The link at offset 0 is read before the delete two steps later, because the
                // node's memory is no longer valid after it.
                next = *(std.Tree._Node**)next;
                DestroyString((std.ScratchBuffer*)((nint)_Rootnode + 12));
                delete((void*)_Rootnode);
                _Rootnode = next;
            } while (*((sbyte*)next + 53) == 0);
        }
    }

    /// <summary>
    /// Both helpers read the same word at offset 24 as GetHeadLinkPtr, then step two (right) or one
    /// (left) pointer slots into the node it names. With 4-byte pointers, these are byte offsets 8
    /// and 4 of that node.
    /// </summary>
    internal static unsafe std.Tree._Node** GetRightLinkPtr(std.ListContainer2* list) => (std.Tree._Node**)((int*)list)[6] + 2;
    internal static unsafe std.Tree._Node** GetLeftLinkPtr(std.ListContainer2* list) => (std.Tree._Node**)((int*)list)[6] + 1;

    /// <summary>
    /// Destroys only the string at offset 12; the node's memory stays allocated and head is not
    /// read. DestroyNodeStorage and DestroyNodeValueStorage do the same.
    /// </summary>
    internal static unsafe void DestroyNodeValue(std.HeadPointer* head, std.Tree._Node* _Ptr)
    {
        DestroyString((std.ScratchBuffer*)((nint)_Ptr + 12));
    }

    /// <summary>
    /// Follows the same steps as MakeListIterator, producing the const form that the comparison
    /// helpers check.
    /// </summary>
    internal static unsafe std.ListContainer2.const_iterator* MakeConstIterator(std.ListContainer2.const_iterator* it, std.Tree._Node* _Pnode, std.ListContainer2* _Plist)
    {
        *(int*)it = 0;
        *(std.Tree._Node**)((nint)it + 4) = _Pnode;
        if (_Plist == null)
            _invalid_parameter_noinfo();
        *(int*)it = *(int*)_Plist;
        return it;
    }

    /// <summary>
    /// StepConstIteratorBackward does the move on this same iterator, which is then returned for
    /// chaining.
    /// </summary>
    internal static unsafe std.ListContainer2.const_iterator* IncrementConstIterator(std.ListContainer2.const_iterator* it)
    {
        StepConstIteratorBackward(it);
        return it;
    }

    /// <summary>
    /// Returns the position word at offset 4 with no owner check, so it also works on an iterator
    /// whose owner word is zero.
    /// </summary>
    internal static unsafe std.Tree._Node* GetConstIteratorNode(std.ListContainer2.const_iterator* it) => (std.Tree._Node*)((int*)it)[1];

    internal static unsafe std.ListStateC* ResetStateC(std.ListStateC* state) { *(int*)state = 0; return state; }

    internal static unsafe std.ListStateD* ResetStateD(std.ListStateD* state) { *(int*)state = 0; return state; }

    /// <summary>
    /// Destroys the string at offset 12 of each 44-byte element from _First up to but not including
    /// _Last; no memory is freed and _Al is not read. Because the loop stops only on exact
    /// equality, _Last must be _First plus a whole multiple of 44 bytes. Example: three elements
    /// from 0x2000 visit 0x2000, 0x202C and 0x2058, then stop at 0x2084.
    /// </summary>
    internal static unsafe void DestroySegmentRange(BackboneData* _First, BackboneData* _Last, std.NodeAllocator* _Al)
    {
        BackboneData* current = _First;
        if (_First != _Last)
        {
            do
            {
                DestroyString((std.ScratchBuffer*)((nint)current + 12));
                current = (BackboneData*)((byte*)current + 44);
            } while (current != _Last);
        }
    }

    internal static unsafe std.AllocatorAdapter* GetAdapterRef(std.AllocatorAdapter* adapter, std.NodeAllocator* allocator)
    {
        return adapter;
    }

    internal static unsafe void NoOpReleaseNodePtr(std.Tree._Node** _Ptr) { }

    internal static unsafe void DestroyNodeStorage(std.Tree._Node* _Ptr)
    {
        DestroyString((std.ScratchBuffer*)((nint)_Ptr + 12));
    }

    /// <summary>
    /// The node's string is destroyed in every call. The node itself is freed only when bit 0 of
    /// flags is set: flags 0 keeps the memory and flags 1 releases it. The same address is returned
    /// either way, so after a freeing call it must not be dereferenced.
    /// </summary>
    internal static unsafe void* DeallocateNode(std.Tree._Node* node, uint flags)
    {
        DestroyString((std.ScratchBuffer*)((nint)node + 12));
        if ((flags & 1) != 0)
            delete((void*)node);
        return (void*)node;
    }

    internal static unsafe void DestroyNodeValueStorage(std.Tree._Node* node)
    {
        DestroyString((std.ScratchBuffer*)((nint)node + 12));
    }

    internal static unsafe void DestroyValueHolder(std.NodeValue* value) => DestroyString((std.ScratchBuffer*)value);

    /// <summary>
    /// This tag producer, like the ones further down, returns either a default value or the tag
    /// pointer it was given, and reads none of its other arguments.
    /// </summary>
    internal static unsafe std._Nonscalar_ptr_iterator_tag GetNonScalarIteratorTag(BackboneData** first, BackboneData** last) {
        return default;
    }

    /// <summary>
    /// Walks the same 44-byte stride as DestroySegmentRange, with the same precondition on _Last;
    /// the tag is not read.
    /// </summary>
    internal static unsafe void DestroySegmentRangeTagged(BackboneData* _First, BackboneData* _Last, std.NodeAllocator* _Al, std._Nonscalar_ptr_iterator_tag pointerTag)
    {
        BackboneData* current = _First;
        if (_First != _Last)
        {
            do
            {
                DestroyString((std.ScratchBuffer*)((nint)current + 12));
                current = (BackboneData*)((byte*)current + 44);
            } while (current != _Last);
        }
    }

    internal static unsafe BackboneData* UnwrapSegmentPtr(BackboneData** _It) => *_It;

    internal static unsafe std.random_access_iterator_tag* MakeRandomAccessTag(std.random_access_iterator_tag* tag, BackboneData** first, BackboneData** last) {
        return tag;
    }

    internal static unsafe std._Undefined_move_tag GetUndefinedMoveTag(BackboneData** it) {
        return default;
    }

    internal static unsafe void DestroySegment(std.NodeAllocator* allocator, BackboneData* _Ptr) => DestroyString((std.ScratchBuffer*)((nint)_Ptr + 12));

    internal static unsafe BackboneData* UnwrapSegmentPtrChecked(BackboneData** _It, std._Unchanged_checked_iterator_base_type_tag baseTag) => *_It;

    internal static unsafe void DestroySegmentValue(BackboneData* _Ptr) => DestroyString((std.ScratchBuffer*)((nint)_Ptr + 12));

    /// <summary>
    /// Uses the same bit-0 rule as DeallocateNode for a 44-byte element: the string at offset 12 is
    /// destroyed in every call, and the block is freed only when bit 0 is set.
    /// </summary>
    internal static unsafe void* DeallocateSegment(BackboneData* segment, uint flags)
    {
        DestroyString((std.ScratchBuffer*)((nint)segment + 12));
        if ((flags & 1) != 0)
            delete((void*)segment);
        return (void*)segment;
    }

    /// <summary>
    /// Equal pointers are skipped, so swapping a byte with itself leaves it unchanged.
    /// </summary>
    internal static unsafe void SwapBytes(sbyte* _Left, sbyte* _Right)
    {
        sbyte temp;
        if (_Left != _Right)
        {
            temp = *_Left;
            *_Left = *_Right;
            *_Right = temp;
        }
    }

    /// <summary>
    /// The float argument is widened to double for Math.Sin or Math.Cos, and the result is narrowed
    /// back to float.
    /// </summary>
    internal static float sin(float _X) => (float)Math.Sin(_X);
    internal static float cos(float _X) => (float)Math.Cos(_X);

    /// <summary>
    /// asinf and asin compute the same thing. Inputs outside −1 to 1 give NaN, as Math.Asin does.
    /// </summary>
    internal static float asinf(float _X) => (float)Math.Asin(_X);
    internal static float asin(float _X) => (float)Math.Asin(_X);

    /// <summary>
    /// Size in elements is the byte distance from first (offset 12) to last (offset 16), shifted
    /// right by 3. Example: first 0x1000 and last 0x1018 are 24 bytes apart, giving 3. A vector
    /// with both pointers zero gives 0.
    /// </summary>
    internal static unsafe uint GetDoubleVectorSize(std.DoubleVector* vector) => (uint)(*(int*)((nint)vector + 16) - *(int*)((nint)vector + 12) >> 3);

    /// <summary>
    /// _Pos must be below the size computed as in GetDoubleVectorSize, so position 3 of a 3-element
    /// vector goes to _invalid_parameter_noinfo. The address is first plus _Pos × 8; for example,
    /// position 2 with first at 0x1000 gives 0x1010.
    /// </summary>
    internal static unsafe double* GetDoubleElementPtr(std.DoubleVector* vector, uint _Pos)
    {
        if (_Pos >= (uint)(*(int*)((nint)vector + 16) - *(int*)((nint)vector + 12) >> 3))
            _invalid_parameter_noinfo();
        return (double*)((int)(_Pos * 8) + *(int*)((nint)vector + 12));
    }

    /// <summary>
    /// Frees the block whose address is stored in the holder's first word, which is the block
    /// AllocateBufferHolder created.
    /// </summary>
    internal static unsafe void DeleteBufferHolder(std.BufferHolder* holder) => delete((void*)*(int*)holder);

    /// <summary>
    /// Capacity is (end − first) / 8, with end at offset 20. A null first returns 0 before end is
    /// read, so a vector cleared by FreeDoubleStorage reports zero.
    /// </summary>
    internal static unsafe uint GetDoubleCapacity(std.DoubleVector* vector)
    {
        uint first = (uint)*(int*)((nint)vector + 12);
        if (first == 0)
            return 0;
        else
            return (uint)(*(int*)((nint)vector + 20) - (int)first >> 3);
    }

    /// <summary>
    /// Builds an iterator at last (offset 16). The owner word is cleared, first must not exceed
    /// last, and only then is the owner word copied from the vector's offset 0.
    /// </summary>
    internal static unsafe std.DoubleIterator* MakeDoubleEndIterator(std.DoubleVector* vector, std.DoubleIterator* result)
    {
        double* last = (double*)*(int*)((nint)vector + 16);
        *(int*)result = 0;
        if ((uint)*(int*)((nint)vector + 12) > (uint)last)
            _invalid_parameter_noinfo();
        *(int*)result = *(int*)vector;
        *(double**)((nint)result + 4) = last;
        return result;
    }

    /// <summary>
    /// Gives the vector a new buffer of _Capacity doubles with size 0. The three pointers are
    /// zeroed before anything can fail, so a zero request (which returns false) or a length error
    /// leaves the vector empty. The limit 536870911 is the largest count whose byte size, 536870911
    /// × 8 = 4294967288, still fits in 32 bits. Example: capacity 4 puts first and last at the
    /// buffer and end 32 bytes further on, so size reads 0 and capacity reads 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AllocateDoubleStorage(std.DoubleVector* vector, uint _Capacity)
    {
        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
        if (_Capacity == 0)
            return false;
        if (_Capacity > 536870911u)
            ThrowLengthError();
        // The allocator handle used for the buffer sits at offset 8 of the vector.
        double* storage = AllocateDoubles((std.ComparableHandle*)((byte*)vector + 8), _Capacity);
        *(double**)((nint)vector + 12) = storage;
        *(double**)((nint)vector + 16) = storage;
        *(double**)((nint)vector + 20) = storage + _Capacity;
        return true;
    }

    /// <summary>
    /// Frees the buffer if first is set, then zeroes all three pointers. Size and capacity then
    /// read 0, and a second call deletes nothing.
    /// </summary>
    internal static unsafe void FreeDoubleStorage(std.DoubleVector* vector)
    {
        uint first = (uint)*(int*)((nint)vector + 12);
        if (first != 0)
            delete((void*)first);
        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
    }

    /// <summary>
    /// Writes *_Val into _Count consecutive doubles starting at _Ptr. It returns _Ptr + _Count,
    /// computed directly rather than taken from the loop. Example: count 3 at 0x3000 returns
    /// 0x3018. Count 0 writes nothing and returns _Ptr. The vector argument is not read.
    /// </summary>
    internal static unsafe double* FillDoubleRange(std.DoubleVector* vector, double* _Ptr, uint _Count, double* _Val)
    {
        uint remaining;
        double* current;
        remaining = _Count;
        current = _Ptr;
        if (0 < _Count)
        {
            do
            {
                *current = *_Val;
                remaining = remaining - 1;
                current = current + 1;
            } while (remaining > 0);
        }
        return _Ptr + _Count;
    }

    /// <summary>
    /// Allocates a 4-byte block, stores a back-pointer to holder in it, and records the block's
    /// address in holder's first word. The constructed flag marks success: if anything throws
    /// before it is set, the finally block releases the block and holder is never written. If the
    /// allocation yields null, holder records null.
    /// </summary>
    internal static unsafe std.BufferHolder* AllocateBufferHolder(std.BufferHolder* holder, std.ComparableHandle* _Al)
    {
        std._Aux_cont* result;
        void* block = @new(4);
        bool constructed = false;
        try
        {
            if (block != null)
            {
                *(std.BufferHolder**)block = holder;
                result = (std._Aux_cont*)block;
            }
            else
                result = null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
                delete(block, block);
        }
        *(std._Aux_cont**)holder = result;
        return holder;
    }

    /// <summary>
    /// Frees the block that AllocateAllocatorHolder recorded in the holder's first word.
    /// </summary>
    internal static unsafe void DeleteAllocatorHolder(std.AllocatorHolder* holder) => delete((void*)*(int*)holder);

    internal static unsafe std.ComparableHandle* GetDoubleAllocatorRef(std.ComparableHandle* allocator) => allocator;

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.ComparableHandle* CopyDoubleAllocator(std.ComparableHandle* allocator, std.ComparableHandle* other) => allocator;

    /// <summary>
    /// Builds an iterator at first, with the same owner handling as MakeDoubleEndIterator and the
    /// same first ≤ last check.
    /// </summary>
    internal static unsafe std.DoubleIterator* MakeDoubleBeginIterator(std.DoubleVector* vector, std.DoubleIterator* result)
    {
        double* first = (double*)*(int*)((nint)vector + 12);
        *(int*)result = 0;
        if ((uint)first > (uint)*(int*)((nint)vector + 16))
            _invalid_parameter_noinfo();
        *(int*)result = *(int*)vector;
        *(double**)((nint)result + 4) = first;
        return result;
    }

    /// <summary>
    /// Returns the same bound used by AllocateDoubleStorage's length check and by
    /// GetDoubleAllocatorMaxSize.
    /// </summary>
    internal static unsafe uint GetDoubleMaxSize(std.DoubleVector* vector) => 536870911;

    internal static unsafe void NoOpDoubleRangeRelease(std.DoubleVector* vector, double* _First, double* _Last) { }

    /// <summary>
    /// Follows the same allocate-and-record pattern as AllocateBufferHolder, including freeing the
    /// block in finally if a step throws.
    /// </summary>
    internal static unsafe std.AllocatorHolder* AllocateAllocatorHolder(std.AllocatorHolder* holder, std.ComparableHandle* _Al)
    {
        std._Aux_cont* result;
        void* block = @new(4);
        bool constructed = false;
        try
        {
            if (block != null)
            {
                *(std.AllocatorHolder**)block = holder;
                result = (std._Aux_cont*)block;
            }
            else
                result = null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
                delete(block, block);
        }
        *(std._Aux_cont**)holder = result;
        return holder;
    }

    /// <summary>
    /// count is not used; the whole block starting at _Ptr is released in one delete.
    /// </summary>
    internal static unsafe void DeallocateDoubles(std.ComparableHandle* allocator, double* _Ptr, uint count) => delete((void*)_Ptr);

    /// <summary>
    /// Uses the same order and checks as MakeCursor, for double positions. _Ptr must lie within
    /// first..last of the container, inclusive, so the end position is accepted.
    /// </summary>
    internal static unsafe std.DoubleIterator* MakeDoubleIterator(std.DoubleIterator* it, double* _Ptr, std._Container_base_aux* _Pvector)
    {
        *(int*)it = 0;
        if (_Pvector == null || (uint)*(int*)((nint)_Pvector + 12) > (uint)_Ptr || (uint)_Ptr > (uint)*(int*)((nint)_Pvector + 16))
            _invalid_parameter_noinfo();
        *(int*)it = *(int*)_Pvector;
        *(double**)((nint)it + 4) = _Ptr;
        return it;
    }

    /// <summary>
    /// After the owner check shared with ConstIteratorEquals, returns the distance in elements. The
    /// subtraction is signed and the shift is arithmetic. Example: a left position of 0x1008 and a
    /// right position of 0x1020 give −24 bytes and −3 elements; swapping them gives 3.
    /// </summary>
    internal static unsafe int DoubleIteratorDifference(std.DoubleConstIterator* it, std.DoubleConstIterator* _Right)
    {
        uint _Left = (uint)*(int*)it;
        if (_Left == 0 || _Left != (uint)*(int*)_Right)
            _invalid_parameter_noinfo();
        return *(int*)((nint)it + 4) - *(int*)((nint)_Right + 4) >> 3;
    }

    internal static unsafe uint GetDoubleAllocatorMaxSize(std.ComparableHandle* allocator) => 536870911;

    /// <summary>
    /// AdvanceDoubleConstIterator moves the same memory, treated as the const form, and the pointer
    /// is returned for chaining.
    /// </summary>
    internal static unsafe std.DoubleIterator* AdvanceDoubleIterator(std.DoubleIterator* it, int _Off) { AdvanceDoubleConstIterator((std.DoubleConstIterator*)it, _Off); return it; }

    /// <summary>
    /// Identical checks to MakeDoubleIterator, producing the const form.
    /// </summary>
    internal static unsafe std.DoubleConstIterator* MakeDoubleConstIterator(std.DoubleConstIterator* it, double* _Ptr, std._Container_base_aux* _Pvector)
    {
        *(int*)it = 0;
        if (_Pvector == null || (uint)*(int*)((nint)_Pvector + 12) > (uint)_Ptr || (uint)_Ptr > (uint)*(int*)((nint)_Pvector + 16))
            _invalid_parameter_noinfo();
        *(int*)it = *(int*)_Pvector;
        *(double**)((nint)it + 4) = _Ptr;
        return it;
    }

    internal static unsafe std.DoubleIteratorA* ResetDoubleIteratorA(std.DoubleIteratorA* it) { *(int*)it = 0; return it; }

    internal static unsafe std.DoubleIteratorB* ResetDoubleIteratorB(std.DoubleIteratorB* it) { *(int*)it = 0; return it; }

    /// <summary>
    /// Performs the same fill as FillDoubleRange but returns nothing; the allocator is not read.
    /// </summary>
    internal static unsafe void FillDoubleN(double* _First, uint _Count, double* _Val, std.ComparableHandle* _Al)
    {
        uint remaining;
        double* current;
        remaining = _Count;
        current = _First;
        if (0 < _Count)
        {
            do
            {
                *current = *_Val;
                remaining = remaining - 1;
                current = current + 1;
            } while (remaining > 0);
        }
    }

    /// <summary>
    /// Doubles need no per-element destruction, so nothing is done and no argument is read.
    /// </summary>
    internal static unsafe void DestroyDoubleRange(double* _First, double* _Last, std.ComparableHandle* _Al) { }

    /// <summary>
    /// Copies [_First, _Last) to _Ptr with memmove_s, passing the byte count as the destination
    /// size, and returns _Ptr plus that many bytes. memmove_s handles overlapping source and
    /// destination. Example: 4 doubles are 32 bytes, so a destination of 0x4000 returns 0x4020. An
    /// empty range skips the call and returns _Ptr.
    /// </summary>
    internal static unsafe double* CopyDoubleRangeToPtr(std.DoubleVector* vector, double* _First, double* _Last, double* _Ptr)
    {
        uint count;
        int byteCount;
        nint end;
        count = (uint)((nint)_Last - (nint)_First >> 3);
        byteCount = (int)count * 8;
        end = byteCount + (nint)_Ptr;
        if (count > 0)
            memmove_s((void*)_Ptr, (uint)byteCount, (void*)_First, (uint)byteCount);
        return (double*)end;
    }

    internal static unsafe void FillDoubleRangeWithValue(double* _First, double* _Last, double* _Val)
    {
        double* current;
        current = _First;
        if (_First != _Last)
        {
            do
            {
                *current = *_Val;
                current = current + 1;
            } while (current != _Last);
        }
    }

    /// <summary>
    /// Places the copied block so that it ends at _Dest, and returns its start, _Dest − byteCount.
    /// Example: 3 doubles with _Dest at 0x5040 land at 0x5028 through 0x503F. Because memmove_s
    /// handles overlap, this can shift elements toward higher addresses within one buffer.
    /// </summary>
    internal static unsafe double* CopyDoubleRangeBackward(double* _First, double* _Last, double* _Dest)
    {
        int byteCount;
        double* start;
        int count;
        count = (int)((nint)_Last - (nint)_First >> 3);
        byteCount = count * 8;
        start = (double*)((nint)_Dest - byteCount);
        if (count > 0)
            memmove_s((void*)start, (uint)byteCount, (void*)_First, (uint)byteCount);
        return start;
    }

    internal static unsafe std.AllocatorAdapter* GetAdapterAllocatorRef(std.AllocatorAdapter* adapter, std.ComparableHandle* allocator) {
        return adapter;
    }

    internal static unsafe std._Scalar_ptr_iterator_tag GetScalarIteratorTag(double** first, double** last) {
        return default;
    }

    /// <summary>
    /// Performs the same fill as FillDoubleN; the allocator and tags are not read.
    /// </summary>
    internal static unsafe void FillDoubleNTagged(double* _First, uint _Count, double* _Val, std.ComparableHandle* allocator, std._Scalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag rangeTag)
    {
        uint remaining;
        double* current;
        remaining = _Count;
        current = _First;
        if (0 < _Count)
        {
            do
            {
                *current = *_Val;
                remaining = remaining - 1;
                current = current + 1;
            } while (remaining > 0);
        }
    }

    internal static unsafe void DestroyDoubleRangeTagged(double* _First, double* _Last, std.ComparableHandle* _Al, std._Scalar_ptr_iterator_tag pointerTag) { }

    /// <summary>
    /// A forward copy that returns the end of the destination, with the same effect as
    /// CopyDoubleRangeToPtr; _Al is not read.
    /// </summary>
    internal static unsafe double* CopyDoubleRangeForward(double* _First, double* _Last, double* _Dest, std.ComparableHandle* _Al)
    {
        uint count;
        nint end;
        count = (uint)((nint)_Last - (nint)_First >> 3);
        end = (int)count * 8 + (nint)_Dest;
        if (count > 0)
            memmove_s((void*)_Dest, (uint)((int)count * 8), (void*)_First, (uint)((int)count * 8));
        return (double*)end;
    }

    internal static unsafe double* UnwrapDoublePtr(double** _It) { return *_It; }

    internal static unsafe void FillDoubleRangeLoop(double* _First, double* _Last, double* _Val)
    {
        if (_First != _Last)
        {
            do
            {
                *_First = *_Val;
                _First = _First + 1;
            } while (_First != _Last);
        }
    }

    internal static unsafe std.random_access_iterator_tag* MakeRandomAccessTagDouble(std.random_access_iterator_tag* tag, double** first, double** last) {
        return tag;
    }

    internal static unsafe std._Undefined_move_tag GetUndefinedMoveTagDouble(double** it)
    {
        return default;
    }

    /// <summary>
    /// Places the block the same way as CopyDoubleRangeBackward, ending at _Dest and returning its
    /// start; the tags are not read.
    /// </summary>
    internal static unsafe double* CopyDoubleRangeBackwardTagged(double* _First, double* _Last, double* _Dest, std.random_access_iterator_tag _First_dest_cat, std._Undefined_move_tag moveTag, std._Range_checked_iterator_tag rangeTag)
    {
        int byteCount;
        double* start;
        int count;
        count = (int)((nint)_Last - (nint)_First >> 3);
        byteCount = count * 8;
        start = (double*)((nint)_Dest - byteCount);
        if (count > 0)
            memmove_s((void*)start, (uint)byteCount, (void*)_First, (uint)byteCount);
        return start;
    }

    internal static unsafe void FillDoubleCount(double* _First, uint _Count, double* _Val)
    {
        uint remaining;
        double* current;
        remaining = _Count;
        current = _First;
        if (0 < _Count)
        {
            do
            {
                *current = *_Val;
                remaining = remaining - 1;
                current = current + 1;
            } while (remaining > 0);
        }
    }

    /// <summary>
    /// A forward copy like CopyDoubleRangeForward; the returned end is _Dest + count × 8 even when
    /// count is 0.
    /// </summary>
    internal static unsafe double* CopyDoubleRangeTagged(double* _First, double* _Last, double* _Dest, std.ComparableHandle* _Al, std._Undefined_move_tag moveTag, std._Range_checked_iterator_tag rangeTag)
    {
        uint count;
        nint end;
        count = (uint)((nint)_Last - (nint)_First >> 3);
        end = (int)count * 8 + (nint)_Dest;
        if (count > 0)
            memmove_s((void*)_Dest, (uint)((int)count * 8), (void*)_First, (uint)((int)count * 8));
        return (double*)end;
    }

    internal static unsafe double* UnwrapDoublePtrChecked(double** _It, std._Unchanged_checked_iterator_base_type_tag baseTag) { return *_It; }

    /// <summary>
    /// Same end-anchored copy as CopyDoubleRangeBackward; only _First, _Last and _Dest are read.
    /// </summary>
    internal static unsafe double* CopyDoubleRangeBackwardScalar(double* _First, double* _Last, double* _Dest, std.random_access_iterator_tag categoryTag, std._Scalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag rangeTag)
    {
        int byteCount;
        double* start;
        int count;
        count = (int)((nint)_Last - (nint)_First >> 3);
        byteCount = count * 8;
        start = (double*)((nint)_Dest - byteCount);
        if (count > 0)
            memmove_s((void*)start, (uint)byteCount, (void*)_First, (uint)byteCount);
        return start;
    }

    internal static unsafe std.random_access_iterator_tag* MakeRandomAccessTagSingle(std.random_access_iterator_tag* tag, double** it) {
        return tag;
    }

    internal static unsafe void FillDoubleCountTagged(double* _First, uint _Count, double* _Val, std.random_access_iterator_tag categoryTag, std._Range_checked_iterator_tag rangeTag)
    {
        uint remaining;
        double* current;
        remaining = _Count;
        current = _First;
        if (0 < _Count)
        {
            do
            {
                *current = *_Val;
                remaining = remaining - 1;
                current = current + 1;
            } while (remaining > 0);
        }
    }

    /// <summary>
    /// Same forward copy and return value as CopyDoubleRangeForward.
    /// </summary>
    internal static unsafe double* CopyDoubleRangeOut(double* _First, double* _Last, double* _Dest, std.ComparableHandle* _Al)
    {
        uint count;
        nint end;
        count = (uint)((nint)_Last - (nint)_First >> 3);
        end = (int)count * 8 + (nint)_Dest;
        if (count > 0)
            memmove_s((void*)_Dest, (uint)((int)count * 8), (void*)_First, (uint)((int)count * 8));
        return (double*)end;
    }

    /// <summary>
    /// The parameters themselves are advanced instead of locals. Count 0 writes nothing.
    /// </summary>
    internal static unsafe void FillDoubleCountChecked(double* _First, uint _Count, double* _Val, std._Range_checked_iterator_tag rangeTag)
    {
        if (0 < _Count)
        {
            do
            {
                *_First = *_Val;
                _Count = _Count - 1;
                _First = _First + 1;
            } while (_Count > 0);
        }
    }

    /// <summary>
    /// Same forward copy as CopyDoubleRangeForward; allocator and tags are not read.
    /// </summary>
    internal static unsafe double* CopyDoubleRangeScalarChecked(double* _First, double* _Last, double* _Dest, std.ComparableHandle* allocator, std._Scalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag rangeTag)
    {
        uint count;
        nint end;
        count = (uint)((nint)_Last - (nint)_First >> 3);
        end = (int)count * 8 + (nint)_Dest;
        if (count > 0)
            memmove_s((void*)_Dest, (uint)((int)count * 8), (void*)_First, (uint)((int)count * 8));
        return (double*)end;
    }
    internal static unsafe void InitializeHaptics(Haptics* haptics) { }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsHapticsReady(Haptics* haptics) { return false; }

    internal static unsafe void ShutdownHaptics(Haptics* haptics) { }

    internal static unsafe void UpdateSurfaceContact(Haptics* haptics, Vector3d* tempSCP, Vector3d* HIP) { }

    internal static unsafe void StartHaptics(Haptics* haptics) { }

    /// <summary>
    /// Reuses the GCHandle whose raw value is stored as an int at offset 8, pointing it at the
    /// progress bar. No handle is allocated or freed here, so the slot must already hold an
    /// allocated handle.
    /// </summary>
    internal static unsafe void SetProgressBarTarget(Haptics* haptics, System.Windows.Forms.ProgressBar statusBarProgressBar)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)((nint)haptics + 8));
        handle.Target = statusBarProgressBar;
    }

    /// <summary>
    /// Stores r at offset 252, the field GetRenderInterval returns. No range check is made.
    /// </summary>
    internal static unsafe void SetRenderInterval(Haptics* haptics, int r)
    {
        *(int*)((nint)haptics + 252) = r;
    }

    /// <summary>
    /// Returns the address stored at offset 424 as an Atom pointer; the atom is not copied.
    /// </summary>
    internal static unsafe Atom* GetCurrentAtom(Haptics* haptics) => (Atom*)*(int*)((nint)haptics + 424);

    internal static unsafe void SetTouchStateFlag(Haptics* haptics, [MarshalAs(UnmanagedType.U1)] bool newState)
    {
        *(bool*)((nint)haptics + 492) = newState;
    }

    internal static unsafe int GetRenderInterval(Haptics* haptics) => *(int*)((nint)haptics + 252);

    internal static unsafe void SetEnabledFlag(Haptics* haptics, [MarshalAs(UnmanagedType.U1)] bool state) { }

    internal static unsafe void SetCursorPosition(Haptics* haptics, int newX, int newY) { }

    internal static unsafe void SetWindowSize(Haptics* haptics, int newX, int newY) { }

    internal static unsafe void SetViewportOffset(Haptics* haptics, int newX, int newY) { }

    internal static unsafe void SetScreenOrigin(Haptics* haptics, int newX, int newY) { }

    internal static unsafe void SetDisplayBounds(Haptics* haptics, int newX, int newY) { }

    internal static unsafe void SetUpdateValue(Haptics* haptics, float updateVal) { }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ComputeForceAtPoint(Haptics* haptics, float* force, float* hapticPoint, float* centre) { return false; }

    internal static unsafe float* GetForceBuffer(Haptics* haptics) { return null; }

    internal static unsafe void ClearForce(Haptics* haptics) { }

    internal static unsafe void StopRendering(Haptics* haptics) { }

    internal static unsafe void PauseHaptics(Haptics* haptics) { }

    /// <summary>
    /// Offset 238 is shared with IsHapticsActive and ToggleActiveFlag.
    /// </summary>
    internal static unsafe void SetHapticsActive(Haptics* haptics, [MarshalAs(UnmanagedType.U1)] bool newState)
    {
        *(bool*)((nint)haptics + 238) = newState;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsHapticsActive(Haptics* haptics) => *(byte*)((nint)haptics + 238) != 0;

    internal static unsafe void ProcessContactList(Haptics* haptics, std.CopyHelper* theList) { }

    internal static unsafe void ResetContacts(Haptics* haptics) { }

    internal static unsafe void UpdateContacts(Haptics* haptics) { }

    internal static unsafe void ProcessCollisions(Haptics* haptics) { }

    internal static unsafe void UpdateHoldState(Haptics* haptics, Vector3d HIP, [MarshalAs(UnmanagedType.U1)] bool holding) { }

    internal static unsafe float* GetTransformMatrix(Haptics* haptics) { return null; }

    internal static unsafe float* GetProjectionMatrix(Haptics* haptics) { return null; }

    internal static unsafe float* GetViewMatrix(Haptics* haptics) { return null; }

    internal static unsafe void SetTransformMatrix(Haptics* haptics, float* newMat) { }

    internal static unsafe void SetProjectionMatrix(Haptics* haptics, float* newMat) { }

    internal static unsafe void SetViewMatrix(Haptics* haptics, float* newMat) { }

    internal static unsafe float GetScaleFactor(Haptics* haptics) { return 0.0f; }

    /// <summary>
    /// Reads the byte at offset 239, next to the active flag at 238; any nonzero value counts as
    /// true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDeviceConnected(Haptics* haptics) => *(byte*)((nint)haptics + 239) != 0;

    /// <summary>
    /// Each coordinate is written to two float triples, at offsets 564–572 and 576–584, so both
    /// hold the same values afterwards. Example: (1, 2, 3) sets 564 and 576 to 1, 568 and 580 to 2,
    /// and 572 and 584 to 3.
    /// </summary>
    internal static unsafe void SetPositionOffset(Haptics* haptics, float x, float y, float z)
    {
        *(float*)((nint)haptics + 576) = x;
        *(float*)((nint)haptics + 564) = x;
        *(float*)((nint)haptics + 580) = y;
        *(float*)((nint)haptics + 568) = y;
        *(float*)((nint)haptics + 584) = z;
        *(float*)((nint)haptics + 572) = z;
    }

    internal static unsafe void ApplyShading(Haptics* haptics, float scale, float darklight) { }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCalibrated(Haptics* haptics) { return false; }

    internal static unsafe void SetCalibrationFlag(Haptics* haptics, [MarshalAs(UnmanagedType.U1)] bool newState)
    {
        *(bool*)((nint)haptics + 356) = newState;
    }

    internal static unsafe void StopCalibration(Haptics* haptics) { }

    /// <summary>
    /// Stores the amount at offset 264 without clamping.
    /// </summary>
    internal static unsafe void SetForceAmount(Haptics* haptics, float newAmount)
    {
        *(float*)((nint)haptics + 264) = newAmount;
    }

    internal static unsafe void TranslateWorkspace(Haptics* haptics, Vector3d translationVector) { }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTouching(Haptics* haptics) { return false; }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ToggleActiveFlag(Haptics* haptics)
    {
        // Any nonzero byte becomes 0 and 0 becomes 1, so a stored 2 toggles to 0. The new state is
        // both stored and returned.
        byte toggled = (byte)(*(byte*)((nint)haptics + 238) == 0 ? 1 : 0);
        *(byte*)((nint)haptics + 238) = toggled;
        return toggled != 0;
    }

    /// <summary>
    /// Returns the address of the Errors block at offset 148, not a copy, so writes through the
    /// result change this Haptics object.
    /// </summary>
    internal static unsafe Errors* GetErrorsRef(Haptics* haptics) => (Errors*)((nint)haptics + 148);

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsHapticsStable(Haptics* haptics) { return false; }

    internal static unsafe void ResetErrors(Haptics* haptics) { }

    internal static unsafe int GetErrorCode(Haptics* haptics) { return 0; }
    internal static unsafe float GetNeighborRadius(Haptics* haptics) => *(float*)((nint)haptics + 116);

    internal static unsafe void SetNeighborRadius(Haptics* haptics, float newRAD) { }

    internal static unsafe void SetDebugFlag(Haptics* haptics, [MarshalAs(UnmanagedType.U1)] bool newState)
    {
        *(bool*)((nint)haptics + 792) = newState;
    }

    internal static unsafe void ClearDebug(Haptics* haptics) { }

    /// <summary>
    /// Stores only the model's address, as a 32-bit int at offset 16. The model is not copied, so
    /// it must stay valid while this object refers to it.
    /// </summary>
    internal static unsafe void SetNetworkModel(Haptics* haptics, ElasticNetworkModel* newData)
    {
        *(int*)((nint)haptics + 16) = (int)newData;
    }

    internal static unsafe void ReleaseNetworkModel(Haptics* haptics) { }

    /// <summary>
    /// This setter and the flag setters below each write a single bool byte: logging at 236, spring
    /// at 30, damping at 31, pause at 61, reset at 63, inertia at 64 and gravity at 44.
    /// </summary>
    internal static unsafe void SetLoggingFlag(Haptics* haptics, [MarshalAs(UnmanagedType.U1)] bool newState)
    {
        *(bool*)((nint)haptics + 236) = newState;
    }

    internal static unsafe void SetSpringFlag(Haptics* haptics, [MarshalAs(UnmanagedType.U1)] bool newState)
    {
        *(bool*)((nint)haptics + 30) = newState;
    }

    internal static unsafe void SetDampingFlag(Haptics* haptics, [MarshalAs(UnmanagedType.U1)] bool newState)
    {
        *(bool*)((nint)haptics + 31) = newState;
    }

    internal static unsafe void SetPauseFlag(Haptics* haptics, [MarshalAs(UnmanagedType.U1)] bool newState)
    {
        *(bool*)((nint)haptics + 61) = newState;
    }

    internal static unsafe void SetResetFlag(Haptics* haptics, [MarshalAs(UnmanagedType.U1)] bool newState)
    {
        *(bool*)((nint)haptics + 63) = newState;
    }

    /// <summary>
    /// Writes the float at offset 12 without a bound check.
    /// </summary>
    internal static unsafe void SetMaxForce(Haptics* haptics, float newForce)
    {
        *(float*)((nint)haptics + 12) = newForce;
    }

    internal static unsafe void SetInertiaFlag(Haptics* haptics, [MarshalAs(UnmanagedType.U1)] bool newState)
    {
        *(bool*)((nint)haptics + 64) = newState;
    }

    /// <summary>
    /// Reads the float at offset 144, just before the Errors block that GetErrorsRef exposes at
    /// 148.
    /// </summary>
    internal static unsafe float GetStiffness(Haptics* haptics) => *(float*)((nint)haptics + 144);

    internal static unsafe void SetGravityFlag(Haptics* haptics, [MarshalAs(UnmanagedType.U1)] bool newState)
    {
        *(bool*)((nint)haptics + 44) = newState;
    }

    internal static unsafe void ResetHapticsB(Haptics* haptics) { }

    /// <summary>
    /// Divides the zoom by 266 and stores the quotient at offset 24, raising anything below 1 to
    /// exactly 1. Example: 532 gives 2.0, while 133 gives 0.5 and is stored as 1.0. A NaN zoom
    /// fails the comparison and is stored as NaN.
    /// </summary>
    internal static unsafe void SetZoomLevel(Haptics* haptics, float currentZoom)
    {
        float zoomScale = currentZoom / 266.0f;
        *(float*)((nint)haptics + 24) = zoomScale;

        if (zoomScale < 1.0f)
            *(float*)((nint)haptics + 24) = 1.0f;
    }

    /// <summary>
    /// Reuses a GCHandle the same way as SetProgressBarTarget, with the handle's raw value at
    /// offset 20.
    /// </summary>
    internal static unsafe void SetActiveTab(Haptics* haptics, System.Windows.Forms.TabPage newT)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)((nint)haptics + 20));
        handle.Target = newT;
    }

    internal static unsafe int GetTabCount(Haptics* haptics) { return 0; }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPointOnPlane(Haptics* haptics, Vector3d pointOnPlane, Vector3d planeNormal, Vector3d pointToTest) { return false; }
}
