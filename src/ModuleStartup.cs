using System;
using System.Runtime.InteropServices;
using std;

/// <summary>
/// The C++ module's start-up state and the runtime pieces that its load and unload code in
/// Module1.cs calls.
/// </summary>
internal unsafe partial class Module1
{
	internal static volatile uint __native_dllmain_reason = uint.MaxValue;
	internal static volatile uint __native_vcclrit_reason = uint.MaxValue;
	internal static volatile __enative_startup_state __native_startup_state;
	internal static bool _isInitialized;
	internal static bool _isNativeInitialized;
	internal static bool _isPerProcessInitialized;
	internal static bool _isCrtStarted;
	internal static bool _isRunning;
	internal static int _itemCount;
	internal static int _stateIndex;
	internal static int _unloadCounter;
	internal static void* _stateBuffer;
	internal static int _stateFlags;
	internal static k.Progress.State _currentProgress;
	internal static k.Progress.State _secondaryProgress;
	internal static k.Progress.State _pendingProgress;
	internal static k.Progress.State _primaryProgress;
	// The exit lists' encoded begin and end pointers are void*: Mono 6.8 (the 32-bit runtime)
	// fails an assertion on any field or local of type delegate*<void>*.
	internal static void* _onExitBegin;
	internal static void* _onExitEnd;
	internal static uint _exitListSize;
	internal static void* __onexitbegin_app_domain;
	internal static void* __onexitend_app_domain;
	internal static uint __exit_list_size_app_domain;
	internal static _Fac_node* _facetHead;

	/// <summary>
	/// The module initializer: the first use of Module1 loads the module, and the handler that the
	/// load registers unloads it at domain unload or process exit.
	/// </summary>
	static Module1()
	{
		k.LanguageSupport support;
		AllocateSupportHandle(&support);
		try
		{
			LoadNativeModule(&support);
		}
		finally
		{
			FreeSupportHandle(&support);
		}
	}

	/// <summary>
	/// The load stages. Each sets the message that a failure reports. Native and per-process start
	/// run in the default domain only; every domain sets up its own exit list and unload handler.
	/// </summary>
	internal static void InitializeLanguageSupport(k.LanguageSupport* support)
	{
		NativeHandle* message = (NativeHandle*)support;
		_isRunning = AppDomain.CurrentDomain.IsDefaultAppDomain();
		_isInitialized |= _isRunning;
		lock (typeof(k.LanguageSupport))
		{
			// The module has no vtables to set up.
			SetHandleMessage(message, "The C++ module failed to load during vtable initialization.\n");
			_currentProgress = k.Progress.State.Completed;
			if (_isRunning)
			{
				SetHandleMessage(message, "The C++ module failed to load during native initialization.\n");
				_isPerProcessInitialized = true;
				// Managed start-up may not run inside DllMain, nor while the native start is under way.
				if (!IsNativeRuntimeInTransition() || __native_startup_state == __enative_startup_state.__initializing)
				{
					throw new InvalidOperationException();
				}
				if (__native_startup_state == __enative_startup_state.__uninitialized)
				{
					// The module has no C initialisers to run between the two states.
					_isCrtStarted = true;
					__native_startup_state = __enative_startup_state.__initializing;
					__native_startup_state = __enative_startup_state.__initialized;
					_secondaryProgress = k.Progress.State.Completed;
				}
				SetHandleMessage(message, "The C++ module failed to load during process initialization.\n");
				_pendingProgress = k.Progress.State.Started;
				_initatexit_m();
				_pendingProgress = k.Progress.State.Completed;
				_isNativeInitialized = true;
			}
			else if (IsShutdownPending())
			{
				ReportDefaultAppDomainLoadFailure(support);
			}
		}
		SetHandleMessage(message, "The C++ module failed to load during appdomain initialization.\n");
		_primaryProgress = k.Progress.State.Started;
		_initatexit_app_domain();
		_primaryProgress = k.Progress.State.Completed;
		_itemCount = 1;
		ReportUnloadRegistrationFailure(support);
	}

	// The module has no native initialiser tables, so neither kind of state needs starting.
	internal static bool HasNativeModule()
	{
		return false;
	}

	internal static bool HasPerProcessState()
	{
		return false;
	}

	// This runtime gives each domain its own statics, so the callbacks meant for the default
	// domain run in the current one.
	internal static void LoadDefaultDomain()
	{
		NoOpExitCallback(null);
	}

	internal static void UnloadDefaultDomain()
	{
		if (IsInitialized())
		{
			ShutdownNativeRuntime(null);
		}
	}

	internal static void RegisterExitHandler(EventHandler handler)
	{
		AppDomain.CurrentDomain.DomainUnload += handler;
		AppDomain.CurrentDomain.ProcessExit += handler;
	}

	internal static void LogErrorWithException(string message, Exception inner)
	{
		throw new k.ModuleLoadException(message, inner);
	}

