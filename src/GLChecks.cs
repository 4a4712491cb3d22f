/// <summary>
/// Holds one public flag, quadBufferSupported, which the constructor leaves false.
/// </summary>
internal class GLChecks {
    public bool quadBufferSupported;
    public GLChecks() {
    }
}
