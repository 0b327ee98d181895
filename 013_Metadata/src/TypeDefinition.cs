/*
 * Holds one type's metadata: two 16-bit flag words, a base type and lists of interfaces, events,
 * methods, custom attributes, a layout and a scope. Most of these are filled lazily on first read,
 * either through the owning Module's Read call with a mapper delegate or through CacheUtil
 * helpers. Once filled, the value is kept in a field and later reads return it directly. The flag
 * words back the Kind and ExtendedKind views and the many boolean properties, each of which tests
 * or sets a mask within one word.
 */
using System.Threading;
namespace Metadata {
   public sealed class TypeDefinition : NodeState, INamedItem, IHasChildren, Footnote, IScoped {
	 /// <summary>
	 /// Backs Kind and the boolean flags that pass attributes to CacheUtil; IsPlain and
	 /// IsBeforeFieldInit read it directly.
	 /// </summary>
	 private ushort attributes;
	 private ushort extendedAttributes;
	 /// <summary>
	 /// Guards BaseType and ResolveBaseType only; it is separate from the IsResolved property,
	 /// which reads bit 0x1000 of attributes.
	 /// </summary>
	 internal volatile bool isResolved;
	 internal Region baseType;
	 private ItemList<PageChild> interfaces;
	 private ItemList<Resource> events;
	 /// <summary>
	 /// Stored unsigned; ElementCount reinterprets it as int, and Layout only asks the module for a
	 /// layout when it is above zero.
	 /// </summary>
	 internal uint elementCount;
	 internal FlaggedEntry scope;
	 private ItemList<NodeState> methods;
	 internal NodeCache cachedLayout;
	 /// <summary>
	 /// Both constructors set the request context to MetadataTokenType.Method.
	 /// </summary>
	 internal TypeDefinition() {
	    base.requestContext = new RequestContext(MetadataTokenType.Method);
	 }
	 public TypeDefinition(string name, TypeFlags attributes, Context context)
	    : base(name, context) {
	    // The cast keeps only the low 16 bits of the TypeFlags value.
	    this.attributes = (ushort)attributes;
	    // isEagerInit is derived once, here; setting IsBeforeFieldInit later does not update it.
	    this.isEagerInit = !(this.IsBeforeFieldInit);
	    base.requestContext = new RequestContext(MetadataTokenType.Method);
	 }

	 public TypeFlags Kind {
	    get { return (TypeFlags)this.attributes; }
	    set { this.attributes = (ushort)value; }
	 }

	 public ExtendedTypeFlags ExtendedKind {
	    get { return (ExtendedTypeFlags)this.extendedAttributes; }
	    set { this.extendedAttributes = (ushort)value; }
	 }

	 public Region BaseType {
	    get {
	       // A cached value, including Region.None, is returned without touching the module.
	       if (this.isResolved) return this.baseType;
	       if (this.IsLoaded) {
		  // ResolveBaseType may return without storing anything when there is no module or it is
		  // not loaded, so this branch can return an unresolved field and try again on the next
		  // read.
		  this.ResolveBaseType();
		  return this.baseType;
	       } else {
		  // An unloaded type is pinned to Region.None and marked resolved, so loading it later
		  // does not make this getter read the real base type.
		  this.baseType = Region.None;
		  this.isResolved = true;
		  return this.baseType;
	       }
	    }
	    // Setting does not mark the value resolved, so a later read on a loaded, unresolved type
	    // replaces it with the value read from the module.
	    set { this.baseType = value; }
	 }

#pragma warning disable 420
	 /// <summary>
	 /// This returns without changes when the type is already resolved, has no module, or its
	 /// module is not loaded. The value read through the module is stored in baseType and the
	 /// type is marked resolved.
	 /// </summary>
	 internal void ResolveBaseType() {
	    // These checks make the method a no-op that leaves isResolved false, so callers can retry
	    // once the module loads.
	    if (this.isResolved) return;
	    var module = this.Module;
	    if (module == null) return;
	    if (!module.IsLoaded) return;
	    var reader = module;
	    var self = this;
	    Region resolved = reader.Read<TypeDefinition, Region>(self, (type, mapper) => mapper.GetBaseType(type));
	    this.baseType = resolved;
	    // The flag is set after the field is stored, so a reader that sees isResolved true also
	    // finds the resolved baseType.
	    this.isResolved = true;
	 }
#pragma warning restore 420

