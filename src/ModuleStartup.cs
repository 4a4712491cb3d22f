using System;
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
	internal static delegate*<void>* _onExitBegin;
	internal static delegate*<void>* _onExitEnd;
	internal static uint _exitListSize;
	internal static delegate*<void>* __onexitbegin_app_domain;
	internal static delegate*<void>* __onexitend_app_domain;
	internal static uint __exit_list_size_app_domain;
	internal static _Fac_node* _facetHead;

	// Issue #3 (C++ module load and unload) fills these.
	internal static void InitializeLanguageSupport(k.LanguageSupport* support) { throw new NotImplementedException("issue #3"); }
	internal static bool HasNativeModule() { throw new NotImplementedException("issue #3"); }
	internal static bool HasPerProcessState() { throw new NotImplementedException("issue #3"); }
	internal static void LoadDefaultDomain() { throw new NotImplementedException("issue #3"); }
	internal static void UnloadDefaultDomain() { throw new NotImplementedException("issue #3"); }
	internal static void RegisterExitHandler(EventHandler handler) { throw new NotImplementedException("issue #3"); }
	internal static void LogErrorWithException(string message, Exception inner) { throw new NotImplementedException("issue #3"); }
	internal static void ChainExceptions(Exception inner, Exception nested) { throw new NotImplementedException("issue #3"); }
	internal static void _exit_callback() { throw new NotImplementedException("issue #3"); }
	internal static void _app_exit_callback() { throw new NotImplementedException("issue #3"); }
	internal static int _atexit_m_appdomain(delegate*<void> func) { throw new NotImplementedException("issue #3"); }
	internal static void StoreLockObject(object value) { throw new NotImplementedException("issue #3"); }
	internal static object GetLockObject() { throw new NotImplementedException("issue #3"); }
	internal static void ReleaseLockObject() { throw new NotImplementedException("issue #3"); }
	internal static void FinalizeFacetNode(_Fac_node* node) { throw new NotImplementedException("issue #3"); }
}
