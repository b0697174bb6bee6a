public class TimedOperation : Operation
{
    public uint TimeoutMs;
    public float Weight;

    /// <summary>
    /// The default timeout of 120000 ms is two minutes.
    /// </summary>
    public TimedOperation(uint ofType = 0, uint timeoutMs = 120000) : base(ofType)
    {
        this.TimeoutMs = timeoutMs;
    }
}
