/*
 * Gives raw-offset access to several contiguous native vectors and their iterators, helpers for
 * node values and a token cache, a matrix transpose and a float fill. Every vector here is read
 * with the same layout: a container word at offset 0, an allocator at 8, and the first, last and
 * end-of-storage pointers at 12, 16 and 20. Element sizes are 12 bytes for points, 20 for Ti
 * items, 24 for entries, 28 for triples, 48 for coords, 84 for lines and 120 for records.
 * Iterators are two words: the container word copied from the vector, then an element pointer. The
 * comparison helpers call _invalid_parameter_noinfo unless both iterators carry the same nonzero
 * container word.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Copy-assigns the points of _Right into vector and returns vector on every path. It chooses
	/// between overwriting existing elements, filling spare capacity, or freeing and reallocating,
	/// depending on how the source count compares with the destination's size and capacity.
	/// </summary>
	internal unsafe static std.PointVector* AssignVector(std.PointVector* vector, std.PointVector* _Right)
	{
		// Self-assignment skips all work, so a vector is never freed and then read from as its own
		// source.
		if (vector != _Right)
		{
			int rightLast = *(int*)((byte*)_Right + 16);
			int rightFirst = *(int*)((byte*)_Right + 12);
			// The count is the byte span between last and first divided by the 12-byte element
			// size, so a 60-byte span gives 5 points.
			int rightCount = (rightLast - rightFirst) / 12;
			// An empty source is passed to TidyPoints instead of any of the copy paths below.
			if (rightCount != 0)
			{
				int first = *(int*)((byte*)vector + 12);
				// The destination size uses the same span-over-12 rule as the source count.
				int size = (*(int*)((byte*)vector + 16) - first) / 12;
				if ((uint)rightCount <= (uint)size)
				{
					// First case, the source fits within the current size. For example, with size
					// 5 and 3 source points, 3 points are copied over the front and last becomes
					// first plus 36 bytes; the two old points past the new last are not touched.
					CopyPoints((Vector3d*)rightFirst, (Vector3d*)rightLast, (Vector3d*)first);
					*(int*)((byte*)vector + 16) = (*(int*)((byte*)_Right + 16) - *(int*)((byte*)_Right + 12)) / 12 * 12 + *(int*)((byte*)vector + 12);
				}
				else
				{
					int capacity;
					// A null first pointer means no storage, so capacity is zero rather than a
					// difference involving a null pointer.
					if (first == 0)
					{
						capacity = 0;
					}
					else
					{
						capacity = (*(int*)((byte*)vector + 20) - first) / 12;
					}
					// Second case: the source fits in the spare capacity. For example, with size
					// 3, capacity 8 and 5 source points, 3 points are copied over the existing
					// ones and UninitializedCopyPoints builds the other 2 from last onward.
					if ((uint)rightCount <= (uint)capacity)
					{
						int sourceFirst = *(int*)((byte*)_Right + 12);
						// sourceMiddle is the source's first advanced by the destination's current
						// size, so the source is split at the number of elements the destination
						// already holds.
						Vector3d* sourceMiddle = (Vector3d*)(size * 12 + sourceFirst);
						// The front part overwrites the existing elements; the tail from
						// sourceMiddle onward is built past the destination's last, and the
						// returned pointer becomes the new last.
						CopyPoints((Vector3d*)sourceFirst, sourceMiddle, (Vector3d*)first);
						*(int*)((byte*)vector + 16) = (int)UninitializedCopyPoints(vector, sourceMiddle, (Vector3d*)(*(int*)((byte*)_Right + 16)), (Vector3d*)(*(int*)((byte*)vector + 16)));
					}
					else
					{
						// Third case, the source exceeds capacity, so the old block is released
						// before new storage is reserved.
						if (first != 0)
						{
							delete((void*)first);
						}
						uint newCount = (uint)((*(int*)((byte*)_Right + 16) - *(int*)((byte*)_Right + 12)) / 12);
						// The copy into the new storage and the update of last happen only when
						// ReserveCapacity returns true.
						if (ReserveCapacity(vector, newCount))
						{
							*(int*)((byte*)vector + 16) = (int)UninitializedCopyPoints(vector, (Vector3d*)(*(int*)((byte*)_Right + 12)), (Vector3d*)(*(int*)((byte*)_Right + 16)), (Vector3d*)(*(int*)((byte*)vector + 12)));
						}
					}
				}
			}
			else
			{
				TidyPoints(vector);
			}
		}
		return vector;
	}

	/// <summary>
	/// Builds an iterator over lines whose element pointer is taken from offset 16, so it is
	/// positioned after the final element. The first-not-above-last check runs before the container
	/// word is copied.
	/// </summary>
	internal unsafe static std.IteratorPair* GetBeginIterator(std.LineVector* lines, std.IteratorPair* result)
	{
		boost.kw* last = *(boost.kw**)((byte*)lines + 16);
		*(int*)result = 0;
		if ((uint)(*(int*)((byte*)lines + 12)) > (uint)last)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)lines;
		*(int*)((byte*)result + 4) = (int)last;
		return result;
	}

	internal unsafe static uint CountCoords(std.CoordVector* coords)
	{
		// Divides the used span by 48, so this is the number of coords in use rather than the
		// capacity.
		return (uint)((*(int*)((byte*)coords + 16) - *(int*)((byte*)coords + 12)) / 48);
	}

	internal unsafe static FileHandle.CoordData* CoordAt(std.CoordVector* coords, uint _Pos)
	{
		// Rejects any position at or past the size; a _Pos of 2 in a vector of 5 passes and yields
		// first plus 96 bytes.
		if (_Pos >= (uint)((*(int*)((byte*)coords + 16) - *(int*)((byte*)coords + 12)) / 48))
		{
			_invalid_parameter_noinfo();
		}
		return (FileHandle.CoordData*)((int)(_Pos * 48U) + *(int*)((byte*)coords + 12));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorsEqual(std.TripleIterator* left, std.TripleIterator* _Right)
	{
		uint container = (uint)(*(int*)left);
		// Both iterators must belong to the same nonzero container word before their element
		// pointers are compared; a default iterator with a zero word fails this check.
		if (container == 0U || container != (uint)(*(int*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((byte*)left + 4) == *(int*)((byte*)_Right + 4);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorsDiffer(std.TripleIterator* left, std.TripleIterator* _Right)
	{
		uint container = (uint)(*(int*)left);
		// The same container check as IteratorsEqual, with the pointer comparison inverted.
		if (container == 0U || container != (uint)(*(int*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((byte*)left + 4) != *(int*)((byte*)_Right + 4);
	}

	/// <summary>
	/// Transposes a row-major m by n matrix into an n by m one. Element (row, column) at A[row * n
	/// + column] goes to Atranspose[column * m + row]; with m 2 and n 3, A[5] (row 1, column 2)
	/// lands in Atranspose[5] (row 2, column 1 of a 3 by 2 result).
	/// </summary>
	internal unsafe static void TransposeMatrix(double* A, double* Atranspose, int m, int n)
	{
		for (int row = 0; row < m; row++)
		{
			for (int column = 0; column < n; column++)
			{
				Atranspose[column * m + row] = A[row * n + column];
			}
		}
	}

	/// <summary>
	/// Zeroes both words, giving an iterator with no container, which the comparison helpers
	/// reject.
	/// </summary>
	internal unsafe static std.IteratorPair* ResetIterator(std.IteratorPair* iterator)
	{
		*(int*)iterator = 0;
		*(int*)((byte*)iterator + 4) = 0;
		return iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorsDifferMap(std.KeyPair* left, std.KeyPair* _Right)
	{
		uint container = (uint)(*(int*)left);
		// Checks the container words the same way as the vector iterator helpers, then compares
		// the element words.
		if (container == 0U || container != (uint)(*(int*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((byte*)left + 4) != *(int*)((byte*)_Right + 4);
	}

	/// <summary>
	/// Returns the slot at offset 88, the same one RefreshCacheState passes to FindNextToken.
	/// </summary>
	internal unsafe static std.ScratchBuffer* GetCacheSlot(boost.TokenIterator* cache)
	{
		return (std.ScratchBuffer*)((byte*)cache + 88);
	}

	/// <summary>
	/// Stores the result of FindNextToken in the flag byte at offset 84. The value at offset 76 is passed by
	/// value, and the one at offset 68 is passed by address.
	/// </summary>
	internal unsafe static boost.tv* RefreshCacheState(boost.TokenIterator* cache)
	{
		*(bool*)((byte*)cache + 84) = FindNextToken((boost.CharSeparator*)cache, (std.StringIterator*)((byte*)cache + 68), *(std.StringIterator*)((byte*)cache + 76), (std.ScratchBuffer*)((byte*)cache + 88));
		return (boost.tv*)cache;
	}

	internal unsafe static void FreeStorageA(std.uf* storage)
	{
		// Frees the block whose address is the first word of storage; the word itself is left
		// holding the freed address.
		delete(*(void**)storage);
	}

	internal unsafe static void FreeTiContainer(std.TiContainer* storage)
	{
		delete(*(void**)storage);
	}

	internal unsafe static void FreeStorageC(std.uk* storage)
	{
		delete(*(void**)storage);
	}

	internal unsafe static void FreeStorageD(std.ul* storage)
	{
		delete(*(void**)storage);
	}

	internal unsafe static void FreeStorageE(std.um* storage)
	{
		delete(*(void**)storage);
	}

	/// <summary>
	/// A node's value starts 12 bytes into the node.
	/// </summary>
	internal unsafe static std.ScratchBuffer* NodeValuePointer(std.ListNodeStorage._Node* _Pnode)
	{
		return (std.ScratchBuffer*)((byte*)_Pnode + 12);
	}

	/// <summary>
	/// The element pointer comes from LowerBoundListNode, and the container word comes from the first word of
	/// list.
	/// </summary>
	internal unsafe static std.ListContainer.iterator* FindMapIterator(std.ListContainer* list, std.ListContainer.iterator* result, std.ScratchBuffer* _Keyval)
	{
		std.ListNodeStorage._Node* node = LowerBoundListNode(list, _Keyval);
		*(int*)result = 0;
		*(int*)((byte*)result + 4) = (int)node;
		if (list == null)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)list;
		return result;
	}

	/// <summary>
	/// Both allocator helpers just return their first argument; AssignSelf ignores other and copies
	/// nothing.
	/// </summary>
	internal unsafe static std.SetAllocator* ReturnSelf(std.SetAllocator* allocator)
	{
		return allocator;
	}

	internal unsafe static std.SetAllocator* AssignSelf(std.SetAllocator* allocator, std.SetAllocator* other)
	{
		return allocator;
	}

	internal unsafe static std.ScratchBuffer* SetNodeValuePointer(std.MapNodeStorage._Node* _Pnode)
	{
		return (std.ScratchBuffer*)((byte*)_Pnode + 12);
	}

	/// <summary>
	/// Works like FindMapIterator, using LowerBoundMapNode for the element pointer and the map's
	/// first word for the container word.
	/// </summary>
	internal unsafe static std.MapContainer.iterator* FindSetIterator(std.MapContainer* map, std.MapContainer.iterator* result, std.ScratchBuffer* _Keyval)
	{
		std.MapNodeStorage._Node* node = LowerBoundMapNode(map, _Keyval);
		*(int*)result = 0;
		*(int*)((byte*)result + 4) = (int)node;
		if (map == null)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)map;
		return result;
	}

	internal unsafe static std.ListContainer.const_iterator* ResetConstIterator(std.ListContainer.const_iterator* iterator)
	{
		*(int*)iterator = 0;
		*(int*)((byte*)iterator + 4) = 0;
		return iterator;
	}

	/// <summary>
	/// Returns the capacity, end of storage minus first, shifted right by 2 for 4-byte floats. The
	/// subtraction binds before the shift, and a null first gives 0.
	/// </summary>
	internal unsafe static uint CountFloats(std.FloatVector* floats)
	{
		uint first = (uint)(*(int*)((byte*)floats + 12));
		int capacity;
		if (first == 0U)
		{
			capacity = 0;
		}
		else
		{
			capacity = *(int*)((byte*)floats + 20) - (int)first >> 2;
		}
		return (uint)capacity;
	}

	/// <summary>
	/// Writes *_Val into _Count consecutive floats from _Ptr and returns the address just past the
	/// last one written. A _Count of zero writes nothing and returns _Ptr.
	/// </summary>
	internal unsafe static float* FillFloats(std.FloatVector* floats, float* _Ptr, uint _Count, float* _Val)
	{
		uint remaining = _Count;
		float* current = _Ptr;
		if (0U < _Count)
		{
			do
			{
				*current = *_Val;
				remaining -= 1U;
				current++;
			}
			while (remaining > 0U);
		}
		return (float*)((byte*)_Ptr + (int)(_Count * 4U));
	}

	/// <summary>
	/// Capacity in 120-byte records, zero when first is null.
	/// </summary>
	internal unsafe static uint RecordCapacity(std.RecordVector* records)
	{
		uint first = (uint)(*(int*)((byte*)records + 12));
		int capacity;
		if (first == 0U)
		{
			capacity = 0;
		}
		else
		{
			capacity = (*(int*)((byte*)records + 20) - (int)first) / 120;
		}
		return (uint)capacity;
	}

	/// <summary>
	/// The element pointer is taken from offset 16, so this iterator is positioned after the final
	/// record.
	/// </summary>
	internal unsafe static std.RecordIterator* BeginRecords(std.RecordVector* records, std.RecordIterator* result)
	{
		ELNBackboneData* last = *(ELNBackboneData**)((byte*)records + 16);
		*(int*)result = 0;
		if ((uint)(*(int*)((byte*)records + 12)) > (uint)last)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)records;
		*(int*)((byte*)result + 4) = (int)last;
		return result;
	}

	/// <summary>
	/// The number of records in use (last minus first), not the capacity.
	/// </summary>
	internal unsafe static uint CountRecords(std.RecordVector* records)
	{
		return (uint)((*(int*)((byte*)records + 16) - *(int*)((byte*)records + 12)) / 120);
	}

	/// <summary>
	/// The three pointers are zeroed first, so a zero capacity leaves an empty vector and returns
	/// false without allocating.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveRecords(std.RecordVector* records, uint _Capacity)
	{
		*(int*)((byte*)records + 12) = 0;
		*(int*)((byte*)records + 16) = 0;
		*(int*)((byte*)records + 20) = 0;
		if (_Capacity == 0U)
		{
			return false;
		}
		// 35791394 times 120 is 4294967280, just under 2 to the 32nd, so any capacity that passes
		// keeps the byte size below from overflowing 32 bits.
		if (35791394U < _Capacity)
		{
			ThrowRecordLengthError();
		}
		// After allocation first and last both point to the start, leaving the vector empty with
		// room for exactly _Capacity records.
		ELNBackboneData* storage = AllocateRecordArray((std.RecordAllocator*)((byte*)records + 8), _Capacity);
		*(int*)((byte*)records + 12) = (int)storage;
		*(int*)((byte*)records + 16) = (int)storage;
		*(int*)((byte*)records + 20) = (int)_Capacity * 120 + (int)storage;
		return true;
	}

	/// <summary>
	/// Allocates a 4-byte block, stores owner's address in it, and writes the block's address into
	/// owner's first word. If the allocation returns null, owner's first word becomes null.
	/// </summary>
	internal unsafe static std.ln* AllocateAuxCont(std.ln* owner, std.RecordAllocator* _Al)
	{
		void* memory = @new(4U);
		std._Aux_cont* auxCont;
		bool constructed = false;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)owner;
				auxCont = (std._Aux_cont*)memory;
			}
			else
			{
				auxCont = null;
			}
			constructed = true;
		}
		finally
		{
			// constructed is set at the end of the try, so the block is released here only when an
			// exception leaves the try early.
			if (!constructed)
			{
				delete(memory, memory);
			}
		}
		*(int*)owner = (int)auxCont;
		return owner;
	}

	/// <summary>
	/// Allocator pass-throughs; AssignAllocator does not read other.
	/// </summary>
	internal unsafe static std.RecordAllocator* ReturnAllocator(std.RecordAllocator* allocator)
	{
		return allocator;
	}

	internal unsafe static std.RecordAllocator* AssignAllocator(std.RecordAllocator* allocator, std.RecordAllocator* other)
	{
		return allocator;
	}

	internal unsafe static uint CountEntries(std.EntryVector* entries)
	{
		// Capacity in 24-byte entries, zero when first is null.
		uint first = (uint)(*(int*)((byte*)entries + 12));
		int capacity;
		if (first == 0U)
		{
			capacity = 0;
		}
		else
		{
			capacity = (*(int*)((byte*)entries + 20) - (int)first) / 24;
		}
		return (uint)capacity;
	}

	/// <summary>
	/// Positioned at first; it checks that first does not exceed last before copying the container
	/// word.
	/// </summary>
	internal unsafe static std.EntryIterator* BeginEntries(std.EntryVector* entries, std.EntryIterator* result)
	{
		std.RecordVector* first = *(std.RecordVector**)((byte*)entries + 12);
		*(int*)result = 0;
		if ((uint)first > (uint)(*(int*)((byte*)entries + 16)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)entries;
		*(int*)((byte*)result + 4) = (int)first;
		return result;
	}

	/// <summary>
	/// Same code as EndEntries, positioned at last, differing only in the iterator type it fills.
	/// </summary>
	internal unsafe static std.EntryConstIterator* EndEntriesRef(std.EntryVector* entries, std.EntryConstIterator* result)
	{
		std.RecordVector* last = *(std.RecordVector**)((byte*)entries + 16);
		*(int*)result = 0;
		if ((uint)(*(int*)((byte*)entries + 12)) > (uint)last)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)entries;
		*(int*)((byte*)result + 4) = (int)last;
		return result;
	}

	internal unsafe static std.EntryIterator* EndEntries(std.EntryVector* entries, std.EntryIterator* result)
	{
		std.RecordVector* last = *(std.RecordVector**)((byte*)entries + 16);
		*(int*)result = 0;
		if ((uint)(*(int*)((byte*)entries + 12)) > (uint)last)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)entries;
		*(int*)((byte*)result + 4) = (int)last;
		return result;
	}

	internal unsafe static uint EntryCount(std.EntryVector* entries)
	{
		// Number of entries in use, the span divided by 24.
		return (uint)((*(int*)((byte*)entries + 16) - *(int*)((byte*)entries + 12)) / 24);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveEntries(std.EntryVector* entries, uint _Capacity)
	{
		*(int*)((byte*)entries + 12) = 0;
		*(int*)((byte*)entries + 16) = 0;
		*(int*)((byte*)entries + 20) = 0;
		if (_Capacity == 0U)
		{
			return false;
		}
		// 178956970 times 24 is 4294967280, so the byte size computed below fits in 32 bits for
		// any capacity that passes.
		if (178956970U < _Capacity)
		{
			ThrowEntryLengthError();
		}
		std.RecordVector* storage = AllocateEntryArray((std.EntryAllocator*)((byte*)entries + 8), _Capacity);
		*(int*)((byte*)entries + 12) = (int)storage;
		*(int*)((byte*)entries + 16) = (int)storage;
		*(int*)((byte*)entries + 20) = (int)_Capacity * 24 + (int)storage;
		return true;
	}

	/// <summary>
	/// Same back-pointer block pattern as AllocateAuxCont, for an entry allocator.
	/// </summary>
	internal unsafe static std.js* AllocateEntryCont(std.js* owner, std.EntryAllocator* _Al)
	{
		void* memory = @new(4U);
		std._Aux_cont* auxCont;
		bool constructed = false;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)owner;
				auxCont = (std._Aux_cont*)memory;
			}
			else
			{
				auxCont = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(memory, memory);
			}
		}
		*(int*)owner = (int)auxCont;
		return owner;
	}

	/// <summary>
	/// Entry allocator pass-throughs; AssignEntryAllocator ignores other.
	/// </summary>
	internal unsafe static std.EntryAllocator* ReturnEntryAllocator(std.EntryAllocator* allocator)
	{
		return allocator;
	}

	internal unsafe static std.EntryAllocator* AssignEntryAllocator(std.EntryAllocator* allocator, std.EntryAllocator* other)
	{
		return allocator;
	}

	internal unsafe static uint CountTriples(std.TripleVector* triples)
	{
		// Capacity in 28-byte triples, zero when first is null.
		uint first = (uint)(*(int*)((byte*)triples + 12));
		int capacity;
		if (first == 0U)
		{
			capacity = 0;
		}
		else
		{
			capacity = (*(int*)((byte*)triples + 20) - (int)first) / 28;
		}
		return (uint)capacity;
	}

	/// <summary>
	/// Begin is positioned at first and end, in EndTriples below, at last; both check first does
	/// not exceed last.
	/// </summary>
	internal unsafe static std.TripleIterator* BeginTriples(std.TripleVector* triples, std.TripleIterator* result)
	{
		std.ScratchBuffer* first = *(std.ScratchBuffer**)((byte*)triples + 12);
		*(int*)result = 0;
		if ((uint)first > (uint)(*(int*)((byte*)triples + 16)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)triples;
		*(int*)((byte*)result + 4) = (int)first;
		return result;
	}

	internal unsafe static std.TripleIterator* EndTriples(std.TripleVector* triples, std.TripleIterator* result)
	{
		std.ScratchBuffer* last = *(std.ScratchBuffer**)((byte*)triples + 16);
		*(int*)result = 0;
		if ((uint)(*(int*)((byte*)triples + 12)) > (uint)last)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)triples;
		*(int*)((byte*)result + 4) = (int)last;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveTriples(std.TripleVector* triples, uint _Capacity)
	{
		*(int*)((byte*)triples + 12) = 0;
		*(int*)((byte*)triples + 16) = 0;
		*(int*)((byte*)triples + 20) = 0;
		if (_Capacity == 0U)
		{
			return false;
		}
		// 153391689 times 28 is 4294967292, keeping the computed end pointer within 32 bits.
		if (153391689U < _Capacity)
		{
			ThrowTripleLengthError();
		}
		std.ScratchBuffer* storage = AllocateTripleArray((std.SetAllocator*)((byte*)triples + 8), _Capacity);
		*(int*)((byte*)triples + 12) = (int)storage;
		*(int*)((byte*)triples + 16) = (int)storage;
		*(int*)((byte*)triples + 20) = (int)_Capacity * 28 + (int)storage;
		return true;
	}

	/// <summary>
	/// Same back-pointer block pattern as AllocateAuxCont, for a triple allocator.
	/// </summary>
	internal unsafe static std.jt* AllocateTripleCont(std.jt* owner, std.SetAllocator* _Al)
	{
		void* memory = @new(4U);
		std._Aux_cont* auxCont;
		bool constructed = false;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)owner;
				auxCont = (std._Aux_cont*)memory;
			}
			else
			{
				auxCont = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(memory, memory);
			}
		}
		*(int*)owner = (int)auxCont;
		return owner;
	}

	internal unsafe static uint CountPoints(std.PointVector* points)
	{
		// Returns capacity in 12-byte points, from the end-of-storage pointer at offset 20.
		uint first = (uint)(*(int*)((byte*)points + 12));
		int capacity;
		if (first == 0U)
		{
			capacity = 0;
		}
		else
		{
			capacity = (*(int*)((byte*)points + 20) - (int)first) / 12;
		}
		return (uint)capacity;
	}

	internal unsafe static std.PointIterator* BeginPoints(std.PointVector* points, std.PointIterator* result)
	{
		Vector3d* first = *(Vector3d**)((byte*)points + 12);
		*(int*)result = 0;
		if ((uint)first > (uint)(*(int*)((byte*)points + 16)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)points;
		*(int*)((byte*)result + 4) = (int)first;
		return result;
	}

	/// <summary>
	/// Positioned at last; EndPoints below does the same with a non-const iterator type.
	/// </summary>
	internal unsafe static std.PointConstIterator* EndPointsKv(std.PointVector* points, std.PointConstIterator* result)
	{
		Vector3d* last = *(Vector3d**)((byte*)points + 16);
		*(int*)result = 0;
		if ((uint)(*(int*)((byte*)points + 12)) > (uint)last)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)points;
		*(int*)((byte*)result + 4) = (int)last;
		return result;
	}

	internal unsafe static std.PointIterator* EndPoints(std.PointVector* points, std.PointIterator* result)
	{
		Vector3d* last = *(Vector3d**)((byte*)points + 16);
		*(int*)result = 0;
		if ((uint)(*(int*)((byte*)points + 12)) > (uint)last)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)points;
		*(int*)((byte*)result + 4) = (int)last;
		return result;
	}

	internal unsafe static uint PointCapacity(std.PointVector* points)
	{
		// Returns the number of points in use, last minus first over 12, not the capacity.
		return (uint)((*(int*)((byte*)points + 16) - *(int*)((byte*)points + 12)) / 12);
	}

	internal unsafe static std.NoOpMover* ReturnNoOpMover(std.NoOpMover* mover)
	{
		return mover;
	}

	/// <summary>
	/// Resets the three pointers, then allocates exactly _Capacity lines of 84 bytes; zero returns
	/// false with an empty vector.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveLines(std.LineVector* lines, uint _Capacity)
	{
		*(int*)((byte*)lines + 12) = 0;
		*(int*)((byte*)lines + 16) = 0;
		*(int*)((byte*)lines + 20) = 0;
		if (_Capacity == 0U)
		{
			return false;
		}
		// 51130563 times 84 is 4294967292, so the byte size computed below fits in 32 bits.
		if (51130563U < _Capacity)
		{
			ThrowLineLengthError();
		}
		boost.kw* storage = AllocateLineArray((std.LineAllocator*)((byte*)lines + 8), _Capacity);
		*(int*)((byte*)lines + 12) = (int)storage;
		*(int*)((byte*)lines + 16) = (int)storage;
		*(int*)((byte*)lines + 20) = (int)_Capacity * 84 + (int)storage;
		return true;
	}

	/// <summary>
	/// Same back-pointer block pattern as AllocateAuxCont, for a line allocator.
	/// </summary>
	internal unsafe static std.LineContainer* AllocateLineCont(std.LineContainer* owner, std.LineAllocator* _Al)
	{
		void* memory = @new(4U);
		std._Aux_cont* auxCont;
		bool constructed = false;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)owner;
				auxCont = (std._Aux_cont*)memory;
			}
			else
			{
				auxCont = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(memory, memory);
			}
		}
		*(int*)owner = (int)auxCont;
		return owner;
	}

	internal unsafe static std.LineAllocator* ReturnLineAllocator(std.LineAllocator* allocator)
	{
		return allocator;
	}

	internal unsafe static std.LineAllocator* AssignLineAllocator(std.LineAllocator* allocator, std.LineAllocator* other)
	{
		return allocator;
	}

	internal unsafe static uint CountCoordData(std.CoordVector* coords)
	{
		// Capacity in 48-byte coords, unlike CountCoords, which returns the size.
		uint first = (uint)(*(int*)((byte*)coords + 12));
		int capacity;
		if (first == 0U)
		{
			capacity = 0;
		}
		else
		{
			capacity = (*(int*)((byte*)coords + 20) - (int)first) / 48;
		}
		return (uint)capacity;
	}

	/// <summary>
	/// The element pointer comes from offset 16, so this iterator sits after the last coord.
	/// </summary>
	internal unsafe static std.CoordIterator* BeginCoords(std.CoordVector* coords, std.CoordIterator* result)
	{
		FileHandle.CoordData* last = *(FileHandle.CoordData**)((byte*)coords + 16);
		*(int*)result = 0;
		if ((uint)(*(int*)((byte*)coords + 12)) > (uint)last)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)coords;
		*(int*)((byte*)result + 4) = (int)last;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveCoords(std.CoordVector* coords, uint _Capacity)
	{
		*(int*)((byte*)coords + 12) = 0;
		*(int*)((byte*)coords + 16) = 0;
		*(int*)((byte*)coords + 20) = 0;
		if (_Capacity == 0U)
		{
			return false;
		}
		// 89478485 times 48 is 4294967280, so the byte size computed below fits in 32 bits.
		if (89478485U < _Capacity)
		{
			ThrowCoordLengthError();
		}
		FileHandle.CoordData* storage = AllocateCoordArray((std.CoordAllocator*)((byte*)coords + 8), _Capacity);
		*(int*)((byte*)coords + 12) = (int)storage;
		*(int*)((byte*)coords + 16) = (int)storage;
		*(int*)((byte*)coords + 20) = (int)_Capacity * 48 + (int)storage;
		return true;
	}

	/// <summary>
	/// Same back-pointer block pattern as AllocateAuxCont, for a coord allocator.
	/// </summary>
	internal unsafe static std.CoordContainer* AllocateCoordCont(std.CoordContainer* owner, std.CoordAllocator* _Al)
	{
		void* memory = @new(4U);
		std._Aux_cont* auxCont;
		bool constructed = false;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)owner;
				auxCont = (std._Aux_cont*)memory;
			}
			else
			{
				auxCont = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(memory, memory);
			}
		}
		*(int*)owner = (int)auxCont;
		return owner;
	}

	internal unsafe static std.CoordAllocator* ReturnCoordAllocator(std.CoordAllocator* allocator)
	{
		return allocator;
	}

	internal unsafe static std.CoordAllocator* AssignCoordAllocator(std.CoordAllocator* allocator, std.CoordAllocator* other)
	{
		return allocator;
	}

	/// <summary>
	/// A nonzero byte at offset 16 returns true without calling IsEqual.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasFlagOrCompare(boost.ub* item)
	{
		if (*((byte*)item + 16) != 0)
		{
			return true;
		}
		return IsEqual((std.CheckedIterator*)item, (std.CheckedIterator*)((byte*)item + 8));
	}

	/// <summary>
	/// Copies the sub-object at byte 20 of source into result through AssignSwapHelper.
	/// </summary>
	internal unsafe static std.SwapHelper* CopyBasicStringAt(std.tj* source, std.SwapHelper* result)
	{
		AssignSwapHelper(result, (std.SwapHelper*)((byte*)source + 20));
		return result;
	}

	/// <summary>
	/// Returns result untouched; source is not read.
	/// </summary>
	internal unsafe static std.tk* ReturnTk(std.tj* source, std.tk* result)
	{
		return result;
	}

	internal unsafe static void FreeStorageF(std.ut* storage)
	{
		delete(*(void**)storage);
	}

	/// <summary>
	/// Checks that _Ptr lies between the vector's first and last, both inclusive, so an end
	/// position is accepted; a null _Pvector also fails the check.
	/// </summary>
	internal unsafe static std.kh* MakeIteratorAt(std.kh* iterator, std.ScratchBuffer* _Ptr, std._Container_base_aux* _Pvector)
	{
		*(int*)iterator = 0;
		if (_Pvector == null || (uint)(*(int*)((byte*)_Pvector + 12)) > (uint)_Ptr || (uint)_Ptr > (uint)(*(int*)((byte*)_Pvector + 16)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = *(int*)_Pvector;
		*(int*)((byte*)iterator + 4) = (int)_Ptr;
		return iterator;
	}

	/// <summary>
	/// Same range check and layout as MakeIteratorAt, filling a line iterator.
	/// </summary>
	internal unsafe static std.IteratorPair* ResetIteratorAt(std.IteratorPair* iterator, boost.kw* _Ptr, std._Container_base_aux* _Pvector)
	{
		*(int*)iterator = 0;
		if (_Pvector == null || (uint)(*(int*)((byte*)_Pvector + 12)) > (uint)_Ptr || (uint)_Ptr > (uint)(*(int*)((byte*)_Pvector + 16)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = *(int*)_Pvector;
		*(int*)((byte*)iterator + 4) = (int)_Ptr;
		return iterator;
	}

	/// <summary>
	/// Zeroes both words, leaving a pair that KeyPairsEqual rejects until it is reassigned.
	/// </summary>
	internal unsafe static std.KeyPair* ResetKeyPair(std.KeyPair* pair)
	{
		*(int*)pair = 0;
		*(int*)((byte*)pair + 4) = 0;
		return pair;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool KeyPairsEqual(std.KeyPair* left, std.KeyPair* _Right)
	{
		// Requires a shared nonzero container word, then compares the element words for equality.
		uint container = (uint)(*(int*)left);
		if (container == 0U || container != (uint)(*(int*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((byte*)left + 4) == *(int*)((byte*)_Right + 4);
	}

	/// <summary>
	/// Positioned at first; EndTi below is positioned at last.
	/// </summary>
	internal unsafe static std.TiIterator* BeginTi(std.TiVector* items, std.TiIterator* result)
	{
		boost.ub* first = *(boost.ub**)((byte*)items + 12);
		*(int*)result = 0;
		if ((uint)first > (uint)(*(int*)((byte*)items + 16)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)items;
		*(int*)((byte*)result + 4) = (int)first;
		return result;
	}

	internal unsafe static std.TiIterator* EndTi(std.TiVector* items, std.TiIterator* result)
	{
		boost.ub* last = *(boost.ub**)((byte*)items + 16);
		*(int*)result = 0;
		if ((uint)(*(int*)((byte*)items + 12)) > (uint)last)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)items;
		*(int*)((byte*)result + 4) = (int)last;
		return result;
	}

	internal unsafe static uint CountTi(std.TiVector* items)
	{
		// Number of items in use, the span over 20 bytes.
		return (uint)((*(int*)((byte*)items + 16) - *(int*)((byte*)items + 12)) / 20);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveTi(std.TiVector* items, uint _Capacity)
	{
		*(int*)((byte*)items + 12) = 0;
		*(int*)((byte*)items + 16) = 0;
		*(int*)((byte*)items + 20) = 0;
		if (_Capacity == 0U)
		{
			return false;
		}
		// 214748364 times 20 is 4294967280, so the byte size computed below fits in 32 bits.
		if (214748364U < _Capacity)
		{
			ThrowTiLengthError();
		}
		boost.ub* storage = AllocateTiArray((std.TiAllocator*)((byte*)items + 8), _Capacity);
		*(int*)((byte*)items + 12) = (int)storage;
		*(int*)((byte*)items + 16) = (int)storage;
		*(int*)((byte*)items + 20) = (int)_Capacity * 20 + (int)storage;
		return true;
	}

	/// <summary>
	/// Frees the storage if present, then nulls all three pointers so the vector reads as empty and
	/// a second call frees nothing.
	/// </summary>
	internal unsafe static void ClearTi(std.TiVector* items)
	{
		int first = *(int*)((byte*)items + 12);
		if (first != 0)
		{
			delete((void*)first);
		}
		*(int*)((byte*)items + 12) = 0;
		*(int*)((byte*)items + 16) = 0;
		*(int*)((byte*)items + 20) = 0;
	}

	/// <summary>
	/// Same back-pointer block pattern as AllocateAuxCont, for a Ti allocator.
	/// </summary>
	internal unsafe static std.TiContainer* AllocateTiCont(std.TiContainer* owner, std.TiAllocator* _Al)
	{
		void* memory = @new(4U);
		std._Aux_cont* auxCont;
		bool constructed = false;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)owner;
				auxCont = (std._Aux_cont*)memory;
			}
			else
			{
				auxCont = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(memory, memory);
			}
		}
		*(int*)owner = (int)auxCont;
		return owner;
	}

	internal unsafe static void FreeStorageG(std.uu* storage)
	{
		delete(*(void**)storage);
	}

	internal unsafe static std.TiAllocator* ReturnTiAllocator(std.TiAllocator* allocator)
	{
		return allocator;
	}

	internal unsafe static std.TiAllocator* AssignTiAllocator(std.TiAllocator* allocator, std.TiAllocator* other)
	{
		return allocator;
	}

	/// <summary>
	/// Both casts return the cache pointer reinterpreted, with no offset added.
	/// </summary>
	internal unsafe static boost.tv* CastToTv(boost.TokenIterator* cache)
	{
		return (boost.tv*)cache;
	}

	internal unsafe static boost.tv* CastToTvAlt(boost.TokenIterator* cache)
	{
		return (boost.tv*)cache;
	}

	/// <summary>
	/// These two helpers zero only the holder's first word.
	/// </summary>
	internal unsafe static std.uv* ResetUv(std.uv* holder)
	{
		*(int*)holder = 0;
		return holder;
	}

	internal unsafe static std.uw* ResetUw(std.uw* holder)
	{
		*(int*)holder = 0;
		return holder;
	}

	/// <summary>
	/// Both reinterpret the value storage in place; no bytes move.
	/// </summary>
	internal unsafe static std.ScratchBuffer* ReinterpretListValueStorage(std.ListValueStorage* _Val)
	{
		return (std.ScratchBuffer*)_Val;
	}

	internal unsafe static std.ScratchBuffer* ReinterpretMapValueStorage(std.MapValueStorage* _Val)
	{
		return (std.ScratchBuffer*)_Val;
	}

	/// <summary>
	/// Gives the distance in 4-byte elements; the byte difference is computed before the shift, so
	/// 40 bytes apart gives 10 and a negative difference rounds toward negative infinity.
	/// </summary>
	internal unsafe static int PairDistance(std.VectorIterator* left, std.VectorIterator* _Right)
	{
		uint container = (uint)(*(int*)left);
		if (container == 0U || container != (uint)(*(int*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((byte*)left + 4) - *(int*)((byte*)_Right + 4) >> 2;
	}

	/// <summary>
	/// Positioned at first, unlike BeginRecords, which is positioned at last.
	/// </summary>
	internal unsafe static std.RecordIterator* BeginBackbone(std.RecordVector* records, std.RecordIterator* result)
	{
		ELNBackboneData* first = *(ELNBackboneData**)((byte*)records + 12);
		*(int*)result = 0;
		if ((uint)first > (uint)(*(int*)((byte*)records + 16)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)records;
		*(int*)((byte*)result + 4) = (int)first;
		return result;
	}

	internal unsafe static uint BackboneMaxSize(std.RecordVector* records)
	{
		// Matches the limit ReserveRecords enforces.
		return 35791394U;
	}

	/// <summary>
	/// Same back-pointer block pattern as AllocateAuxCont.
	/// </summary>
	internal unsafe static std.lo* AllocateLoCont(std.lo* owner, std.RecordAllocator* _Al)
	{
		void* memory = @new(4U);
		std._Aux_cont* auxCont;
		bool constructed = false;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)owner;
				auxCont = (std._Aux_cont*)memory;
			}
			else
			{
				auxCont = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(memory, memory);
			}
		}
		*(int*)owner = (int)auxCont;
		return owner;
	}

	/// <summary>
	/// Positioned at first, the const counterpart of BeginEntries.
	/// </summary>
	internal unsafe static std.EntryConstIterator* BeginEntriesRef(std.EntryVector* entries, std.EntryConstIterator* result)
	{
		std.RecordVector* first = *(std.RecordVector**)((byte*)entries + 12);
		*(int*)result = 0;
		if ((uint)first > (uint)(*(int*)((byte*)entries + 16)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)entries;
		*(int*)((byte*)result + 4) = (int)first;
		return result;
	}

	internal unsafe static uint EntryMaxSize(std.EntryVector* entries)
	{
		// Matches the limit ReserveEntries enforces.
		return 178956970U;
	}

	/// <summary>
	/// Same back-pointer block pattern as AllocateAuxCont, for an entry allocator.
	/// </summary>
	internal unsafe static std.kg* AllocateKgCont(std.kg* owner, std.EntryAllocator* _Al)
	{
		void* memory = @new(4U);
		std._Aux_cont* auxCont;
		bool constructed = false;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)owner;
				auxCont = (std._Aux_cont*)memory;
			}
			else
			{
				auxCont = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(memory, memory);
			}
		}
		*(int*)owner = (int)auxCont;
		return owner;
	}

	internal unsafe static uint TripleMaxSize(std.TripleVector* triples)
	{
		// Matches the limit ReserveTriples enforces.
		return 153391689U;
	}

	/// <summary>
	/// Same back-pointer block pattern as AllocateAuxCont, for a triple allocator.
	/// </summary>
	internal unsafe static std.ki* AllocateKiCont(std.ki* owner, std.SetAllocator* _Al)
	{
		void* memory = @new(4U);
		std._Aux_cont* auxCont;
		bool constructed = false;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)owner;
				auxCont = (std._Aux_cont*)memory;
			}
			else
			{
				auxCont = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(memory, memory);
			}
		}
		*(int*)owner = (int)auxCont;
		return owner;
	}

	/// <summary>
	/// Positioned at first, the const counterpart of BeginPoints.
	/// </summary>
	internal unsafe static std.PointConstIterator* BeginPointsKv(std.PointVector* points, std.PointConstIterator* result)
	{
		Vector3d* first = *(Vector3d**)((byte*)points + 12);
		*(int*)result = 0;
		if ((uint)first > (uint)(*(int*)((byte*)points + 16)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)points;
		*(int*)((byte*)result + 4) = (int)first;
		return result;
	}

	internal unsafe static uint LineMaxSize(std.LineVector* lines)
	{
		// Matches the limit ReserveLines enforces.
		return 51130563U;
	}
}
