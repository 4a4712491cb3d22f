using System;
using std;

/// <summary>
/// The vector and string helpers of the module's std::vector instantiations whose bodies were
/// missing: the length error and allocate-n-elements patterns that every element type shares,
/// and the clear, copy and iterator helpers of each family.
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
	internal static void ecb() { ThrowLengthError(); }
	internal static void ecg() { ThrowLengthError(); }
	internal static void ecm() { ThrowLengthError(); }
	internal static void ecr() { ThrowLengthError(); }
	internal static void ecx() { ThrowLengthError(); }
	internal static void edx() { ThrowLengthError(); }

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
	internal static ScratchBuffer* ebr(SetAllocator* allocator, uint count) { return (ScratchBuffer*)AllocateElements(count, 28); }
	internal static ELNBackboneData* ecd(RecordAllocator* allocator, uint count) { return (ELNBackboneData*)AllocateElements(count, 120); }
	internal static RecordVector* eci(EntryAllocator* allocator, uint count) { return (RecordVector*)AllocateElements(count, 24); }
	internal static boost.kw* ect(LineAllocator* allocator, uint count) { return (boost.kw*)AllocateElements(count, 84); }
	internal static FileHandle.CoordData* ecz(CoordAllocator* allocator, uint count) { return (FileHandle.CoordData*)AllocateElements(count, 48); }
	internal static boost.ub* eea(TiAllocator* allocator, uint count) { return (boost.ub*)AllocateElements(count, 20); }

	// Issue #4 (native vectors and strings) fills these.
	internal static void djf(DoubleVector* vector) { throw new NotImplementedException("issue #4"); }
	internal static void eag(PointVector* vector) { throw new NotImplementedException("issue #4"); }
	internal static void fot(CopyHelper* vector) { throw new NotImplementedException("issue #4"); }
	internal static void TidyDistances(DistanceVector* vector) { throw new NotImplementedException("issue #4"); }
	internal static void TidyFloats(FloatVector* vector) { throw new NotImplementedException("issue #4"); }
	internal static void TidyLines(TripleVector* vector) { throw new NotImplementedException("issue #4"); }
	internal static Vector3d* eia(Vector3d* first, Vector3d* last, Vector3d* dest) { throw new NotImplementedException("issue #4"); }
	internal static Vector3d* eib(PointVector* vector, Vector3d* first, Vector3d* last, Vector3d* dest) { throw new NotImplementedException("issue #4"); }
	internal static DistanceInfo* CopyDistances(DistanceInfo* first, DistanceInfo* last, DistanceInfo* dest) { throw new NotImplementedException("issue #4"); }
	internal static float* CopyFloats(float* first, float* last, float* dest) { throw new NotImplementedException("issue #4"); }
	internal static ScratchBuffer* CopyLines(ScratchBuffer* first, ScratchBuffer* last, ScratchBuffer* dest) { throw new NotImplementedException("issue #4"); }
	internal static DistanceInfo* UninitializedCopyDistances(DistanceVector* vector, DistanceInfo* first, DistanceInfo* last, DistanceInfo* dest) { throw new NotImplementedException("issue #4"); }
	internal static float* UninitializedCopyFloats(FloatVector* vector, float* first, float* last, float* dest) { throw new NotImplementedException("issue #4"); }
	internal static ScratchBuffer* UninitializedCopyLines(TripleVector* vector, ScratchBuffer* first, ScratchBuffer* last, ScratchBuffer* dest) { throw new NotImplementedException("issue #4"); }
	internal static void DestroyIntVector(IntVector* vector) { throw new NotImplementedException("issue #4"); }
	internal static void djq(DoubleVector* left, DoubleVector* right) { throw new NotImplementedException("issue #4"); }
	internal static CopyHelper* cdl(CopyHelper* dest, CopyHelper* src) { throw new NotImplementedException("issue #4"); }
	internal static RecordVector* eob(RecordVector* dest, RecordVector* src) { throw new NotImplementedException("issue #4"); }
	internal static VectorBase* dis(VectorBase* iterator, int offset) { throw new NotImplementedException("issue #4"); }
	internal static ListCursor* AdvanceCursor(ListCursor* iterator, int offset) { throw new NotImplementedException("issue #4"); }
	internal static DoubleConstIterator* AdvanceDoubleConstIterator(DoubleConstIterator* iterator, int offset) { throw new NotImplementedException("issue #4"); }
	internal static StateBase* AssignShared(StateBase* left, StateBase* right) { throw new NotImplementedException("issue #4"); }
	internal static bool cmr(dj* left, dj* right) { throw new NotImplementedException("issue #4"); }
	internal static bool ejt(boost.lm* separator, dj* next, dj end, ScratchBuffer* token) { throw new NotImplementedException("issue #4"); }
}
