/*
 * Caches decoded metadata rows in rid-indexed arrays and keeps side tables in dictionaries keyed
 * by rid or by Address, each with try-get, set or add, and remove accessors. Array getters map a
 * 1-based rid to slot rid-1 and return null when the rid falls outside the array. Setters place a
 * row at the slot given by its own token's rid. A static, lazily built table maps names to an
 * element type and a flag, and is used to tag items whose namespace and scope match fixed string
 * codes. Range records can also be found by binary search over their start or end ranges.
 */
using System;
using System.Collections.Generic;

namespace Metadata {
	internal sealed class TableCache {
		internal Content[] ModuleRows;
		internal AssemblyRow[] AssemblyRows;
		/// <summary>
		/// FindRange searches this array, so the records must be ordered with ascending,
		/// non-overlapping StartRange and EndRange intervals.
		/// </summary>
		internal RangeRecord[] RangeRecords;
		internal BaseItem[] MethodRows;
		internal FieldRow[] FieldRows;
		internal PropertyRow[] PropertyRows;
		internal EventRow[] EventRows;
		/// <summary>
		/// These dictionaries are not created here. Their accessors need them assigned first or
		/// they throw NullReferenceException, while ClearCaches skips any that are still null.
		/// </summary>
		internal Dictionary<uint, uint[]> LocalSignatures;
		internal Dictionary<uint, uint> OwnerByRid;
		internal Dictionary<uint, Address[]> MemberRefsByRid;
		internal Dictionary<uint, Tuple2<ushort, uint>> ConstantsByRid;
		internal Dictionary<uint, uint> ParentByRid;
		internal Dictionary<uint, uint> TokenIndex;
		internal Dictionary<Address, uint> TokenToRid;
		internal Dictionary<Address, Tuple2<ElementType, uint>> TokenAttributes;
		internal Dictionary<uint, Address[]> TokenListsByOwner;
		internal Dictionary<Address, ValueRange> TokenRanges;
		internal Dictionary<Address, ValueRange> ExtendedRanges;
		internal Dictionary<uint, ValueRange> RidRanges;
		internal Dictionary<uint, ValueRange> RidSpans;
		internal Dictionary<uint, Tuple2<ConstantKey, Address>> RidTokenEntries;
		internal Dictionary<uint, Tuple3<ModifierFlags2, uint, uint>> RidTripleEntries;
		internal Dictionary<Address, ValueRange> TokenSpans;
		internal Dictionary<uint, Address[]> SignatureTokens;
		/// <summary>
		/// Built on first use by InitializePrimitiveTypes. Each entry maps a name to the element
		/// type copied into ElementType and the flag copied into IsPrimitive.
		/// </summary>
		private static Dictionary<string, Tuple2<ElementType, bool>> PrimitiveTypes;

		public TableCache() { }

		/// <summary>
		/// Adds 18 entries, matching the initial capacity, and uses an ordinal comparer so names
		/// match case-sensitively. The flag is false for Void, String, TypedByRef and Object and
		/// true for the others, and a duplicate name would make Add throw.
		/// </summary>
		private static void InitializePrimitiveTypes() {
			var types = new Dictionary<string, Tuple2<ElementType, bool>>(18, StringComparer.Ordinal);
			types.Add(StringTable.GetCode(21597), new Tuple2<ElementType, bool>(ElementType.Void, false));
			types.Add(StringTable.GetCode(21582), new Tuple2<ElementType, bool>(ElementType.Boolean, true));
			types.Add(StringTable.GetCode(21573), new Tuple2<ElementType, bool>(ElementType.Char, true));
			types.Add(StringTable.GetCode(21442), new Tuple2<ElementType, bool>(ElementType.I1, true));
			types.Add(StringTable.GetCode(21486), new Tuple2<ElementType, bool>(ElementType.U1, true));
			types.Add(StringTable.GetCode(21453), new Tuple2<ElementType, bool>(ElementType.I2, true));
			types.Add(StringTable.GetCode(21495), new Tuple2<ElementType, bool>(ElementType.U2, true));
			types.Add(StringTable.GetCode(21464), new Tuple2<ElementType, bool>(ElementType.I4, true));
			types.Add(StringTable.GetCode(21508), new Tuple2<ElementType, bool>(ElementType.U4, true));
			types.Add(StringTable.GetCode(21475), new Tuple2<ElementType, bool>(ElementType.I8, true));
			types.Add(StringTable.GetCode(21521), new Tuple2<ElementType, bool>(ElementType.U8, true));
			types.Add(StringTable.GetCode(21547), new Tuple2<ElementType, bool>(ElementType.R4, true));
			types.Add(StringTable.GetCode(21560), new Tuple2<ElementType, bool>(ElementType.R8, true));
			types.Add(StringTable.GetCode(21534), new Tuple2<ElementType, bool>(ElementType.String, false));
			types.Add(StringTable.GetCode(181445), new Tuple2<ElementType, bool>(ElementType.TypedByRef, false));
			types.Add(StringTable.GetCode(181371), new Tuple2<ElementType, bool>(ElementType.I, true));
			types.Add(StringTable.GetCode(181384), new Tuple2<ElementType, bool>(ElementType.U, true));
			types.Add(StringTable.GetCode(21414), new Tuple2<ElementType, bool>(ElementType.Object, false));
			// The field is set only after every Add succeeds, so an exception leaves it null and
			// the next lookup builds the table again.
			PrimitiveTypes = types;
		}

