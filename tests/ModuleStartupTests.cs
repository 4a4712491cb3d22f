/*
 * Exercises the module's load and unload bookkeeping. This covers the app-domain exit list that
 * _AtModuleExit_m fills and OnAppDomainUnload or HandleUnloadFailure drains, the default-domain
 * shutdown flags, the facet list and the nested lock scopes. Tests that unload the module call
 * Reload before their asserts, so later tests and the real unload still find it loaded. Tests that
 * touch shared statics save and restore them.
 */
using System;
using Xunit;

public unsafe class ModuleStartupTests
{
	static int calls;
	static void CountCall() { calls++; }
	static void FailCleanUp() { throw new InvalidOperationException("clean-up"); }

	// Loads the module again after a test unloaded it, as Module1's static constructor does, so the
	// other tests and the real unload find it loaded.
	static void Reload()
	{
		Module1.ResetExitGuard();
		k.LanguageSupport support;
		Module1.LoadNativeModule(Module1.AllocateSupportHandle(&support));
		Module1.FreeSupportHandle(&support);
	}

	/// <summary>
	/// Counts the function pointers between the begin and end of the app-domain exit list.
	/// </summary>
	static int AppExitEntries => (int)((void**)Module1.__onexitend_app_domain - (void**)Module1.__onexitbegin_app_domain);

	[Fact]
	public void UsingModule1LoadsTheModuleIntoThisDomain()
	{
		// xunit runs the tests in a domain of its own: the default domain's native start is skipped.
		Assert.False(AppDomain.CurrentDomain.IsDefaultAppDomain());
		Assert.Equal(1, Module1._itemCount);
		Assert.Equal(1, Module1._unloadCounter);
		Assert.Equal(k.Progress.State.Completed, Module1._primaryProgress);
		Assert.True(Module1.__onexitbegin_app_domain != null);
		Assert.Equal(32u, Module1.__exit_list_size_app_domain);
		Assert.True(Module1.HasStoredValue());
		Assert.False(Module1._isInitialized || Module1._isNativeInitialized || Module1._isCrtStarted);
	}

	[Fact]
	public void ModuleExitEntriesRunOnceWhenTheUnloadHandlerFiresAndTheListGrows()
	{
		calls = 0;
		// Forty entries pass the 32 slots the list starts with, and its size ends at 64.
		for (int i = 0; i < 40; i++)
		{
			Module1._AtModuleExit_m(&CountCall);
		}
		Assert.Equal(64u, Module1.__exit_list_size_app_domain);
		Module1.OnAppDomainUnload(null, EventArgs.Empty);
		// The second unload runs nothing more: calls stays at 40 and the unload counter at 0.
		Module1.OnAppDomainUnload(null, EventArgs.Empty);
		Assert.Equal(40, calls);
		Assert.Equal(0, Module1._unloadCounter);
		Assert.False(Module1.HasStoredValue());
		Reload();
		Assert.Equal(0, AppExitEntries);
	}

	[Fact]
	public void FailedCleanUpIsChainedToTheLoadFailure()
	{
		var primary = new Exception("load");
		Module1._AtModuleExit_m(&FailCleanUp);
		// FailCleanUp throws while the list is drained. Its exception is carried as Nested, while
		// the load failure stays the InnerException.
		var chained = Assert.Throws<k.ModuleLoadException>(() => Module1.HandleUnloadFailure(null, primary));
		Reload();
		Assert.Same(primary, chained.InnerException);
		Assert.Equal("clean-up", chained.Nested.Message);
	}

	[Fact]
	public void UnloadDefaultDomainShutsDownOnlyWhatTheDefaultDomainStarted()
	{
		bool initialized = Module1._isInitialized;
		int scopes = Module1._stateFlags;
		Module1._isInitialized = false;
		Module1._initatexit_m();
		Module1._isNativeInitialized = Module1._isPerProcessInitialized = Module1._isCrtStarted = true;
		Module1.__native_startup_state = __enative_startup_state.__initialized;
		// With _isInitialized false, this shutdown must leave the CRT marked started. Only the
		// second, with it true, clears the flags and the startup state.
		Module1.UnloadDefaultDomain();
		Assert.True(Module1._isCrtStarted);
		Module1._isInitialized = true;
		Module1.UnloadDefaultDomain();
		// The list is freed now: a later shutdown must find it empty.
		Module1._isInitialized = initialized;
		Module1._exitListSize = 0u;
		Assert.False(Module1._isNativeInitialized || Module1._isPerProcessInitialized || Module1._isCrtStarted);
		Assert.Equal(__enative_startup_state.__uninitialized, Module1.__native_startup_state);
		Assert.Equal(scopes, Module1._stateFlags);
	}

	[Fact]
	public void FacetTidyEmptiesTheListAndDropsEachFacetReference()
	{
		var shared = (std.locale.facet*)Module1.@new(8);
		var permanent = (std.locale.facet*)Module1.@new(8);
		*(uint*)((byte*)shared + 4) = 2;
		*(uint*)((byte*)permanent + 4) = uint.MaxValue;
		int entries = AppExitEntries;
		Module1.RegisterFacet(shared);
		Module1.RegisterFacet(permanent);
		// Two registrations add only one exit entry. The tidy lowers each count at byte 4 by one,
		// except uint.MaxValue, which stays.
		Assert.Equal(entries + 1, AppExitEntries);
		Module1._Fac_tidy_m();
		Assert.True(Module1._facetHead == null);
		Assert.Equal(1u, *(uint*)((byte*)shared + 4));
		Assert.Equal(uint.MaxValue, *(uint*)((byte*)permanent + 4));
		Module1.delete(shared);
		Module1.delete(permanent);
	}

	[Fact]
	public void LockScopesNestAndTheLastEndReleasesTheLock()
	{
		void* buffer = Module1._stateBuffer;
		int scopes = Module1._stateFlags;
		// The buffer is nulled so the test can see EndLockScopeFast leave it null again. Two
		// begins make _stateFlags 2 and share one lock object.
		Module1._stateBuffer = null;
		try
		{
			Module1.BeginLockScope();
			object lockObject = Module1.GetLockObject();
			Module1.BeginLockScope();
			Assert.Equal(2, Module1._stateFlags);
			Assert.Same(lockObject, Module1.GetLockObject());
			Module1.EndLockScope();
			Assert.True(Module1.HasStoredValue());
			Module1.EndLockScopeFast();
			Assert.False(Module1.HasStoredValue());
			Assert.True(Module1._stateBuffer == null);
		}
		finally
		{
			Module1._stateBuffer = buffer;
			Module1._stateFlags = scopes;
		}
	}
}
