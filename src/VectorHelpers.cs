using System;
using std;

/// <summary>
/// The vector and string helpers of the module's std::vector instantiations: the length error and
/// allocate-n-elements patterns that every element type shares, and the clear,
/// copy and iterator helpers of each family.
/// </summary>
internal unsafe partial class Module1
{
	/// <summary>
	/// vector::_Xlen: the vector was asked for more elements than its allocator can address. It
	/// never returns.
	/// </summary>
	internal static void ThrowLengthError()
	{
		throw new InvalidOperationException("vector<T> too long");
	}

	internal static void ThrowIntLengthError() { ThrowLengthError(); }
	internal static void ThrowSpringDirectLengthError() { ThrowLengthError(); }
	internal static void ThrowRecordLengthError() { ThrowLengthError(); }
	internal static void ThrowEntryLengthError() { ThrowLengthError(); }
	internal static void ThrowTripleLengthError() { ThrowLengthError(); }
	internal static void ThrowLineLengthError() { ThrowLengthError(); }
	internal static void ThrowCoordLengthError() { ThrowLengthError(); }
	internal static void ThrowTiLengthError() { ThrowLengthError(); }

	/// <summary>
	/// allocator::allocate(n) for elements of elementSize bytes: a count whose byte size does not
	/// fit in 32 bits throws as bad_alloc does; the block comes from operator new, so delete frees it.
	/// </summary>
	private static void* AllocateElements(uint count, uint elementSize)
	{
		if (count != 0 && count > uint.MaxValue / elementSize)
		{
			throw new OutOfMemoryException();
		}
		return @new(count * elementSize);
	}

	internal static int* AllocateIntArray(NoOpCopier* allocator, uint count) { return (int*)AllocateElements(count, 4); }
	internal static SpringDirect** AllocateSpringDirectArray(TrivialTraits* allocator, uint count) { return (SpringDirect**)AllocateElements(count, 4); }
	internal static double* AllocateDoubles(ComparableHandle* allocator, uint count) { return (double*)AllocateElements(count, 8); }
	internal static Vector3d* AllocatePoints(std.Allocator* allocator, uint count) { return (Vector3d*)AllocateElements(count, 12); }
	internal static ScratchBuffer* AllocateTripleArray(SetAllocator* allocator, uint count) { return (ScratchBuffer*)AllocateElements(count, 28); }
	internal static ELNBackboneData* AllocateRecordArray(RecordAllocator* allocator, uint count) { return (ELNBackboneData*)AllocateElements(count, 120); }
	internal static RecordVector* AllocateEntryArray(EntryAllocator* allocator, uint count) { return (RecordVector*)AllocateElements(count, 24); }
	internal static boost.kw* AllocateLineArray(LineAllocator* allocator, uint count) { return (boost.kw*)AllocateElements(count, 84); }
	internal static FileHandle.CoordData* AllocateCoordArray(CoordAllocator* allocator, uint count) { return (FileHandle.CoordData*)AllocateElements(count, 48); }
	internal static boost.ub* AllocateTiArray(TiAllocator* allocator, uint count) { return (boost.ub*)AllocateElements(count, 20); }

	/// <summary>
	/// vector::clear for elements that need no destruction: last moves back to first and the
	/// storage is kept.
	/// </summary>
	private static void ClearElements(void* vector)
	{
		*(int*)((byte*)vector + 16) = *(int*)((byte*)vector + 12);
	}

	internal static void TidyDoubles(DoubleVector* vector) { ClearElements(vector); }
	internal static void TidyPoints(PointVector* vector) { ClearElements(vector); }
	internal static void TidyAtoms(CopyHelper* vector) { ClearElements(vector); }
	internal static void TidyDistances(DistanceVector* vector) { ClearElements(vector); }
	internal static void TidyFloats(FloatVector* vector) { ClearElements(vector); }