	 public bool HasEvents {
	    // Once the event list exists its count decides; before that, the answer comes from
	    // CacheUtil with the module, without reading this field.
	    get { return this.events != null ? this.events.Count > 0 : CacheUtil.GetHasEvents(this, this.Module); }
	 }

	 public ItemList<Resource> Events {
	    // The field is passed by reference so CacheUtil can fill the cache it returns.
	    get { return this.events ?? CacheUtil.GetEvents(this, ref this.events, this.Module); }
	 }

	 public bool HasInterfaces {
	    get { return this.interfaces != null ? this.interfaces.Count > 0 : CacheUtil.GetHasInterfaces(this, this.Module); }
	 }

	 public ItemList<PageChild> Interfaces {
	    get { ItemList<PageChild> list = this.interfaces; return list ?? CacheUtil.GetInterfaces(this, ref this.interfaces, this.Module); }
	 }

	 public int ElementCount {
	    // Unchecked, so a count of 0x80000000 comes back as -2147483648 instead of throwing.
	    get { return unchecked((int)this.elementCount); }
	 }

	 public bool IsPlain {
	    // True only when bits 0x400 and 0x2000 of attributes and bits 0x1000, 0x1, 0x4 and 0x3 of
	    // extendedAttributes are all clear; a scope-resolved type (bit 0x2000) is never plain.
	    get { return (attributes & 0x400) == 0 && (attributes & 0x2000) == 0 && (extendedAttributes & 0x1000) == 0 && (extendedAttributes & 0x1) == 0 && (extendedAttributes & 0x4) == 0 && (extendedAttributes & 0x3) == 0; }
	 }

#pragma warning disable 420
	 public NodeCache Layout {
	    get {
	       var layout = this.cachedLayout;
	       if (layout != null) return layout;
	       // Non-plain types get null and nothing is cached, so the test repeats on every read.
	       if (!(this.IsPlain)) return null;
	       if (this.IsLoaded && (uint)this.elementCount > 0u) {
		  Locker module = this.Module;
		  // The cache field goes by reference so the module read can fill it alongside the mapper
		  // result.
		  return module.Read<TypeDefinition, NodeCache>(ref this.cachedLayout, this, (type, mapper) => mapper.GetLayout(type));
	       } else return this.cachedLayout = new NodeCache(this);
	    }
	    set {
	       bool lockTaken = false;
	       try {
		  // The ref-lockTaken form ensures Monitor.Exit runs only if the lock was really acquired,
		  // even when Enter throws part way.
		  Monitor.Enter(this.Module.SyncRoot, ref lockTaken);
		  this.cachedLayout = value;
	       } finally {
		  if (lockTaken) Monitor.Exit(this.Module.SyncRoot);
	       }
	    }
	 }
#pragma warning restore 420

	 public bool HasScope {
	    // Also true when the scope flag is set but the field is null, for example after Scope2 was
	    // assigned null.
	    get { return this.scope != null || this.IsScopeResolved; }
	 }

#pragma warning disable 420
	 public FlaggedEntry Scope2 {
	    get {
	       if (this.scope != null) return this.scope;
	       // Without a stored scope, the module is read only when the type is loaded and the scope
	       // flag is set; otherwise null is returned and nothing is cached.
	       if (this.IsLoaded && this.IsScopeResolved) {
		  Locker module = this.Module;
		  return module.Read<TypeDefinition, FlaggedEntry>(ref this.scope, this, (type, mapper) => mapper.GetScope(type));
	       } else return null;
	    }
	    set {
	       // The flag is set first, so even a null assignment makes HasScope true afterwards.
	       this.IsScopeResolved = true;
	       this.scope = value;
	    }
	 }
#pragma warning restore 420

