/*
 * Supplies the low-level helpers behind list and map containers, a float vector, a string
 * tokenizer, AVI video playback and some 3D math, all reading and writing raw memory at fixed byte
 * offsets, with pointers handled as 32-bit integers. Container nodes share one layout, with three
 * link words at offsets 0, 4 and 8 and a value at 12, which the tree teardown, link accessors and
 * iterator helpers all rely on. Iterators hold an owner word and a node or element pointer, and
 * comparisons raise _invalid_parameter_noinfo when the owners do not match. Holder constructors
 * allocate a 4-byte block that points back to its owner and store it in the owner's first word,
 * where the Free methods delete it. The video player keeps its state in one VidPlayer block:
 * initialisation creates the device context, AdvancePlayback moves the frame index that
 * DrawPlaybackFrame renders and uploads to a texture, and a release method frees the handles at
 * the end.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using std;

    partial class Module1
    {
        /// <summary>
        /// Copies the doubles in [_First, _Last) to _Ptr and returns the address one past the last
        /// written element. The element count is the pointer difference, scaled by 8 to get bytes,
        /// and the end pointer is formed by adding those bytes to _Ptr as a 32-bit integer.
        /// Example: a range of 3 doubles gives 24 bytes and returns _Ptr + 3.
        /// </summary>
        internal static unsafe double* CopyDoubleRange(DoubleVector* _Vec, double* _First, double* _Last, double* _Ptr)
        {
            int _Count;
            _Count = unchecked((int)(_Last - _First));
            _Count *= 8;
            double* destEnd = unchecked((double*)(_Count + ((int)_Ptr)));
            // An empty range passes nothing to memmove_s, yet the computed end, equal to _Ptr, is
            // still returned.
            if (0U < (uint)_Count)
            {
                // The byte count is also passed as the destination size, so the caller must
                // provide at least that much room at _Ptr; memmove semantics allow the source and
                // destination to overlap.
                memmove_s(_Ptr, (uint)_Count, _First, (uint)_Count);
            }
            return destEnd;
        }
        internal static unsafe void SwapIteratorLinks(DoubleVector* _Left, DoubleVector* _Right)
        {
            SwapDoubleVectors(_Left, _Right);
        }
        /// <summary>
        /// Performs the same byte-count copy as CopyDoubleRange, and the three tag parameters only
        /// select this overload; none of them is read. The size check is signed, so a range whose
        /// _Last precedes _First copies nothing and returns an address before _Dest, for example
        /// _Dest - 2 for a two-element reversal.
        /// </summary>
        internal static unsafe double* CopyDoubleRangeChecked(double* _First, double* _Last, double* _Dest, std.random_access_iterator_tag __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
        {
            int _Size;
            _Size = unchecked((int)(_Last - _First));
            _Size *= 8;
            double* destEnd = unchecked((double*)(_Size + ((int)_Dest)));
            if (0 < _Size)
            {
                memmove_s(_Dest, (uint)_Size, _First, (uint)_Size);
            }
            return destEnd;
        }
        /// <summary>
        /// Reports equality for any two handles without reading either pointer, so every comparison
        /// made through it treats all values as equal.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool AlwaysEqual(ComparableHandle* _Left, ComparableHandle* _Right)
        {
            return true;
        }
        /// <summary>
        /// Exchanges the two pointer slots in place; when both arguments name the same slot,
        /// nothing is written.
        /// </summary>
        internal static unsafe void SwapDoublePointers(double** _Left, double** _Right)
        {
            if (_Left != _Right)
            {
                double* _Tmp = *_Left;
                *_Left = *_Right;
                *_Right = _Tmp;
            }
        }
        /// <summary>
        /// Performs the same in-place exchange for auxiliary-block pointers, such as the ones the
        /// Construct methods store in a holder's first word.
        /// </summary>
        internal static unsafe void SwapAuxContPointers(std._Aux_cont** _Left, std._Aux_cont** _Right)
        {
            if (_Left != _Right)
            {
                std._Aux_cont* _Tmp = *_Left;
                *_Left = *_Right;
                *_Right = _Tmp;
            }
        }
        /// <summary>
        /// Reinterprets both iterator references as list containers and delegates to
        /// AssignListTree; returning _Left lets the call chain like an assignment operator.
        /// </summary>
        [SpecialName]
        internal static unsafe ListIteratorRef* AssignListIterator(ListIteratorRef* _Left, ListIteratorRef* _Right)
        {
            AssignListTree((ListContainer*)_Left, (ListContainer*)_Right);
            return _Left;
        }
        /// <summary>
        /// Map counterpart of AssignListIterator, delegating to AssignMapTree.
        /// </summary>
        [SpecialName]
        internal static unsafe MapIteratorRef* AssignMapIterator(MapIteratorRef* _Left, MapIteratorRef* _Right)
        {
            AssignMapTree((MapContainer*)_Left, (MapContainer*)_Right);
            return _Left;
        }
        /// <summary>
        /// These identity helpers hand back the pointer they receive, with no check.
        /// </summary>
        internal static unsafe LambdaPb* PassThroughPb(LambdaPb* _Value)
        {
            return _Value;
        }
        internal static unsafe LambdaPc* PassThroughPc(LambdaPc* _Value)
        {
            return _Value;
        }
        internal static unsafe LambdaPd* PassThroughPd(LambdaPd* _Value)
        {
            return _Value;
        }
        /// <summary>
        /// Frees the block whose address is held in the holder's first word, not the holder itself;
        /// every Free*Holder and Free*Storage method below repeats this pattern.
        /// </summary>
        internal static unsafe void FreeQfHolder(ListHolderQf* holder)
        {
            delete(*(void**)holder);
        }
        internal static unsafe void FreeQnHolder(ListHolderQn* holder)
        {
            delete(*(void**)holder);
        }
        internal static unsafe void FreeQoHolder(ListHolderQo* holder)
        {
            delete(*(void**)holder);
        }

        internal static unsafe void FreeQpHolder(ListHolderQp* holder)
        {
            delete(*(void**)holder);
        }

        /// <summary>
        /// ConstructListHead fills the first word that this method frees, so the two calls bracket
        /// the lifetime of the block.
        /// </summary>
        internal static unsafe void FreeListNodeStorage(ListNodeStorage* holder)
        {
            delete(*(void**)holder);
        }

        /// <summary>
        /// Pairs with ConstructMapHead, which stores the block address this method deletes.
        /// </summary>
        internal static unsafe void FreeMapNodeStorage(MapNodeStorage* holder)
        {
            delete(*(void**)holder);
        }

        /// <summary>
        /// Pairs with ConstructListComparerHolder, whose 4-byte block is released here.
        /// </summary>
        internal static unsafe void FreeListComparerHolder(ListComparerHolder* holder)
        {
            delete(*(void**)holder);
        }

        /// <summary>
        /// Pairs with ConstructMapComparerHolder in the same way.
        /// </summary>
        internal static unsafe void FreeMapComparerHolder(MapComparerHolder* holder)
        {
            delete(*(void**)holder);
        }

        /// <summary>
        /// Ignores the container and returns the result slot the caller supplied, untouched, so the
        /// caller gets back whatever it placed there.
        /// </summary>
        internal static unsafe ListAllocator* ReturnListAllocator(ListContainer* __unnamed000, ListAllocator* __result)
        {
            return __result;
        }
        internal static unsafe KeyComparer* ReturnNodeRef(ListContainer* __unnamed000, KeyComparer* __result)
        {
            return __result;
        }

        /// <summary>
        /// Releases the block that ConstructListAllocatorHolder stored in the holder's first word.
        /// </summary>
        internal static unsafe void FreeListAllocatorHolder(ListAllocatorHolder* holder)
        {
            delete(*(void**)holder);
        }
        /// <summary>
        /// Copies nothing from _Right and returns _Left, so the assignment leaves the target as it
        /// was.
        /// </summary>
        [SpecialName]
        internal static unsafe ListAllocator* AssignAllocator(ListAllocator* _Left, ListAllocator* _Right)
        {
            return _Left;
        }
        internal static unsafe MapAllocator* ReturnMapAllocator(MapContainer* __unnamed000, MapAllocator* __result)
        {
            return __result;
        }
        internal static unsafe KeyComparer* ReturnNodeRefB(MapContainer* __unnamed000, KeyComparer* __result)
        {
            return __result;
        }

        /// <summary>
        /// Releases the block that ConstructMapAllocatorHolder stored in the holder's first word.
        /// </summary>
        internal static unsafe void FreeMapAllocatorHolder(MapAllocatorHolder* holder)
        {
            delete(*(void**)holder);
        }
        [SpecialName]
        internal static unsafe MapAllocator* AssignMapAllocator(MapAllocator* _Left, MapAllocator* _Right)
        {
            return _Left;
        }

        /// <summary>
        /// Returns the address of the byte at offset 65 of a list node; DestroyListTree stops at
        /// any node whose byte here is nonzero.
        /// </summary>
        internal static unsafe sbyte* NodeIsNilFlag(ListNodeStorage._Node* _Pnode)
        {
            return unchecked((sbyte*)(((int)_Pnode) + 65));
        }
        /// <summary>
        /// Links occupy the first 12 bytes as three 4-byte pointers: left at 0, parent at 4 and
        /// right at 8, the same offsets DestroyListTree reads.
        /// </summary>
        internal static unsafe ListNodeStorage._Node** NodeLeftLink(ListNodeStorage._Node* _Pnode)
        {
            return (ListNodeStorage._Node**)(_Pnode);
        }
        internal static unsafe ListNodeStorage._Node** NodeParentLink(ListNodeStorage._Node* _Pnode)
        {
            return (ListNodeStorage._Node**)(((int)_Pnode) + 4);
        }
        internal static unsafe ListNodeStorage._Node** NodeRightLink(ListNodeStorage._Node* _Pnode)
        {
            return (ListNodeStorage._Node**)(((int)_Pnode) + 8);
        }

        /// <summary>
        /// Builds an iterator with the list's first word in slot 0 and the pointer stored at offset
        /// 24 in slot 4. InitListIterator writes the same two-word layout, and
        /// ConstListIteratorEquals compares it.
        /// </summary>
        internal static unsafe ListContainer.iterator* MakeListIterator(ListContainer* _List, ListContainer.iterator* __result)
        {
            *(int*)(((int)__result) + 4) = *(int*)(((int)_List) + 24);
            *(int*)__result = *(int*)(_List);
            return __result;
        }
        /// <summary>
        /// Reads the 32-bit count at offset 28 and returns it as unsigned.
        /// </summary>
        internal static unsafe uint GetListSize(ListContainer* _List)
        {
            return (uint)*(int*)(((int)_List) + 28);
        }
        /// <summary>
        /// Returns the node pointer held at offset 24 itself. GetListEndLink and GetListHeadLinkB
        /// add 8 and 4 to it, landing on that node's right and parent link slots as NodeRightLink
        /// and NodeParentLink define them.
        /// </summary>
        internal static unsafe ListNodeStorage._Node** GetListHead(ListContainer* _List)
        {
            return (ListNodeStorage._Node**)(*(int*)(((int)_List) + 24));
        }
        internal static unsafe ListNodeStorage._Node** GetListEndLink(ListContainer* _List)
        {
            return (ListNodeStorage._Node**)((*(int*)(((int)_List) + 24)) + 8);
        }
        internal static unsafe ListNodeStorage._Node** GetListHeadLinkB(ListContainer* _List)
        {
            return (ListNodeStorage._Node**)((*(int*)(((int)_List) + 24)) + 4);
        }

        /// <summary>
        /// Frees the node itself with delete but does not destroy its stored value.
        /// DestroyListNodeStorage does that at offset 12, so that call must come first.
        /// </summary>
        internal static unsafe void DeallocateNode(ListNodeAllocator* _Alloc, ListNodeStorage._Node* _Ptr, uint __unnamed001)
        {
            delete(_Ptr);
        }

        internal static unsafe void NoOpDeallocateLink(ListLinkAllocator* _Alloc, ListNodeStorage._Node** _Ptr)
        {
        }

        /// <summary>
        /// Map nodes share the link layout at 0, 4 and 8 but keep their stop byte at offset 45, so
        /// DestroyMapTree and this accessor must agree on it.
        /// </summary>
        internal static unsafe sbyte* NodeIsNilFlagB(MapNodeStorage._Node* _Pnode)
        {
            return unchecked((sbyte*)(((int)_Pnode) + 45));
        }
        internal static unsafe MapNodeStorage._Node** NodeLeftLinkB(MapNodeStorage._Node* _Pnode)
        {
            return (MapNodeStorage._Node**)(_Pnode);
        }
        internal static unsafe MapNodeStorage._Node** NodeParentLinkB(MapNodeStorage._Node* _Pnode)
        {
            return (MapNodeStorage._Node**)(((int)_Pnode) + 4);
        }
        internal static unsafe MapNodeStorage._Node** NodeRightLinkB(MapNodeStorage._Node* _Pnode)
        {
            return (MapNodeStorage._Node**)(((int)_Pnode) + 8);
        }

        /// <summary>
        /// Builds the iterator the same way as MakeListIterator, from the map's first word and its
        /// pointer at offset 24.
        /// </summary>
        internal static unsafe MapContainer.iterator* MakeMapIterator(MapContainer* _List, MapContainer.iterator* __result)
        {
            *(int*)(((int)__result) + 4) = *(int*)(((int)_List) + 24);
            *(int*)__result = *(int*)(_List);
            return __result;
        }
        /// <summary>
        /// Map containers keep their count at offset 28 and their head pointer at 24, as list
        /// containers do; the link helpers below add 8 and 4 to that head.
        /// </summary>
        internal static unsafe uint GetMapSize(MapContainer* _List)
        {
            return (uint)*(int*)(((int)_List) + 28);
        }
        internal static unsafe MapNodeStorage._Node** GetMapHead(MapContainer* _List)
        {
            return (MapNodeStorage._Node**)(*(int*)(((int)_List) + 24));
        }
        internal static unsafe MapNodeStorage._Node** GetMapEndLink(MapContainer* _List)
        {
            return (MapNodeStorage._Node**)((*(int*)(((int)_List) + 24)) + 8);
        }
        internal static unsafe MapNodeStorage._Node** GetMapHeadLink(MapContainer* _List)
        {
            return (MapNodeStorage._Node**)((*(int*)(((int)_List) + 24)) + 4);
        }

        internal static unsafe void DeallocateMapNode(MapNodeAllocator* _Alloc, MapNodeStorage._Node* _Ptr, uint __unnamed001)
        {
            delete(_Ptr);
        }

        internal static unsafe void NoOpDeallocateMapLink(MapLinkAllocator* _Alloc, MapNodeStorage._Node** _Ptr)
        {
        }

        /// <summary>
        /// The byte at offset 64 sits just before the stop byte at 65; NodeStorageRef places the
        /// value at offset 12, directly after the three link words.
        /// </summary>
        internal static unsafe sbyte* NodeValueFlag(ListNodeStorage._Node* _Pnode)
        {
            return unchecked((sbyte*)(((int)_Pnode) + 64));
        }
        internal static unsafe ListValueStorage* NodeStorageRef(ListNodeStorage._Node* _Pnode)
        {
            return unchecked((ListValueStorage*)(((int)_Pnode) + 12));
        }

        /// <summary>
        /// Frees a subtree rooted at _Rootnode. For each node it recurses into the right child,
        /// saves the left child, destroys the value at offset 12, deletes the node, then moves
        /// left. The stop node, whose byte at 65 is nonzero, is never freed. Example: a root R with
        /// only a left child L: R's right is a stop node, so that call returns; R is freed; L's
        /// byte is zero, so L is processed; then L's left stop node ends the loop.
        /// </summary>
        internal static unsafe void DestroyListTree(ListContainer* _This, ListNodeStorage._Node* _Rootnode)
        {
            ListNodeStorage._Node* _Pnode = _Rootnode;
            // Testing the byte before entering the loop means a stop node passed as the root frees
            // nothing.
            if (*(sbyte*)(((int)_Rootnode) + 65) == 0)
            {
                do
                {
                    // Only the right branch recurses and left chains are walked by the loop, so
                    // stack depth grows with the height of the right branches alone.
                    DestroyListTree(_This, *(ListNodeStorage._Node**)(unchecked(((int)_Rootnode) + 8)));
                    // The left link is read before delete releases the node; the loop test then
                    // runs on this saved child.
                    _Pnode = *(ListNodeStorage._Node**)_Rootnode;
                    DestroyListValue(unchecked((ListValueStorage*)(((int)_Rootnode) + 12)));
                    delete(_Rootnode);
                    _Rootnode = _Pnode;
                } while (*(sbyte*)(((int)_Pnode) + 65) == 0);
            }
        }
        internal static unsafe ListNodeStorage* ConstructListHead(ListNodeStorage* __result, KeyComparer* _Parg, ListAllocator* _Al)
        {
            KeyComparer _Varg = *_Parg;
            void* pv = @new(4); // typesize == 4
            var auxPtr = (std._Aux_cont*)pv;
            std._Aux_cont* ptr;

            // The flag becomes true only as the last step of the try body. The finally block
            // therefore deletes the new block only when an exception escaped before that point; on
            // the normal path the block survives and is owned by __result.
            bool @try = false;
            try
            {
                if (pv != null)
                {
                    *(int*)pv = (int)__result;
                    ptr = (std._Aux_cont*)pv;
                }
                else
                {
                    ptr = null;
                }
                @try = true;
            }
            finally
            {
                if (!@try) delete(auxPtr, pv);
            }
            *(int*)((int)(__result)) = (int)ptr;
            return __result;
        }
        /// <summary>
        /// Copies one pointer-sized word from _Val into _Ptr. A null destination skips the write,
        /// but _Val is read without a check whenever _Ptr is non-null.
        /// </summary>
        internal static unsafe void CopyLinkIfNotNull(ListLinkAllocator* _Alloc, ListNodeStorage._Node** _Ptr, ListNodeStorage._Node** _Val)
        {
            if (_Ptr != null)
            {
                *(int*)_Ptr = *(int*)_Val;
            }
        }

        internal static unsafe sbyte* NodeValueFlagB(MapNodeStorage._Node* _Pnode)
        {
            return unchecked((sbyte*)(((int)_Pnode) + 44));
        }
        internal static unsafe MapValueStorage* NodeStorageRefB(MapNodeStorage._Node* _Pnode)
        {
            return unchecked((MapValueStorage*)(((int)_Pnode) + 12));
        }

        internal static unsafe void DestroyMapTree(MapContainer* _This, MapNodeStorage._Node* _Rootnode)
        {
            MapNodeStorage._Node* _Pnode = _Rootnode;
            // An empty tree, given as its stop node, frees nothing, because the byte at offset 45
            // is tested before the loop starts.
            if (*(sbyte*)(((int)_Rootnode) + 45) == 0)
            {
                do
                {
                    // Same walk as DestroyListTree, but the stop byte is at offset 45 and values
                    // are released through DestroyString.
                    DestroyMapTree(_This, *(MapNodeStorage._Node**)(unchecked(((int)_Rootnode) + 8)));
                    _Pnode = *(MapNodeStorage._Node**)_Rootnode;
                    DestroyString((ScratchBuffer*)(((int)_Rootnode) + 12));
                    delete(_Rootnode);
                    _Rootnode = _Pnode;
                } while (*(sbyte*)(((int)_Pnode) + 45) == 0);
            }
        }
        /// <summary>
        /// Uses the same owner-and-block pairing as ConstructListHead; FreeMapNodeStorage releases
        /// the block through __result's first word.
        /// </summary>
        internal static unsafe MapNodeStorage* ConstructMapHead(MapNodeStorage* __result, KeyComparer* _Parg, MapAllocator* _Al)
        {
            KeyComparer _Varg = *_Parg;
            void* pv = @new(4); // typesize == 4
            var auxPtr = (std._Aux_cont*)pv;
            std._Aux_cont* ptr;

            bool @try = false;
            try
            {
                if (pv != null)
                {
                    *(int*)pv = (int)__result;
                    ptr = (std._Aux_cont*)pv;
                }
                else
                {
                    ptr = null;
                }
                @try = true;
            }
            finally
            {
                if (!@try) delete(auxPtr, pv);
            }
            *(int*)((int)(__result)) = (int)ptr;
            return __result;
        }
        internal static unsafe void CopyMapLinkIfNotNull(MapLinkAllocator* _Alloc, MapNodeStorage._Node** _Ptr, MapNodeStorage._Node** _Val)
        {
            if (_Ptr != null)
            {
                *(int*)_Ptr = *(int*)_Val;
            }
        }

        /// <summary>
        /// Writes zero to the owner word first, then puts the node pointer in slot 4, and finally
        /// copies the list's first word into the owner slot. A null list raises
        /// _invalid_parameter_noinfo before that final read.
        /// </summary>
        internal static unsafe ListContainer.iterator* InitListIterator(ListContainer.iterator* __result, ListNodeStorage._Node* _Pnode, ListContainer* _Plist)
        {
            *(int*)__result = 0;
            *(int*)(((int)__result) + 4) = (int)_Pnode;
            if (_Plist == null)
            {
                _invalid_parameter_noinfo();
            }
            *(int*)__result = *(int*)_Plist;
            return __result;
        }

        /// <summary>
        /// Both iterators must carry the same nonzero owner word in slot 0; otherwise
        /// _invalid_parameter_noinfo is raised before the node words in slot 4 are compared.
        /// Example: two iterators from one list, both at the same node, compare equal, while an
        /// iterator whose owner word is zero is reported even when compared with itself.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool ConstListIteratorEquals(ListContainer.const_iterator* _Left, ListContainer.const_iterator* _Right)
        {
            uint _Cont = (uint)(*(int*)_Left);
            if (_Cont == 0 || (int)_Cont != *(int*)_Right)
            {
                _invalid_parameter_noinfo();
            }
            return *(int*)(((int)_Left) + 4) == *(int*)(((int)_Right) + 4);
        }
        /// <summary>
        /// Negated counterpart of ConstListIteratorEquals, with the same owner check before the
        /// node comparison.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool ConstListIteratorNotEquals(ListContainer.const_iterator* _Left, ListContainer.const_iterator* _Right)
        {
            uint _Cont = (uint)(*(int*)_Left);
            if (_Cont == 0 || (int)_Cont != *(int*)_Right)
            {
                _invalid_parameter_noinfo();
            }
            return *(int*)(((int)_Left) + 4) != *(int*)(((int)_Right) + 4);
        }

        /// <summary>
        /// Map version of InitListIterator, with the same write order and null check.
        /// </summary>
        internal static unsafe MapContainer.iterator* InitMapIterator(MapContainer.iterator* __result, MapNodeStorage._Node* _Pnode, MapContainer* _Plist)
        {
            *(int*)__result = 0;
            *(int*)(((int)__result) + 4) = (int)_Pnode;
            if (_Plist == null)
            {
                _invalid_parameter_noinfo();
            }
            *(int*)__result = *(int*)_Plist;
            return __result;
        }
        /// <summary>
        /// Map equality follows the same rule: matching nonzero owner words, then a comparison of
        /// the node pointers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool ConstMapIteratorEquals(MapContainer.const_iterator* _Left, MapContainer.const_iterator* _Right)
        {
            uint _Cont = (uint)(*(int*)_Left);
            if (_Cont == 0 || (int)_Cont != *(int*)_Right)
            {
                _invalid_parameter_noinfo();
            }
            return *(int*)(((int)_Left) + 4) == *(int*)(((int)_Right) + 4);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool ConstMapIteratorNotEquals(MapContainer.const_iterator* _Left, MapContainer.const_iterator* _Right)
        {
            uint _Cont = (uint)(*(int*)_Left);
            if (_Cont == 0 || (int)_Cont != *(int*)_Right)
            {
                _invalid_parameter_noinfo();
            }
            return *(int*)(((int)_Left) + 4) != *(int*)(((int)_Right) + 4);
        }

        /// <summary>
        /// Uses the same allocation pattern as ConstructListHead; the block written here is what
        /// FreeListComparerHolder deletes.
        /// </summary>
        internal static unsafe ListComparerHolder* ConstructListComparerHolder(ListComparerHolder* __result, KeyComparer _Parg, ListAllocator* _Al)
        {
            void* pv = @new(4); // typesize == 4
            var auxPtr = (std._Aux_cont*)pv;
            std._Aux_cont* ptr;

            bool @try = false;
            try
            {
                if (pv != null)
                {
                    *(int*)pv = (int)__result;
                    ptr = (std._Aux_cont*)pv;
                }
                else
                {
                    ptr = null;
                }
                @try = true;
            }
            finally
            {
                if (!@try) delete(auxPtr, pv);
            }
            *(int*)((int)(__result)) = (int)ptr;
            return __result;
        }
        /// <summary>
        /// Destroys the value at offset 12 but leaves the node allocated, so DeallocateNode must
        /// follow to release the memory.
        /// </summary>
        internal static unsafe void DestroyListNodeStorage(ListNodeAllocator* _Alloc, ListNodeStorage._Node* _Ptr)
        {
            DestroyListValue(unchecked((ListValueStorage*)(((int)_Ptr) + 12)));
        }
        /// <summary>
        /// Builds the map comparer holder the same way; FreeMapComparerHolder deletes its block.
        /// </summary>
        internal static unsafe MapComparerHolder* ConstructMapComparerHolder(MapComparerHolder* __result, KeyComparer _Parg, MapAllocator* _Al)
        {
            void* pv = @new(4); // typesize == 4
            var auxPtr = (std._Aux_cont*)pv;
            std._Aux_cont* ptr;

            bool @try = false;
            try
            {
                if (pv != null)
                {
                    *(int*)pv = (int)__result;
                    ptr = (std._Aux_cont*)pv;
                }
                else
                {
                    ptr = null;
                }
                @try = true;
            }
            finally
            {
                if (!@try) delete(auxPtr, pv);
            }
            *(int*)((int)(__result)) = (int)ptr;
            return __result;
        }
        /// <summary>
        /// Destroys the map node's value as a string at offset 12; the node itself stays allocated
        /// for DeallocateMapNode.
        /// </summary>
        internal static unsafe void DestroyMapNodeStorage(MapNodeAllocator* _Alloc, MapNodeStorage._Node* _Ptr)
        {
            DestroyString((ScratchBuffer*)(((int)_Ptr) + 12));
        }

        /// <summary>
        /// Builds a const iterator exactly like InitListIterator: the owner word goes in slot 0 and
        /// the node in slot 4.
        /// </summary>
        internal static unsafe ListContainer.const_iterator* InitConstListIterator(ListContainer.const_iterator* __result, ListNodeStorage._Node* _Pnode, ListContainer* _Plist)
        {
            *(int*)__result = 0;
            *(int*)(((int)__result) + 4) = (int)_Pnode;
            if (_Plist == null)
            {
                _invalid_parameter_noinfo();
            }
            *(int*)__result = *(int*)_Plist;
            return __result;
        }
        /// <summary>
        /// Delegates the move to StepConstListIteratorForward and returns the same iterator, so
        /// increments can chain.
        /// </summary>
        internal static unsafe ListContainer.const_iterator* IncrementConstListIterator(ListContainer.const_iterator* _Iter)
        {
            StepConstListIteratorForward(_Iter);
            return _Iter;
        }
        /// <summary>
        /// Reads the node pointer from slot 4, the slot InitConstListIterator fills.
        /// </summary>
        internal static unsafe ListNodeStorage._Node* GetConstListIteratorNode(ListContainer.const_iterator* _Iter)
        {
            return (ListNodeStorage._Node*)(*(int*)(unchecked(((int)_Iter) + 4)));
        }

        /// <summary>
        /// Map counterpart of InitConstListIterator, with the same null check and slot layout.
        /// </summary>
        internal static unsafe MapContainer.const_iterator* InitConstMapIterator(MapContainer.const_iterator* __result, MapNodeStorage._Node* _Pnode, MapContainer* _Plist)
        {
            *(int*)__result = 0;
            *(int*)(((int)__result) + 4) = (int)_Pnode;
            if (_Plist == null)
            {
                _invalid_parameter_noinfo();
            }
            *(int*)__result = *(int*)_Plist;
            return __result;
        }
        internal static unsafe MapContainer.const_iterator* IncrementConstMapIterator(MapContainer.const_iterator* _Iter)
        {
            StepConstMapIteratorForward(_Iter);
            return _Iter;
        }
        internal static unsafe MapNodeStorage._Node* GetConstMapIteratorNode(MapContainer.const_iterator* _Iter)
        {
            return (MapNodeStorage._Node*)(*(int*)(unchecked(((int)_Iter) + 4)));
        }

        /// <summary>
        /// Writes zero to the first 4 bytes only and returns the same pointer; the other ZeroInit
        /// methods do the same.
        /// </summary>
        internal static unsafe ZeroedRh* ZeroInitRh(ZeroedRh* __result)
        {
            *(int*)__result = 0;
            return __result;
        }
        internal static unsafe ZeroedRi* ZeroInitRi(ZeroedRi* __result)
        {
            *(int*)__result = 0;
            return __result;
        }

        /// <summary>
        /// The value storage begins with the string, so it is handed straight to DestroyString, as
        /// the node helpers do at offset 12.
        /// </summary>
        internal static unsafe void DestroyMapValueStorage(MapValueStorage* _This)
        {
            DestroyString((ScratchBuffer*)_This);
        }

        internal static unsafe ZeroedRj* ZeroInitRj(ZeroedRj* __result)
        {
            *(int*)__result = 0;
            return __result;
        }
        internal static unsafe ZeroedRk* ZeroInitRk(ZeroedRk* __result)
        {
            *(int*)__result = 0;
            return __result;
        }

        /// <summary>
        /// Allocator holders follow the same owner-and-block pairing; FreeListAllocatorHolder and
        /// FreeMapAllocatorHolder delete these blocks.
        /// </summary>
        internal static unsafe ListAllocatorHolder* ConstructListAllocatorHolder(ListAllocatorHolder* __result, ListAllocator* _Al)
        {
            void* pv = @new(4); // typesize == 4
            var auxPtr = (std._Aux_cont*)pv;
            std._Aux_cont* ptr;

            bool @try = false;
            try
            {
                if (pv != null)
                {
                    *(int*)pv = (int)__result;
                    ptr = (std._Aux_cont*)pv;
                }
                else
                {
                    ptr = null;
                }
                @try = true;
            }
            finally
            {
                if (!@try) delete(auxPtr, pv);
            }
            *(int*)((int)(__result)) = (int)ptr;
            return __result;
        }
        internal static unsafe MapAllocatorHolder* ConstructMapAllocatorHolder(MapAllocatorHolder* __result, MapAllocator* _Al)
        {
            void* pv = @new(4); // typesize == 4
            var auxPtr = (std._Aux_cont*)pv;
            std._Aux_cont* ptr;

            bool @try = false;
            try
            {
                if (pv != null)
                {
                    *(int*)pv = (int)__result;
                    ptr = (std._Aux_cont*)pv;
                }
                else
                {
                    ptr = null;
                }
                @try = true;
            }
            finally
            {
                if (!@try) delete(auxPtr, pv);
            }
            *(int*)((int)(__result)) = (int)ptr;
            return __result;
        }

        /// <summary>
        /// Reads the element range from offsets 12 and 16 and raises _invalid_parameter_noinfo if
        /// the start lies above the end by unsigned comparison. It then fills the iterator with the
        /// vector's first word and the start pointer.
        /// </summary>
        internal static unsafe VectorIterator* GetVectorBeginIter(FloatVector* _Vec, VectorIterator* __result)
        {
            float* _First = (float*)(*(int*)(unchecked(((int)_Vec) + 12)));
            *(int*)__result = 0;
            if ((uint)_First > (uint)*(int*)(((int)_Vec) + 16))
            {
                _invalid_parameter_noinfo();
            }
            *(int*)__result = *(int*)_Vec;
            *(int*)(((int)__result) + 4) = (int)_First;
            return __result;
        }
        /// <summary>
        /// Performs the same check as GetVectorBeginIter, but slot 4 receives the end pointer from
        /// offset 16.
        /// </summary>
        internal static unsafe VectorIterator* GetVectorEndIter(FloatVector* _Vec, VectorIterator* __result)
        {
            float* _Last = (float*)(*(int*)(unchecked(((int)_Vec) + 16)));
            *(int*)__result = 0;
            if ((uint)*(int*)(((int)_Vec) + 12) > (uint)_Last)
            {
                _invalid_parameter_noinfo();
            }
            *(int*)__result = *(int*)_Vec;
            *(int*)(((int)__result) + 4) = (int)_Last;
            return __result;
        }
        /// <summary>
        /// Subtracts the start address at offset 12 from the end address at 16 and shifts right by
        /// 2 to turn bytes into 4-byte floats; an end 16 bytes past the start gives 4.
        /// </summary>
        internal static unsafe uint GetVectorSize(FloatVector* _This)
        {
            return (uint)((*(int*)(((int)_This) + 16) - *(int*)(((int)_This) + 12)) >> 2);
        }

        /// <summary>
        /// These rebinding helpers return the target unchanged and read nothing from the source
        /// allocator.
        /// </summary>
        internal static unsafe ListLinkAllocator* ListLinkAllocatorFrom(ListLinkAllocator* _This, ListAllocator* __unnamed000)
        {
            return _This;
        }

        internal static unsafe void NoOpDestroyLinkPtr(ListNodeStorage._Node** _Ptr)
        {
        }

        internal static unsafe MapLinkAllocator* MapLinkAllocatorFrom(MapLinkAllocator* _This, MapAllocator* __unnamed000)
        {
            return _This;
        }

        internal static unsafe void NoOpDestroyMapLinkPtr(MapNodeStorage._Node** _Ptr)
        {
        }

        internal static unsafe ListNodeAllocator* ListNodeAllocatorFrom(ListNodeAllocator* _This, ListAllocator* __unnamed000)
        {
            return _This;
        }

        /// <summary>
        /// Performs the same guarded word copy as CopyLinkIfNotNull, without the allocator
        /// argument.
        /// </summary>
        internal static unsafe void CopyListLinkIfNotNull(ListNodeStorage._Node** _Ptr, ListNodeStorage._Node** _Val)
        {
            if (_Ptr != null)
            {
                *(int*)_Ptr = *(int*)_Val;
            }
        }

        internal static unsafe MapNodeAllocator* MapNodeAllocatorFrom(MapNodeAllocator* _This, MapAllocator* __unnamed000)
        {
            return _This;
        }

        internal static unsafe void CopyMapLinkIfNotNullB(MapNodeStorage._Node** _Ptr, MapNodeStorage._Node** _Val)
        {
            if (_Ptr != null)
            {
                *(int*)_Ptr = *(int*)_Val;
            }
        }

        /// <summary>
        /// Destroys only the value at offset 12; the node memory stays allocated.
        /// </summary>
        internal static unsafe void DestroyListNodeValue(ListNodeStorage._Node* _Ptr)
        {
            DestroyListValue(unchecked((ListValueStorage*)(((int)_Ptr) + 12)));
        }

        internal static unsafe void DestroyMapNodeValue(MapNodeStorage._Node* _Ptr)
        {
            DestroyString((ScratchBuffer*)(((int)_Ptr) + 12));
        }

        internal static unsafe AllocatorAdapter* AdapterFromListAllocator(AllocatorAdapter* _this, ListAllocator* __unnamed000)
        {
            return _this;
        }

        internal static unsafe AllocatorAdapter* AdapterFromMapAllocator(AllocatorAdapter* _this, MapAllocator* __unnamed000)
        {
            return _this;
        }

        /// <summary>
        /// Destroys the value at offset 12, then deletes the node only when bit 0 of _Flags is set:
        /// flags 1 or 3 free it, while 0 or 2 keep it. The original pointer is returned in both
        /// cases.
        /// </summary>
        internal static unsafe void* FreeListNodeValue(ListNodeStorage._Node* _This, uint _Flags)
        {
            DestroyListValue(unchecked((ListValueStorage*)(((int)_This) + 12)));
            if (0U < (_Flags & 1))
            {
                delete(_This);
            }
            return _This;
        }

        internal static unsafe void* FreeMapNodeValue(MapNodeStorage._Node* _This, uint _Flags)
        {
            DestroyString((ScratchBuffer*)(((int)_This) + 12));
            if (0U < (_Flags & 1))
            {
                delete(_This);
            }
            return _This;
        }

        internal static unsafe void DestroyListNodeValueB(ListNodeStorage._Node* _This)
        {
            DestroyListValue(unchecked((ListValueStorage*)(((int)_This) + 12)));
        }

        internal static unsafe void DestroyMapNodeValueB(MapNodeStorage._Node* _This)
        {
            DestroyString((ScratchBuffer*)(((int)_This) + 12));
        }

        /// <summary>
        /// The raw element pointer lives in slot 4 of the iterator, after the owner word in slot 0;
        /// the B and C variants read the same slot.
        /// </summary>
        internal static unsafe float* GetVectorIterPointer(VectorIterator* _It)
        {
            return (float*)(*(int*)(unchecked(((int)_It) + 4)));
        }

        /// <summary>
        /// Returns an empty tag that only picks an overload; neither argument is read.
        /// </summary>
        internal static unsafe std._Scalar_ptr_iterator_tag GetScalarIteratorTag(VectorIterator* _First, float** __unnamed001)
        {
            return default(std._Scalar_ptr_iterator_tag);
        }

        /// <summary>
        /// Float version of the byte-range copy, at 4 bytes per element, so 5 floats move 20 bytes
        /// and the call returns _Dest + 5. An empty range skips memmove_s.
        /// </summary>
        internal static unsafe float* CopyFloatRange(float* _First, float* _Last, float* _Dest, NoOpAllocator* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
        {
            int _Size;
            _Size = unchecked((int)(_Last - _First));
            _Size *= 4;
            float* destEnd = unchecked((float*)(_Size + ((int)_Dest)));

            if (0U < (uint)_Size)
            {
                memmove_s(_Dest, (uint)_Size, _First, (uint)_Size);
            }
            return destEnd;
        }

        internal static unsafe float* GetVectorIterPointerB(VectorIterator* _It, std._Different_checked_iterator_base_type_tag __unnamed001)
        {
            return (float*)(unchecked((*(int*)(((int)_It) + 4))));
        }

        internal static unsafe float* GetVectorIterPointerC(VectorIterator* _First)
        {
            return (float*)(unchecked((*(int*)(((int)_First) + 4))));
        }

        /// <summary>
        /// Counts the pieces the tokenizer's string splits into by counting delimiter matches and
        /// adding one; the string is at the tokenizer's start and the delimiter at offset 28.
        /// Example: "a,b,c" with "," finds two matches and returns 3, "a," returns 2 because it
        /// counts the empty tail, and an empty string returns 0.
        /// </summary>
        internal static unsafe int CountTokens(StringTokenizer* tokenizer)
        {
            if (GetStringLength((ScratchBuffer*)tokenizer) > 0u)
            {
                int howtoken = 0;
                uint start = FindInString((ScratchBuffer*)tokenizer, (ScratchBuffer*)(unchecked(((int)tokenizer) + 28)), 0);
                // The loop ends when FindInString returns the value stored at NposPointer.
                if (unchecked((int)start) != *(int*)NposPointer)
                {
                    do
                    {
                        howtoken++;
                        // Advancing by the delimiter's length rather than by one keeps matches
                        // from overlapping: "aaa" with delimiter "aa" yields a single match and a
                        // count of 2.
                        start += GetStringLength((ScratchBuffer*)(((int)tokenizer) + 28));
                        start = FindInString((ScratchBuffer*)tokenizer, (ScratchBuffer*)(unchecked(((int)tokenizer) + 28)), start);
                    } while (unchecked((int)start) != *(int*)NposPointer);
                }
                return unchecked(howtoken + 1);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Reports only whether the source string is non-empty and ignores the delimiter, so a
        /// string with no delimiter still has one token, matching CountTokens returning 1.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HasTokens(StringTokenizer* tokenizer)
        {
            return GetStringLength((ScratchBuffer*)tokenizer) != 0u;
        }

        /// <summary>
        /// Forwards to MessageBoxW, so both strings must be null-terminated UTF-16, and the button
        /// code comes back unchanged.
        /// </summary>
        internal static unsafe int MessageBox(HWND__* hWnd, char* lpText, char* lpCaption, uint uType)
        {
            return MessageBoxW(hWnd, lpText, lpCaption, uType);
        }

        /// <summary>
        /// Sets the frame index at offset 8 to 0 and the bytes at 17 and 19 to 1, creates a memory
        /// device context compatible with the screen, and clears the pointer at 312 that
        /// RenderFrame later passes to glTexSubImage2D. The byte at 19 enables the quad in
        /// DrawPlaybackFrame.
        /// </summary>
        internal static unsafe VidPlayer* InitVidPlayer(VidPlayer* _this, int x, int y)
        {
            // 308 is the offset of localDC
            *(int*)(((int)_this) + 8) = 0;
            *(sbyte*)(((int)_this) + 17) = 1;
            *(int*)(((int)_this) + 308) = (int)CreateCompatibleDC(null);
            *(sbyte*)(((int)_this) + 19) = 1;
            *(int*)(((int)_this) + 312) = 0;
            return _this;
        }

        /// <summary>
        /// Performs the same initialisation as the overload that takes x and y.
        /// </summary>
        internal static unsafe VidPlayer* InitVidPlayer(VidPlayer* _this)
        {
            // 308 is the offset of localDC
            *(int*)(((int)_this) + 8) = 0;
            *(sbyte*)(((int)_this) + 17) = 1;
            *(int*)(((int)_this) + 308) = (int)CreateCompatibleDC(null);
            *(sbyte*)(((int)_this) + 19) = 1;
            *(int*)(((int)_this) + 312) = 0;
            return _this;
        }

        // 228 is the offset of pavi
        // 232 is the offset of psavi
        // 284 is the offset of giHeight
        internal static unsafe void ReceiveFrameBuffer(VidPlayer* _this, void* buffer)
        {
            return;
        }

        /// <summary>
        /// Fetches the requested frame from the frame getter at offset 232 as a packed DIB with its
        /// header first. Pixel data starts after the header size held in the first field plus four
        /// bytes per colour-table entry counted by biClrUsed at offset 32. A 40-byte header with 0
        /// entries puts the pixels at +40; with 256 entries they sit at +1064. That pixel pointer
        /// is kept at offset 288.
        /// </summary>
        internal static unsafe void RenderFrame(VidPlayer* _this, int frame)
        {
            tagBITMAPINFOHEADER* bminfoptr = (tagBITMAPINFOHEADER*)AVIStreamGetFrame(*(int*)(((int)_this) + 232), frame);
            tagBITMAPINFOHEADER* dataptr = (tagBITMAPINFOHEADER*)((int)bminfoptr + (*(int*)(((int)bminfoptr) + 32) * 4 + *(int*)bminfoptr));
            *(int*)(((int)_this) + 288) = (int)dataptr;

            // DrawDibDraw uses the handle at offset 300 to draw into the DC at 308, stretching the
            // source extent held at 280 and 284 over a 2048 by 2048 destination.
            DrawDibDraw(*(int*)(((int)_this) + 300), *(int*)(((int)_this) + 308), 0, 0, 2048, 2048, bminfoptr, dataptr, 0, 0, *(int*)(((int)_this) + 280), *(int*)(((int)_this) + 284), 0u);
            // Uploads a 2048 by 2048 region from the buffer at offset 312 into level 0 of the
            // bound 2D texture, starting at texel 0,0; that buffer must hold a full region in the
            // stated format.
            glTexSubImage2D(3553u /* GL_TEXTURE_2D */, 0, 0, 0, 2048, 2048, 6407u, 5121u, *(void**)(((int)_this) + 312));
        }

        /// <summary>
        /// Releases the resources in dependency order: the DC, the GDI object at 304, the DrawDib
        /// handle at 300, then the frame getter at 232 before the stream at 228 it reads from, with
        /// AVIFileExit last once no stream remains.
        /// </summary>
        internal static unsafe void ReleaseVideoResources(VidPlayer* _this)
        {
            DeleteDC(*(int*)(((int)_this) + 308));
            DeleteObject(*(int*)(((int)_this) + 304));
            DrawDibClose(*(int*)(((int)_this) + 300));
            AVIStreamGetFrameClose(*(int*)(((int)_this) + 232));
            AVIStreamRelease(*(int*)(((int)_this) + 228));
            AVIFileExit();
        }

        /// <summary>
        /// Performs the identical release sequence; after either method runs, the handles held at
        /// these offsets no longer refer to live objects.
        /// </summary>
        internal static unsafe void CloseVideoHandles(VidPlayer* _this)
        {
            DeleteDC(*(int*)(((int)_this) + 308));
            DeleteObject(*(int*)(((int)_this) + 304));
            DrawDibClose(*(int*)(((int)_this) + 300));
            AVIStreamGetFrameClose(*(int*)(((int)_this) + 232));
            AVIStreamRelease(*(int*)(((int)_this) + 228));
            AVIFileExit();
        }

        /// <summary>
        /// Adds milliseconds divided by 60 to the float at offset 0 and the raw milliseconds to the
        /// elapsed counter at 4, then derives the frame index at 8 by integer division by the
        /// per-frame duration at 292. Example: if 292 holds 40 and the elapsed time rises from 1190
        /// to 1210, the frame becomes 30. A zero at 292 makes the division throw
        /// DivideByZeroException.
        /// </summary>
        internal static unsafe void AdvancePlayback(VidPlayer* _this, uint milliseconds)
        {
            *(float*)_this = (float)(((float)milliseconds / 60.0) + *(float*)_this);
            *(int*)(((int)_this) + 4) += (int)milliseconds;
            int frame = *(int*)(((int)_this) + 4) / *(int*)(((int)_this) + 292);
            *(int*)(((int)_this) + 8) = frame;

            // When the index reaches the frame count at offset 276, both the index and the elapsed
            // time reset to zero, so playback loops and any time beyond the last frame is
            // discarded. With 30 frames, the example above restarts at frame 0.
            if (frame >= *(int*)(((int)_this) + 276))
            {
                *(int*)(((int)_this) + 8) = 0;
                *(int*)(((int)_this) + 4) = 0;
            }
        }

        /// <summary>
        /// Renders the current frame from offset 8, then draws a textured quad from -384,-288 to
        /// 384,288 with depth testing off so scene depth cannot hide it. Depth testing is enabled
        /// afterwards whatever its prior state, and the quad is skipped when the byte at 19 is
        /// zero.
        /// </summary>
        internal static unsafe void DrawPlaybackFrame(VidPlayer* _this)
        {
            RenderFrame(_this, *(int*)(((int)_this) + 8));
            glDisable(2929u /* GL_DEPTH_TEST */);

            if (*(byte*)(((int)_this) + 19) != 0)
            {
                glBegin(7u);
                glTexCoord2f(1.0f, 1.0f); glVertex2f(384, 288);
                glTexCoord2f(0.0f, 1.0f); glVertex2f(-384, 288);
                glTexCoord2f(0.0f, 0.0f); glVertex2f(-384, -288);
                glTexCoord2f(1.0f, 0.0f); glVertex2f(384, -288);
                glEnd();
            }

            glEnable(2929u /* GL_DEPTH_TEST */);
        }

        /// <summary>
        /// Evaluates in double the orientation determinant (bx-ax)(cy-ay) - (by-ay)(cx-ax), written
        /// in expanded form, and returns true when it is zero or positive. That is the case when a
        /// lies left of the directed edge from b to c, or on its line, with y pointing up. Example:
        /// a=(0,0), b=(1,0), c=(0,1) gives 1, so the result is true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool IsPointLeftOfEdge(float ax, float ay, float bx, float by, float cx, float cy)
        {
            return ((double)bx - cx) * -ay + ((double)by - cy) * ax + ((double)bx * cy - (double)by * cx) >= 0d;
        }

        /// <summary>
        /// Builds the quaternion for a rotation of angle radians about the axis: x, y and z go in
        /// elements 0-2, scaled by sin(angle/2), and w = cos(angle/2) goes in element 3. The result
        /// has unit length only when (x, y, z) does. Example: axis (0,0,1) with angle pi gives
        /// about (0, 0, 1, 0).
        /// </summary>
        internal static unsafe void BuildAxisAngleQuaternion(float x, float y, float z, float angle, float* result)
        {
            float sinAngle;
            float halfAngle = angle * .5f;
            sinAngle = (float)Math.Sin(halfAngle);

            result[3] = (float)Math.Cos(halfAngle);
            result[0] = (float)((double)sinAngle * x);
            result[1] = (float)((double)sinAngle * y);
            result[2] = (float)((double)sinAngle * z);
        }

        /// <summary>
        /// Writes the 4x4 rotation matrix of quaternion (m_x, m_y, m_z, m_w) into 16 floats, with
        /// zero translation and 1 in element 15; a null pointer writes nothing. The quaternion must
        /// have unit length for the result to be a pure rotation. Example: (0, 0, 0, 1) yields the
        /// identity, and (0, 0, 1, 0) puts -1, -1 and 1 on the diagonal.
        /// </summary>
        internal static unsafe void BuildRotationMatrix(float* pMatrix, float m_x, float m_y, float m_z, float m_w)
        {
            double wx, wy, wz, xx, yy, yz, xy, xz, zz;

            if (pMatrix != null)
            {
                double local_m_x = m_x;
                double local_m_y = m_y;
                double local_m_z = m_z;

                // calculate coefficients
                xx = m_x * local_m_x;
                xy = m_x * local_m_y;
                xz = m_x * local_m_z;

                yy = m_y * local_m_y;
                yz = m_y * local_m_z;

                zz = m_z * local_m_z;

                wx = m_w * local_m_x;
                wy = m_w * local_m_y;
                wz = m_w * local_m_z;

                // Elements 0-2 hold the image of the x axis, 4-6 that of y and 8-10 that of z,
                // which is column-major order as OpenGL reads it.
                pMatrix[0] = (float)(1d - (yy + zz) * 2d);
                pMatrix[1] = (float)((xy + wz) * 2d);
                pMatrix[2] = (float)((xz - wy) * 2d);
                pMatrix[3] = 0f;
                pMatrix[4] = (float)((xy - wz) * 2d);
                pMatrix[5] = (float)(1d - (xx + zz) * 2d);
                pMatrix[6] = (float)((yz + wx) * 2d);
                pMatrix[7] = 0f;

                pMatrix[8] = (float)((xz + wy) * 2d);
                pMatrix[9] = (float)((yz - wx) * 2d);
                // Recomputes xx + yy from the double locals instead of the stored products; the
                // value equals 1 - 2(xx + yy).
                pMatrix[10] = (float)(1d - (local_m_x * local_m_x + local_m_y * local_m_y) * 2d);
                pMatrix[11] = 0f;

                pMatrix[12] = 0f;
                pMatrix[13] = 0f;
                pMatrix[14] = 0f;
                pMatrix[15] = 1f;
            }
        }

        /// <summary>
        /// Returns atan2(*z, *x) in degrees by multiplying the radian result by the shared
        /// constant; *z takes the y role, so z=1 and x=0 give 90. The helpers that take degrees
        /// divide by the same constant before calling Math, which keeps each pair inverse.
        /// </summary>
        internal static unsafe float Atan2Degrees(float* z, float* x)
        {
            return (float)((float)Math.Atan2(*z, *x) * 57.295780181884766);
        }

        /// <summary>
        /// Inputs outside -1..1 yield NaN from Math.Acos, and AsinDegrees behaves the same way.
        /// </summary>
        internal static unsafe float AcosDegrees(float* a)
        {
            return (float)((float)Math.Acos(*a) * 57.295780181884766);
        }

        internal static unsafe float CosDegrees(float* a)
        {
            return (float)Math.Cos((float)(*a / 57.295780181884766));
        }

        internal static unsafe float AsinDegrees(float* a)
        {
            return (float)((float)Math.Asin(*a) * 57.295780181884766);
        }

        internal static unsafe float SinDegrees(float* a)
        {
            return (float)Math.Sin((float)(*a / 57.295780181884766));
        }

        internal static unsafe float AtanDegrees(float* a)
        {
            return (float)((float)Math.Atan(*a) * 57.295780181884766);
        }

        internal static unsafe float TanDegrees(float* a)
        {
            return (float)Math.Tan((float)(*a / 57.295780181884766));
        }

        /// <summary>
        /// Picks a random value between *minvalue and *maxvalue with *decimalplaces digits of
        /// precision. Both bounds are scaled by 10^places and truncated to int, rand() modulo the
        /// span plus one is added to the low bound, and the sum is divided by the same power.
        /// Example: 1.5 to 2.5 with 1 place gives the integers 15..25 and results from 1.5 to 2.5.
        /// </summary>
        internal static unsafe float RandomFloatInRange(float* minvalue, float* maxvalue, int* decimalplaces)
        {
            float scale = (float)Math.Pow(10.0, *decimalplaces);
            // Truncation toward zero can lower a bound by one step when the scaled float falls
            // just short; 0.29 scaled by 100 becomes 28.
            int minvaluerange = unchecked((int)((double)(*minvalue) * scale));
            int maxvaluerange = unchecked((int)((double)(*maxvalue) * scale));
            unchecked
            {
                // When the scaled maximum is exactly one below the scaled minimum, the divisor is
                // zero and the modulo throws DivideByZeroException.
                return (float)((float)(rand() % (maxvaluerange - minvaluerange + 1) + minvaluerange) / (double)(float)Math.Pow(10.0, *decimalplaces));
            }
        }

        /// <summary>
        /// Rounds halves away from zero by truncating the magnitude and adding one when the dropped
        /// fraction is at least 0.5; for positive input, 2.5 gives 3 and 2.49 gives 2. Values
        /// outside the int range convert unchecked and give no meaningful result.
        /// </summary>
        internal static unsafe int RoundToNearestInt(float* v)
        {
            if (*v < 0.0f)
            {
                // Negative input rounds its magnitude half up: -2.5 gives -3, -2.4 gives -2.
                int x = unchecked((int)(-*v));
                if (-*v - x >= 0.500f)
                {
                    return -1 - x;
                }
                return -x;
            }
            else
            {
                int x = unchecked((int)(*v));
                if (*v - x >= 0.500f)
                {
                    return x + 1;
                }
                return x;
            }
        }

        /// <summary>
        /// These wrappers compute in double through Math and narrow the result to float; pow
        /// accepts floats here, not doubles.
        /// </summary>
        internal static float powf(float _X, float _Y)
        {
            return (float)Math.Pow(_X, _Y);
        }
        internal static float pow(float _X, float _Y)
        {
            return (float)Math.Pow(_X, _Y);
        }
        internal static float tanf(float _X)
        {
            return (float)Math.Tan(_X);
        }
        internal static float tan(float _X)
        {
            return (float)Math.Tan(_X);
        }
        internal static float atanf(float _X)
        {
            return (float)Math.Atan(_X);
        }
    }