	/// <summary>
	/// vector&lt;string&gt;::clear: each string is destroyed, then last moves back to first.
	/// </summary>
	internal static void TidyLines(TripleVector* vector)
	{
		for (byte* line = *(byte**)((byte*)vector + 12); line != *(byte**)((byte*)vector + 16); line += 28)
		{
			DestroyString((ScratchBuffer*)line);
		}
		ClearElements(vector);
	}

	/// <summary>
	/// Copies the elements of elementSize bytes in [first, last) to dest, over live elements or
	/// into raw slots alike (they are plain data), and returns the end of the copy.
	/// </summary>
	private static void* CopyElements(void* first, void* last, void* dest, int elementSize)
	{
		int byteCount = (int)((byte*)last - (byte*)first) / elementSize * elementSize;
		if (byteCount > 0)
		{
			memmove_s(dest, (uint)byteCount, first, (uint)byteCount);
		}
		return (byte*)dest + byteCount;
	}

	internal static Vector3d* CopyPoints(Vector3d* first, Vector3d* last, Vector3d* dest) { return (Vector3d*)CopyElements(first, last, dest, 12); }
	internal static Vector3d* UninitializedCopyPoints(PointVector* vector, Vector3d* first, Vector3d* last, Vector3d* dest) { return (Vector3d*)CopyElements(first, last, dest, 12); }

	/// <summary>
	/// Assigns each string of [first, last) to the live string at dest onwards: the old text is
	/// destroyed and a copy constructed in its place. Returns the end of the copy.
	/// </summary>
	internal static ScratchBuffer* CopyLines(ScratchBuffer* first, ScratchBuffer* last, ScratchBuffer* dest)
	{
		for (; first != last; first = (ScratchBuffer*)((byte*)first + 28), dest = (ScratchBuffer*)((byte*)dest + 28))
		{
			DestroyString(dest);
			CopyConstructString(dest, first);
		}
		return dest;
	}

	/// <summary>
	/// Copy-constructs the strings of [first, last) into the raw slots from dest on and returns the
	/// new last. If a copy throws, the strings already built are destroyed before it goes on.
	/// </summary>
	internal static ScratchBuffer* UninitializedCopyLines(TripleVector* vector, ScratchBuffer* first, ScratchBuffer* last, ScratchBuffer* dest)
	{
		byte* next = (byte*)dest;
		try
		{
			for (; first != last; first = (ScratchBuffer*)((byte*)first + 28), next += 28)
			{
				CopyConstructString((ScratchBuffer*)next, first);
			}
		}
		catch
		{
			for (byte* built = (byte*)dest; built != next; built += 28)
			{
				DestroyString((ScratchBuffer*)built);
			}
			throw;
		}
		return (ScratchBuffer*)next;
	}

	/// <summary>
	/// The destructor of the int vector in a CoordData: the storage, then the proxy block.
	/// </summary>
	internal static void DestroyIntVector(IntVector* vector)
	{
		FreeIntVectorBuffer(vector);
		FreeFiNode((FiNode*)vector);
	}

	/// <summary>
	/// vector&lt;double&gt;::swap (the swap-move of std::swap and of the backward-copy loops). The
	/// proxies trade places and their blocks are swapped too, so each points at its new owner;
	/// then first, last and end are exchanged. The allocators are always equal.
	/// </summary>
	internal static void SwapDoubleVectors(DoubleVector* left, DoubleVector* right)
	{
		if (left != right)
		{
			SwapAuxContPointers((_Aux_cont**)left, (_Aux_cont**)right);
			SwapAuxContPointers(*(_Aux_cont***)left, *(_Aux_cont***)right);
			for (int offset = 12; offset <= 20; offset += 4)
			{
				SwapDoublePointers((double**)((byte*)left + offset), (double**)((byte*)right + offset));
			}
		}
	}

