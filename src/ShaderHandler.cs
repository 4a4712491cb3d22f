/*
 * Follows the dispose pattern with no resources: Dispose() runs Dispose(true) and suppresses
 * finalization.
 */
using System;

internal class ShaderHandler : IDisposable {
    public ShaderHandler() {
    }
    void Finalize() {
    }
    protected virtual void Dispose(bool disposing) {
        if (!disposing) {
            Finalize();
        }
    }
    public void Dispose() {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
