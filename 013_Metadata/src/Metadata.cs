/*
 * Two node types built on NodeBase and a binary writer. SuffixedNode wraps a context, appends the
 * same literal to its base name and display text, and reports itself as a leaf that cannot be made
 * writable. ForwardingNode holds its own NodeState and routes visibility, expansion, kind,
 * children and owner through it, while refusing renames and tooltip edits. RecordWriter2 gives
 * BinaryWriter named write methods, each forwarding to the Write overload chosen by its argument
 * type.
 */
using System;
using System.IO;
namespace Metadata {
  public sealed class SuffixedNode : NodeBase {
    public SuffixedNode (Context context) : base (context) {
      CacheUtil.CheckNotNull(context);
      bindingMode = BindingMode.ByRef;
    }
    public override string Name {
      get {
        // Name and DisplayText both get literal 645, so the two always end with the same text.
        return base.Name + Literals.Get(645);
      }
    }
    public override string DisplayText {
      get {
        return base.DisplayText + Literals.Get(645);
      }
    }
    public override bool IsWritable {
      get {
        return false;
      }
      // Reads always give false and any assignment throws InvalidOperationException, so this node
      // can never be switched to writable.
      set {
        throw new System.InvalidOperationException();
      }
    }
    public override bool IsLeaf {
      get {
        return true;
      }
    }
  }
  public sealed class ForwardingNode : NodeBase, INamedNode, IScoped {
    readonly NodeState state;
    /// <summary>
    /// The base receives no context, so Parent, Source and Metadata are read through the NodeState
    /// built here.
    /// </summary>
    public ForwardingNode () : base (null) {
      state = new NodeState();
      state.Name = Literals.Get(38);
      bindingMode = BindingMode.FnPtr;
    }
    public bool IsVisible {
      get {
        return this.state.IsVisible;
      }
      set {
        this.state.IsVisible = value;
      }
    }
    public bool IsExpanded {
      get {
        return this.state.IsExpanded;
      }
      set {
        this.state.IsExpanded = value;
      }
    }
    public ValueKind Kind {
      get {
        return this.state.Kind;
      }
      set {
        this.state.Kind = value;
      }
    }
    public bool IsLoaded {
      get {
        return this.state.IsLoaded;
      }
    }
    public ItemList<FlaggedEntry2> Children {
      get {
        return this.state.Children;
      }
    }
    public Context Parent {
      get {
        return this.state.Owner.Parent;
      }
      set {
        this.state.Owner.Parent = value;
      }
    }
    public Marker Owner {
      get {
        return this.state.Owner;
      }
    }
    public override string Name {
      get {
        return this.state.Name;
      }
      set {
        throw new System.InvalidOperationException();
      }
    }
    public override string Tooltip {
      get {
        return string.Empty;
      }
      set {
        throw new System.InvalidOperationException();
      }
    }
    public override Locker Source {
      get {
        // Source reads Parent, which reads state.Owner.Parent, so it depends on the owner's parent
        // having been set.
        return this.Parent.Source;
      }
    }
    public override ISourceItem Metadata {
      get {
        // This uses state.Parent, a different path from the state.Owner.Parent that the Parent
        // property uses.
        return this.state.Parent.Metadata;
      }
    }
    public override bool IsReadOnly {
      get {
        return true;
      }
    }
    internal override bool IsHidden {
      get {
        return this.state.IsHidden;
      }
    }
    public override string DisplayText {
      get {
        // The text is built as the name, literal 648, the parent's display text, literal 651, then
        // the signature appended by CacheUtil, in that order.
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append(this.state.Name);
        builder.Append(Literals.Get(648));
        builder.Append(this.state.Parent.DisplayText);
        builder.Append(Literals.Get(651));
        CacheUtil.AppendSignature(this, builder);
        return builder.ToString();
      }
    }
    public override NodeView CreateView() {
      return null;
    }
    public override Context GetContext() {
      // The node acts as its own context.
      return this;
    }
  }
  internal class RecordWriter2 : System.IO.BinaryWriter {
    public RecordWriter2(System.IO.Stream stream) : base(stream) {
    }
    /// <summary>
    /// BinaryWriter writes little-endian at the value's fixed width, so WriteUInt16 emits 2 bytes
    /// and WriteUInt64 emits 8.
    /// </summary>
    public void WriteByte(byte value) {
      Write(value);
    }
    public void WriteUInt16(ushort value) {
      Write(value);
    }
    public void WriteInt16(short value) {
      Write(value);
    }
    public void WriteUInt32(uint value) {
      Write(value);
    }
    public void WriteInt32(int value) {
      Write(value);
    }
    public void WriteUInt64(ulong value) {
      Write(value);
    }
    public void WriteBytes(byte[] bytes) {
      // The array's bytes are written raw, with no length prefix, so a reader must know the count.
      Write(bytes);
    }
    public void WriteSpan(Span span) {
      // Address comes before Size, and a reader must use the same order.
      Write(span.Address);
      Write(span.Size);
    }
    public void WriteChunk(DataChunk chunk) {
      // Only the first Length bytes of Buffer are written, and any bytes after that are skipped.
      Write(chunk.Buffer, 0, chunk.Length);
    }
    protected void SeekRelative (int offset) {
      // The move is relative to the current position, and a negative offset goes back; the stream
      // must support seeking.
      BaseStream.Seek(offset, SeekOrigin.Current);
    }
  }
}
