namespace Metadata
{
    /// <summary>
    /// Stored in one byte. Values rise by one from Unit (1) to Dec (10), so the value equals the
    /// count.
    /// </summary>
    public enum SlotState : byte
    {
        None = 0,
        Unit = 1,
        Pair,
        Triple,
        Quad,
        Quint,
        Sext,
        Sept,
        Oct,
        Nonet,
        Dec,
    }
}