	 public bool HasMethods {
	    // Order of checks: a materialized list's count, then a module query if loaded, else false.
	    get { return this.methods != null ? this.methods.Count > 0 : this.IsLoaded ? this.Module.Read<TypeDefinition, bool>(this, (type, mapper) => mapper.HasMethods(type)) : false; }
	 }

#pragma warning disable 420
	 public ItemList<NodeState> Methods {
	    get {
	       if (this.methods != null) return this.methods;
	       // An unloaded type caches an empty list here, so methods added to the module later are
	       // not picked up by this property.
	       return this.IsLoaded ? this.Module.Read<TypeDefinition, ItemList<NodeState>>(ref this.methods, this, (type, mapper) => mapper.GetMethods(type)) : this.methods = new ItemList<NodeState>();
	    }
	 }
#pragma warning restore 420

	 public override bool HasCustomAttributes {
	    get { return this.customAttributes != null ? this.customAttributes.Count > 0 : CacheUtil.GetHasCustomAttributes(this, this.Module); }
	 }

	 public override ItemList<Entry> CustomAttributes {
	    get { ItemList<Entry> list = this.customAttributes; return list ?? CacheUtil.GetCustomAttributes(this, ref this.customAttributes, this.Module); }
	 }

	 public bool IsAbstract {
	    // The seven properties from IsAbstract to IsNestedAssembly share mask 0x0007 with values 0
	    // through 6, so they compare against one three-bit field of attributes.
	    get { return CacheUtil.GetMaskedAttributes(this.attributes, (ushort)0x0007, 0u); }
	    set { this.attributes = CacheUtil.SetMaskedAttributes(this.attributes, (ushort)0x0007, 0u, value); }
	 }

	 public bool IsSealed {
	    get { return CacheUtil.GetMaskedAttributes(this.attributes, (ushort)0x0007, 1u); }
	    set { this.attributes = CacheUtil.SetMaskedAttributes(this.attributes, (ushort)0x0007, 1u, value); }
	 }

	 public bool IsNotPublic {
	    get { return CacheUtil.GetMaskedAttributes(this.attributes, (ushort)0x0007, 2u); }
	    set { this.attributes = CacheUtil.SetMaskedAttributes(this.attributes, (ushort)0x0007, 2u, value); }
	 }

	 public bool IsNestedPublic {
	    get { return CacheUtil.GetMaskedAttributes(this.attributes, (ushort)0x0007, 3u); }
	    set { this.attributes = CacheUtil.SetMaskedAttributes(this.attributes, (ushort)0x0007, 3u, value); }
	 }

	 public bool IsNestedPrivate {
	    get { return CacheUtil.GetMaskedAttributes(this.attributes, (ushort)0x0007, 4u); }
	    set { this.attributes = CacheUtil.SetMaskedAttributes(this.attributes, (ushort)0x0007, 4u, value); }
	 }

	 public bool IsNestedFamily {
	    get { return CacheUtil.GetMaskedAttributes(this.attributes, (ushort)0x0007, 5u); }
	    set { this.attributes = CacheUtil.SetMaskedAttributes(this.attributes, (ushort)0x0007, 5u, value); }
	 }

	 public bool IsNestedAssembly {
	    get { return CacheUtil.GetMaskedAttributes(this.attributes, (ushort)0x0007, 6u); }
	    set { this.attributes = CacheUtil.SetMaskedAttributes(this.attributes, (ushort)0x0007, 6u, value); }
	 }

	 public bool IsBeforeFieldInit {
	    get { return CacheUtil.GetAttributes(this.attributes, (ushort)0x0010); }
	    set { this.attributes = CacheUtil.SetAttributes(this.attributes, (ushort)0x0010u, value); }
	 }

	 public bool IsSpecialName {
	    get { return CacheUtil.GetAttributes(this.attributes, (ushort)0x0020); }
	    set { this.attributes = CacheUtil.SetAttributes(this.attributes, (ushort)0x0020u, value); }
	 }

	 public bool IsRuntimeSpecialName {
	    get { return CacheUtil.GetAttributes(this.attributes, (ushort)0x0040); }
	    set { this.attributes = CacheUtil.SetAttributes(this.attributes, (ushort)0x0040u, value); }
	 }

	 public bool IsImported {
	    get { return CacheUtil.GetAttributes(this.attributes, (ushort)0x0080); }
	    set { this.attributes = CacheUtil.SetAttributes(this.attributes, (ushort)0x0080u, value); }
	 }