	internal static void ChainExceptions(Exception inner, Exception nested)
	{
		throw new k.ModuleLoadException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", inner, nested);
	}

	internal static void _exit_callback()
	{
		if (_exitListSize == 0u)
		{
			return;
		}
		RunExitList(ref _onExitBegin, ref _onExitEnd);
		Marshal.FreeHGlobal((IntPtr)_onExitBegin);
		EndLockScope();
	}

	internal static void _app_exit_callback()
	{
		if (__exit_list_size_app_domain == 0u)
		{
			return;
		}
		try
		{
			RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain);
		}
		finally
		{
			Marshal.FreeHGlobal((IntPtr)__onexitbegin_app_domain);
			EndLockScope();
		}
	}

	/// <summary>
	/// Calls the entries of an exit list from the last to the first, each once: an entry is nulled
	/// before its call. A call may register more entries and so move the list, so the list is read
	/// again after each call. _encode_pointer is the identity here, so entries are used as stored.
	/// </summary>
	private static void RunExitList(ref void* beginField, ref void* endField)
	{
		void** begin = (void**)beginField;
		void** end = (void**)endField;
		if (begin == null || end == null)
		{
			return;
		}
		for (void** entry = end - 1; entry >= begin; entry--)
		{
			void* function = *entry;
			if (function == null)
			{
				continue;
			}
			*entry = null;
			((delegate*<void>)function)();
			if (beginField != begin || endField != end)
			{
				begin = (void**)beginField;
				end = (void**)endField;
				entry = end;
			}
		}
	}

	/// <summary>
	/// Appends func to the domain's exit list under the module lock. A full list grows by its size
	/// (at most 512 entries), or else by 4. Returns 0, or -1 when the list cannot grow.
	/// </summary>
	internal static int _atexit_m_appdomain(delegate*<void> func)
	{
		EnterMonitor();
		try
		{
			void** begin = (void**)__onexitbegin_app_domain;
			void** end = (void**)__onexitend_app_domain;
			uint size = __exit_list_size_app_domain;
			if (size <= (uint)(end - begin))
			{
				uint step = Math.Min(size, 512u);
				IntPtr grown = Grow(begin, size + step);
				if (grown == IntPtr.Zero)
				{
					step = 4u;
					grown = Grow(begin, size + step);
				}
				if (grown == IntPtr.Zero)
				{
					return -1;
				}
				end = (void**)grown + (end - begin);
				begin = (void**)grown;
				__exit_list_size_app_domain = size + step;
			}
			*end++ = _encode_pointer(func);
			__onexitbegin_app_domain = _encode_pointer(begin);
			__onexitend_app_domain = _encode_pointer(end);
			return 0;
		}
		finally
		{
			ExitMonitor();
		}

		static IntPtr Grow(void** list, uint count)
		{
			try
			{
				return Marshal.ReAllocHGlobal((IntPtr)list, (IntPtr)(count * 4u));
			}
			catch (OutOfMemoryException)
			{
				return IntPtr.Zero;
			}
		}
	}

	// The lock object sits behind a GCHandle whose IntPtr form is kept in _stateBuffer.
	internal static void StoreLockObject(object value)
	{
		ValueType stored = GetStoredValue();
		if (stored != null)
		{
			GCHandle handle = (GCHandle)stored;
			handle.Target = value;
		}
		else
		{
			_stateBuffer = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
		}
	}

	internal static object GetLockObject()
	{
		ValueType stored = GetStoredValue();
		return stored == null ? null : ((GCHandle)stored).Target;
	}

	internal static void ReleaseLockObject()
	{
		((GCHandle)GetStoredValue()).Free();
		_stateBuffer = null;
	}

	/// <summary>
	/// Drops the node's reference to its facet (count at facet+4) under the locale lock (kind 0).
	/// A count of uint.MaxValue is permanent. A facet left with no references is deleted through
	/// its virtual destructor, vtable slot 0, with flag 1.
	/// </summary>
	internal static void FinalizeFacetNode(_Fac_node* node)
	{
		locale.facet* facet = *(locale.facet**)((byte*)node + 4);
		uint* references = (uint*)((byte*)facet + 4);
		bool unreferenced;
		AcquireLockit(0);
		try
		{
			if (0u < *references && *references != uint.MaxValue)
			{
				(*references)--;
			}
			unreferenced = *references == 0u;
		}
		finally
		{
			ReleaseLockit(0);
		}
		if (unreferenced)
		{
			((delegate* unmanaged[Thiscall]<locale.facet*, uint, void*>)(**(void***)facet))(facet, 1u);
		}
	}
}

namespace k
{
	/// <summary>
	/// The failure of the module's load. Nested holds a failure of the clean-up that followed it.
	/// </summary>
	internal class ModuleLoadException : Exception
	{
		internal readonly Exception Nested;

		internal ModuleLoadException(string message, Exception inner, Exception nested = null) : base(message, inner)
		{
			Nested = nested;
		}
	}
}
