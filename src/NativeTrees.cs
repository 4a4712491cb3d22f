using std;

/// <summary>
/// The red-black tree helpers of the module's std::map and std::set instantiations: iterator steps,
/// key searches, copy-assignment and node value destruction.
/// Every tree shares one shape: the head node at +24 and the size at +28 of the
/// container; nodes with left @0, parent @4, right @8, the value from @12, then a colour byte and
/// the isnil byte. Only the head has isnil set; its parent is the root and its left and right are
/// the leftmost and rightmost nodes, and every missing child points at the head. The routines
/// below take the isnil offset of their tree: 53 (ListContainer2), 65 (ListContainer),
/// 45 (MapContainer) or 29 (IntKeyMap).
/// </summary>
internal unsafe partial class Module1
{
	// The iterator steps (const_iterator::_Inc forward, _Dec backward).
	internal static void StepConstIteratorBackward(ListContainer2.const_iterator* iterator) { StepTreeIterator((byte*)iterator, 53, false); }
	internal static void StepConstIteratorForward(ListContainer2.const_iterator* iterator) { StepTreeIterator((byte*)iterator, 53, true); }
	internal static void StepConstListIteratorForward(ListContainer.const_iterator* iterator) { StepTreeIterator((byte*)iterator, 65, true); }
	internal static void StepConstMapIteratorForward(MapContainer.const_iterator* iterator) { StepTreeIterator((byte*)iterator, 45, true); }
	internal static void StepTreeConstIteratorForward(IntKeyMap.const_iterator* iterator) { StepTreeIterator((byte*)iterator, 29, true); }
	internal static void StepTreeConstIteratorBackward(IntKeyMap.const_iterator* iterator) { StepTreeIterator((byte*)iterator, 29, false); }

	// lower_bound by string key (_Lbound), behind FindIterator, FindMapIterator and FindSetIterator.
	internal static Tree._Node* LowerBoundNode(ListContainer2* tree, ScratchBuffer* key) { return (Tree._Node*)LowerBound((byte*)tree, 53, key); }
	internal static ListNodeStorage._Node* LowerBoundListNode(ListContainer* tree, ScratchBuffer* key) { return (ListNodeStorage._Node*)LowerBound((byte*)tree, 65, key); }
	internal static MapNodeStorage._Node* LowerBoundMapNode(MapContainer* tree, ScratchBuffer* key) { return (MapNodeStorage._Node*)LowerBound((byte*)tree, 45, key); }

	/// <summary>
	/// _Tree::operator= of the string to vector&lt;double&gt; map: the old nodes are destroyed,
	/// then right's nodes are copied.
	/// </summary>
	internal static ListContainer* AssignListTree(ListContainer* left, ListContainer* right)
	{
		if (left != right)
		{
			DestroyListTree(left, *(ListNodeStorage._Node**)(*(byte**)((byte*)left + 24) + 4));
			CopyTree((byte*)left, (byte*)right, 68, 65, &CopyListValue);
		}
		return left;
	}

	/// <summary>
	/// _Tree::operator= of the map whose value is a string key and a 4-byte word.
	/// </summary>
	internal static MapContainer* AssignMapTree(MapContainer* left, MapContainer* right)
	{
		if (left != right)
		{
			DestroyMapTree(left, *(MapNodeStorage._Node**)(*(byte**)((byte*)left + 24) + 4));
			CopyTree((byte*)left, (byte*)right, 48, 45, &CopyMapValue);
		}
		return left;
	}

	/// <summary>
	/// ~pair&lt;const string, vector&lt;double&gt;&gt;: the vector at +28 (its proxy word, then
	/// first, last and end at +40..48) releases its elements and its proxy block, then the key
	/// releases its text.
	/// </summary>
	internal static void DestroyListValue(ListValueStorage* value)
	{
		DoubleVector* mapped = (DoubleVector*)((byte*)value + 28);
		FreeDoubleStorage(mapped);
		DeleteBufferHolder((BufferHolder*)mapped);
		DestroyString((ScratchBuffer*)value);
	}

	/// <summary>
	/// Moves the iterator's node (at +4) to its in-order successor (forward) or predecessor.
	/// Stepping back from the head reaches the rightmost node; stepping on from the head, or back
	/// from the leftmost node, is reported and the iterator stays.
	/// </summary>
	private static void StepTreeIterator(byte* iterator, int isnil, bool forward)
	{
		if (*(int*)iterator == 0)
		{
			_invalid_parameter_noinfo();
		}
		byte* node = *(byte**)(iterator + 4);
		// The link taken to go on (right forward, left backward) and the one taken to come back.
		int ahead = forward ? 8 : 0;
		int behind = 8 - ahead;
		if (node[isnil] != 0)
		{
			if (forward)
			{
				_invalid_parameter_noinfo();
			}
			else
			{
				node = *(byte**)(node + 8);
			}
		}
		else if ((*(byte**)(node + ahead))[isnil] == 0)
		{
			node = OutermostNode(*(byte**)(node + ahead), behind, isnil);
		}
		else
		{
			byte* parent;
			while ((parent = *(byte**)(node + 4))[isnil] == 0 && node == *(byte**)(parent + ahead))
			{
				node = parent;
			}
			if (forward || parent[isnil] == 0)
			{
				node = parent;
			}
			else
			{
				_invalid_parameter_noinfo();
			}
		}
		*(byte**)(iterator + 4) = node;
	}