	 public bool IsSerializable {
	    // IsSerializable and IsUnicodeFormat share mask 0x0100 and differ only in the value, 0
	    // versus 0x100.
	    get { return CacheUtil.GetMaskedAttributes(this.attributes, (ushort)0x0100, 0u); }
	    set { this.attributes = CacheUtil.SetMaskedAttributes(this.attributes, (ushort)0x0100, 0u, value); }
	 }

	 public bool IsUnicodeFormat {
	    get { return CacheUtil.GetMaskedAttributes(this.attributes, (ushort)0x0100, 0x100u); }
	    set { this.attributes = CacheUtil.SetMaskedAttributes(this.attributes, (ushort)0x0100, 0x100u, value); }
	 }

	 public bool HasSecurity {
	    get { return CacheUtil.GetAttributes(this.attributes, (ushort)0x0200); }
	    set { this.attributes = CacheUtil.SetAttributes(this.attributes, (ushort)0x0200u, value); }
	 }

	 public bool IsForwarder {
	    get { return CacheUtil.GetAttributes(this.attributes, (ushort)0x0400); }
	    set { this.attributes = CacheUtil.SetAttributes(this.attributes, (ushort)0x0400u, value); }
	 }

	 public bool IsVisible {
	    get { return CacheUtil.GetAttributes(this.attributes, (ushort)0x0800); }
	    set { this.attributes = CacheUtil.SetAttributes(this.attributes, (ushort)0x0800u, value); }
	 }

	 public bool IsScopeResolved {
	    // This bit is also tested by IsPlain, so setting it makes the type non-plain.
	    get { return CacheUtil.GetAttributes(this.attributes, (ushort)0x2000); }
	    set { this.attributes = CacheUtil.SetAttributes(this.attributes, (ushort)0x2000u, value); }
	 }

	 public bool IsLayoutSequential {
	    get { return CacheUtil.GetAttributes(this.attributes, (ushort)0x0008); }
	    set { this.attributes = CacheUtil.SetAttributes(this.attributes, (ushort)0x0008u, value); }
	 }

	 public bool IsResolved {
	    // Reads a bit in attributes; unrelated to the isResolved field that BaseType uses.
	    get { return CacheUtil.GetAttributes(this.attributes, (ushort)0x1000); }
	    set { this.attributes = CacheUtil.SetAttributes(this.attributes, (ushort)0x1000u, value); }
	 }

	 public bool IsHiddenFormat {
	    get { return CacheUtil.GetAttributes(this.attributes, (ushort)0x4000); }
	    set { this.attributes = CacheUtil.SetAttributes(this.attributes, (ushort)0x4000u, value); }
	 }

	 public bool IsPrimitive {
	    // IsPrimitive, IsArray and IsPinned share mask 0x0003 with values 0, 1 and 3; value 2 has
	    // no property.
	    get { return CacheUtil.GetMaskedAttributes(this.extendedAttributes, (ushort)0x0003, 0u); }
	    set { this.extendedAttributes = CacheUtil.SetMaskedAttributes(this.extendedAttributes, (ushort)0x0003, 0u, value); }
	 }

	 public bool IsArray {
	    get { return CacheUtil.GetMaskedAttributes(this.extendedAttributes, (ushort)0x0003, 1u); }
	    set { this.extendedAttributes = CacheUtil.SetMaskedAttributes(this.extendedAttributes, (ushort)0x0003, 1u, value); }
	 }

	 public bool IsPinned {
	    get { return CacheUtil.GetMaskedAttributes(this.extendedAttributes, (ushort)0x0003, 3u); }
	    set { this.extendedAttributes = CacheUtil.SetMaskedAttributes(this.extendedAttributes, (ushort)0x0003, 3u, value); }
	 }

	 public bool IsValueType {
	    // IsValueType and IsEnum share mask 0x0004, with values 4 and 0 respectively.
	    get { return CacheUtil.GetMaskedAttributes(this.extendedAttributes, (ushort)0x0004, 4u); }
	    set { this.extendedAttributes = CacheUtil.SetMaskedAttributes(this.extendedAttributes, (ushort)0x0004, 4u, value); }
	 }

