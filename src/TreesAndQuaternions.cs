/*
 * Gives typed access to raw native memory through fixed byte offsets: flags, counts and settings
 * of an elastic network model and a super atom, 4x4 float transforms, double-precision
 * quaternions, and helpers for a tree-based map and for vectors of 24-byte double-vector elements.
 * Most functions take a raw pointer and read or write at a constant offset, so each offset must
 * match the native layout the caller allocated. Pointers are stored and read as 4-byte ints, which
 * ties the layout to 32-bit addresses. Iterators are two words, the owning container's first word
 * and a position, and the vector helpers send mismatched or out-of-range iterators to
 * _invalid_parameter_noinfo. The quaternion routines share one layout: w at +8, z at +16, y at +24
 * and x at +32, with a 16-double matrix following at +40.
 */
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using std;

internal unsafe partial class Module1
{
	/// <summary>
	/// Writes the state word at offset 4, the same word GetAtomState reads.
	/// </summary>
	internal static void SetAtomState(SuperAtom* atom, int state)
	{
		*(int*)((byte*)atom + 4) = state;
	}

	internal static int GetAtomState(SuperAtom* atom)
	{
		return *(int*)((byte*)atom + 4);
	}

	internal static void SetAtomScale(SuperAtom* atom, float currentScale)
	{
		*(float*)((byte*)atom + 8544) = currentScale;
	}

	/// <summary>
	/// Writes into an array of ints that starts at offset 36, four bytes per slot, so index 0 lands
	/// at +36 and index 3 at +48; the index is used as given.
	/// </summary>
	internal static void SetAtomSlotValue(SuperAtom* atom, int index, int val)
	{
		*(int*)((byte*)atom + 36 + index * 4) = val;
	}