	/// <summary>
	/// The copy constructor of vector&lt;Atom*&gt; on raw memory: a new proxy, then storage for
	/// exactly the source's size, which is copied in.
	/// </summary>
	internal static CopyHelper* CopyConstructAtomVector(CopyHelper* dest, CopyHelper* src)
	{
		AllocateFiNode((FiNode*)dest, (NoOpCopier*)((byte*)dest + 8));
		if (AllocateIntVectorStorage((IntVector*)dest, (uint)((*(int*)((byte*)src + 16) - *(int*)((byte*)src + 12)) >> 2)))
		{
			*(int*)((byte*)dest + 16) = (int)CopyRangeInVector(dest, *(Atom***)((byte*)src + 12), *(Atom***)((byte*)src + 16), *(Atom***)((byte*)dest + 12));
		}
		return dest;
	}

	/// <summary>
	/// operator= of vector&lt;ELNBackboneData&gt;, whose 120-byte records are plain data: an empty
	/// source clears; a source that fits the capacity is copied over the front; otherwise the old
	/// block is freed and exactly the source's count reserved and filled.
	/// </summary>
	internal static RecordVector* AssignRecordVector(RecordVector* dest, RecordVector* src)
	{
		if (dest != src)
		{
			uint count = CountRecords(src);
			if (count == 0)
			{
				ClearElements(dest);
			}
			else if (count <= RecordCapacity(dest))
			{
				*(int*)((byte*)dest + 16) = (int)CopyElements(*(void**)((byte*)src + 12), *(void**)((byte*)src + 16), *(void**)((byte*)dest + 12), 120);
			}
			else
			{
				delete(*(void**)((byte*)dest + 12));
				if (ReserveRecords(dest, count))
				{
					*(int*)((byte*)dest + 16) = (int)CopyElements(*(void**)((byte*)src + 12), *(void**)((byte*)src + 16), *(void**)((byte*)dest + 12), 120);
				}
			}
		}
		return dest;
	}

	/// <summary>
	/// Checked vector const_iterator += offset for elements of elementSize bytes: the iterator needs
	/// a container (word 0, the proxy, whose block points at the vector), and the new position must
	/// lie within [first, last] of that vector.
	/// </summary>
	private static void* AdvanceIterator(void* iterator, int offset, int elementSize)
	{
		byte* proxy = *(byte**)iterator;
		if (proxy == null)
		{
			_invalid_parameter_noinfo();
		}
		byte* vector = *(byte**)proxy;
		uint position = (uint)(*(int*)((byte*)iterator + 4) + offset * elementSize);
		if (position < *(uint*)(vector + 12) || position > *(uint*)(vector + 16))
		{
			_invalid_parameter_noinfo();
		}
		*(uint*)((byte*)iterator + 4) = position;
		return iterator;
	}

	internal static VectorBase* AdvanceVectorIterator(VectorBase* iterator, int offset) { return (VectorBase*)AdvanceIterator(iterator, offset, 24); }
	internal static ListCursor* AdvanceCursor(ListCursor* iterator, int offset) { return (ListCursor*)AdvanceIterator(iterator, offset, 44); }
	internal static DoubleConstIterator* AdvanceDoubleConstIterator(DoubleConstIterator* iterator, int offset) { return (DoubleConstIterator*)AdvanceIterator(iterator, offset, 8); }

	/// <summary>
	/// The _Tree::operator= that the assignments of FinderState and RangeState share: read as a
	/// set&lt;char&gt; (32 bytes: head node at +24, size at +28; 16-byte nodes with left @0,
	/// parent @4, right @8, the char @12, colour @13, isnil @14). The old nodes are freed and the
	/// right tree is copied as the maps' assignments copy theirs (CopyTree).
	/// </summary>
	internal static StateBase* AssignShared(StateBase* left, StateBase* right)
	{
		if (left != right)
		{
			EraseCharNodes(*(byte**)(*(byte**)((byte*)left + 24) + 4));
			CopyTree((byte*)left, (byte*)right, 16, 14, &CopyCharValue);
		}
		return left;
	}

	private static void CopyCharValue(byte* value, byte* source)
	{
		*value = *source;
	}