	 public bool IsEnum {
	    get { return CacheUtil.GetMaskedAttributes(this.extendedAttributes, (ushort)0x0004, 0u); }
	    set { this.extendedAttributes = CacheUtil.SetMaskedAttributes(this.extendedAttributes, (ushort)0x0004, 0u, value); }
	 }

	 public bool IsMarshalled {
	    get { return CacheUtil.GetAttributes(this.extendedAttributes, (ushort)0x0010); }
	    set { this.extendedAttributes = CacheUtil.SetAttributes(this.extendedAttributes, (ushort)0x0010u, value); }
	 }

	 public bool HasReference {
	    get { return CacheUtil.GetAttributes(this.extendedAttributes, (ushort)0x0080); }
	    set { this.extendedAttributes = CacheUtil.SetAttributes(this.extendedAttributes, (ushort)0x0080u, value); }
	 }

	 public bool IsFunctionPointer {
	    get { return CacheUtil.GetAttributes(this.extendedAttributes, (ushort)0x1000); }
	    set { this.extendedAttributes = CacheUtil.SetAttributes(this.extendedAttributes, (ushort)0x1000u, value); }
	 }

	 public bool IsDelegate {
	    get { return CacheUtil.GetAttributes(this.extendedAttributes, (ushort)0x0020); }
	    set { this.extendedAttributes = CacheUtil.SetAttributes(this.extendedAttributes, (ushort)0x0020u, value); }
	 }

	 public bool IsInterfaceReference {
	    get { return CacheUtil.GetAttributes(this.extendedAttributes, (ushort)0x0008); }
	    set { this.extendedAttributes = CacheUtil.SetAttributes(this.extendedAttributes, (ushort)0x0008u, value); }
	 }

	 public bool IsSecuritySafe {
	    get { return CacheUtil.GetAttributes(this.extendedAttributes, (ushort)0x0040); }
	    set { this.extendedAttributes = CacheUtil.SetAttributes(this.extendedAttributes, (ushort)0x0040u, value); }
	 }

	 public bool IsHideBySig {
	    // These Region flags are not stored in attributes or extendedAttributes; CacheUtil reads
	    // and writes them against this object.
	    get { return CacheUtil.HasRegionFlag(this, Region.HideBySig); }
	    set { CacheUtil.SetRegionFlag(this, Region.HideBySig, value); }
	 }

	 public bool IsVirtualFlag {
	    get { return CacheUtil.HasRegionFlag(this, Region.Virtual); }
	    set { CacheUtil.SetRegionFlag(this, Region.Virtual, value); }
	 }

	 public bool IsFinalFlag {
	    get { return CacheUtil.HasRegionFlag(this, Region.Final); }
	    set { CacheUtil.SetRegionFlag(this, Region.Final, value); }
	 }

	 public bool IsNewSlot {
	    get { return CacheUtil.HasRegionFlag(this, Region.NewSlot); }
	    set { CacheUtil.SetRegionFlag(this, Region.NewSlot, value); }
	 }

	 public bool IsStrictFlag {
	    get { return CacheUtil.HasRegionFlag(this, Region.Strict); }
	    set { CacheUtil.SetRegionFlag(this, Region.Strict, value); }
	 }

	 public bool IsRequireSecObject {
	    get { return CacheUtil.HasRegionFlag(this, Region.RequireSecObject); }
	    set { CacheUtil.SetRegionFlag(this, Region.RequireSecObject, value); }
	 }

	 public NodeView Owner {
	    // The cast throws InvalidCastException if the base owner is not a NodeView.
	    get { return (NodeView)base.Owner; }
	    set { base.Owner = value; }
	 }

	 public bool IsWellKnownGeneric {
	    // Needs both attribute bits 0x1000 and 0x0800 set and a name equal to one of two entries
	    // from the Literals table.
	    get { return this.IsResolved && this.IsVisible && (this.Name == Literals.Get(1311) || this.Name == Literals.Get(1324)); }
	 }

	 public override bool IsTypeDefinition {
	    get { return true; }
	 }

	 /// <summary>
	 /// A definition resolves to itself.
	 /// </summary>
	 public override TypeDefinition Resolve() { return this; }
      }
}