	/// <summary>
	/// Follows the link at offset link (0 left, 8 right) from node while it leads to a real node,
	/// and returns the last node reached: the leftmost or rightmost node under node. For the head
	/// of an empty tree this is the head itself.
	/// </summary>
	private static byte* OutermostNode(byte* node, int link, int isnil)
	{
		while ((*(byte**)(node + link))[isnil] == 0)
		{
			node = *(byte**)(node + link);
		}
		return node;
	}

	/// <summary>
	/// The first node whose key is not less than key (string operator&lt; through CompareKeys with
	/// the tree's comparer at +8), or the head when every key is less.
	/// </summary>
	private static byte* LowerBound(byte* tree, int isnil, ScratchBuffer* key)
	{
		byte* where = *(byte**)(tree + 24);
		byte* node = *(byte**)(where + 4);
		while (node[isnil] == 0)
		{
			if (CompareKeys((KeyComparer*)(tree + 8), (ScratchBuffer*)(node + 12), key))
			{
				node = *(byte**)(node + 8);
			}
			else
			{
				where = node;
				node = *(byte**)node;
			}
		}
		return where;
	}

	/// <summary>
	/// The second half of _Tree::operator=, on a left whose nodes are already destroyed: empties
	/// left's head, copies right's nodes with their colours, then sets the root, the leftmost and
	/// rightmost nodes and the size. copyValue constructs a node's value from another's.
	/// </summary>
	private static void CopyTree(byte* left, byte* right, uint nodeSize, int isnil, delegate*<byte*, byte*, void> copyValue)
	{
		byte* head = *(byte**)(left + 24);
		*(byte**)head = head;
		*(byte**)(head + 4) = head;
		*(byte**)(head + 8) = head;
		*(int*)(left + 28) = 0;
		byte* root = CopySubtree(*(byte**)(*(byte**)(right + 24) + 4), head, head, nodeSize, isnil, copyValue);
		*(byte**)(head + 4) = root;
		*(byte**)head = OutermostNode(root, 0, isnil);
		*(byte**)(head + 8) = OutermostNode(root, 8, isnil);
		*(int*)(left + 28) = *(int*)(right + 28);
	}

	/// <summary>
	/// Copies the subtree under source into new nodes under parent and returns its root, or head
	/// when source is the nil node.
	/// </summary>
	private static byte* CopySubtree(byte* source, byte* parent, byte* head, uint nodeSize, int isnil, delegate*<byte*, byte*, void> copyValue)
	{
		if (source[isnil] != 0)
		{
			return head;
		}
		byte* node = (byte*)@new(nodeSize);
		*(byte**)(node + 4) = parent;
		copyValue(node + 12, source + 12);
		node[isnil - 1] = source[isnil - 1];
		node[isnil] = 0;
		*(byte**)node = CopySubtree(*(byte**)source, node, head, nodeSize, isnil, copyValue);
		*(byte**)(node + 8) = CopySubtree(*(byte**)(source + 8), node, head, nodeSize, isnil, copyValue);
		return node;
	}

	/// <summary>
	/// Constructs a copy of a string to vector&lt;double&gt; pair in raw memory: the key, then the
	/// vector's proxy, storage for its size and its elements (vector's copy constructor).
	/// </summary>
	private static void CopyListValue(byte* value, byte* source)
	{
		CopyConstructString((ScratchBuffer*)value, (ScratchBuffer*)source);
		DoubleVector* mapped = (DoubleVector*)(value + 28);
		DoubleVector* from = (DoubleVector*)(source + 28);
		AllocateBufferHolder((BufferHolder*)mapped, (ComparableHandle*)((byte*)from + 8));
		if (AllocateDoubleStorage(mapped, GetDoubleVectorSize(from)))
		{
			*(double**)(value + 44) = CopyDoubleRange(mapped, *(double**)(source + 40), *(double**)(source + 44), *(double**)(value + 40));
		}
	}

	private static void CopyMapValue(byte* value, byte* source)
	{
		CopyConstructString((ScratchBuffer*)value, (ScratchBuffer*)source);
		*(int*)(value + 28) = *(int*)(source + 28);
	}
}
