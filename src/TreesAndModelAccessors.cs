/*
 * Raw pointer accessors over an integer-keyed binary tree map and over fixed byte offsets inside
 * simulation and haptics structures. Tree nodes hold three 4-byte links at offsets 0, 4 and 8,
 * value storage from 12, and bytes at 28 and 29. The map keeps a head node pointer at 24 and its
 * count at 28. Iterators pair an owner word copied from the map's first word with a node pointer,
 * and stepping is done by StepTreeConstIteratorForward and StepTreeConstIteratorBackward. The
 * remaining helpers read or write single fields, swap managed objects into GCHandles held in the
 * structure, copy matrices and draw two cursors with OpenGL.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal partial class Module1 {

	/// <summary>
	/// The left link sits at node offset 0, so the node address is also the address of that link.
	/// </summary>
	internal static unsafe std.IntKeyMapNodeStorage._Node** TreeLeft(std.IntKeyMapNodeStorage._Node* _Pnode) {
		return (std.IntKeyMapNodeStorage._Node**)_Pnode;
	}

	internal static unsafe std.IntKeyMapNodeStorage._Node** TreeParent(std.IntKeyMapNodeStorage._Node* _Pnode) {
		return (std.IntKeyMapNodeStorage._Node**)((byte*)_Pnode + 4);
	}

	/// <summary>
	/// TreeEraseSubtree recurses through this same offset-8 slot.
	/// </summary>
	internal static unsafe std.IntKeyMapNodeStorage._Node** TreeRight(std.IntKeyMapNodeStorage._Node* _Pnode) {
		return (std.IntKeyMapNodeStorage._Node**)((byte*)_Pnode + 8);
	}

	/// <summary>
	/// Value storage starts right after the three 4-byte links; TreeKey then reads the int key from
	/// the first word of that storage.
	/// </summary>
	internal static unsafe std.IntKeyMapValueStorage* TreeValue(std.IntKeyMapNodeStorage._Node* _Pnode) {
		return (std.IntKeyMapValueStorage*)((byte*)_Pnode + 12);
	}

	internal static unsafe uint TreeSize(std.IntKeyMap* a) {
		return (uint)*(int*)((byte*)a + 28);
	}

	/// <summary>
	/// The head node pointer is read from map offset 24. TreeLeftmost, TreeRoot and this method
	/// return the head's slots at 0, 4 and 8 respectively.
	/// </summary>
	internal static unsafe std.IntKeyMapNodeStorage._Node** TreeRightmost(std.IntKeyMap* a) {
		return (std.IntKeyMapNodeStorage._Node**)((byte*)*(std.IntKeyMapNodeStorage._Node**)((byte*)a + 24) + 8);
	}

	internal static unsafe int* TreeKey(std.IntKeyMapValueStorage* _Val) {
		return (int*)_Val;
	}

	[SpecialName]
	internal static unsafe std.IntKeyMapAllocator* AllocatorAssign(std.IntKeyMapAllocator* a, std.IntKeyMapAllocator* b) {
		return a;
	}

	/// <summary>
	/// Frees the node with delete; the count argument is not used.
	/// </summary>
	internal static unsafe void NodeAllocatorDeallocate(std.IntKeyMapNodeAllocator* a, std.IntKeyMapNodeStorage._Node* _Ptr, uint __unnamed001) {
		delete((void*)_Ptr);
	}

	internal static unsafe void NodePtrAllocatorDestroy(std.IntKeyMapLinkAllocator* a, std.IntKeyMapNodeStorage._Node** _Ptr) {
	}

	/// <summary>
	/// The owner word at offset 0 is cleared before anything else, the node goes in at offset 4,
	/// and then the owner word is overwritten with the map's first int. ConstIteratorNotEqual
	/// checks that word later. A null map reports through _invalid_parameter_noinfo but still
	/// reaches the copy.
	/// </summary>
	internal static unsafe std.IntKeyMap.iterator* TreeIteratorInit(std.IntKeyMap.iterator* a, std.IntKeyMapNodeStorage._Node* _Pnode, std.IntKeyMap* _Plist) {
		*(int*)a = 0;
		*(std.IntKeyMapNodeStorage._Node**)((byte*)a + 4) = _Pnode;
		if (_Plist == null) {
			_invalid_parameter_noinfo();
		}
		*(int*)a = *(int*)_Plist;
		return a;
	}

	/// <summary>
	/// A default iterator has owner 0 and node 0. ConstIteratorNotEqual rejects a zero owner, so an
	/// iterator left in this state cannot be compared.
	/// </summary>
	internal static unsafe std.IntKeyMap.const_iterator* ConstIteratorInit(std.IntKeyMap.const_iterator* a) {
		*(int*)a = 0;
		*(int*)((byte*)a + 4) = 0;
		return a;
	}

	internal static unsafe std.IntKeyMap.const_iterator* ConstIteratorDecrement(std.IntKeyMap.const_iterator* a) {
		StepTreeConstIteratorBackward(a);
		return a;
	}

	internal static unsafe std.IntKeyMap.const_iterator* ConstIteratorIncrement(std.IntKeyMap.const_iterator* a) {
		StepTreeConstIteratorForward(a);
		return a;
	}

	internal static unsafe std.ya* InitTreeBase(std.ya* a) {
		*(int*)a = 0;
		return a;
	}

	internal static unsafe std.yb* InitTreeCompare(std.yb* a) {
		*(int*)a = 0;
		return a;
	}

	/// <summary>
	/// The color byte is at offset 28. The byte beside it at 29 is the one TreeEraseSubtree uses to
	/// stop.
	/// </summary>
	internal static unsafe sbyte* NodeColor(std.IntKeyMapNodeStorage._Node* _Pnode) {
		return (sbyte*)((byte*)_Pnode + 28);
	}

	internal static unsafe uint TreeMaxSize(std.IntKeyMap* a) {
		return 268435455u;
	}

	internal static unsafe std.IntKeyMapNodeStorage._Node** TreeLeftmost(std.IntKeyMap* a) {
		return (std.IntKeyMapNodeStorage._Node**)*(std.IntKeyMapNodeStorage._Node**)((byte*)a + 24);
	}

	internal static unsafe std.IntKeyMapNodeStorage._Node** TreeRoot(std.IntKeyMap* a) {
		return (std.IntKeyMapNodeStorage._Node**)((byte*)*(std.IntKeyMapNodeStorage._Node**)((byte*)a + 24) + 4);
	}

	internal static unsafe std.IntKeyMap.iterator* IteratorIncrement(std.IntKeyMap.iterator* a) {
		// Iterator and const_iterator share the same two-word layout, so the forward step written
		// for const_iterator is reused through a cast.
		StepTreeConstIteratorForward((std.IntKeyMap.const_iterator*)a);
		return a;
	}

	internal static unsafe std.IntKeyMap.const_iterator* ConstIteratorInit(std.IntKeyMap.const_iterator* a, std.IntKeyMapNodeStorage._Node* _Pnode, std.IntKeyMap* _Plist) {
		*(int*)a = 0;
		*(std.IntKeyMapNodeStorage._Node**)((byte*)a + 4) = _Pnode;
		if (_Plist == null) {
			_invalid_parameter_noinfo();
		}
		*(int*)a = *(int*)_Plist;
		return a;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ConstIteratorNotEqual(std.IntKeyMap.const_iterator* a, std.IntKeyMap.const_iterator* _Right) {
		// The left owner must be non-zero and equal to the right owner, otherwise
		// _invalid_parameter_noinfo is called. The result depends only on the node words: for two
		// iterators of one map at nodes P and Q, it returns P != Q.
		uint _Myproxy = (uint)*(int*)a;
		if (_Myproxy == 0u || (int)_Myproxy != *(int*)_Right) {
			_invalid_parameter_noinfo();
		}
		return *(int*)((byte*)a + 4) != *(int*)((byte*)_Right + 4);
	}

	/// <summary>
	/// Walks while the current node's byte at 29 is zero. On each pass it erases the right subtree
	/// recursively, reads the left link and then deletes the node. The left link has to be read
	/// before the delete because the node's memory is released by it. Recursion goes only down
	/// right links, and left chains are handled by the loop.
	/// </summary>
	internal static unsafe void TreeEraseSubtree(std.IntKeyMap* a, std.IntKeyMapNodeStorage._Node* _Rootnode) {
		std.IntKeyMapNodeStorage._Node* _Pnode = _Rootnode;
		if (*((sbyte*)_Rootnode + 29) == 0) {
			do {
				TreeEraseSubtree(a, *(std.IntKeyMapNodeStorage._Node**)((byte*)_Pnode + 8));
				_Pnode = *(std.IntKeyMapNodeStorage._Node**)_Pnode;
				delete((void*)_Rootnode);
				_Rootnode = _Pnode;
			} while (*((sbyte*)_Pnode + 29) == 0);
		}
	}

	internal static unsafe std.IntKeyMapNodeStorage* InitAuxContainer(std.IntKeyMapNodeStorage* a, std.IntKeyComparer* _Parg, std.IntKeyMapAllocator* _Al) {
		// This 4-byte block becomes a proxy holding a back pointer to the container. If allocation
		// yields null, the container's first word ends up null.
		void* block = @new(4u);
		std._Aux_cont* proxy = null;
		try {
			if (block != null) {
				*(std.IntKeyMapNodeStorage**)block = a;
				proxy = (std._Aux_cont*)block;
			}
		} catch {
			delete(block);
			throw;
		}
		*(std._Aux_cont**)a = proxy;
		return a;
	}

	internal static unsafe uint AllocatorMaxSize(std.IntKeyMapAllocator* a) {
		return 268435455u;
	}

	internal static unsafe void NodeAllocatorDestroy(std.IntKeyMapNodeAllocator* a, std.IntKeyMapNodeStorage._Node* _Ptr) {
	}

	/// <summary>
	/// Copies the link value as a 4-byte int and skips the write when the destination is null.
	/// </summary>
	internal static unsafe void NodePtrAllocatorConstruct(std.IntKeyMapLinkAllocator* a, std.IntKeyMapNodeStorage._Node** _Ptr, std.IntKeyMapNodeStorage._Node** _Val) {
		if (_Ptr != null) {
			*(int*)_Ptr = *(int*)_Val;
		}
	}

	/// <summary>
	/// Same proxy setup as the node storage overload, here with the back pointer to the comparer
	/// holder.
	/// </summary>
	internal static unsafe std.IntKeyMapComparerHolder* InitAuxContainer(std.IntKeyMapComparerHolder* a, std.IntKeyComparer _Parg, std.IntKeyMapAllocator* _Al) {
		void* block = @new(4u);
		std._Aux_cont* proxy = null;
		try {
			if (block != null) {
				*(std.IntKeyMapComparerHolder**)block = a;
				proxy = (std._Aux_cont*)block;
			}
		} catch {
			delete(block);
			throw;
		}
		*(std._Aux_cont**)a = proxy;
		return a;
	}

	/// <summary>
	/// Same proxy setup as the node storage overload, here with the back pointer to the allocator
	/// holder.
	/// </summary>
	internal static unsafe std.IntKeyMapAllocatorHolder* InitAuxContainer(std.IntKeyMapAllocatorHolder* a, std.IntKeyMapAllocator* _Al) {
		void* block = @new(4u);
		std._Aux_cont* proxy = null;
		try {
			if (block != null) {
				*(std.IntKeyMapAllocatorHolder**)block = a;
				proxy = (std._Aux_cont*)block;
			}
		} catch {
			delete(block);
			throw;
		}
		*(std._Aux_cont**)a = proxy;
		return a;
	}

	internal static unsafe void DestroyNodePtr(std.IntKeyMapNodeStorage._Node** _Ptr) {
	}

	internal static unsafe std.IntKeyMapLinkAllocator* NodePtrAllocatorFrom(std.IntKeyMapLinkAllocator* a, std.IntKeyMapAllocator* b) {
		return a;
	}

	internal static unsafe std.IntKeyMapNodeAllocator* NodeAllocatorFrom(std.IntKeyMapNodeAllocator* a, std.IntKeyMapAllocator* b) {
		return a;
	}

	internal static unsafe void DestroyNode(std.IntKeyMapNodeStorage._Node* _Ptr) {
	}

	internal static unsafe void ConstructNodePtr(std.IntKeyMapNodeStorage._Node** _Ptr, std.IntKeyMapNodeStorage._Node** _Val) {
		if (_Ptr != null) {
			*(int*)_Ptr = *(int*)_Val;
		}
	}

	internal static unsafe std.fc* ProxyAllocatorFrom(std.fc* a, std.IntKeyMapAllocator* b) {
		return a;
	}

	/// <summary>
	/// Computes the force vector magnitude at offset 124, divides it by currentScale and then by
	/// maxForce, and stores the result at 8544. For example, force (3, 4, 0) with scale 1 and
	/// maxForce 10 gives 5 / 1 / 10 = 0.5. A zero divisor yields infinity or NaN rather than an
	/// exception.
	/// </summary>
	internal static unsafe void SuperAtomUpdateForceRatio(SuperAtom* a, float currentScale, float maxForce) {
		float* force = (float*)((byte*)a + 124);
		double x = force[0];
		double y = force[1];
		double z = force[2];
		*(float*)((byte*)a + 8544) = (float)((double)(float)Math.Sqrt((double)(float)(x * x + y * y + z * z)) / (double)currentScale / maxForce);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SuperAtomHasNonZeroVector(SuperAtom* a) {
		float* vector = (float*)((byte*)a + 136);
		if (vector[0] == 0f && vector[1] == 0f && vector[2] == 0f) {
			return false;
		}
		return true;
	}

	internal static unsafe void SuperAtomSetState(SuperAtom* a, int newState) {
		*(int*)((byte*)a + 36) = newState;
	}

	internal static unsafe void SuperAtomSetValue(SuperAtom* a, int value) {
		*(int*)((byte*)a + 40) = value;
	}

	/// <summary>
	/// The double components are narrowed to float when stored at 180, 184 and 188.
	/// </summary>
	internal static unsafe void SuperAtomSetVelocity(SuperAtom* a, double xV, double yV, double zV) {
		*(float*)((byte*)a + 180) = (float)xV;
		*(float*)((byte*)a + 184) = (float)yV;
		*(float*)((byte*)a + 188) = (float)zV;
	}

	internal static unsafe int ElasticNetworkModelGetSecondCount(ElasticNetworkModel* a) {
		return *(int*)((byte*)a + 596);
	}

	internal static unsafe void ElasticNetworkModelSetZoom(ElasticNetworkModel* a, float newZoom) {
		*(float*)((byte*)a + 504) = newZoom;
	}

	/// <summary>
	/// Returns the address of the int at offset 512, so writes through it change the model.
	/// </summary>
	internal static unsafe int* ElasticNetworkModelGetBuffer(ElasticNetworkModel* a) {
		return (int*)((byte*)a + 512);
	}

	internal static unsafe int ElasticNetworkModelGetFirstCount(ElasticNetworkModel* a) {
		return *(int*)((byte*)a + 592);
	}

	internal static unsafe void HapticsSetProgressBar(RaldedexHaptics* a, ProgressBar statusBarProgressBar) {
		// The int at offset 8 must already hold an allocated GCHandle. FromIntPtr throws on zero.
		// Only the handle's target is replaced; the handle itself is kept.
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)a + 8)));
		handle.Target = statusBarProgressBar;
	}

	internal static unsafe void HapticsSetR(RaldedexHaptics* a, int r) {
		*(int*)((byte*)a + 252) = r;
	}

	internal static unsafe Atom* HapticsGetAtom(RaldedexHaptics* a) {
		return *(Atom**)((byte*)a + 424);
	}

	internal static unsafe void HapticsSetFlag492(RaldedexHaptics* a, [MarshalAs(UnmanagedType.U1)] bool newState) {
		*(bool*)((byte*)a + 492) = newState;
	}

	internal static unsafe int HapticsGetR(RaldedexHaptics* a) {
		return *(int*)((byte*)a + 252);
	}

	internal static unsafe void HapticsSetWallsEnabled(RaldedexHaptics* a, [MarshalAs(UnmanagedType.U1)] bool newState) {
		*(bool*)((byte*)a + 238) = newState;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HapticsGetWallsEnabled(RaldedexHaptics* a) {
		// Any non-zero byte reads as true, not just 1.
		return *((byte*)a + 238) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HapticsGetFlag239(RaldedexHaptics* a) {
		return *((byte*)a + 239) != 0;
	}

	/// <summary>
	/// Each coordinate is written to two triples, 564–572 and 576–584, so both hold the same
	/// position after the call.
	/// </summary>
	internal static unsafe void HapticsSetPosition(RaldedexHaptics* a, float x, float y, float z) {
		*(float*)((byte*)a + 576) = x;
		*(float*)((byte*)a + 564) = x;
		*(float*)((byte*)a + 580) = y;
		*(float*)((byte*)a + 568) = y;
		*(float*)((byte*)a + 584) = z;
		*(float*)((byte*)a + 572) = z;
	}

	internal static unsafe void HapticsSetFlag356(RaldedexHaptics* a, [MarshalAs(UnmanagedType.U1)] bool newState) {
		*(bool*)((byte*)a + 356) = newState;
	}

	internal static unsafe void HapticsSetAmount(RaldedexHaptics* a, float newAmount) {
		*(float*)((byte*)a + 264) = newAmount;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HapticsToggleWallsEnabled(RaldedexHaptics* a) {
		// Zero becomes 1 and any non-zero value becomes 0. The new state is both stored and
		// returned.
		byte toggled = (byte)(*((byte*)a + 238) == 0 ? 1 : 0);
		*((byte*)a + 238) = toggled;
		return toggled != 0;
	}

	/// <summary>
	/// Returns the address of the Errors structure embedded at offset 148, not a copy.
	/// </summary>
	internal static unsafe Errors* HapticsGetErrors(RaldedexHaptics* a) {
		return (Errors*)((byte*)a + 148);
	}

	internal static unsafe float HapticsGetValue116(RaldedexHaptics* a) {
		return *(float*)((byte*)a + 116);
	}

	internal static unsafe void HapticsSetFlag792(RaldedexHaptics* a, [MarshalAs(UnmanagedType.U1)] bool newState) {
		*(bool*)((byte*)a + 792) = newState;
	}

	internal static unsafe void HapticsSetModel(RaldedexHaptics* a, ElasticNetworkModel* newData) {
		*(ElasticNetworkModel**)((byte*)a + 16) = newData;
	}

	internal static unsafe void HapticsSetFlag236(RaldedexHaptics* a, [MarshalAs(UnmanagedType.U1)] bool newState) {
		*(bool*)((byte*)a + 236) = newState;
	}

	internal static unsafe void HapticsSetFlag30(RaldedexHaptics* a, [MarshalAs(UnmanagedType.U1)] bool newState) {
		*(bool*)((byte*)a + 30) = newState;
	}

	internal static unsafe void HapticsSetFlag31(RaldedexHaptics* a, [MarshalAs(UnmanagedType.U1)] bool newState) {
		*(bool*)((byte*)a + 31) = newState;
	}

	internal static unsafe void HapticsSetFlag61(RaldedexHaptics* a, [MarshalAs(UnmanagedType.U1)] bool newState) {
		*(bool*)((byte*)a + 61) = newState;
	}

	internal static unsafe void HapticsSetFlag63(RaldedexHaptics* a, [MarshalAs(UnmanagedType.U1)] bool newState) {
		*(bool*)((byte*)a + 63) = newState;
	}

	internal static unsafe void HapticsSetForce(RaldedexHaptics* a, float newForce) {
		*(float*)((byte*)a + 12) = newForce;
	}

	internal static unsafe void HapticsSetFlag64(RaldedexHaptics* a, [MarshalAs(UnmanagedType.U1)] bool newState) {
		*(bool*)((byte*)a + 64) = newState;
	}

	internal static unsafe float HapticsGetValue144(RaldedexHaptics* a) {
		return *(float*)((byte*)a + 144);
	}

	internal static unsafe void HapticsSetFlag44(RaldedexHaptics* a, [MarshalAs(UnmanagedType.U1)] bool newState) {
		*(bool*)((byte*)a + 44) = newState;
	}

	internal static unsafe float HapticsGetValue1480(RaldedexHaptics* a) {
		return *(float*)((byte*)a + 1480);
	}

	internal static unsafe void HapticsSetTabPage(RaldedexHaptics* a, TabPage newT) {
		// Same handle swap as HapticsSetProgressBar, with the handle word at offset 1372.
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)a + 1372)));
		handle.Target = newT;
	}

	internal static unsafe int GetStateCB(void* pUserData) {
		return 0;
	}

	internal static unsafe float* HapticsGetMatrix(RaldedexHaptics* a) {
		return (float*)((byte*)a + 852);
	}

	/// <summary>
	/// Copies 16 floats (a 4x4 matrix) into bytes 852–915. The rotation block at 916 starts right
	/// after it, since 852 + 16 * 4 = 916.
	/// </summary>
	internal static unsafe void HapticsSetMatrix(RaldedexHaptics* a, float* newMat) {
		float* target = (float*)((byte*)a + 852);
		for (int i = 0; i < 16; i++) {
			target[i] = newMat[i];
		}
	}

	internal static unsafe float* HapticsGetRotation(RaldedexHaptics* a) {
		return (float*)((byte*)a + 916);
	}

	/// <summary>
	/// Copies nine floats into bytes 916–951. The second rotation at 952 follows directly, since
	/// 916 + 9 * 4 = 952.
	/// </summary>
	internal static unsafe void HapticsSetRotation(RaldedexHaptics* a, float* newMat) {
		float* target = (float*)((byte*)a + 916);
		for (int i = 0; i < 9; i++) {
			target[i] = newMat[i];
		}
	}

	internal static unsafe float* HapticsGetSecondRotation(RaldedexHaptics* a) {
		return (float*)((byte*)a + 952);
	}

	internal static unsafe void HapticsSetSecondRotation(RaldedexHaptics* a, float* newMat) {
		float* target = (float*)((byte*)a + 952);
		for (int i = 0; i < 9; i++) {
			target[i] = newMat[i];
		}
	}

	internal static unsafe void HapticsIdle(RaldedexHaptics* a) {
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HapticsIsStateBitClear(RaldedexHaptics* a) {
		// Returns true when bit 2 of hdlGetState is zero. For state 4, shifting gives 1 and
		// inverting and masking gives 0, so the result is false; for state 0, the result is true.
		return (~(hdlGetState() >> 2) & 1u) != 0;
	}

	/// <summary>
	/// Treats mat as a column-major 4x4 matrix with the translation in elements 12–14 and w taken
	/// as 1; the bottom row is not used. For example, an identity matrix with mat[12] = 5 maps (1,
	/// 2, 3) to (6, 2, 3). The structure pointer is not read.
	/// </summary>
	internal static unsafe void HapticsTransformVector(RaldedexHaptics* a, double* srcVec, double* mat, double* dstVec) {
		dstVec[0] = mat[4] * srcVec[1] + srcVec[0] * mat[0] + mat[8] * srcVec[2] + mat[12];
		dstVec[1] = mat[5] * srcVec[1] + mat[1] * srcVec[0] + mat[9] * srcVec[2] + mat[13];
		dstVec[2] = mat[6] * srcVec[1] + mat[2] * srcVec[0] + mat[10] * srcVec[2] + mat[14];
	}

	/// <summary>
	/// Draws the same display list twice at one-tenth scale: yellow at the three floats from offset
	/// 308 and magenta at the three from 320. Push and pop keep each translation and scale from
	/// leaking into later drawing. The color is not saved by matrix push and pop, so magenta stays
	/// current afterwards.
	/// </summary>
	internal static unsafe void HapticsDrawCursors(RaldedexHaptics* a) {
		float* first = (float*)((byte*)a + 308);
		float* second = (float*)((byte*)a + 320);
		glPushMatrix();
		glTranslatef(first[0], first[1], first[2]);
		glColor3f(1f, 1f, 0f);
		glScalef(0.1f, 0.1f, 0.1f);
		glCallList(agj);
		glPopMatrix();
		glPushMatrix();
		glTranslatef(second[0], second[1], second[2]);
		glColor3f(1f, 0f, 1f);
		glScalef(0.1f, 0.1f, 0.1f);
		glCallList(agj);
		glPopMatrix();
	}
}
