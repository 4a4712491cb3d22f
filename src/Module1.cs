/*
 * Runs the managed side of a mixed native/managed module's lifetime and supplies low-level helpers
 * that work on raw native memory. Load and unload go through LoadNativeModule, OnAppDomainUnload
 * and ShutdownNativeRuntime. A shared counter, _unloadCounter, decides which unload also tears
 * down the default domain. Diagnostic text travels in a GCHandle slot: a message is stored before
 * each risky step and read back if that step throws. A reference-counted lock object guards the
 * exit-callback lists and the facet list. The remaining members read and write fields of native
 * structs, vectors and iterators at fixed byte offsets.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Threading;

internal partial class Module1
{
    /// <summary>
    /// Uses uint.MaxValue as the "no reason recorded yet" marker; any other value, including 0,
    /// counts as initialized.
    /// </summary>
    internal static bool IsDllMainInitialized()
    {
        return __native_dllmain_reason != uint.MaxValue;
    }

    /// <summary>
    /// Compares against 1, which is DLL_PROCESS_ATTACH in the Windows DllMain convention.
    /// </summary>
    internal static bool IsDllMainProcessAttach()
    {
        return __native_dllmain_reason == 1u;
    }

    /// <summary>
    /// Compares against 0, which is DLL_PROCESS_DETACH in the Windows DllMain convention.
    /// </summary>
    internal static bool IsDllMainProcessDetach()
    {
        return __native_dllmain_reason == 0u;
    }

    /// <summary>
    /// Uses the same uint.MaxValue marker as IsDllMainInitialized, but for the second reason field.
    /// </summary>
    internal static bool IsVcclritInitialized()
    {
        return __native_vcclrit_reason != uint.MaxValue;
    }

    /// <summary>
    /// Reports true in three cases: no DllMain reason has been recorded, any vcclrit reason has
    /// been recorded, or the DllMain reason is neither attach nor detach. For example, a reason of
    /// 2 with no vcclrit reason returns true, while a reason of 1 with no vcclrit reason returns
    /// false.
    /// </summary>
    internal static bool IsNativeRuntimeInTransition()
    {
        if (__native_dllmain_reason == uint.MaxValue)
        {
            return true;
        }
        if (__native_vcclrit_reason != uint.MaxValue)
        {
            return true;
        }
        return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
    }

    /// <summary>
    /// Callback with the native exit-callback signature that ignores its cookie and always reports
    /// 0.
    /// </summary>
    internal static unsafe int NoOpExitCallback(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// True when a native module is present but not yet initialized, or when per-process state
    /// exists while both its flag and the startup state still read uninitialized.
    /// </summary>
    internal static bool IsShutdownPending()
    {
        return (HasNativeModule() && !_isNativeInitialized)
            || (HasPerProcessState() && !_isPerProcessInitialized && __native_startup_state == __enative_startup_state.__uninitialized);
    }

    internal static bool IsInitialized()
    {
        return _isInitialized;
    }

    /// <summary>
    /// Zeroing _itemCount makes OnAppDomainUnload skip all of its work.
    /// </summary>
    internal static void ResetExitRequested()
    {
        _itemCount = 0;
    }

    /// <summary>
    /// Clears the once-only guard that OnAppDomainUnload claims with Interlocked.Exchange, so a
    /// later unload event can run its body again.
    /// </summary>
    internal static void ResetExitGuard()
    {
        _stateIndex = 0;
    }

    internal static void ClearPendingFlag()
    {
        _isRunning = false;
    }

    internal static void ResetLoadProgress()
    {
        _currentProgress = k.Progress.State.NotStarted;
    }

    internal static void ResetUnloadProgress()
    {
        _secondaryProgress = k.Progress.State.NotStarted;
    }

    internal static void ResetRegistrationProgress()
    {
        _pendingProgress = k.Progress.State.NotStarted;
    }

    internal static void ResetStartupProgress()
    {
        _primaryProgress = k.Progress.State.NotStarted;
    }

    /// <summary>
    /// The message is stored first so that, if LoadDefaultDomain throws, the catch blocks in
    /// LoadNativeModule read and log this text from the slot.
    /// </summary>
    internal static unsafe void ReportDefaultAppDomainLoadFailure(k.LanguageSupport* support)
    {
        SetHandleMessage((NativeHandle*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        LoadDefaultDomain();
    }

    /// <summary>
    /// Stores the stage message before registering OnAppDomainUnload, so a failure during
    /// registration is reported with this text.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void ReportUnloadRegistrationFailure(k.LanguageSupport* support)
    {
        SetHandleMessage((NativeHandle*)support, "The C++ module failed to load during registration for the unload events.\n");
        RegisterExitHandler(new EventHandler(OnAppDomainUnload));
    }

    internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Undoes startup in reverse. It runs the exit callback and clears the native flag. It calls
    /// _cexit only if the runtime was started, which keeps _cexit from running twice. It then
    /// clears the per-process flag. The cookie is ignored and the result is always 0.
    /// </summary>
    internal static unsafe int ShutdownNativeRuntime(void* cookie)
    {
        _exit_callback();
        _isNativeInitialized = false;
        // Resetting the startup state together with _isCrtStarted lets a later startup begin from
        // the uninitialized state.
        if (_isCrtStarted)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            _isCrtStarted = false;
        }
        _isPerProcessInitialized = false;
        return 0;
    }

    /// <summary>
    /// Runs only while _itemCount is nonzero, and only once per guard reset, because only the
    /// caller that swaps _stateIndex from 0 to 1 gets in. The caller whose decrement brings
    /// _unloadCounter to zero also unloads the default domain. For example, with the counter at 2
    /// the first unload leaves 1 and keeps the domain, and the next one reaches 0 and unloads it.
    /// </summary>
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void OnAppDomainUnload(object source, EventArgs arguments)
    {
        if (_itemCount != 0 && Interlocked.Exchange(ref _stateIndex, 1) == 0)
        {
            bool isLastUnload = Interlocked.Decrement(ref _unloadCounter) == 0;
            _app_exit_callback();
            if (isLastUnload)
            {
                UnloadDefaultDomain();
            }
        }
    }

    /// <summary>
    /// Rolls back the increment made in LoadNativeModule when loading fails. It runs the app exit
    /// callback and unloads the default domain if this was the last count. Any exception raised
    /// during the rollback is chained onto the original failure instead of replacing it.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void HandleUnloadFailure(k.LanguageSupport* support, Exception innerException)
    {
        try
        {
            bool isLastUnload = Interlocked.Decrement(ref _unloadCounter) == 0;
            RunAppExitCallback();
            if (isLastUnload)
            {
                UnloadDefaultDomain();
            }
        }
        catch (Exception exception)
        {
            ChainExceptions(innerException, exception);
        }
        catch
        {
            // This catch receives non-Exception throws, so there is no second exception object to
            // chain.
            ChainExceptions(innerException, null);
        }
    }

    /// <summary>
    /// Loads the language support while keeping _unloadCounter consistent. The counter is raised
    /// only inside a constrained finally, so the counted flag matches exactly whether the increment
    /// happened. On failure, the rollback runs only if the count was taken. The failure is then
    /// logged with whatever message the handle slot holds at that moment.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void LoadNativeModule(k.LanguageSupport* support)
    {
        bool counted = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // Default message; later stages may overwrite the slot with a more specific one before
            // they run.
            SetHandleMessage((NativeHandle*)support, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                // Incrementing inside a finally of an empty try prevents an asynchronous abort
                // from landing between the increment and setting counted.
                Interlocked.Increment(ref _unloadCounter);
                counted = true;
            }
            InitializeLanguageSupport(support);
        }
        catch (Exception exception)
        {
            if (counted)
            {
                HandleUnloadFailure(support, exception);
            }
            LogErrorWithException(GetHandleMessage((NativeHandle*)support), exception);
        }
        catch
        {
            if (counted)
            {
                HandleUnloadFailure(support, null);
            }
            LogErrorWithException(GetHandleMessage((NativeHandle*)support), null);
        }
    }

    /// <summary>
    /// Gives the support object a fresh GCHandle slot and returns the same pointer, so the call can
    /// be used in an expression.
    /// </summary>
    internal static unsafe k.LanguageSupport* AllocateSupportHandle(k.LanguageSupport* support)
    {
        AllocateGCHandleSlot((NativeHandle*)support);
        return support;
    }

    internal static unsafe void FreeSupportHandle(k.LanguageSupport* support)
    {
        FreeGCHandleSlot((NativeHandle*)support);
    }

    /// <summary>
    /// Allocates a handle with no target and writes its raw value into the first word of the slot.
    /// Set, Get and Free read that word back later.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe NativeHandle* AllocateGCHandleSlot(NativeHandle* slot)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(void**)slot = handle.ToPointer();
        return slot;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeGCHandleSlot(NativeHandle* slot)
    {
        // Reads the stored handle as a 32-bit value, frees it, and zeroes the slot so the handle
        // is not reused.
        GCHandle handle = (GCHandle)new IntPtr(*(int*)slot);
        handle.Free();
        *(int*)slot = 0;
    }

    /// <summary>
    /// Replaces the handle's target with the message. The slot keeps the same handle, and
    /// GetHandleMessage reads the newest text from it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe NativeHandle* SetHandleMessage(NativeHandle* slot, string message)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)slot);
        handle.Target = message;
        return slot;
    }

    internal static unsafe string GetHandleMessage(NativeHandle* slot)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)slot);
        return (string)handle.Target;
    }

    internal static unsafe std._Container_base_aux* AssignContainerBaseRef(std._Container_base_aux* target, std._Container_base_aux* source)
    {
        return target;
    }

    /// <summary>
    /// The message text sits in a buffer at byte offset 12 of the error object; GetRuntimeErrorWhat
    /// uses the same offset.
    /// </summary>
    internal static unsafe sbyte* GetLogicErrorWhat(std.logic_error* error)
    {
        return GetBufferText((std.ScratchBuffer*)((byte*)error + 12));
    }

    internal static unsafe sbyte* GetRuntimeErrorWhat(std.runtime_error* error)
    {
        return GetBufferText((std.ScratchBuffer*)((byte*)error + 12));
    }

    /// <summary>
    /// Registers pf in the per-appdomain exit list; a nonzero result from the registration ends the
    /// process through abort.
    /// </summary>
    internal static unsafe void _AtModuleExit_m(delegate*<void> pf)
    {
        if (_atexit_m_appdomain(pf) != 0)
        {
            abort();
        }
    }

    /// <summary>
    /// Facet node layout: next-node pointer at offset 0 and facet pointer at offset 4, 8 bytes in
    /// all, the size RegisterFacet allocates.
    /// </summary>
    internal static unsafe std._Fac_node* InitFacetNode(std._Fac_node* node, std._Fac_node* nextNode, std.locale.facet* facet)
    {
        *(std._Fac_node**)node = nextNode;
        *(std.locale.facet**)((byte*)node + 4) = facet;
        return node;
    }

    /// <summary>
    /// Empties the facet list under lock 0, deleting each node. RegisterFacet arranges for this to
    /// run at module exit.
    /// </summary>
    internal static unsafe void _Fac_tidy_m()
    {
        int lockId = 0;
        bool locked = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                // Taking the lock inside a constrained finally keeps locked in step with the real
                // lock state, so the outer finally releases only a lock that was taken.
                AcquireLockit(lockId);
                locked = true;
            }
            while (_facetHead != null)
            {
                std._Fac_node* oldNode = _facetHead;
                // The head advances to the next node before the old node is destroyed, because
                // destroying it frees the memory that holds the next pointer.
                _facetHead = *(std._Fac_node**)_facetHead;
                DestroyFacetNode(oldNode, 1u);
            }
        }
        finally
        {
            if (locked)
            {
                ReleaseLockit(lockId);
            }
        }
    }

    /// <summary>
    /// Finalizes the node, then frees its memory only when bit 0 of flags is set. _Fac_tidy_m
    /// passes 1, so its nodes are freed.
    /// </summary>
    internal static unsafe void* DestroyFacetNode(std._Fac_node* node, uint flags)
    {
        FinalizeFacetNode(node);
        if ((flags & 1u) != 0u)
        {
            delete((void*)node);
        }
        return (void*)node;
    }

    /// <summary>
    /// Pushes a facet onto the front of the global list. The first push onto an empty list also
    /// registers _Fac_tidy_m for module exit, so cleanup is scheduled each time the list goes from
    /// empty to non-empty.
    /// </summary>
    internal static unsafe void RegisterFacet(std.locale.facet* facet)
    {
        if (_facetHead == null)
        {
            _AtModuleExit_m((delegate*<void>)(&_Fac_tidy_m));
        }
        std._Fac_node* node = (std._Fac_node*)@new(8u);
        bool constructed = false;
        std._Fac_node* created = null;
        // If a store throws, constructed stays false and the finally block frees the node.
        try
        {
            if (node != null)
            {
                *(std._Fac_node**)node = _facetHead;
                *(std.locale.facet**)((byte*)node + 4) = facet;
                created = node;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)node);
            }
        }
        _facetHead = created;
    }

    internal static unsafe std.SwapHelper* AssignSwapHelper(std.SwapHelper* target, std.SwapHelper* source)
    {
        return target;
    }

    /// <summary>
    /// Turns the raw _stateBuffer pointer back into a GCHandle and returns it boxed. When no buffer
    /// is set, the result is null.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ValueType GetStoredValue()
    {
        if (_stateBuffer != null)
        {
            IntPtr handle = new IntPtr(_stateBuffer);
            return (ValueType)GCHandle.FromIntPtr(handle);
        }
        return null;
    }

    /// <summary>
    /// Clears the raw buffer before storing the object, so GetStoredValue returns null afterwards.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void SetStoredValue(object value)
    {
        _stateBuffer = null;
        StoreLockObject(value);
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static bool HasStoredValue()
    {
        return GetLockObject() != null;
    }

    /// <summary>
    /// Reference-counts the shared lock object. The first scope creates it and restarts the count
    /// at 0, and every call adds one. For example, two Begin calls followed by one End leave the
    /// count at 1 and keep the lock.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void BeginLockScope()
    {
        if (!HasStoredValue())
        {
            object lockObject = new object();
            _stateBuffer = null;
            StoreLockObject(lockObject);
            _stateFlags = 0;
        }
        _stateFlags++;
    }

    /// <summary>
    /// Releases the lock object when the last open scope closes.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static void EndLockScope()
    {
        _stateFlags--;
        if (_stateFlags == 0)
        {
            ReleaseLockObject();
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static void EnterMonitor()
    {
        Monitor.Enter(GetLockObject());
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static void ExitMonitor()
    {
        Monitor.Exit(GetLockObject());
    }

    /// <summary>
    /// Enters the monitor only when a lock object exists, and reports whether it did, so the caller
    /// knows whether to exit.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static bool TryEnterMonitor()
    {
        bool entered = false;
        if (HasStoredValue())
        {
            Monitor.Enter(GetLockObject());
            entered = true;
        }
        return entered;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static bool TryExitMonitor()
    {
        bool exited = false;
        if (HasStoredValue())
        {
            Monitor.Exit(GetLockObject());
            exited = true;
        }
        return exited;
    }

    /// <summary>
    /// Opens a lock scope and reports whether a lock object is now in place; both exit-list
    /// initializers depend on this result.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static bool EnsureLockInitialized()
    {
        BeginLockScope();
        return HasStoredValue();
    }

    /// <summary>
    /// Same steps as EndLockScope.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static void EndLockScopeFast()
    {
        _stateFlags--;
        if (_stateFlags == 0)
        {
            ReleaseLockObject();
        }
    }

    /// <summary>
    /// Allocates 128 bytes, room for 32 four-byte function pointers, and stores the begin pointer
    /// in encoded form. Setting end equal to begin marks the list as empty. The result is 1 on
    /// success, or 0 when no lock object could be set up.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        int result = 0;
        if (EnsureLockInitialized())
        {
            IntPtr buffer = Marshal.AllocHGlobal(128);
            _onExitBegin = (delegate*<void>*)_encode_pointer(buffer.ToPointer());
            _onExitEnd = _onExitBegin;
            _exitListSize = 32u;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Same setup as _initatexit_m but for the per-appdomain list. It returns 1 even when the lock
    /// step fails, in which case the list fields are left untouched.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        if (EnsureLockInitialized())
        {
            IntPtr buffer = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(buffer.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(k.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Treats the pointer's numeric value as a metadata token, resolves it to a method in this
    /// module, and returns that method's native entry point.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        ModuleHandle module = GetThisModuleHandle();
        RuntimeMethodHandle method = module.ResolveMethodHandle((int)methodToken);
        IntPtr address = method.GetFunctionPointer();
        return (delegate*<void*>)address.ToPointer();
    }

    /// <summary>
    /// Reads the int at byte offset 392 of the super atom.
    /// </summary>
    internal static unsafe int GetSuperAtomIndex(SuperAtom* atom)
    {
        return *(int*)((byte*)atom + 392);
    }

    /// <summary>
    /// Node layout: an int value at offset 0 and a next pointer at offset 4, both cleared here.
    /// </summary>
    internal static unsafe AtomListNode* InitAtomListNode(AtomListNode* node)
    {
        *(int*)node = 0;
        *(AtomListNode**)((byte*)node + 4) = null;
        return node;
    }

    /// <summary>
    /// Sets the head to null, byte 4 to 1 and bytes 5 to 7 to 0.
    /// </summary>
    internal static unsafe AtomLinkedList* InitAtomLinkedList(AtomLinkedList* list)
    {
        *(AtomListNode**)list = null;
        *((byte*)list + 4) = 1;
        *((byte*)list + 5) = 0;
        *((byte*)list + 6) = 0;
        *((byte*)list + 7) = 0;
        return list;
    }

    /// <summary>
    /// Walks the list from the head and frees each node. The next pointer is read before the node
    /// is freed, because freeing it destroys the link.
    /// </summary>
    internal static unsafe void FreeAtomLinkedList(AtomLinkedList* list)
    {
        AtomListNode* node = *(AtomListNode**)list;
        if (node != null)
        {
            do
            {
                AtomListNode* previousNode = node;
                node = *(AtomListNode**)((byte*)node + 4);
                delete((void*)previousNode);
            } while (node != null);
        }
    }

    /// <summary>
    /// Element count is (last − first) in bytes, shifted right by 2 for 4-byte elements. For
    /// example, first 0x1000 and last 0x1010 give 16 bytes, which is 4 elements.
    /// </summary>
    internal static unsafe uint GetIntVectorSize(std.IntVector* vector)
    {
        return (uint)((*(int*)((byte*)vector + 16) - *(int*)((byte*)vector + 12)) >> 2);
    }

    internal static unsafe uint GetSpringDirectVectorSize(std.SpringDirectVector* vector)
    {
        return (uint)((*(int*)((byte*)vector + 16) - *(int*)((byte*)vector + 12)) >> 2);
    }

    internal static unsafe void FreeSpringDirectBuffer(std.SpringDirectBuffer* buffer)
    {
        delete(*(void**)buffer);
    }

    /// <summary>
    /// Builds an iterator bound to the vector's word 0 and pointing at first, the pointer at offset
    /// 12. If first lies past last, the pointer at offset 16, the invalid-parameter handler is
    /// called. The iterator's word 0 is zeroed beforehand, so it starts out unbound.
    /// </summary>
    internal static unsafe std.IntIterator* MakeIntVectorBeginIterator(std.IntVector* vector, std.IntIterator* iterator)
    {
        int* first = *(int**)((byte*)vector + 12);
        *(int*)iterator = 0;
        if (first > *(int**)((byte*)vector + 16))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)iterator = *(int*)vector;
        *(int**)((byte*)iterator + 4) = first;
        return iterator;
    }

    /// <summary>
    /// Same as the begin iterator, but it points at last. The range check is identical.
    /// </summary>
    internal static unsafe std.IntIterator* MakeIntVectorEndIterator(std.IntVector* vector, std.IntIterator* iterator)
    {
        int* last = *(int**)((byte*)vector + 16);
        *(int*)iterator = 0;
        if (*(int**)((byte*)vector + 12) > last)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)iterator = *(int*)vector;
        *(int**)((byte*)iterator + 4) = last;
        return iterator;
    }

    internal static unsafe std.TrivialAllocator* AssignTrivialAllocator(std.TrivialAllocator* target, std.TrivialAllocator* source)
    {
        return target;
    }

    /// <summary>
    /// Begin iterator for pointer elements, using the same vector layout and the same range check
    /// as the int version.
    /// </summary>
    internal static unsafe std.SpringDirectIterator* MakeSpringDirectBeginIterator(std.SpringDirectVector* vector, std.SpringDirectIterator* iterator)
    {
        SpringDirect** first = *(SpringDirect***)((byte*)vector + 12);
        *(int*)iterator = 0;
        if (first > *(SpringDirect***)((byte*)vector + 16))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)iterator = *(int*)vector;
        *(SpringDirect***)((byte*)iterator + 4) = first;
        return iterator;
    }

    internal static unsafe std.SpringDirectIterator* MakeSpringDirectEndIterator(std.SpringDirectVector* vector, std.SpringDirectIterator* iterator)
    {
        SpringDirect** last = *(SpringDirect***)((byte*)vector + 16);
        *(int*)iterator = 0;
        if (*(SpringDirect***)((byte*)vector + 12) > last)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)iterator = *(int*)vector;
        *(SpringDirect***)((byte*)iterator + 4) = last;
        return iterator;
    }

    /// <summary>
    /// Vector layout: allocator at offset 8, then first, last and end-of-storage pointers at 12, 16
    /// and 20. The pointers are cleared before any exit, so a zero capacity leaves an empty vector
    /// and returns false.
    /// </summary>
    internal static unsafe bool AllocateSpringDirectStorage(std.SpringDirectVector* vector, uint _Capacity)
    {
        *(int*)((byte*)vector + 12) = 0;
        *(int*)((byte*)vector + 16) = 0;
        *(int*)((byte*)vector + 20) = 0;
        if (_Capacity == 0u)
        {
            return false;
        }
        // 1073741823 is 2^30 − 1, so a capacity times 4 bytes still fits in 32 bits (1073741823 ×
        // 4 = 4294967292).
        if (1073741823u < _Capacity)
        {
            ThrowSpringDirectLengthError();
        }
        // last starts equal to first because the vector holds no elements yet. End-of-storage
        // marks the capacity: for 10 elements it is storage + 10, which is 40 bytes on.
        SpringDirect** storage = AllocateSpringDirectArray((std.TrivialTraits*)((byte*)vector + 8), _Capacity);
        *(SpringDirect***)((byte*)vector + 12) = storage;
        *(SpringDirect***)((byte*)vector + 16) = storage;
        *(SpringDirect***)((byte*)vector + 20) = storage + _Capacity;
        return true;
    }

    /// <summary>
    /// Frees the element array if there is one and clears all three pointers, so freeing twice has
    /// nothing left to release.
    /// </summary>
    internal static unsafe void FreeSpringDirectStorage(std.SpringDirectVector* vector)
    {
        void* storage = *(void**)((byte*)vector + 12);
        if (storage != null)
        {
            delete(storage);
        }
        *(int*)((byte*)vector + 12) = 0;
        *(int*)((byte*)vector + 16) = 0;
        *(int*)((byte*)vector + 20) = 0;
    }

    internal static unsafe std.SpringDirectBuffer* AllocateSpringDirectBuffer(std.SpringDirectBuffer* buffer, std.TrivialTraits* _Al)
    {
        void* memory = @new(4u);
        std._Aux_cont* container = null;
        bool constructed = false;
        try
        {
            if (memory != null)
            {
                *(std.SpringDirectBuffer**)memory = buffer;
                container = (std._Aux_cont*)memory;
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
        *(std._Aux_cont**)buffer = container;
        return buffer;
    }

    internal static unsafe void FreeSpringDirectContainer(std.SpringDirectContainer* buffer)
    {
        delete(*(void**)buffer);
    }

    internal static unsafe std.TrivialTraits* AssignTrivialTraits(std.TrivialTraits* target, std.TrivialTraits* source)
    {
        return target;
    }

    internal static unsafe std.NoOpTraits* AssignNoOpTraits(std.NoOpTraits* target, std.NoOpTraits* source)
    {
        return target;
    }

    internal static unsafe uint GetSpringDirectMaxSize(std.SpringDirectVector* vector)
    {
        return 1073741823u;
    }

    internal static unsafe void ClearSpringDirectRange(std.SpringDirectVector* vector, SpringDirect** _First, SpringDirect** _Last)
    {
    }

    /// <summary>
    /// Same back-linked auxiliary container setup as AllocateSpringDirectBuffer, for the container
    /// type.
    /// </summary>
    internal static unsafe std.SpringDirectContainer* AllocateSpringDirectContainer(std.SpringDirectContainer* buffer, std.TrivialTraits* _Al)
    {
        void* memory = @new(4u);
        std._Aux_cont* container = null;
        bool constructed = false;
        try
        {
            if (memory != null)
            {
                *(std.SpringDirectContainer**)memory = buffer;
                container = (std._Aux_cont*)memory;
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
        *(std._Aux_cont**)buffer = container;
        return buffer;
    }

    internal static unsafe void FreeSpringDirectArray(std.TrivialTraits* traits, SpringDirect** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Builds an iterator at _Ptr after checking that the vector is non-null and that first ≤ _Ptr
    /// ≤ last. The end position itself is allowed. For example, with first 0x100 and last 0x10C, a
    /// _Ptr of 0x10C passes and 0x110 does not.
    /// </summary>
    internal static unsafe std.IntIterator* MakeIntIteratorAt(std.IntIterator* iterator, int* _Ptr, std._Container_base_aux* _Pvector)
    {
        *(int*)iterator = 0;
        if (_Pvector == null || *(int**)((byte*)_Pvector + 12) > _Ptr || _Ptr > *(int**)((byte*)_Pvector + 16))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)iterator = *(int*)_Pvector;
        *(int**)((byte*)iterator + 4) = _Ptr;
        return iterator;
    }

    internal static unsafe std.SpringDirectIterator* MakeSpringDirectIteratorAt(std.SpringDirectIterator* iterator, SpringDirect** _Ptr, std._Container_base_aux* _Pvector)
    {
        *(int*)iterator = 0;
        if (_Pvector == null || *(SpringDirect***)((byte*)_Pvector + 12) > _Ptr || _Ptr > *(SpringDirect***)((byte*)_Pvector + 16))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)iterator = *(int*)_Pvector;
        *(SpringDirect***)((byte*)iterator + 4) = _Ptr;
        return iterator;
    }

    /// <summary>
    /// Each of these four initializers clears only the first int of its state.
    /// </summary>
    internal static unsafe std.EyState* InitEyEmpty(std.EyState* state)
    {
        *(int*)state = 0;
        return state;
    }

    internal static unsafe std.EzState* InitEzEmpty(std.EzState* state)
    {
        *(int*)state = 0;
        return state;
    }

    internal static unsafe std.FaState* InitFaEmpty(std.FaState* state)
    {
        *(int*)state = 0;
        return state;
    }

    internal static unsafe std.FbState* InitFbEmpty(std.FbState* state)
    {
        *(int*)state = 0;
        return state;
    }

    internal static unsafe uint GetTrivialTraitsMaxSize(std.TrivialTraits* traits)
    {
        return 1073741823u;
    }

    internal static unsafe void DestroySpringDirectRange(SpringDirect** _First, SpringDirect** _Last, std.TrivialTraits* _Al)
    {
    }

    internal static unsafe std.AllocatorAdapter* AdapterFromTrivialTraits(std.AllocatorAdapter* adapter, std.TrivialTraits* traits)
    {
        return adapter;
    }

    internal static unsafe std._Scalar_ptr_iterator_tag GetScalarIteratorTagPair(SpringDirect*** first, SpringDirect*** second)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    internal static unsafe void DestroySpringDirectRange(SpringDirect** _First, SpringDirect** _Last, std.TrivialTraits* _Al, std._Scalar_ptr_iterator_tag tag)
    {
    }

    internal static unsafe int* GetIntIteratorBase(std.IntIterator* _It)
    {
        return *(int**)((byte*)_It + 4);
    }

    internal static unsafe std._Scalar_ptr_iterator_tag GetIntIteratorTag(std.IntIterator* iterator, int** pointer)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Copies [_First, _Last) to _Dest with memmove_s, so the ranges may overlap, and returns the
    /// end of the destination. For example, 12 bytes give count 3, byteCount 12 and an end of _Dest
    /// + 12. An empty range copies nothing but still returns _Dest.
    /// </summary>
    internal static unsafe int* MoveIntRange(int* _First, int* _Last, int* _Dest, std.NoOpCopier* copier, std._Scalar_ptr_iterator_tag sourceTag, std._Range_checked_iterator_tag checkedTag)
    {
        uint count = (uint)(int)(((byte*)_Last - (byte*)_First) >> 2);
        int byteCount = (int)count * 4;
        int* end = (int*)((byte*)_Dest + byteCount);
        if (count > 0u)
        {
            memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
        }
        return end;
    }

    internal static unsafe SpringDirect** GetSpringDirectIteratorBase(std.SpringDirectIterator* _It)
    {
        return *(SpringDirect***)((byte*)_It + 4);
    }

    internal static unsafe std._Scalar_ptr_iterator_tag GetSpringDirectIteratorTag(std.SpringDirectIterator* iterator, SpringDirect*** pointer)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Same byte arithmetic as MoveIntRange, applied to 4-byte pointer elements.
    /// </summary>
    internal static unsafe SpringDirect** MoveSpringDirectRange(SpringDirect** _First, SpringDirect** _Last, SpringDirect** _Dest, std.TrivialTraits* traits, std._Scalar_ptr_iterator_tag sourceTag, std._Range_checked_iterator_tag checkedTag)
    {
        uint count = (uint)(int)(((byte*)_Last - (byte*)_First) >> 2);
        int byteCount = (int)count * 4;
        SpringDirect** end = (SpringDirect**)((byte*)_Dest + byteCount);
        if (count > 0u)
        {
            memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
        }
        return end;
    }

    internal static unsafe int* GetIntIteratorBaseChecked(std.IntIterator* _It, std._Different_checked_iterator_base_type_tag tag)
    {
        return *(int**)((byte*)_It + 4);
    }

    internal static unsafe SpringDirect** GetSpringDirectIteratorBaseChecked(std.SpringDirectIterator* _It, std._Different_checked_iterator_base_type_tag tag)
    {
        return *(SpringDirect***)((byte*)_It + 4);
    }

    internal static unsafe int* GetIntIteratorCurrent(std.IntIterator* iterator)
    {
        return *(int**)((byte*)iterator + 4);
    }

    internal static unsafe SpringDirect** GetSpringDirectIteratorCurrent(std.SpringDirectIterator* iterator)
    {
        return *(SpringDirect***)((byte*)iterator + 4);
    }

    /// <summary>
    /// Clears the iterator's container link. BindIteratorBase later sets it to the container's word
    /// 0.
    /// </summary>
    internal static unsafe std._Iterator_base_aux* InitIteratorBase(std._Iterator_base_aux* iterator)
    {
        *(int*)iterator = 0;
        return iterator;
    }

    internal static unsafe void BindIteratorBase(std._Iterator_base_aux* iterator, std._Container_base_aux* _Pcont)
    {
        *(int*)iterator = *(int*)_Pcont;
    }

    internal static unsafe std.NoOpAllocator* AssignNoOpAllocator(std.NoOpAllocator* target, std.NoOpAllocator* source)
    {
        return target;
    }

    internal static unsafe uint GetNoOpCopierMaxSize(std.NoOpCopier* copier)
    {
        return 1073741823u;
    }

    internal static unsafe uint GetIntVectorMaxSize(std.IntVector* vector)
    {
        return 1073741823u;
    }

    /// <summary>
    /// Same layout and steps as AllocateSpringDirectStorage, with the copier at offset 8 acting as
    /// the allocator for the int array.
    /// </summary>
    internal static unsafe bool AllocateIntVectorStorage(std.IntVector* vector, uint _Capacity)
    {
        *(int*)((byte*)vector + 12) = 0;
        *(int*)((byte*)vector + 16) = 0;
        *(int*)((byte*)vector + 20) = 0;
        if (_Capacity == 0u)
        {
            return false;
        }
        if (1073741823u < _Capacity)
        {
            ThrowIntLengthError();
        }
        int* storage = AllocateIntArray((std.NoOpCopier*)((byte*)vector + 8), _Capacity);
        *(int**)((byte*)vector + 12) = storage;
        *(int**)((byte*)vector + 16) = storage;
        *(int**)((byte*)vector + 20) = storage + _Capacity;
        return true;
    }

    internal static unsafe std._Container_base_aux* GetContainerBase(std._Container_base_aux* container)
    {
        return container;
    }

    internal static unsafe std.AllocatorAdapter* AdapterFromNoOpCopier(std.AllocatorAdapter* adapter, std.NoOpCopier* copier)
    {
        return adapter;
    }

    /// <summary>
    /// Placement form: no memory is allocated, and _Where is returned as the address.
    /// </summary>
    internal static unsafe void* @new(uint size, void* _Where)
    {
        return _Where;
    }

    internal static unsafe void delete(void* pointer, void* place)
    {
    }

    /// <summary>
    /// Points the auxiliary container's first word at its owning container.
    /// </summary>
    internal static unsafe std._Aux_cont* BindAuxContainer(std._Aux_cont* auxContainer, std._Container_base_aux* _Pcont)
    {
        *(std._Container_base_aux**)auxContainer = _Pcont;
        return auxContainer;
    }

    /// <summary>
    /// Same back-linked 4-byte auxiliary container setup as AllocateSpringDirectBuffer, here stored
    /// in the node's word 0.
    /// </summary>
    internal static unsafe std.FiNode* AllocateFiNode(std.FiNode* node, std.NoOpCopier* _Al)
    {
        void* memory = @new(4u);
        std._Aux_cont* container = null;
        bool constructed = false;
        try
        {
            if (memory != null)
            {
                *(std.FiNode**)memory = node;
                container = (std._Aux_cont*)memory;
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
        *(std._Aux_cont**)node = container;
        return node;
    }

    internal static unsafe std.NoOpCopier* AssignNoOpCopier(std.NoOpCopier* target, std.NoOpCopier* source)
    {
        return target;
    }

    internal static unsafe std.FjNode* AllocateFjNode(std.FjNode* node, std.NoOpCopier* _Al)
    {
        void* memory = @new(4u);
        std._Aux_cont* container = null;
        bool constructed = false;
        try
        {
            if (memory != null)
            {
                *(std.FjNode**)memory = node;
                container = (std._Aux_cont*)memory;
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
        *(std._Aux_cont**)node = container;
        return node;
    }

    internal static unsafe void ReleaseContainerBase(std._Container_base_aux* container)
    {
    }

    internal static unsafe void FreeAuxContainer(std.AllocatorAdapter* adapter, std._Aux_cont* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void FreeFiNode(std.FiNode* node)
    {
        delete(*(void**)node);
    }

    internal static unsafe void FreeFjNode(std.FjNode* node)
    {
        delete(*(void**)node);
    }

    internal static unsafe void DestroyIntRange(int* _First, int* _Last, std.NoOpCopier* _Al, std._Scalar_ptr_iterator_tag tag)
    {
    }

    internal static unsafe std._Scalar_ptr_iterator_tag GetIntIteratorTagPair(int** first, int** second)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    internal static unsafe void DestroyIntRange(int* _First, int* _Last, std.NoOpCopier* _Al)
    {
    }

    internal static unsafe void ClearIntVectorRange(std.IntVector* vector, int* _First, int* _Last)
    {
    }

    internal static unsafe void FreeIntArray(std.NoOpCopier* copier, int* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Frees the int storage and clears first, last and end, leaving the vector empty.
    /// </summary>
    internal static unsafe void FreeIntVectorBuffer(std.IntVector* vector)
    {
        void* storage = *(void**)((byte*)vector + 12);
        if (storage != null)
        {
            delete(storage);
        }
        *(int*)((byte*)vector + 12) = 0;
        *(int*)((byte*)vector + 16) = 0;
        *(int*)((byte*)vector + 20) = 0;
    }

    /// <summary>
    /// Reads the float at byte offset 300 of the super atom.
    /// </summary>
    internal static unsafe float GetSuperAtomScale(SuperAtom* atom)
    {
        return *(float*)((byte*)atom + 300);
    }

    /// <summary>
    /// Reads the Mass pointer stored at byte offset 8476.
    /// </summary>
    internal static unsafe Mass* GetSuperAtomMassPtr(SuperAtom* atom)
    {
        return *(Mass**)((byte*)atom + 8476);
    }

    internal static unsafe bool IsSuperAtomActive(SuperAtom* atom)
    {
        return *(byte*)atom != 0;
    }

    internal static unsafe Cone* GetConeNext(Cone* cone)
    {
        return *(Cone**)cone;
    }

    internal static unsafe Atom* GetConeAtom(Cone* cone)
    {
        return *(Atom**)((byte*)cone + 4);
    }

    internal static unsafe void SetConeNeighbour(Cone* cone, Cone* neighbour)
    {
        *(Cone**)cone = neighbour;
    }

    internal static unsafe float GetConeWeight(Cone* cone)
    {
        return *(float*)((byte*)cone + 32);
    }

    internal static unsafe Vector3d* GetMassVector(Mass* mass)
    {
        return *(Vector3d**)((byte*)mass + 84);
    }

    internal static unsafe Vector3d* GetSuperAtomVector(SuperAtom* atom)
    {
        return (Vector3d*)((byte*)atom + 252);
    }

    /// <summary>
    /// Copies the int at offset 8596 into offset 8600.
    /// </summary>
    internal static unsafe void CopySuperAtomSlot(SuperAtom* atom)
    {
        *(int*)((byte*)atom + 8600) = *(int*)((byte*)atom + 8596);
    }

    /// <summary>
    /// Converts integer HSV to RGB on a 0–255 scale with integer arithmetic, so results are
    /// truncated. The atom argument is not used. A saturation of 0 gives grey. Hues from 300
    /// upward, and negative hues, fall to the default sector.
    /// </summary>
    internal static unsafe void HsvToRgb(SuperAtom* atom, int* r, int* g, int* b, int h, int s, int v)
    {
        if (s == 0)
        {
            *b = v;
            *g = v;
            *r = v;
            return;
        }
        // Example h=90, s=128, v=200: sector 1, fraction 127, p 100, q 150, t 150, so case 1
        // yields r=150, g=200, b=100.
        int sector = h / 60;
        int fraction = (h - sector * 60) * 255 / 60;
        int p = (256 - s) * v / 256;
        int q = (256 - fraction * s / 256) * v / 256;
        int t = (256 - (256 - fraction) * s / 256) * v / 256;
        switch (sector)
        {
            case 0:
                *r = v;
                *g = t;
                *b = p;
                break;
            case 1:
                *r = q;
                *g = v;
                *b = p;
                break;
            case 2:
                *r = p;
                *g = v;
                *b = t;
                break;
            case 3:
                *r = p;
                *g = q;
                *b = v;
                break;
            case 4:
                *r = t;
                *g = p;
                *b = v;
                break;
            default:
                *r = v;
                *g = p;
                *b = q;
                break;
        }
    }

    /// <summary>
    /// Stores the count at offset 40, then copies howMany ints from newValues into the array
    /// starting at offset 44. The test 2 &lt; howMany + 2 means the copy runs only for a positive
    /// count. For example, howMany 3 copies 3 ints, and 0 copies none.
    /// </summary>
    internal static unsafe void SetSuperAtomValues(SuperAtom* atom, int* newValues, int howMany)
    {
        *(int*)((byte*)atom + 40) = howMany;
        int end = howMany + 2;
        if (2 < end)
        {
            int* target = (int*)((byte*)atom + 44);
            int* source = newValues;
            int remaining = end - 2;
            do
            {
                *target = *source;
                source++;
                target++;
                remaining--;
            } while (remaining != 0);
        }
    }

    /// <summary>
    /// Frees the cone only when bit 0 of flags is set, and returns the pointer either way.
    /// </summary>
    internal static unsafe void* FreeConeNode(Cone* cone, uint flags)
    {
        if ((flags & 1u) != 0u)
        {
            delete((void*)cone);
        }
        return (void*)cone;
    }
}