		/// <summary>
		/// Tags the item only when its scope exists, has Kind 0 and carries one fixed name, and the
		/// primitive lookup succeeds. In every other case the item is left unchanged.
		/// </summary>
		public static void ApplyTypeInfo(BaseItem item) {
			Signature scope = item.Scope;
			if(scope == null || scope.Kind != 0 || scope.Name != StringTable.GetCode(200750)) {
				return;
			}
			Tuple2<ElementType, bool> info;
			if(!TryLookupPrimitive(item, out info)) {
				return;
			}
			item.ElementType = info.Item1;
			item.IsPrimitive = info.Item2;
		}

		/// <summary>
		/// Checks no scope, unlike ApplyTypeInfo. Instead the record must be valid, its kind
		/// supported, and the element type it finds supported. elementType stays None whenever
		/// false is returned.
		/// </summary>
		public static bool TryGetElementType(RangeRecord type, out ElementType elementType) {
			elementType = ElementType.None;
			if(!type.IsValid || !CompatibilityChecks.IsSupportedKind(type.Kind)) {
				return false;
			}
			Tuple2<ElementType, bool> info;
			if(!TryLookupPrimitive(type, out info) || !CompatibilityChecks.IsSupportedElementType(info.Item1)) {
				return false;
			}
			elementType = info.Item1;
			return true;
		}

		/// <summary>
		/// Filter shared by both public lookups: the namespace must equal one fixed string code
		/// before the table is consulted, so a matching name in any other namespace yields false
		/// with info left at its default.
		/// </summary>
		private static bool TryLookupPrimitive(BaseItem item, out Tuple2<ElementType, bool> info) {
			info = default(Tuple2<ElementType, bool>);
			if(item.Namespace != StringTable.GetCode(7934)) {
				return false;
			}
			// The table is built only on a call whose namespace check passes.
			if(PrimitiveTypes == null) {
				InitializePrimitiveTypes();
			}
			return PrimitiveTypes.TryGetValue(item.Name, out info);
		}

		/// <summary>
		/// Empties each side-table dictionary that exists but leaves the row arrays and their
		/// contents in place, so rows stay reachable through the getters.
		/// </summary>
		public void ClearCaches() {
			if(LocalSignatures != null) {
				LocalSignatures.Clear();
			}
			if(OwnerByRid != null) {
				OwnerByRid.Clear();
			}
			if(MemberRefsByRid != null) {
				MemberRefsByRid.Clear();
			}
			if(ConstantsByRid != null) {
				ConstantsByRid.Clear();
			}
			if(ParentByRid != null) {
				ParentByRid.Clear();
			}
			if(TokenIndex != null) {
				TokenIndex.Clear();
			}
			if(TokenToRid != null) {
				TokenToRid.Clear();
			}
			if(TokenAttributes != null) {
				TokenAttributes.Clear();
			}
			if(TokenListsByOwner != null) {
				TokenListsByOwner.Clear();
			}
			if(TokenRanges != null) {
				TokenRanges.Clear();
			}
			if(ExtendedRanges != null) {
				ExtendedRanges.Clear();
			}
			if(RidRanges != null) {
				RidRanges.Clear();
			}
			if(RidSpans != null) {
				RidSpans.Clear();
			}
			if(RidTokenEntries != null) {
				RidTokenEntries.Clear();
			}
			if(RidTripleEntries != null) {
				RidTripleEntries.Clear();
			}
			if(TokenSpans != null) {
				TokenSpans.Clear();
			}
			if(SignatureTokens != null) {
				SignatureTokens.Clear();
			}
		}