	private static void EraseCharNodes(byte* node)
	{
		while (node[14] == 0)
		{
			EraseCharNodes(*(byte**)(node + 8));
			byte* next = *(byte**)node;
			delete(node);
			node = next;
		}
	}

	/// <summary>
	/// boost char_separator&lt;char&gt;::operator()(next, end, tok) on the separator's layout:
	/// kept delimiters @0 and dropped delimiters @28 (strings), use_ispunct @56, use_isspace @57,
	/// empty_tokens @60 (0 drops empty tokens, else keeps them), output_done @64. It finds the
	/// next token of [next, end), moves next past it and writes it to tok; false means no token is
	/// left (and tok is empty).
	/// </summary>
	internal static bool FindNextToken(boost.CharSeparator* separator, StringIterator* next, StringIterator end, ScratchBuffer* token)
	{
		byte* f = (byte*)separator;
		sbyte* p = *(sbyte**)((byte*)next + 4);
		sbyte* stop = *(sbyte**)((byte*)&end + 4);
		bool found = true;
		sbyte* start;
		if (*(int*)(f + 60) == 0)
		{
			while (p != stop && IsSeparator(f, 28, *p))
			{
				p++;
			}
			start = p;
			if (p == stop)
			{
				found = false;
			}
			else if (IsSeparator(f, 0, *p))
			{
				p++;
			}
			else
			{
				p = SkipToken(f, p, stop);
			}
		}
		else
		{
			// Keep mode: every dropped delimiter ends a token, so two in a row (or one at either
			// end) give an empty token; output_done says whether the token before p was given.
			start = p;
			if (p == stop)
			{
				found = f[64] == 0;
				f[64] = 1;
			}
			else if (IsSeparator(f, 0, *p))
			{
				if (f[64] != 0)
				{
					p++;
				}
				f[64] = (byte)(f[64] ^ 1);
			}
			else if (f[64] == 0 && IsSeparator(f, 28, *p))
			{
				f[64] = 1;
			}
			else
			{
				if (IsSeparator(f, 28, *p))
				{
					start = ++p;
				}
				p = SkipToken(f, p, stop);
				f[64] = 1;
			}
		}
		*(sbyte**)((byte*)next + 4) = p;
		AssignText(token, start, found ? p : start);
		return found;
	}

	/// <summary>
	/// Whether c is in the separator's delimiter string at offset (0 kept, 28 dropped); an empty
	/// string falls back to ispunct (kept) or isspace (dropped) of the C locale, if enabled.
	/// </summary>
	private static bool IsSeparator(byte* separator, int offset, sbyte c)
	{
		ScratchBuffer* set = (ScratchBuffer*)(separator + offset);
		uint length = GetStringLength(set);
		if (length == 0)
		{
			if (offset == 0)
			{
				return separator[56] != 0 && c > ' ' && c < 127 && !char.IsLetterOrDigit((char)c);
			}
			return separator[57] != 0 && (c == ' ' || (c >= 9 && c <= 13));
		}
		sbyte* text = GetBufferText(set);
		for (uint i = 0; i < length; i++)
		{
			if (text[i] == c)
			{
				return true;
			}
		}
		return false;
	}

	private static sbyte* SkipToken(byte* separator, sbyte* p, sbyte* stop)
	{
		while (p != stop && !IsSeparator(separator, 28, *p) && !IsSeparator(separator, 0, *p))
		{
			p++;
		}
		return p;
	}

	/// <summary>
	/// tok.assign(first, last), through the imported operator=(const char*) on a NUL-terminated
	/// copy of the range.
	/// </summary>
	private static void AssignText(ScratchBuffer* token, sbyte* first, sbyte* last)
	{
		int length = (int)(last - first);
		sbyte* text = (sbyte*)@new((uint)length + 1);
		for (int i = 0; i < length; i++)
		{
			text[i] = first[i];
		}
		text[length] = 0;
		AssignCString(token, text);
		delete(text);
	}
}
