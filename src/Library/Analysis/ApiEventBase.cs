namespace Analysis
{
    /// <summary>
    /// A call of a graphics (GDI) function that returned or released an object handle. The handle's
    /// low 16 bits index the system's GDI handle table, the next 7 bits give the object type; the
    /// table entry's kernel and user addresses are known only where the recording stored them.
    /// </summary>
    internal class ApiEventBase : EventBase
    {
        public ulong Handle { get; set; }

        public ulong RawValue => Handle;

        public int Index => (int)(Handle & 0xFFFF);

        public int TypeId => (int)((Handle >> 16) & 0x7F);

        public ulong KernelAddress { get; set; }

        public ulong UserAddress { get; set; }
    }
}