		/// <summary>
		/// Rids are 1-based: rid 1 reads slot 0, and a rid equal to Length reads the last slot. A
		/// rid of 0 or any larger value returns null instead of throwing.
		/// </summary>
		public RangeRecord GetRangeRecord(uint rid) {
			return rid >= 1u && rid <= RangeRecords.Length ? RangeRecords[rid - 1u] : null;
		}

		/// <summary>
		/// Has no bounds check: the record's own token rid picks slot rid-1, so a rid of 0 or one
		/// past the array length throws.
		/// </summary>
		public void SetRangeRecord(RangeRecord record) {
			RangeRecords[record.Token.Rid - 1u] = record;
		}

		/// <summary>
		/// Follows the same 1-based range rule as GetRangeRecord, and so do the field, property and
		/// event getters below.
		/// </summary>
		public BaseItem GetMethodRow(uint rid) {
			return rid >= 1u && rid <= MethodRows.Length ? MethodRows[rid - 1u] : null;
		}

		public void SetMethodRow(BaseItem method) {
			MethodRows[method.Token.Rid - 1u] = method;
		}

		public FieldRow GetFieldRow(uint rid) {
			return rid >= 1u && rid <= FieldRows.Length ? FieldRows[rid - 1u] : null;
		}

		public void SetFieldRow(FieldRow field) {
			FieldRows[field.Token.Rid - 1u] = field;
		}

		public PropertyRow GetPropertyRow(uint rid) {
			return rid >= 1u && rid <= PropertyRows.Length ? PropertyRows[rid - 1u] : null;
		}

		public void SetPropertyRow(PropertyRow property) {
			PropertyRows[property.Token.Rid - 1u] = property;
		}

		public EventRow GetEventRow(uint rid) {
			return rid >= 1u && rid <= EventRows.Length ? EventRows[rid - 1u] : null;
		}

		public void SetEventRow(EventRow eventRow) {
			EventRows[eventRow.Token.Rid - 1u] = eventRow;
		}

		/// <summary>
		/// Reads by the record's token rid, while SetLocalSignature takes a raw key, so callers
		/// must store under that same rid for the two to meet.
		/// </summary>
		public bool TryGetLocalSignature(RangeRecord record, out uint[] values) {
			return LocalSignatures.TryGetValue(record.Token.Rid, out values);
		}

		/// <summary>
		/// The indexer overwrites any existing entry for the key.
		/// </summary>
		public void SetLocalSignature(uint key, uint[] values) {
			LocalSignatures[key] = values;
		}

		public void RemoveLocalSignature(RangeRecord record) {
			LocalSignatures.Remove(record.Token.Rid);
		}

