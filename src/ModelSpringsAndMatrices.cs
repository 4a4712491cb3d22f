/*
 * Helpers for a native-layout simulation and display module, all working on raw byte offsets
 * inside structs passed by pointer, with pointers and handles kept in 4-byte slots. They cover a
 * haptics state reset and mode mapping, a pointer-vector assignment built on memmove-based range
 * copies, GCHandle slots that tie WinForms controls to native structs, 3x3/4x4 float matrix and
 * quaternion math, mass and spring initialisation, cached atom-vector accessors, and
 * elastic-network setup. Several calls depend on order: a handle slot must be allocated before its
 * target is set and freed once afterwards. CacheAtomVectorBounds must run before GetAtomCount, and
 * SetModeCount before InitializeModeBuffers, whose allocation sizes come from the counts it
 * stores.
 */
using std;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal partial class Module1
{
	/// <summary>
	/// Copies the six doubles at +1432..+1472 down into +1384..+1424, halves each copied value,
	/// then clears the byte flags at +242 and +712..+717, sets +28 to 1 and zeroes the float at
	/// +784. The source doubles are left unchanged. For example, a value of 3.0 at +1432 becomes
	/// 1.5 at +1384.
	/// </summary>
	internal unsafe static void ShiftHistoryAndHalve(RaldedexHaptics* a)
	{
		*(double*)((IntPtr)a + 1384) = *(double*)((IntPtr)a + 1432);
		*(double*)((IntPtr)a + 1392) = *(double*)((IntPtr)a + 1440);
		*(double*)((IntPtr)a + 1400) = *(double*)((IntPtr)a + 1448);
		*(double*)((IntPtr)a + 1408) = *(double*)((IntPtr)a + 1456);
		*(double*)((IntPtr)a + 1416) = *(double*)((IntPtr)a + 1464);
		*(double*)((IntPtr)a + 1424) = *(double*)((IntPtr)a + 1472);
		*(double*)((IntPtr)a + 1384) *= 0.5;
		*(double*)((IntPtr)a + 1392) *= 0.5;
		*(double*)((IntPtr)a + 1400) *= 0.5;
		*(double*)((IntPtr)a + 1408) *= 0.5;
		*(double*)((IntPtr)a + 1416) *= 0.5;
		*(double*)((IntPtr)a + 1424) *= 0.5;
		*(sbyte*)((IntPtr)a + 242) = 0;
		*(sbyte*)((IntPtr)a + 28) = 1;
		*(sbyte*)((IntPtr)a + 712) = 0;
		*(sbyte*)((IntPtr)a + 713) = 0;
		*(sbyte*)((IntPtr)a + 714) = 0;
		*(sbyte*)((IntPtr)a + 715) = 0;
		*(sbyte*)((IntPtr)a + 716) = 0;
		*(sbyte*)((IntPtr)a + 717) = 0;
		*(float*)((IntPtr)a + 784) = 0f;
	}

	internal unsafe static int GetStatusCode(RaldedexHaptics* a)
	{
		return 0;
	}

	internal unsafe static void SetRadius(RaldedexHaptics* a, float newRAD)
	{
	}

	/// <summary>
	/// Maps the int at +1312 to a small code: 1 gives 2, 4 gives 1, and every other value,
	/// including 0 and negatives, gives 0.
	/// </summary>
	internal unsafe static int MapDeviceMode(RaldedexHaptics* a)
	{
		int result = 0;
		int mode = *(int*)((IntPtr)a + 1312);
		if (mode == 1)
		{
			result = 2;
		}
		else if (mode == 4)
		{
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Assigns the pointer vector _Right into a. Each vector keeps its first element pointer at
	/// +12, its last at +16 and its storage end at +20, with 4-byte elements. The a != _Right test
	/// makes self-assignment a no-op, and a is returned in every path.
	/// </summary>
	internal unsafe static CopyHelper* AssignAtomVector(CopyHelper* a, CopyHelper* _Right)
	{
		if (a != _Right)
		{
			int count;
			Atom** firstOfCopy;
			int sourceFirst;
			int targetSize;
			int sourceLast = *(int*)((IntPtr)_Right + 16);
			sourceFirst = *(int*)((IntPtr)_Right + 12);
			// Element count is the byte distance divided by 4. For example, first 0x1000 and last
			// 0x100C give 3.
			count = sourceLast - sourceFirst >> 2;
			// An empty source goes to TidyAtoms instead of being copied.
			if (count == 0)
			{
				TidyAtoms(a);
			}
			else
			{
				firstOfCopy = (Atom**)(*(int*)((IntPtr)a + 12));
				targetSize = *(int*)((IntPtr)a + 16) - (int)firstOfCopy >> 2;
				// Case one: the source fits within a's current size. It is copied over a's leading
				// elements and a's last is moved to first + count*4, so 3 elements into a size-5
				// vector leave size 3.
				if ((uint)count <= (uint)targetSize)
				{
					CopyRange((Atom**)sourceFirst, (Atom**)sourceLast, firstOfCopy);
					*(int*)((IntPtr)a + 16) = (*(int*)((IntPtr)_Right + 16) - *(int*)((IntPtr)_Right + 12) >> 2) * 4 + *(int*)((IntPtr)a + 12);
				}
				else
				{
					int targetCapacity;
					if (firstOfCopy == null)
					{
						targetCapacity = 0;
					}
					else
					{
						targetCapacity = *(int*)((IntPtr)a + 20) - (int)firstOfCopy >> 2;
					}
					// Case two: the source fits within a's capacity but not its size. The first
					// targetSize source elements overwrite a's existing ones, and the rest are
					// appended starting at a's old last pointer. For example, source 5, size 2,
					// capacity 8: two are overwritten, three are appended, and the new last points
					// at slot 5.
					if ((uint)count <= (uint)targetCapacity)
					{
						int copyFirst = *(int*)((IntPtr)_Right + 12);
						// middle is the source position just past the elements that overwrite a's
						// current contents. It is found by stepping targetSize elements of 4 bytes
						// from the source's first pointer.
						Atom** middle = (Atom**)(targetSize * 4 + copyFirst);
						CopyRange((Atom**)copyFirst, middle, firstOfCopy);
						*(int*)((IntPtr)a + 16) = (int)CopyRangeInVector(a, middle, (Atom**)(*(int*)((IntPtr)_Right + 16)), (Atom**)(*(int*)((IntPtr)a + 16)));
					}
					else
					{
						if (firstOfCopy != null)
						{
							// The old block is released before AllocateIntVectorStorage is asked for n slots. If it
							// returns false, +16 is not rewritten.
							delete((void*)firstOfCopy);
						}
						// Case three: the count is re-read from _Right here because a's storage
						// has just been released and will be reallocated to hold exactly this many
						// elements.
						int newCount = *(int*)((IntPtr)_Right + 16) - *(int*)((IntPtr)_Right + 12) >> 2;
						if (AllocateIntVectorStorage((std.IntVector*)a, (uint)newCount))
						{
							*(int*)((IntPtr)a + 16) = (int)CopyRangeInVector(a, (Atom**)(*(int*)((IntPtr)_Right + 12)), (Atom**)(*(int*)((IntPtr)_Right + 16)), (Atom**)(*(int*)((IntPtr)a + 12)));
						}
					}
				}
			}
		}
		return a;
	}

	/// <summary>
	/// Allocates a normal GCHandle with no target and stores its value in the slot's first 4 bytes.
	/// The slot then owns the handle until FreeHandleSlotA runs.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static HandleSlotA* AllocHandleSlotA(HandleSlotA* a)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(int*)a = (int)handle.ToPointer();
		return a;
	}

	/// <summary>
	/// Rebuilds the GCHandle from the stored int, frees it and zeroes the slot. The slot must hold
	/// a live handle from the matching Alloc call, because converting a zero IntPtr to GCHandle
	/// throws InvalidOperationException.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void FreeHandleSlotA(HandleSlotA* a)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)a);
		handle.Free();
		*(int*)a = 0;
	}

	[DebuggerStepThrough]
	internal unsafe static HandleSlotB* AllocHandleSlotB(HandleSlotB* a)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(int*)a = (int)handle.ToPointer();
		return a;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeHandleSlotB(HandleSlotB* a)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)a);
		handle.Free();
		*(int*)a = 0;
	}

	/// <summary>
	/// Uses the same pattern as the other handle slots. Only this slot type and the check-box slot
	/// have a setter that gives the handle a control target after allocation.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static ButtonHandle* AllocButtonHandle(ButtonHandle* a)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(int*)a = (int)handle.ToPointer();
		return a;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeButtonHandle(ButtonHandle* a)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)a);
		handle.Free();
		*(int*)a = 0;
	}

	/// <summary>
	/// Points the slot's existing handle at Button t. This requires a prior AllocButtonHandle, and
	/// the handle keeps t reachable until FreeButtonHandle frees it.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static ButtonHandle* SetButtonHandleTarget(ButtonHandle* a, Button t)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)a);
		handle.Target = t;
		return a;
	}

	[DebuggerStepThrough]
	internal unsafe static CheckBoxHandle* AllocCheckBoxHandle(CheckBoxHandle* a)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(int*)a = (int)handle.ToPointer();
		return a;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeCheckBoxHandle(CheckBoxHandle* a)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)a);
		handle.Free();
		*(int*)a = 0;
	}

	/// <summary>
	/// Sets CheckBox t as the target of the handle stored in the slot. It has the same precondition
	/// as SetButtonHandleTarget: the slot must hold a live handle from AllocCheckBoxHandle.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static CheckBoxHandle* SetCheckBoxHandleTarget(CheckBoxHandle* a, CheckBox t)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)a);
		handle.Target = t;
		return a;
	}

	/// <summary>
	/// Multiplies the 3-float point by a column-major 4x4 float matrix (columns 16 bytes apart)
	/// with an implicit w of 1. The translation at +48..+56 is added: x = m0*px + m4*py + m8*pz +
	/// m12. Sums are formed in double and rounded to float. resultingPoint must not overlap point,
	/// since x is written before y and z read point.
	/// </summary>
	internal unsafe static void TransformPoint4(float* point, float* matrix, float* resultingPoint)
	{
		*resultingPoint = (float)((double)(*(float*)((IntPtr)matrix + 16)) * (double)(*(float*)((IntPtr)point + 4)) + (double)(*point) * (double)(*matrix) + (double)(*(float*)((IntPtr)matrix + 32)) * (double)(*(float*)((IntPtr)point + 8)) + (double)(*(float*)((IntPtr)matrix + 48)));
		*(float*)((IntPtr)resultingPoint + 4) = (float)((double)(*(float*)((IntPtr)matrix + 4)) * (double)(*point) + (double)(*(float*)((IntPtr)matrix + 20)) * (double)(*(float*)((IntPtr)point + 4)) + (double)(*(float*)((IntPtr)matrix + 36)) * (double)(*(float*)((IntPtr)point + 8)) + (double)(*(float*)((IntPtr)matrix + 52)));
		*(float*)((IntPtr)resultingPoint + 8) = (float)((double)(*(float*)((IntPtr)matrix + 8)) * (double)(*point) + (double)(*(float*)((IntPtr)matrix + 24)) * (double)(*(float*)((IntPtr)point + 4)) + (double)(*(float*)((IntPtr)matrix + 40)) * (double)(*(float*)((IntPtr)point + 8)) + (double)(*(float*)((IntPtr)matrix + 56)));
	}

	/// <summary>
	/// Same column-major product as TransformPoint4 but without the +48..+56 translation terms, so
	/// only the upper-left 3x3 is applied. The same non-overlap rule holds.
	/// </summary>
	internal unsafe static void TransformPoint3(float* point, float* matrix, float* resultingPoint)
	{
		*resultingPoint = (float)((double)(*(float*)((IntPtr)matrix + 16)) * (double)(*(float*)((IntPtr)point + 4)) + (double)(*point) * (double)(*matrix) + (double)(*(float*)((IntPtr)matrix + 32)) * (double)(*(float*)((IntPtr)point + 8)));
		*(float*)((IntPtr)resultingPoint + 4) = (float)((double)(*(float*)((IntPtr)matrix + 4)) * (double)(*point) + (double)(*(float*)((IntPtr)matrix + 20)) * (double)(*(float*)((IntPtr)point + 4)) + (double)(*(float*)((IntPtr)matrix + 36)) * (double)(*(float*)((IntPtr)point + 8)));
		*(float*)((IntPtr)resultingPoint + 8) = (float)((double)(*(float*)((IntPtr)matrix + 8)) * (double)(*point) + (double)(*(float*)((IntPtr)matrix + 24)) * (double)(*(float*)((IntPtr)point + 4)) + (double)(*(float*)((IntPtr)matrix + 40)) * (double)(*(float*)((IntPtr)point + 8)));
	}

	/// <summary>
	/// Reads the first int of each iterator as its container and the second as its position. It
	/// reports through _invalid_parameter_noinfo when a is unbound (container 0) or the containers
	/// differ. It then returns true when the two positions differ.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AreIteratorsEqualChecked(VectorIterator2* a, VectorIterator2* _Right)
	{
		uint container = (uint)(*(int*)a);
		if (container == 0 || (int)container != *(int*)_Right)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((IntPtr)a + 4) != *(int*)((IntPtr)_Right + 4);
	}

	/// <summary>
	/// Applies the same container checks as AreIteratorsEqualChecked, but returns true only when
	/// both position ints are equal.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AreIteratorsEqual(VectorIterator2* a, VectorIterator2* _Right)
	{
		uint container = (uint)(*(int*)a);
		if (container == 0 || (int)container != *(int*)_Right)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((IntPtr)a + 4) == *(int*)((IntPtr)_Right + 4);
	}

	/// <summary>
	/// Copies the 4-byte elements in [_First, _Last) to _Dest with memmove_s, so overlapping ranges
	/// are handled. It returns _Dest advanced by the copied byte count, which is _Dest itself for
	/// an empty range.
	/// </summary>
	internal unsafe static Atom** CopyRange(Atom** _First, Atom** _Last, Atom** _Dest)
	{
		int count = (int)_Last - (int)_First >> 2;
		int byteCount = count * 4;
		// The end pointer is computed before the copy so the same value is returned whether or not
		// memmove_s runs.
		int end = byteCount + (int)_Dest;
		if (count > 0)
		{
			memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		return (Atom**)end;
	}

	/// <summary>
	/// Behaves like CopyRange but computes the count as unsigned. AssignAtomVector stores its
	/// result as the vector's new last pointer.
	/// </summary>
	internal unsafe static Atom** CopyRangeInVector(CopyHelper* a, Atom** _First, Atom** _Last, Atom** _Ptr)
	{
		uint count = (uint)((int)_Last - (int)_First >> 2);
		int byteCount = (int)(count * 4);
		int end = byteCount + (int)_Ptr;
		if (count > 0)
		{
			memmove_s((void*)_Ptr, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		return (Atom**)end;
	}

	/// <summary>
	/// Performs the same copy and return value as CopyRange.
	/// </summary>
	internal unsafe static Atom** CopyRangeScalar(Atom** _First, Atom** _Last, Atom** _Dest, random_access_iterator_tag __unnamed003, _Scalar_ptr_iterator_tag __unnamed004, _Range_checked_iterator_tag __unnamed005)
	{
		int count = (int)_Last - (int)_First >> 2;
		int byteCount = count * 4;
		int end = byteCount + (int)_Dest;
		if (count > 0)
		{
			memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		return (Atom**)end;
	}

	/// <summary>
	/// Copies only the upper-left 3x3 (offsets 0-8, 16-24, 32-40). The translation column at +48
	/// and the fourth row of NewObj are left as they were.
	/// </summary>
	internal unsafe static void CopyMatrix4(Matrix4f_t* NewObj, Matrix4f_t* m1)
	{
		*(float*)NewObj = *(float*)m1;
		*(float*)((IntPtr)NewObj + 16) = *(float*)((IntPtr)m1 + 16);
		*(float*)((IntPtr)NewObj + 32) = *(float*)((IntPtr)m1 + 32);
		*(float*)((IntPtr)NewObj + 4) = *(float*)((IntPtr)m1 + 4);
		*(float*)((IntPtr)NewObj + 20) = *(float*)((IntPtr)m1 + 20);
		*(float*)((IntPtr)NewObj + 36) = *(float*)((IntPtr)m1 + 36);
		*(float*)((IntPtr)NewObj + 8) = *(float*)((IntPtr)m1 + 8);
		*(float*)((IntPtr)NewObj + 24) = *(float*)((IntPtr)m1 + 24);
		*(float*)((IntPtr)NewObj + 40) = *(float*)((IntPtr)m1 + 40);
	}

	/// <summary>
	/// Returns the RMS length of the three 3-float triplets at +0, +16 and +32, that is sqrt(sum of
	/// the nine squares / 3). A rotation scaled uniformly by 2 gives sum 12, 12/3 = 4, scale 2.
	/// When rot3 or rot4 is non-null, it also writes the triplets each divided by its own length.
	/// </summary>
	internal unsafe static float NormalizeMatrixAndGetScale(Matrix4f_t* NewObj, Matrix3f_t* rot3, Matrix4f_t* rot4)
	{
		float result = 0f;
		double num = *(float*)((IntPtr)NewObj + 4);
		double num2 = *(float*)NewObj;
		double num3 = *(float*)((IntPtr)NewObj + 8);
		double num4 = *(float*)((IntPtr)NewObj + 16);
		double num5 = *(float*)((IntPtr)NewObj + 20);
		double num6 = *(float*)((IntPtr)NewObj + 24);
		double num7 = *(float*)((IntPtr)NewObj + 32);
		double num8 = *(float*)((IntPtr)NewObj + 36);
		double num9 = *(float*)((IntPtr)NewObj + 40);
		result = (float)Math.Sqrt((double)(float)((num2 * num2 + num * num + num3 * num3 + num4 * num4 + num5 * num5 + num6 * num6 + num7 * num7 + num8 * num8 + num9 * num9) / 3.0));
		// rot3 is a packed 3x3 with triplets 12 bytes apart. The three NewObj triplets are copied
		// in and then each is rescaled.
		if (rot3 != null)
		{
			*(float*)rot3 = *(float*)NewObj;
			*(float*)((IntPtr)rot3 + 4) = *(float*)((IntPtr)NewObj + 4);
			*(float*)((IntPtr)rot3 + 8) = *(float*)((IntPtr)NewObj + 8);
			*(float*)((IntPtr)rot3 + 12) = *(float*)((IntPtr)NewObj + 16);
			*(float*)((IntPtr)rot3 + 16) = *(float*)((IntPtr)NewObj + 20);
			*(float*)((IntPtr)rot3 + 20) = *(float*)((IntPtr)NewObj + 24);
			*(float*)((IntPtr)rot3 + 24) = *(float*)((IntPtr)NewObj + 32);
			*(float*)((IntPtr)rot3 + 28) = *(float*)((IntPtr)NewObj + 36);
			*(float*)((IntPtr)rot3 + 32) = *(float*)((IntPtr)NewObj + 40);
			double num10 = *(float*)((IntPtr)NewObj + 4);
			num2 = *(float*)NewObj;
			double num11 = *(float*)((IntPtr)NewObj + 8);
			// Each factor is 1 / length of the matching NewObj triplet, computed in float. A
			// triplet (0, 3, 4) gets 0.2 and becomes (0, 0.6, 0.8).
			float num12 = (float)(1.0 / (float)Math.Sqrt((double)(float)(num2 * num2 + num10 * num10 + num11 * num11)));
			*(float*)rot3 = *(float*)rot3 * num12;
			*(float*)((IntPtr)rot3 + 4) = *(float*)((IntPtr)rot3 + 4) * num12;
			*(float*)((IntPtr)rot3 + 8) = *(float*)((IntPtr)rot3 + 8) * num12;
			double num13 = *(float*)((IntPtr)NewObj + 20);
			double num14 = *(float*)((IntPtr)NewObj + 16);
			double num15 = *(float*)((IntPtr)NewObj + 24);
			num12 = (float)(1.0 / (float)Math.Sqrt((double)(float)(num14 * num14 + num13 * num13 + num15 * num15)));
			*(float*)((IntPtr)rot3 + 12) = *(float*)((IntPtr)rot3 + 12) * num12;
			*(float*)((IntPtr)rot3 + 16) = *(float*)((IntPtr)rot3 + 16) * num12;
			*(float*)((IntPtr)rot3 + 20) = *(float*)((IntPtr)rot3 + 20) * num12;
			double num16 = *(float*)((IntPtr)NewObj + 36);
			double num17 = *(float*)((IntPtr)NewObj + 32);
			double num18 = *(float*)((IntPtr)NewObj + 40);
			num12 = (float)(1.0 / (float)Math.Sqrt((double)(float)(num17 * num17 + num16 * num16 + num18 * num18)));
			*(float*)((IntPtr)rot3 + 24) = *(float*)((IntPtr)rot3 + 24) * num12;
			*(float*)((IntPtr)rot3 + 28) = *(float*)((IntPtr)rot3 + 28) * num12;
			*(float*)((IntPtr)rot3 + 32) = *(float*)((IntPtr)rot3 + 32) * num12;
		}
		if (rot4 != null)
		{
			// The copy is skipped when rot4 and NewObj are the same matrix. Each length is still
			// read from NewObj before that triplet is scaled, so normalising in place gives the
			// same result.
			if (rot4 != NewObj)
			{
				CopyMatrix4(rot4, NewObj);
			}
			double num19 = *(float*)((IntPtr)NewObj + 4);
			num2 = *(float*)NewObj;
			double num20 = *(float*)((IntPtr)NewObj + 8);
			float num21 = (float)(1.0 / (float)Math.Sqrt((double)(float)(num2 * num2 + num19 * num19 + num20 * num20)));
			*(float*)rot4 = *(float*)rot4 * num21;
			*(float*)((IntPtr)rot4 + 4) = *(float*)((IntPtr)rot4 + 4) * num21;
			*(float*)((IntPtr)rot4 + 8) = *(float*)((IntPtr)rot4 + 8) * num21;
			double num22 = *(float*)((IntPtr)NewObj + 20);
			double num23 = *(float*)((IntPtr)NewObj + 16);
			double num24 = *(float*)((IntPtr)NewObj + 24);
			num21 = (float)(1.0 / (float)Math.Sqrt((double)(float)(num23 * num23 + num22 * num22 + num24 * num24)));
			*(float*)((IntPtr)rot4 + 16) = *(float*)((IntPtr)rot4 + 16) * num21;
			*(float*)((IntPtr)rot4 + 20) = *(float*)((IntPtr)rot4 + 20) * num21;
			*(float*)((IntPtr)rot4 + 24) = *(float*)((IntPtr)rot4 + 24) * num21;
			double num25 = *(float*)((IntPtr)NewObj + 36);
			double num26 = *(float*)((IntPtr)NewObj + 32);
			double num27 = *(float*)((IntPtr)NewObj + 40);
			num21 = (float)(1.0 / (float)Math.Sqrt((double)(float)(num26 * num26 + num25 * num25 + num27 * num27)));
			*(float*)((IntPtr)rot4 + 32) = *(float*)((IntPtr)rot4 + 32) * num21;
			*(float*)((IntPtr)rot4 + 36) = *(float*)((IntPtr)rot4 + 36) * num21;
			*(float*)((IntPtr)rot4 + 40) = *(float*)((IntPtr)rot4 + 40) * num21;
		}
		return result;
	}

	/// <summary>
	/// Spreads a packed 3x3 (triplets 12 bytes apart) into the 16-byte-stride triplets of a 4x4.
	/// Offsets 12, 28 and 44 upward are left untouched.
	/// </summary>
	internal unsafe static void CopyMatrix3ToMatrix4(Matrix4f_t* NewObj, Matrix3f_t* m1)
	{
		*(float*)NewObj = *(float*)m1;
		*(float*)((IntPtr)NewObj + 16) = *(float*)((IntPtr)m1 + 12);
		*(float*)((IntPtr)NewObj + 32) = *(float*)((IntPtr)m1 + 24);
		*(float*)((IntPtr)NewObj + 4) = *(float*)((IntPtr)m1 + 4);
		*(float*)((IntPtr)NewObj + 20) = *(float*)((IntPtr)m1 + 16);
		*(float*)((IntPtr)NewObj + 36) = *(float*)((IntPtr)m1 + 28);
		*(float*)((IntPtr)NewObj + 8) = *(float*)((IntPtr)m1 + 8);
		*(float*)((IntPtr)NewObj + 24) = *(float*)((IntPtr)m1 + 20);
		*(float*)((IntPtr)NewObj + 40) = *(float*)((IntPtr)m1 + 32);
	}

	/// <summary>
	/// Multiplies the nine upper-left 3x3 floats by scale. The translation and fourth-row entries
	/// keep their values.
	/// </summary>
	internal unsafe static void ScaleMatrix4(Matrix4f_t* NewObj, float scale)
	{
		*(float*)NewObj = *(float*)NewObj * scale;
		*(float*)((IntPtr)NewObj + 16) = *(float*)((IntPtr)NewObj + 16) * scale;
		*(float*)((IntPtr)NewObj + 32) = scale * *(float*)((IntPtr)NewObj + 32);
		*(float*)((IntPtr)NewObj + 4) = *(float*)((IntPtr)NewObj + 4) * scale;
		*(float*)((IntPtr)NewObj + 20) = scale * *(float*)((IntPtr)NewObj + 20);
		*(float*)((IntPtr)NewObj + 36) = *(float*)((IntPtr)NewObj + 36) * scale;
		*(float*)((IntPtr)NewObj + 8) = scale * *(float*)((IntPtr)NewObj + 8);
		*(float*)((IntPtr)NewObj + 24) = *(float*)((IntPtr)NewObj + 24) * scale;
		*(float*)((IntPtr)NewObj + 40) = scale * *(float*)((IntPtr)NewObj + 40);
	}

	internal unsafe static void SetMatrix4FromRotation(Matrix4f_t* NewObj, Matrix3f_t* m1)
	{
		// The current scale must be measured before the 3x3 is overwritten. It is then re-applied,
		// so a matrix with scale 2 given an identity rotation ends with 2 on the diagonal.
		float scale = NormalizeMatrixAndGetScale(NewObj, null, null);
		*(float*)NewObj = *(float*)m1;
		*(float*)((IntPtr)NewObj + 16) = *(float*)((IntPtr)m1 + 12);
		*(float*)((IntPtr)NewObj + 32) = *(float*)((IntPtr)m1 + 24);
		*(float*)((IntPtr)NewObj + 4) = *(float*)((IntPtr)m1 + 4);
		*(float*)((IntPtr)NewObj + 20) = *(float*)((IntPtr)m1 + 16);
		*(float*)((IntPtr)NewObj + 36) = *(float*)((IntPtr)m1 + 28);
		*(float*)((IntPtr)NewObj + 8) = *(float*)((IntPtr)m1 + 8);
		*(float*)((IntPtr)NewObj + 24) = *(float*)((IntPtr)m1 + 20);
		*(float*)((IntPtr)NewObj + 40) = *(float*)((IntPtr)m1 + 32);
		ScaleMatrix4(NewObj, scale);
	}

	/// <summary>
	/// Builds a 3x3 from the 4-float quaternion at q1 using s = 2/|q|^2, so the quaternion need not
	/// be unit length. The float at +12 enters only through the cross products num11-num13.
	/// </summary>
	internal unsafe static void QuaternionToMatrix3(Matrix3f_t* NewObj, Tuple4f_t* q1)
	{
		double num = *(float*)((IntPtr)q1 + 4);
		double num2 = *(float*)q1;
		double num3 = *(float*)((IntPtr)q1 + 8);
		double num4 = *(float*)((IntPtr)q1 + 12);
		float num5 = (float)(num2 * num2 + num * num + num3 * num3 + num4 * num4);
		float num6;
		// A zero-length quaternion takes s = 0. Every product is then 0 and the result is the
		// identity matrix.
		if (num5 > 0f)
		{
			num6 = (float)(2.0 / (double)num5);
		}
		else
		{
			num6 = 0f;
		}
		float num7 = num6;
		float num8 = *(float*)q1 * num7;
		float num9 = num7 * *(float*)((IntPtr)q1 + 4);
		float num10 = num7 * *(float*)((IntPtr)q1 + 8);
		float num11 = *(float*)((IntPtr)q1 + 12) * num8;
		float num12 = *(float*)((IntPtr)q1 + 12) * num9;
		float num13 = *(float*)((IntPtr)q1 + 12) * num10;
		float num14 = *(float*)q1 * num8;
		float num15 = *(float*)q1 * num9;
		float num16 = *(float*)q1 * num10;
		float num17 = num9 * *(float*)((IntPtr)q1 + 4);
		float num18 = num10 * *(float*)((IntPtr)q1 + 4);
		float num19 = num10 * *(float*)((IntPtr)q1 + 8);
		*(float*)NewObj = (float)(1.0 - ((double)num19 + (double)num17));
		*(float*)((IntPtr)NewObj + 12) = (float)((double)num15 - (double)num13);
		*(float*)((IntPtr)NewObj + 24) = (float)((double)num16 + (double)num12);
		*(float*)((IntPtr)NewObj + 4) = (float)((double)num15 + (double)num13);
		*(float*)((IntPtr)NewObj + 16) = (float)(1.0 - ((double)num19 + (double)num14));
		*(float*)((IntPtr)NewObj + 28) = (float)((double)num18 - (double)num11);
		*(float*)((IntPtr)NewObj + 8) = (float)((double)num16 - (double)num12);
		*(float*)((IntPtr)NewObj + 20) = (float)((double)num18 + (double)num11);
		*(float*)((IntPtr)NewObj + 32) = (float)(1.0 - ((double)num17 + (double)num14));
	}

	/// <summary>
	/// Frees the array whose pointer is stored at +4, then zeroes both +4 and +8 so the released
	/// pointer is not kept.
	/// </summary>
	internal unsafe static void ReleaseMassBuffer(Mass* a)
	{
		DeleteArray(*(int*)((IntPtr)a + 4));
		*(int*)((IntPtr)a + 4) = 0;
		*(int*)((IntPtr)a + 8) = 0;
	}

	/// <summary>
	/// Checks the three floats at +48, +52 and +56. If all have magnitude below 0.001, they are
	/// zeroed and false is returned. Otherwise true is returned and nothing changes: (0.0005,
	/// -0.0002, 0) is zeroed, while (0.0005, 0.002, 0) is kept.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ClearNegligibleForce(Mass* a)
	{
		float x = *(float*)((IntPtr)a + 48);
		if (Math.Abs(x) < 0.001)
		{
			float y = *(float*)((IntPtr)a + 52);
			if (Math.Abs(y) < 0.001)
			{
				float z = *(float*)((IntPtr)a + 56);
				if (Math.Abs(z) < 0.001)
				{
					*(float*)((IntPtr)a + 48) = 0f;
					*(float*)((IntPtr)a + 52) = 0f;
					*(float*)((IntPtr)a + 56) = 0f;
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Zeroes the three floats at +60, +64 and +68.
	/// </summary>
	internal unsafe static void ResetMassAccumulators(Mass* a)
	{
		*(float*)((IntPtr)a + 68) = 0f;
		*(float*)((IntPtr)a + 64) = 0f;
		*(float*)((IntPtr)a + 60) = 0f;
	}

	/// <summary>
	/// Clears both endpoint slots (+12, +16), sets +8 to 5 and +0 to 0. The float at +4 is not
	/// written by this overload.
	/// </summary>
	internal unsafe static SpringDirect* InitSpring(SpringDirect* a)
	{
		*(int*)((IntPtr)a + 12) = 0;
		*(int*)((IntPtr)a + 16) = 0;
		*(float*)((IntPtr)a + 8) = 5f;
		*(float*)a = 0f;
		return a;
	}

	/// <summary>
	/// Stores the two Mass pointers as 4-byte ints in the endpoint slots and sets the same +8 = 5
	/// and +0 = 0 as InitSpring. +4 is left unwritten.
	/// </summary>
	internal unsafe static SpringDirect* InitSpringBetween(SpringDirect* a, Mass* start, Mass* end)
	{
		*(int*)((IntPtr)a + 12) = (int)start;
		*(int*)((IntPtr)a + 16) = (int)end;
		*(float*)((IntPtr)a + 8) = 5f;
		*(float*)a = 0f;
		return a;
	}

	internal unsafe static SpringDirect* InitSpringWithLength(SpringDirect* a, Mass* start, Mass* end, float length)
	{
		*(int*)((IntPtr)a + 12) = (int)start;
		*(int*)((IntPtr)a + 16) = (int)end;
		*(float*)((IntPtr)a + 8) = 5f;
		*(float*)a = 0f;
		*(float*)((IntPtr)a + 4) = length;
		return a;
	}

	/// <summary>
	/// Differs from the other initialisers by writing 0.01 rather than 5 at +8 and by recording
	/// sInd and eInd at +20 and +24 alongside the endpoint pointers.
	/// </summary>
	internal unsafe static SpringDirect* InitSpringIndexed(SpringDirect* a, Mass* start, Mass* end, int sInd, int eInd, float length)
	{
		*(int*)((IntPtr)a + 12) = (int)start;
		*(int*)((IntPtr)a + 16) = (int)end;
		*(float*)((IntPtr)a + 8) = 0.01f;
		*(float*)a = 0f;
		*(float*)((IntPtr)a + 4) = length;
		*(int*)((IntPtr)a + 20) = sInd;
		*(int*)((IntPtr)a + 24) = eInd;
		return a;
	}

	/// <summary>
	/// Rewrites only the endpoint slots. The values at +0, +4, +8 and the indices at +20/+24 keep
	/// whatever the initialiser set.
	/// </summary>
	internal unsafe static void SetSpringEndpoints(SpringDirect* a, Mass* s, Mass* e)
	{
		*(int*)((IntPtr)a + 12) = (int)s;
		*(int*)((IntPtr)a + 16) = (int)e;
	}

	/// <summary>
	/// Caches the first pointer (+336) and element count (+340) of the vector embedded at +344. An
	/// empty vector is reported through _invalid_parameter_noinfo before the cache is written.
	/// </summary>
	internal unsafe static void CacheAtomVectorBounds(SuperAtom* a)
	{
		CopyHelper* atomVector = (CopyHelper*)((IntPtr)a + 344);
		if ((uint)(*(int*)((IntPtr)atomVector + 16) - *(int*)((IntPtr)atomVector + 12) >> 2) == 0u)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)((IntPtr)a + 336) = *(int*)((IntPtr)atomVector + 12);
		*(int*)((IntPtr)a + 340) = *(int*)((IntPtr)atomVector + 16) - *(int*)((IntPtr)atomVector + 12) >> 2;
	}

	/// <summary>
	/// Returns the count cached by the last CacheAtomVectorBounds call. It does not follow later
	/// changes to the vector at +344 until that method runs again.
	/// </summary>
	internal unsafe static int GetAtomCount(SuperAtom* a)
	{
		return *(int*)((IntPtr)a + 340);
	}

	internal unsafe static float GetAtomLimit(SuperAtom* a)
	{
		return *(float*)((IntPtr)a + 204);
	}

	internal unsafe static float GetAtomEnergy(SuperAtom* a)
	{
		return *(float*)((IntPtr)a + 8544);
	}

	/// <summary>
	/// Returns false when either the 3-float triplet at +136 or the one at +124 is exactly zero in
	/// all components. It returns true only when both triplets have a non-zero component.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AreAtomVectorsNonZero(SuperAtom* a)
	{
		if (*(float*)((IntPtr)a + 136) == 0f && *(float*)((IntPtr)a + 136 + 4) == 0f && *(float*)((IntPtr)a + 136 + 8) == 0f)
		{
			return false;
		}
		if (*(float*)((IntPtr)a + 124) == 0f && *(float*)((IntPtr)a + 124 + 4) == 0f && *(float*)((IntPtr)a + 124 + 8) == 0f)
		{
			return false;
		}
		return true;
	}

	internal unsafe static double GetAtomWeight(SuperAtom* a)
	{
		return *(double*)((IntPtr)a + 8720);
	}

	/// <summary>
	/// Reads element toGet of the int array starting at +36, the same array GetAtomIndexArray
	/// returns. No range check is done on toGet.
	/// </summary>
	internal unsafe static int GetAtomIndexedValue(SuperAtom* a, int toGet)
	{
		return *(int*)((IntPtr)a + 36 + toGet * 4);
	}

	internal unsafe static int* GetAtomIndexArray(SuperAtom* a)
	{
		return (int*)((IntPtr)a + 36);
	}

	internal unsafe static void SetAtomScale2(SuperAtom* a, float newVal)
	{
		*(float*)((IntPtr)a + 164) = newVal;
	}

	/// <summary>
	/// Creates two quadrics (+32 for the cylinder, +36 for the sphere) and compiles one display
	/// list each, storing the list ids at +40 and +44. The GL calls need a current rendering
	/// context.
	/// </summary>
	internal unsafe static void CreateDisplayLists(ElasticNetworkModel* a)
	{
		*(int*)((IntPtr)a + 32) = gluNewQuadric();
		*(int*)((IntPtr)a + 36) = gluNewQuadric();
		uint cylinderList = glGenLists(1);
		*(int*)((IntPtr)a + 40) = (int)cylinderList;
		glNewList(cylinderList, 4864u);
		// Cylinder of radius 2.0 at both ends and height 1.0, with 8 slices and 8 stacks.
		gluCylinder(*(int*)((IntPtr)a + 32), 2.0, 2.0, 1.0, 8, 8);
		glEndList();
		uint sphereList = glGenLists(1);
		*(int*)((IntPtr)a + 44) = (int)sphereList;
		glNewList(sphereList, 4864u);
		// Sphere of radius 6.0 with 18 slices and 18 stacks.
		gluSphere(*(int*)((IntPtr)a + 36), 6.0, 18, 18);
		glEndList();
	}

	internal unsafe static int GetModelStatus(ElasticNetworkModel* a)
	{
		return 0;
	}

	internal unsafe static int CalculateModesAndGetSpringCount(ElasticNetworkModel* a, ProgressBar ELNcalcProgBar)
	{
		CalculateModes(a, ELNcalcProgBar);
		// Returns +828 as CalculateModes leaves it. InitializeModeBuffers sets it to -1.
		return *(int*)((IntPtr)a + 828);
	}

	internal unsafe static int CalculateNetworkAndGetSpringCount(ElasticNetworkModel* a, ProgressBar ELNcalcProgBar)
	{
		CalculateNetwork(a, ELNcalcProgBar);
		// Returns +828 as CalculateNetwork leaves it.
		return *(int*)((IntPtr)a + 828);
	}

	internal unsafe static int GetInvalidState(ElasticNetworkModel* a)
	{
		return -2;
	}

	/// <summary>
	/// Stores threeN at +1084 and threeN - 6 at +1088, so threeN = 30 gives 24.
	/// InitializeModeBuffers sizes its buffers from these two values.
	/// </summary>
	internal unsafe static void SetModeCount(ElasticNetworkModel* a, int threeN)
	{
		*(int*)((IntPtr)a + 1084) = threeN;
		*(int*)((IntPtr)a + 1088) = threeN - 6;
	}

	/// <summary>
	/// Divides every component by one norm taken over all nodes together, not per node. The node
	/// count is read from +324 and each node is 3 floats, 12 bytes apart. Two nodes (3,0,0) and
	/// (0,4,0) give norm 5 and become (0.6,0,0) and (0,0.8,0).
	/// </summary>
	internal unsafe static void NormalizeEigenVectors(ElasticNetworkModel* a, Vector3d* eigenVectors)
	{
		double sumOfSquares = 0.0;
		int nodes = *(int*)((IntPtr)a + 324);
		Vector3d* vector = eigenVectors;
		for (int remaining = nodes; remaining > 0; remaining--)
		{
			double z = *(float*)((IntPtr)vector + 8);
			double y = *(float*)((IntPtr)vector + 4);
			double x = *(float*)vector;
			sumOfSquares = x * x + y * y + z * z + sumOfSquares;
			vector = (Vector3d*)((IntPtr)vector + 12);
		}
		double norm = Math.Sqrt(sumOfSquares);
		int i = 0;
		// With zero nodes the division loop is skipped entirely. The loop re-reads +324 on each
		// pass, while the summing loop uses the count taken once at the start.
		if (0 < nodes)
		{
			Vector3d* vectorZ = (Vector3d*)((IntPtr)eigenVectors + 8);
			do
			{
				*(float*)((IntPtr)vectorZ - 8) = (float)((double)(*(float*)((IntPtr)vectorZ - 8)) / norm);
				*(float*)((IntPtr)vectorZ - 4) = (float)((double)(*(float*)((IntPtr)vectorZ - 4)) / norm);
				*(float*)vectorZ = (float)((double)(*(float*)vectorZ) / norm);
				i++;
				vectorZ = (Vector3d*)((IntPtr)vectorZ + 12);
			}
			while (i < *(int*)((IntPtr)a + 324));
		}
	}

	/// <summary>
	/// Sets the markers +828 = -1, +817 = 1 and +640 = -3, then allocates 8 bytes per entry: the
	/// +1088 count goes to +1168 and the +1084 count to +1212. With 24 and 30 these are 192 and 240
	/// bytes.
	/// </summary>
	internal unsafe static void InitializeModeBuffers(ElasticNetworkModel* a)
	{
		*(int*)((IntPtr)a + 828) = -1;
		*(sbyte*)((IntPtr)a + 817) = 1;
		*(int*)((IntPtr)a + 640) = -3;
		int modeBytes;
		uint modes = (uint)(*(int*)((IntPtr)a + 1088));
		// 536870911 is the largest count whose byte size fits in 32 bits after the shift by 3.
		// Larger or negative counts request -1 bytes instead of a wrapped size.
		if (modes <= 536870911u)
		{
			modeBytes = (int)(modes << 3);
		}
		else
		{
			modeBytes = -1;
		}
		*(int*)((IntPtr)a + 1168) = (int)@new((uint)modeBytes);
		int threeNBytes;
		uint threeN = (uint)(*(int*)((IntPtr)a + 1084));
		if (threeN <= 536870911u)
		{
			threeNBytes = (int)(threeN << 3);
		}
		else
		{
			threeNBytes = -1;
		}
		*(int*)((IntPtr)a + 1212) = (int)@new((uint)threeNBytes);
	}

	internal unsafe static void SetNewModes(ElasticNetworkModel* a, int* newModes, int amount)
	{
	}

	internal unsafe static void ResetModel(ElasticNetworkModel* a)
	{
		DeleteSprings(a);
		ReleaseMasses(a);
		FreeEigenVectors(a);
		FreeModeBuffers(a);
		ResetCounts(a);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsModelReady(ElasticNetworkModel* a)
	{
		return true;
	}

	internal unsafe static void WriteAnsiStringToStream(ElasticNetworkModel* a, string s, ScratchBuffer* os)
	{
		// The copy must outlive AssignCString and is freed only after it returns, so AssignCString
		// must not keep the pointer.
		sbyte* ansiText = (sbyte*)Marshal.StringToHGlobalAnsi(s).ToPointer();
		// StringToHGlobalAnsi converts s with the system ANSI code page, so characters that code
		// page cannot hold do not survive into the stream text.
		AssignCString(os, ansiText);
		Marshal.FreeHGlobal((IntPtr)ansiText);
	}

	internal unsafe static void LoadFromStream(ElasticNetworkModel* a, InputStream* fin)
	{
	}
}
