using System;
using std;

/// <summary>
/// The red-black tree helpers of the module's std::map and std::set instantiations whose bodies
/// were missing: iterator steps, key searches, copy-assignment and node value destruction.
/// </summary>
internal unsafe partial class Module1
{
	// Issue #5 (native trees, maps and lists) fills these.
	internal static void StepConstIterator(ListContainer2.const_iterator* iterator) { throw new NotImplementedException("issue #5"); }
	internal static void crp(ListContainer2.const_iterator* iterator) { throw new NotImplementedException("issue #5"); }
	internal static void dhe(ListContainer2.const_iterator* iterator) { throw new NotImplementedException("issue #5"); }
	internal static void doh(ListContainer.const_iterator* iterator) { throw new NotImplementedException("issue #5"); }
	internal static void doi(MapContainer.const_iterator* iterator) { throw new NotImplementedException("issue #5"); }
	internal static void fjs(xh.const_iterator* iterator) { throw new NotImplementedException("issue #5"); }
	internal static void fjt(xh.const_iterator* iterator) { throw new NotImplementedException("issue #5"); }
	internal static Tree._Node* dgv(ListContainer2* tree, ScratchBuffer* key) { throw new NotImplementedException("issue #5"); }
	internal static ListNodeStorage._Node* ebp(ListContainer* tree, ScratchBuffer* key) { throw new NotImplementedException("issue #5"); }
	internal static MapNodeStorage._Node* ebs(MapContainer* tree, ScratchBuffer* key) { throw new NotImplementedException("issue #5"); }
	internal static ListContainer* dkb(ListContainer* left, ListContainer* right) { throw new NotImplementedException("issue #5"); }
	internal static MapContainer* dkd(MapContainer* left, MapContainer* right) { throw new NotImplementedException("issue #5"); }
	internal static void doa(ListValueStorage* value) { throw new NotImplementedException("issue #5"); }
}