		public bool TryGetOwner(RangeRecord record, out uint owner) {
			return OwnerByRid.TryGetValue(record.Token.Rid, out owner);
		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate rid, unlike the overwriting setters, so an existing
		/// owner must be removed before it is replaced.
		/// </summary>
		public void AddOwner(uint rid, uint owner) {
			OwnerByRid.Add(rid, owner);
		}

		public void RemoveOwner(RangeRecord record) {
			OwnerByRid.Remove(record.Token.Rid);
		}

		public bool TryGetMemberRefs(RangeRecord record, out Address[] values) {
			return MemberRefsByRid.TryGetValue(record.Token.Rid, out values);
		}

		public void SetMemberRefs(uint key, Address[] values) {
			MemberRefsByRid[key] = values;
		}

		public void RemoveMemberRefs(RangeRecord record) {
			MemberRefsByRid.Remove(record.Token.Rid);
		}

		/// <summary>
		/// Throws on a duplicate key, like AddOwner and AddRidRange.
		/// </summary>
		public void AddRidSpan(uint key, ValueRange range) {
			RidSpans.Add(key, range);
		}

		public bool TryGetRidSpan(RangeRecord record, out ValueRange range) {
			return RidSpans.TryGetValue(record.Token.Rid, out range);
		}

		public void RemoveRidSpan(RangeRecord record) {
			RidSpans.Remove(record.Token.Rid);
		}

		public void AddRidRange(uint key, ValueRange range) {
			RidRanges.Add(key, range);
		}

		public bool TryGetRidRange(RangeRecord record, out ValueRange range) {
			return RidRanges.TryGetValue(record.Token.Rid, out range);
		}

		public void RemoveRidRange(RangeRecord record) {
			RidRanges.Remove(record.Token.Rid);
		}

		/// <summary>
		/// This lookup and the range lookups below key on the member's Address-typed Key rather
		/// than on a rid.
		/// </summary>
		public bool TryGetTypeSpan(IScopeMembers member, out ValueRange range) {
			return TokenSpans.TryGetValue(member.Key, out range);
		}

		public void RemoveTypeSpan(IScopeMembers member) {
			TokenSpans.Remove(member.Key);
		}

		public bool TryGetMethodRange(MemberDescriptor member, out ValueRange range) {
			return TokenRanges.TryGetValue(member.Key, out range);
		}

		public void RemoveMethodRange(MemberDescriptor member) {
			TokenRanges.Remove(member.Key);
		}

		public bool TryGetFieldRange(IHasGenericArguments member, out ValueRange range) {
			return ExtendedRanges.TryGetValue(member.Key, out range);
		}

		public void RemoveFieldRange(IHasGenericArguments member) {
			ExtendedRanges.Remove(member.Key);
		}

		/// <summary>
		/// Reads by the signature's token rid, the key SetSignatureTokens must be given.
		/// </summary>
		public bool TryGetSignatureTokens(SignatureRow signature, out Address[] values) {
			return SignatureTokens.TryGetValue(signature.Token.Rid, out values);
		}

		public void SetSignatureTokens(uint signatureRid, Address[] values) {
			SignatureTokens[signatureRid] = values;
		}

		public void RemoveSignatureTokens(SignatureRow signature) {
			SignatureTokens.Remove(signature.Token.Rid);
		}

		/// <summary>
		/// Property token lists are kept in TokenListsByOwner under the property's token rid.
		/// </summary>
		public bool TryGetPropertyTokens(PropertyRow property, out Address[] values) {
			return TokenListsByOwner.TryGetValue(property.Token.Rid, out values);
		}

		public void SetPropertyTokens(uint rid, Address[] values) {
			TokenListsByOwner[rid] = values;
		}

		public void RemovePropertyTokens(PropertyRow property) {
			TokenListsByOwner.Remove(property.Token.Rid);
		}

		/// <summary>
		/// Returns the record whose EndRange contains endRid, or null if none does.
		/// </summary>
		public RangeRecord FindRangeByEnd(uint endRid) {
			return FindRange(RangeRecords, endRid, true);
		}

		public RangeRecord FindRangeByStart(uint startRid) {
			return FindRange(RangeRecords, startRid, false);
		}

		/// <summary>
		/// Binary search over half-open intervals [Start, Start+Count). For ranges [1,4), [4,6) and
		/// [6,9) with rid 5, mid is 1; 5 is neither below 4 nor at or past 6, so the second record
		/// is returned. A record with Count 0 never matches, and an empty array returns null at
		/// once.
		/// </summary>
		private static RangeRecord FindRange(RangeRecord[] records, uint rid, bool useEndRange) {
			var low = 0;
			var high = records.Length - 1;
			while(low <= high) {
				// Taking the midpoint from the gap avoids overflowing low + high.
				var mid = low + (high - low) / 2;
				var record = records[mid];
				var range = useEndRange ? record.EndRange : record.StartRange;
				if(rid < range.Start) {
					high = mid - 1;
				} else
				if(rid >= range.Start + range.Count) {
					low = mid + 1;
				} else {
					return record;
				}
			}
			return null;
		}

	}
}