	/// <summary>
	/// Any nonzero byte at offset 328 counts as true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsBoundaryEnabled(ElasticNetworkModel* model)
	{
		return *((byte*)model + 328) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsFrozen(ElasticNetworkModel* model)
	{
		return *((byte*)model + 936) != 0;
	}

	internal static int GetNodeCount(ElasticNetworkModel* model)
	{
		return *(int*)((byte*)model + 324);
	}

	internal static int GetEdgeCount(ElasticNetworkModel* model)
	{
		return *(int*)((byte*)model + 828);
	}

	internal static void SetHighlighted(ElasticNetworkModel* model, [MarshalAs(UnmanagedType.U1)] bool newState)
	{
		*(bool*)((byte*)model + 1380) = newState;
	}

	internal static void SetDirty(ElasticNetworkModel* model, [MarshalAs(UnmanagedType.U1)] bool newState)
	{
		*(bool*)((byte*)model + 992) = newState;
	}

	internal static void SetVisible(ElasticNetworkModel* model, [MarshalAs(UnmanagedType.U1)] bool newState)
	{
		*(bool*)((byte*)model + 1080) = newState;
	}

	/// <summary>
	/// The int at offset 988 is turned back into a GCHandle, and setting Target changes which Label
	/// the model refers to without replacing the handle, so the handle must already be allocated.
	/// </summary>
	internal static void SetContactInfoLabel(ElasticNetworkModel* model, System.Windows.Forms.Label newCurrentELNContactInfo)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)((byte*)model + 988));
		handle.Target = newCurrentELNContactInfo;
	}

	/// <summary>
	/// Shares byte 833 with IsActive, so IsActive reads back whatever was set here.
	/// </summary>
	internal static void SetActive(ElasticNetworkModel* model, [MarshalAs(UnmanagedType.U1)] bool newState)
	{
		*(bool*)((byte*)model + 833) = newState;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsActive(ElasticNetworkModel* model)
	{
		return *((byte*)model + 833) != 0;
	}

	internal static int GetModeCount(ElasticNetworkModel* model)
	{
		return *(int*)((byte*)model + 1088);
	}

	internal static double GetTolerance(ElasticNetworkModel* model)
	{
		return *(double*)((byte*)model + 1200);
	}

	internal static int GetPointCount(ElasticNetworkModel* model)
	{
		return *(int*)((byte*)model + 640);
	}

	/// <summary>
	/// Stores Rc unchanged at offset 320; GetCutoffRadius divides the stored value by 10 when
	/// reading it.
	/// </summary>
	internal static void SetCutoffRadius(ElasticNetworkModel* model, float Rc)
	{
		*(float*)((byte*)model + 320) = Rc;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsConverged(ElasticNetworkModel* model)
	{
		return *((byte*)model + 1229) != 0;
	}

	/// <summary>
	/// Example: after SetCutoffRadius(model, 80f) this returns 8.
	/// </summary>
	internal static float GetCutoffRadius(ElasticNetworkModel* model)
	{
		return *(float*)((byte*)model + 320) / 10f;
	}

	internal static void SetEnabled(ElasticNetworkModel* model, [MarshalAs(UnmanagedType.U1)] bool state)
	{
		*(bool*)((byte*)model + 316) = state;
	}

	/// <summary>
	/// Reads the same int at offset 640 as GetPointCount, so both return the same number.
	/// </summary>
	internal static int GetPointCapacity(ElasticNetworkModel* model)
	{
		return *(int*)((byte*)model + 640);
	}

	/// <summary>
	/// Byte 509 blocks the change: when it is nonzero nothing is written and false comes back;
	/// otherwise byte 508 takes newState and true is returned.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TrySetPending(ElasticNetworkModel* model, [MarshalAs(UnmanagedType.U1)] bool newState)
	{
		if (*((byte*)model + 509) != 0)
		{
			return false;
		}
		*(bool*)((byte*)model + 508) = newState;
		return true;
	}

	/// <summary>
	/// Ignores param and always returns 0.
	/// </summary>
	internal static uint processGrid(void* param)
	{
		return 0u;
	}

	/// <summary>
	/// Reads a GCHandle from the first word of pinned, points it at t, and returns the same pointer
	/// so calls can chain.
	/// </summary>
	[DebuggerStepThrough]
	internal static PinnedHandle* SetHandleTarget(PinnedHandle* pinned, System.Windows.Forms.Label t)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)pinned);
		handle.Target = t;
		return pinned;
	}

	/// <summary>
	/// Computes C = A·B for 4x4 affine transforms stored as 16 floats, with the translation in
	/// elements 12 to 14. Only the upper 3x3 block and the translation of each input are read, and
	/// C's bottom row is forced to 0, 0, 0, 1. Sums are formed in double and rounded to float. C
	/// must not share memory with A or B, since C[0] is written before A[0] and B[0] are read
	/// again.
	/// </summary>
	internal static void MultiplyTransforms(float* A, float* B, float* C)
	{
		*C = (float)((double)*A * *B + (double)A[4] * B[1] + (double)A[8] * B[2]);
		C[1] = (float)((double)A[5] * B[1] + (double)A[1] * *B + (double)B[2] * A[9]);
		C[2] = (float)((double)A[6] * B[1] + (double)A[2] * *B + (double)B[2] * A[10]);
		C[3] = 0f;
		C[4] = (float)((double)B[5] * A[4] + (double)*A * B[4] + (double)B[6] * A[8]);
		C[5] = (float)((double)A[1] * B[4] + (double)B[5] * A[5] + (double)B[6] * A[9]);
		C[6] = (float)((double)A[2] * B[4] + (double)B[5] * A[6] + (double)B[6] * A[10]);
		C[7] = 0f;
		C[8] = (float)((double)B[9] * A[4] + (double)B[8] * *A + (double)A[8] * B[10]);
		C[9] = (float)((double)A[1] * B[8] + (double)B[9] * A[5] + (double)A[9] * B[10]);
		C[10] = (float)((double)A[2] * B[8] + (double)B[9] * A[6] + (double)A[10] * B[10]);
		C[11] = 0f;
		// The translation is A's rotation applied to B's translation, plus A's own translation.
		C[12] = (float)((double)B[13] * A[4] + (double)B[12] * *A + (double)B[14] * A[8] + A[12]);
		C[13] = (float)((double)A[1] * B[12] + (double)B[13] * A[5] + (double)B[14] * A[9] + A[13]);
		C[14] = (float)((double)A[2] * B[12] + (double)B[13] * A[6] + (double)B[14] * A[10] + A[14]);
		C[15] = 1f;
	}

	/// <summary>
	/// Maps a point back through a rigid transform: it subtracts the translation (elements 12 to
	/// 14) and multiplies by the transpose of the 3x3 rotation. That equals the inverse only when
	/// the rotation is orthonormal. Example: identity rotation with translation (1,2,3) sends point
	/// (1,2,3) to (0,0,0).
	/// </summary>
	internal static void TransformPointInverse(float* point, float* matrix, float* newP)
	{
		float m0 = *matrix;
		float m1 = matrix[1];
		float m2 = matrix[2];
		float m4 = matrix[4];
		float m5 = matrix[5];
		float m6 = matrix[6];
		float m8 = matrix[8];
		float m9 = matrix[9];
		float m10 = matrix[10];
		float m12 = matrix[12];
		float m13 = matrix[13];
		float m14 = matrix[14];
		float negatedZ = -m14;
		*newP = (float)((double)negatedZ * m2 - ((double)m13 * m1 + (double)m12 * m0) + ((double)*point * m0 + (double)m1 * point[1] + (double)point[2] * m2));
		newP[1] = (float)((double)negatedZ * m6 - ((double)m13 * m5 + (double)m12 * m4) + ((double)*point * m4 + (double)m5 * point[1] + (double)point[2] * m6));
		newP[2] = (float)((double)negatedZ * m10 - ((double)m13 * m9 + (double)m12 * m8) + ((double)*point * m8 + (double)m9 * point[1] + (double)point[2] * m10));
	}

	/// <summary>
	/// Orders keys by StringLessThan alone; the comparer argument is not consulted.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool CompareKeys(KeyComparer* comparer, ScratchBuffer* _Left, ScratchBuffer* _Right)
	{
		return StringLessThan(_Left, _Right);
	}

	/// <summary>
	/// The key sits 12 bytes into a tree node, at the same address GetNodeValuePointer returns, so
	/// the key is the leading part of the stored value.
	/// </summary>
	internal static ScratchBuffer* GetNodeKeyValue(Tree._Node* _Pnode)
	{
		return (ScratchBuffer*)((byte*)_Pnode + 12);
	}

	/// <summary>
	/// Builds an iterator from the node that LowerBoundNode finds for the key, then writes the
	/// container's first word as the iterator's owner. The result is the lower bound, so callers
	/// compare keys themselves to detect a miss.
	/// </summary>
	internal static ListContainer2.iterator* FindIterator(ListContainer2* container, ListContainer2.iterator* result, ScratchBuffer* _Keyval)
	{
		Tree._Node* node = LowerBoundNode(container, _Keyval);
		*(int*)result = 0;
		*(int*)((byte*)result + 4) = (int)node;
		if (container == null)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)container;
		return result;
	}

	internal static Allocator* GetAllocator(Allocator* allocator)
	{
		return allocator;
	}

	/// <summary>
	/// Moves the iterator one step back through StepConstIteratorBackward and returns the same
	/// pointer.
	/// </summary>
	internal static ListContainer2.iterator* ValidateIterator(ListContainer2.iterator* iterator)
	{
		StepConstIteratorBackward((ListContainer2.const_iterator*)iterator);
		return iterator;
	}

	internal static NodeValue* GetNodeValuePointer(Tree._Node* _Pnode)
	{
		return (NodeValue*)((byte*)_Pnode + 12);
	}

	/// <summary>
	/// The element count is the int at offset 28 of the container.
	/// </summary>
	internal static uint GetMapSize(ListContainer2* container)
	{
		return (uint)*(int*)((byte*)container + 28);
	}

	internal static ScratchBuffer* ToKeyValue(NodeValue* _Val)
	{
		return (ScratchBuffer*)_Val;
	}

	[SpecialName]
	internal static Allocator* AssignAllocator(Allocator* allocator, Allocator* other)
	{
		return allocator;
	}

	/// <summary>
	/// Both words are zeroed: no owning container and no node.
	/// </summary>
	internal static ListContainer2.const_iterator* InitConstIterator(ListContainer2.const_iterator* iterator)
	{
		*(int*)iterator = 0;
		*(int*)((byte*)iterator + 4) = 0;
		return iterator;
	}

	/// <summary>
	/// Steps the iterator one position forward in place.
	/// </summary>
	internal static ListContainer2.const_iterator* CheckConstIterator(ListContainer2.const_iterator* iterator)
	{
		StepConstIteratorForward(iterator);
		return iterator;
	}

	/// <summary>
	/// Returns a fixed limit whatever the container holds.
	/// </summary>
	internal static uint GetMaxSize(ListContainer2* container)
	{
		return 107374182u;
	}

	internal static ListContainer2.iterator* CheckIterator(ListContainer2.iterator* iterator)
	{
		StepConstIteratorForward((ListContainer2.const_iterator*)iterator);
		return iterator;
	}

	/// <summary>
	/// Allocates a 4-byte helper block that points back at the tree and stores the block's address
	/// in the tree's first word. If the block comes back null, the tree gets a null helper. The
	/// finally block frees the allocation only when the try body did not finish.
	/// </summary>
	internal static Tree* AllocateTree(Tree* tree, KeyComparer* _Parg, Allocator* _Al)
	{
		void* block = @new(4u);
		std._Aux_cont* auxiliary = null;
		bool constructed = false;
		try
		{
			if (block != null)
			{
				*(int*)block = (int)tree;
				auxiliary = (std._Aux_cont*)block;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(block, block);
			}
		}
		*(int*)tree = (int)auxiliary;
		return tree;
	}

	internal static uint GetAllocatorMaxSize(Allocator* allocator)
	{
		return 107374182u;
	}

	/// <summary>
	/// Copies the node pointer only when the destination is non-null; a null destination is
	/// skipped.
	/// </summary>
	internal static void AssignNodePointer(TreeRoot* root, Tree._Node** _Ptr, Tree._Node** _Val)
	{
		if (_Ptr != null)
		{
			*(int*)_Ptr = *(int*)_Val;
		}
	}

	/// <summary>
	/// Same pattern as AllocateTree, with the holder as owner; the comparer and allocator arguments
	/// are not read.
	/// </summary>
	internal static NodeHolder* AllocateNodeHolder(NodeHolder* holder, KeyComparer _Parg, Allocator* _Al)
	{
		void* block = @new(4u);
		std._Aux_cont* auxiliary = null;
		bool constructed = false;
		try
		{
			if (block != null)
			{
				*(int*)block = (int)holder;
				auxiliary = (std._Aux_cont*)block;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(block, block);
			}
		}
		*(int*)holder = (int)auxiliary;
		return holder;
	}

	/// <summary>
	/// Same pattern again, with the block holder as owner.
	/// </summary>
	internal static BlockHolder* AllocateBlockHolder(BlockHolder* holder, Allocator* _Al)
	{
		void* block = @new(4u);
		std._Aux_cont* auxiliary = null;
		bool constructed = false;
		try
		{
			if (block != null)
			{
				*(int*)block = (int)holder;
				auxiliary = (std._Aux_cont*)block;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(block, block);
			}
		}
		*(int*)holder = (int)auxiliary;
		return holder;
	}

	internal static TreeRoot* InitTreeRoot(TreeRoot* root, Allocator* allocator)
	{
		return root;
	}

	internal static HeadPointer* InitHeadPointer(HeadPointer* head, Allocator* allocator)
	{
		return head;
	}

	internal static void SetNodePointer(Tree._Node** _Ptr, Tree._Node** _Val)
	{
		if (_Ptr != null)
		{
			*(int*)_Ptr = *(int*)_Val;
		}
	}

	internal static AllocatorAdapter* InitHandle(AllocatorAdapter* adapter, Allocator* allocator)
	{
		return adapter;
	}

	/// <summary>
	/// Builds a rotation of the given degrees about axis (x, y, z): w = cos(θ/2), and x, y, z are
	/// the axis scaled by sin(θ/2). The axis is used as given, so the quaternion has unit length
	/// only for a unit axis. Example: axis (0,0,1) at 180 degrees gives w ≈ 0 and z = 1.
	/// </summary>
	internal static void SetFromAxisAngle(Quaternion* quaternion, double x, double y, double z, double degrees)
	{
		double radians = degrees / 180.0 * Math.PI;
		double halfAngle = radians * 0.5;
		double sinHalf = Math.Sin(halfAngle);
		*(double*)((byte*)quaternion + 8L) = Math.Cos(halfAngle);
		*(double*)((byte*)quaternion + 32L) = sinHalf * x;
		*(double*)((byte*)quaternion + 24L) = sinHalf * y;
		*(double*)((byte*)quaternion + 16L) = sinHalf * z;
	}

	internal static void SetFromMatrix(Quaternion* quaternion, double* pMatrix)
	{
		// Diagonal elements are 0, 5 and 10 of the 16-element layout; for a rotation matrix this
		// trace plus one equals 4w².
		double trace = *pMatrix + *(pMatrix + 5) + *(pMatrix + 10) + 1.0;
		// Above the small threshold, w is found first. Near a half turn w is tiny and dividing by
		// it loses precision, so the later branches start from the largest diagonal element
		// instead. Example: the identity gives trace 4, scale 0.25, w = 1 and x = y = z = 0.
		if (trace > 0.0001)
		{
			// The square root is taken in float precision because of the casts.
			double scale = 0.5 / (float)Math.Sqrt((float)trace);
			*(double*)((byte*)quaternion + 8L) = 0.25 / scale;
			*(double*)((byte*)quaternion + 32L) = (*(pMatrix + 6) - *(pMatrix + 9)) * scale;
			*(double*)((byte*)quaternion + 24L) = (*(pMatrix + 8) - *(pMatrix + 2)) * scale;
			*(double*)((byte*)quaternion + 16L) = (*(pMatrix + 1) - *(pMatrix + 4)) * scale;
		}
		else if (*pMatrix > *(pMatrix + 5) && *pMatrix > *(pMatrix + 10))
		{
			// Element 0 is the largest diagonal, so x is the largest component: scale equals 4x
			// and x is set to scale / 4.
			double scale = (float)Math.Sqrt((float)(*pMatrix + 1.0 - *(pMatrix + 5) - *(pMatrix + 10))) * 2.0;
			*(double*)((byte*)quaternion + 8L) = (*(pMatrix + 6) - *(pMatrix + 9)) / scale;
			*(double*)((byte*)quaternion + 32L) = scale * 0.25;
			*(double*)((byte*)quaternion + 24L) = (*(pMatrix + 4) + *(pMatrix + 1)) / scale;
			*(double*)((byte*)quaternion + 16L) = (*(pMatrix + 8) + *(pMatrix + 2)) / scale;
		}
		else if (*(pMatrix + 5) > *(pMatrix + 10))
		{
			// Element 5 is the largest diagonal, so y is derived first and the rest divide by
			// scale = 4y.
			double scale = (float)Math.Sqrt((float)(*(pMatrix + 5) + 1.0 - *pMatrix - *(pMatrix + 10))) * 2.0;
			*(double*)((byte*)quaternion + 8L) = (*(pMatrix + 8) - *(pMatrix + 2)) / scale;
			*(double*)((byte*)quaternion + 32L) = (*(pMatrix + 4) + *(pMatrix + 1)) / scale;
			*(double*)((byte*)quaternion + 24L) = scale * 0.25;
			*(double*)((byte*)quaternion + 16L) = (*(pMatrix + 9) + *(pMatrix + 6)) / scale;
		}
		else
		{
			// Element 10 is the largest diagonal, or ties, so z is derived first and the rest
			// divide by scale = 4z.
			double scale = (float)Math.Sqrt((float)(*(pMatrix + 10) + 1.0 - *pMatrix - *(pMatrix + 5))) * 2.0;
			*(double*)((byte*)quaternion + 8L) = (*(pMatrix + 1) - *(pMatrix + 4)) / scale;
			*(double*)((byte*)quaternion + 32L) = (*(pMatrix + 8) + *(pMatrix + 2)) / scale;
			*(double*)((byte*)quaternion + 24L) = (*(pMatrix + 9) + *(pMatrix + 6)) / scale;
			*(double*)((byte*)quaternion + 16L) = scale * 0.25;
		}
	}

	/// <summary>
	/// Writes q's rotation matrix into 16 doubles, with elements 12 to 14 zero and element 15 equal
	/// to 1; a null pMatrix writes nothing. Element 1 gets 2(wz + xy) and element 4 gets 2(xy −
	/// wz). The diagonal terms 1 − 2(...) describe a rotation only when q has unit length.
	/// </summary>
	internal static void ToMatrix(Quaternion* q, double* pMatrix)
	{
		if (pMatrix != null)
		{
			// first and second are reused for the two squared components each diagonal term needs:
			// y and z for element 0, x and z for element 5, x and y for element 10.
			double first = *(double*)((byte*)q + 24L);
			double second = *(double*)((byte*)q + 16L);
			*pMatrix = 1.0 - (second * second + first * first) * 2.0;
			*(pMatrix + 1) = (*(double*)((byte*)q + 8L) * *(double*)((byte*)q + 16L) + *(double*)((byte*)q + 32L) * *(double*)((byte*)q + 24L)) * 2.0;
			*(pMatrix + 2) = (*(double*)((byte*)q + 32L) * *(double*)((byte*)q + 16L) - *(double*)((byte*)q + 8L) * *(double*)((byte*)q + 24L)) * 2.0;
			*(pMatrix + 3) = 0.0;
			*(pMatrix + 4) = (*(double*)((byte*)q + 32L) * *(double*)((byte*)q + 24L) - *(double*)((byte*)q + 8L) * *(double*)((byte*)q + 16L)) * 2.0;
			first = *(double*)((byte*)q + 32L);
			second = *(double*)((byte*)q + 16L);
			*(pMatrix + 5) = 1.0 - (first * first + second * second) * 2.0;
			*(pMatrix + 6) = (*(double*)((byte*)q + 24L) * *(double*)((byte*)q + 16L) + *(double*)((byte*)q + 32L) * *(double*)((byte*)q + 8L)) * 2.0;
			*(pMatrix + 7) = 0.0;
			*(pMatrix + 8) = (*(double*)((byte*)q + 8L) * *(double*)((byte*)q + 24L) + *(double*)((byte*)q + 32L) * *(double*)((byte*)q + 16L)) * 2.0;
			*(pMatrix + 9) = (*(double*)((byte*)q + 24L) * *(double*)((byte*)q + 16L) - *(double*)((byte*)q + 32L) * *(double*)((byte*)q + 8L)) * 2.0;
			first = *(double*)((byte*)q + 32L);
			second = *(double*)((byte*)q + 24L);
			*(pMatrix + 10) = 1.0 - (first * first + second * second) * 2.0;
			*(pMatrix + 11) = 0.0;
			*(pMatrix + 12) = 0.0;
			*(pMatrix + 13) = 0.0;
			*(pMatrix + 14) = 0.0;
			*(pMatrix + 15) = 1.0;
		}
	}

	/// <summary>
	/// Produces the same matrix values as ToMatrix, but writes them into the 16 doubles stored from
	/// offset 40 of the quaternion itself. Shared products are computed once, and the return value
	/// points at that block.
	/// </summary>
	internal static double* WriteMatrixInPlace(Quaternion* quaternion)
	{
		Quaternion* matrix = (Quaternion*)((byte*)quaternion + 40L);
		if (matrix == null)
		{
			return null;
		}
		double y = *(double*)((byte*)quaternion + 24L);
		double ySquared = y * y;
		double z = *(double*)((byte*)quaternion + 16L);
		double zSquared = z * z;
		*(double*)matrix = 1.0 - (zSquared + ySquared) * 2.0;
		double xy = *(double*)((byte*)quaternion + 32L) * *(double*)((byte*)quaternion + 24L);
		double wz = *(double*)((byte*)quaternion + 8L) * *(double*)((byte*)quaternion + 16L);
		*(double*)((byte*)quaternion + 48L) = (wz + xy) * 2.0;
		double xz = *(double*)((byte*)quaternion + 32L) * *(double*)((byte*)quaternion + 16L);
		double wy = *(double*)((byte*)quaternion + 8L) * *(double*)((byte*)quaternion + 24L);
		*(double*)((byte*)quaternion + 56L) = (xz - wy) * 2.0;
		*(double*)((byte*)quaternion + 64L) = 0.0;
		*(double*)((byte*)quaternion + 72L) = (xy - wz) * 2.0;
		double x = *(double*)((byte*)quaternion + 32L);
		double xSquared = x * x;
		*(double*)((byte*)quaternion + 80L) = 1.0 - (xSquared + zSquared) * 2.0;
		double yz = *(double*)((byte*)quaternion + 24L) * *(double*)((byte*)quaternion + 16L);
		double xw = *(double*)((byte*)quaternion + 32L) * *(double*)((byte*)quaternion + 8L);
		*(double*)((byte*)quaternion + 88L) = (xw + yz) * 2.0;
		*(double*)((byte*)quaternion + 96L) = 0.0;
		*(double*)((byte*)quaternion + 104L) = (wy + xz) * 2.0;
		*(double*)((byte*)quaternion + 112L) = (yz - xw) * 2.0;
		*(double*)((byte*)quaternion + 120L) = 1.0 - (xSquared + ySquared) * 2.0;
		*(double*)((byte*)quaternion + 128L) = 0.0;
		*(double*)((byte*)quaternion + 136L) = 0.0;
		*(double*)((byte*)quaternion + 144L) = 0.0;
		*(double*)((byte*)quaternion + 152L) = 0.0;
		*(double*)((byte*)quaternion + 160L) = 1.0;
		return (double*)matrix;
	}

	internal static double abs(double _X)
	{
		return Math.Abs(_X);
	}

	/// <summary>
	/// Closes the input stream embedded at offset 56 of the loader.
	/// </summary>
	internal static void CloseLoader(StandardFileLoader* loader)
	{
		CloseInputStream((InputStream*)((byte*)loader + 56));
	}

	/// <summary>
	/// Elements are 24 bytes, so the size is (last − first) / 24, using the words at +12 and +16. A
	/// null first pointer means no storage and gives 0. Example: 72 bytes between them gives 3.
	/// </summary>
	internal static uint GetVectorSize(Vector* vector)
	{
		uint first = (uint)*(int*)((byte*)vector + 12);
		int count = ((first == 0) ? 0 : ((*(int*)((byte*)vector + 16) - (int)first) / 24));
		return (uint)count;
	}

	/// <summary>
	/// Pairs the vector's first word, as owner, with the first element; a first pointer past last
	/// goes to _invalid_parameter_noinfo.
	/// </summary>
	internal static DoubleVectorIterator* MakeBeginIterator(Vector* vector, DoubleVectorIterator* _Result)
	{
		DoubleVector* position = (DoubleVector*)(*(int*)((byte*)vector + 12));
		*(int*)_Result = 0;
		if (position > (DoubleVector*)(*(int*)((byte*)vector + 16)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)_Result = *(int*)vector;
		*(int*)((byte*)_Result + 4) = (int)position;
		return _Result;
	}

	internal static Wrapper* CopyWrapper(Wrapper* wrapper)
	{
		return wrapper;
	}

	/// <summary>
	/// Same as MakeBeginIterator but positioned at the last pointer, one past the final element.
	/// </summary>
	internal static DoubleVectorIterator* MakeEndIterator(Vector* vector, DoubleVectorIterator* _Result)
	{
		DoubleVector* position = (DoubleVector*)(*(int*)((byte*)vector + 16));
		*(int*)_Result = 0;
		if ((DoubleVector*)(*(int*)((byte*)vector + 12)) > position)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)_Result = *(int*)vector;
		*(int*)((byte*)_Result + 4) = (int)position;
		return _Result;
	}

	/// <summary>
	/// Both iterators must belong to the same non-null container. The difference counts 24-byte
	/// elements, so positions 96 bytes apart give 4, negative when left comes before _Right.
	/// </summary>
	internal static int VectorDistance(VectorBase* left, VectorBase* _Right)
	{
		uint container = (uint)*(int*)left;
		if (container == 0 || (int)container != *(int*)_Right)
		{
			_invalid_parameter_noinfo();
		}
		return (*(int*)((byte*)left + 4) - *(int*)((byte*)_Right + 4)) / 24;
	}

	/// <summary>
	/// Accepts any position from first through last inclusive, so the end position is allowed; a
	/// null container or a pointer outside that range goes to _invalid_parameter_noinfo.
	/// </summary>
	internal static DoubleVectorIterator* CreateIteratorAt(DoubleVectorIterator* iterator, DoubleVector* _Ptr, std._Container_base_aux* _Pvector)
	{
		*(int*)iterator = 0;
		if (_Pvector == null || (DoubleVector*)(*(int*)((byte*)_Pvector + 12)) > _Ptr || _Ptr > (DoubleVector*)(*(int*)((byte*)_Pvector + 16)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = *(int*)_Pvector;
		*(int*)((byte*)iterator + 4) = (int)_Ptr;
		return iterator;
	}

	/// <summary>
	/// Moves the iterator by _Off elements through AdvanceVectorIterator and returns it.
	/// </summary>
	internal static DoubleVectorIterator* OffsetIterator(DoubleVectorIterator* iterator, int _Off)
	{
		AdvanceVectorIterator((VectorBase*)iterator, _Off);
		return iterator;
	}

	/// <summary>
	/// Assigns *_Val into every 24-byte element of [_First, _Last) via AssignVectorRange; an empty
	/// range does nothing.
	/// </summary>
	internal static void FillRange(DoubleVector* _First, DoubleVector* _Last, DoubleVector* _Val)
	{
		DoubleVector* current = _First;
		if (_First != _Last)
		{
			do
			{
				AssignVectorRange(current, _Val);
				current = (DoubleVector*)((byte*)current + 24);
			}
			while (current != _Last);
		}
	}

	/// <summary>
	/// Walks from _Last down to _First and swaps each element with the slot the same distance below
	/// _Dest, so the source ends up holding the destination's previous contents. Returns _Dest
	/// minus the element count; for 3 elements that is _Dest − 72 bytes.
	/// </summary>
	internal static DoubleVector* CopyRangeBackward(DoubleVector* _First, DoubleVector* _Last, DoubleVector* _Dest)
	{
		DoubleVector* result = (DoubleVector*)((byte*)_Dest - ((byte*)_Last - (byte*)_First) / 24 * 24);
		DoubleVector* current = _Last;
		if (_First != _Last)
		{
			// The byte gap between each source element and its destination slot; it stays fixed
			// through the loop.
			long offset = (byte*)_Dest - (byte*)_Last;
			do
			{
				current = (DoubleVector*)((byte*)current - 24);
				SwapDoubleVectors((DoubleVector*)((byte*)current + offset), current);
			}
			while (current != _First);
		}
		return result;
	}

	/// <summary>
	/// Unwraps the raw element pointer held in the iterator slot.
	/// </summary>
	internal static DoubleVector* GetIteratorPointer(DoubleVector** _It)
	{
		return *_It;
	}

	/// <summary>
	/// Same assignment loop as FillRange, but it advances _First itself.
	/// </summary>
	internal static void FillRangeForward(DoubleVector* _First, DoubleVector* _Last, DoubleVector* _Val)
	{
		if (_First != _Last)
		{
			do
			{
				AssignVectorRange(_First, _Val);
				_First = (DoubleVector*)((byte*)_First + 24);
			}
			while (_First != _Last);
		}
	}

	internal static std.random_access_iterator_tag* RandomAccessTagOf(std.random_access_iterator_tag* tag, DoubleVector** first, DoubleVector** last)
	{
		return tag;
	}

	internal static std._Swap_move_tag DefaultSwapTag(DoubleVector** iterator)
	{
		return default(std._Swap_move_tag);
	}

	/// <summary>
	/// Same body as CopyRangeBackward; the tag arguments only select this overload and are not
	/// read.
	/// </summary>
	internal static DoubleVector* CopyRangeBackwardTagged(DoubleVector* _First, DoubleVector* _Last, DoubleVector* _Dest, std.random_access_iterator_tag iteratorCategory, std._Swap_move_tag _Move_cat, std._Range_checked_iterator_tag rangeChecked)
	{
		DoubleVector* result = (DoubleVector*)((byte*)_Dest - ((byte*)_Last - (byte*)_First) / 24 * 24);
		DoubleVector* current = _Last;
		if (_First != _Last)
		{
			long offset = (byte*)_Dest - (byte*)_Last;
			do
			{
				current = (DoubleVector*)((byte*)current - 24);
				SwapDoubleVectors((DoubleVector*)((byte*)current + offset), current);
			}
			while (current != _First);
		}
		return result;
	}

	/// <summary>
	/// Assigns _Right's doubles into target, choosing a path by target's size and capacity. The
	/// words at +12, +16 and +20 are first, last and end-of-capacity, and counts are byte
	/// differences shifted right by 3, so they count doubles. Self-assignment returns at once.
	/// </summary>
	internal static DoubleVector* AssignVectorRange(DoubleVector* target, DoubleVector* _Right)
	{
		if (target != _Right)
		{
			int sourceLast = *(int*)((byte*)_Right + 16);
			int sourceFirst = *(int*)((byte*)_Right + 12);
			int count = (sourceLast - sourceFirst) >> 3;
			// An empty source goes to TidyDoubles instead of any copy.
			if (count == 0)
			{
				TidyDoubles(target);
			}
			else
			{
				int targetFirst = *(int*)((byte*)target + 12);
				int targetSize = (*(int*)((byte*)target + 16) - targetFirst) >> 3;
				// The source fits in the existing elements: move all its doubles over them and set
				// last to first + count·8.
				if ((uint)count <= (uint)targetSize)
				{
					MoveMemoryRange((double*)sourceFirst, (double*)sourceLast, (double*)targetFirst);
					*(int*)((byte*)target + 16) = ((*(int*)((byte*)_Right + 16) - *(int*)((byte*)_Right + 12)) >> 3) * 8 + *(int*)((byte*)target + 12);
				}
				else
				{
					int targetCapacity;
					if (targetFirst == 0)
					{
						targetCapacity = 0;
					}
					else
					{
						targetCapacity = (*(int*)((byte*)target + 20) - targetFirst) >> 3;
					}
					// The source fits in capacity but not in size: overwrite the targetSize
					// existing doubles, then copy the rest into the free space after last.
					// Example: size 2, capacity 5 and a source of 4 moves 2 and copies 2, leaving
					// size 4.
					if ((uint)count <= (uint)targetCapacity)
					{
						int copyFirst = *(int*)((byte*)_Right + 12);
						double* middle = (double*)(targetSize * 8 + copyFirst);
						MoveMemoryRange((double*)copyFirst, middle, (double*)targetFirst);
						*(int*)((byte*)target + 16) = (int)CopyDoubleRange(target, middle, *(double**)((byte*)_Right + 16), *(double**)((byte*)target + 16));
					}
					else
					{
						// Capacity is too small: the old storage is freed before newCount doubles
						// are allocated, and last is set only when AllocateDoubleStorage reports
						// success.
						if (targetFirst != 0)
						{
							delete((void*)targetFirst);
						}
						uint newCount = (uint)((*(int*)((byte*)_Right + 16) - *(int*)((byte*)_Right + 12)) >> 3);
						if (AllocateDoubleStorage(target, newCount))
						{
							*(int*)((byte*)target + 16) = (int)CopyDoubleRange(target, *(double**)((byte*)_Right + 12), *(double**)((byte*)_Right + 16), *(double**)((byte*)target + 12));
						}
					}
				}
			}
		}
		return target;
	}

	/// <summary>
	/// Both iterators must share a non-null container, otherwise _invalid_parameter_noinfo is
	/// called; positions are compared as raw addresses.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNotEqualIterator(DoubleConstIterator* left, DoubleConstIterator* _Right)
	{
		uint container = (uint)*(int*)left;
		if (container == 0 || (int)container != *(int*)_Right)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((byte*)left + 4) != *(int*)((byte*)_Right + 4);
	}

	/// <summary>
	/// Same container check as IsNotEqualIterator, with the opposite result.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsEqualIterator(DoubleConstIterator* left, DoubleConstIterator* _Right)
	{
		uint container = (uint)*(int*)left;
		if (container == 0 || (int)container != *(int*)_Right)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((byte*)left + 4) == *(int*)((byte*)_Right + 4);
	}

	internal static DoubleVector* GetCheckedIteratorPointer(DoubleVector** _It, std._Unchanged_checked_iterator_base_type_tag tag)
	{
		return *_It;
	}

	/// <summary>
	/// Despite the forward tag, it steps _Last and _Dest backward together and swaps each pair. It
	/// returns the lowered _Dest, the start of the filled destination.
	/// </summary>
	internal static DoubleVector* CopyRangeForwardTagged(DoubleVector* _First, DoubleVector* _Last, DoubleVector* _Dest, std.forward_iterator_tag iteratorCategory, std._Swap_move_tag moveCategory, std._Range_checked_iterator_tag rangeChecked)
	{
		if (_First != _Last)
		{
			do
			{
				_Last = (DoubleVector*)((byte*)_Last - 24);
				_Dest = (DoubleVector*)((byte*)_Dest - 24);
				SwapDoubleVectors(_Dest, _Last);
			}
			while (_Last != _First);
		}
		return _Dest;
	}

	/// <summary>
	/// Copies the doubles in [_First, _Last) to _Dest with memmove_s, which allows overlapping
	/// ranges, and returns the end of the destination. An empty range copies nothing. Example: 3
	/// doubles move 24 bytes and the result is _Dest + 3.
	/// </summary>
	internal static double* MoveMemoryRange(double* _First, double* _Last, double* _Dest)
	{
		int count = (int)(((byte*)_Last - (byte*)_First) >> 3);
		int byteCount = count * 8;
		double* end = (double*)((byte*)_Dest + byteCount);
		if (count > 0)
		{
			memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		return end;
	}
}
