/*
 * Lazily turns a sequence of source parameter items into `ParameterModel` objects, one per
 * `MoveNext` call, through an iterator class that is both the enumerable and its own enumerator.
 * Each model takes the item's type, name and default value and gains a direction plus any marshal,
 * `InAttribute` and `OutAttribute` attributes. The integer state field drives the iterator: 0
 * before the first call, 1 while the source enumerator is open, 3 after a model has been yielded,
 * and -1 once finished or disposed. The small matcher classes hold an expected element and compare
 * names for use as predicates, and `PredicateFilter` matches assemblies by name, an optional
 * filter and a version check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Metadata {
    public partial class ParameterEmitter {
        private sealed partial class ParameterIterator : IEnumerable<ParameterModel>, IEnumerable, IEnumerator<ParameterModel>, IEnumerator, IDisposable {
            /// <summary>
            /// Case 0 opens the source enumerator on the first call and case 3 resumes after a
            /// yielded model; both then fall through to read the next source item.
            /// </summary>
            bool IEnumerator.MoveNext() {
                bool completed = false;
                try {
                    switch (cc10e75f49811acd3167066819d820aec) {
                    case 0:
                        // The state is set to -1 before `GetEnumerator` runs, so if that call
                        // throws, the `finally` block's `Dispose` sees -1 and does not dispose an
                        // enumerator that was never obtained.
                        cc10e75f49811acd3167066819d820aec = -1;
                        enumerator = source.GetEnumerator();
                        cc10e75f49811acd3167066819d820aec = 1;
                        break;
                    case 3:
                        cc10e75f49811acd3167066819d820aec = 1;
                        break;
                    default:
                        // Any other state, such as -1 after the source ran out or after `Dispose`,
                        // ends enumeration without touching the source again.
                        completed = true;
                        return false;
                    }

                    // Each call consumes exactly one source item and builds exactly one model.
                    if (enumerator.MoveNext()) {
                        sourceItem = enumerator.Current;
                        result = new ParameterModel();
                        result.c7518fb9211873ac573037d83a4f01f70(sourceItem);
                        // The type is resolved only when `applyMarshal` is false or the
                        // `TypeFactory` check rejects the item's type; otherwise the model keeps
                        // whatever the preceding call set.
                        bool skipType = applyMarshal && TypeFactory.c4820328ce58c9fe84d7a5ea2f2704bed(sourceItem.c15e30c1aa05a9d0ca9246c28531f5601);
                        if (!skipType) {
                            result.c0bb67f1726913bb88ef3821ef2b52826 = ParameterEmitter.c43e6dd5fe9d57f4025c00bf627eefb8d(sourceItem.c15e30c1aa05a9d0ca9246c28531f5601, (MemberDescriptor)sourceItem, ImportFlags.None);
                        }

                        result.c36e4178d5ac1329806b253a7aacb4262 = sourceItem.c36e4178d5ac1329806b253a7aacb4262;
                        // Direction here is Out only when the first flag is false and the second
                        // is true; for example, with both true it is In.
                        if (sourceItem.c15e30c1aa05a9d0ca9246c28531f5601 is ReadOnlyItem) {
                            bool outOnly = !sourceItem.c29876c3891ff1d9150456d07c46d6f82 && sourceItem.ca682398f436a2934b2f2ee0b87f08513;
                            result.c15291a4d2d5d491bc9db01e65ceb1cb4 = outOnly ? Direction.Out : Direction.In;
                            ArrayDescriptor array = result.c0bb67f1726913bb88ef3821ef2b52826 as ArrayDescriptor;
                            // The `> 0` guard keeps the count from going negative, so a value of 2
                            // becomes 1 while 0 is left unchanged, and the checked subtraction
                            // cannot overflow.
                            if (array != null && array.cd4afae81a6b0ebae8c2a3be0d3c7a9f6 > 0) {
                                array.cd4afae81a6b0ebae8c2a3be0d3c7a9f6 = checked(array.cd4afae81a6b0ebae8c2a3be0d3c7a9f6 - 1);
                            }
                        }

                        // A matching attribute overrides the In/Out direction chosen above with
                        // `Specified`; further matches just set it again, and the entry enumerator
                        // is disposed even if the scan throws.
                        if (sourceItem.c7021437fa8fccda24fe0827aa0b2fabd) {
                            ChildList<AttributeEntry>.c02928dfaa7b09e96590a2f5f39794917 entries = sourceItem.c8f35ba35ddf304ded24a91327d105878.ceab0ea727b6bdad9eff951bb7261ff85();
                            try {
                                while (entries.MoveNext()) {
                                    AttributeEntry entry = entries.Current;
                                    if (entry.c4c578563464804559f6b6c459f061609.c36e4178d5ac1329806b253a7aacb4262 == Messages.cfae0353700ac778a8355ee0553b25cd6(22578)
                                        && entry.c4c578563464804559f6b6c459f061609.c1793eb31580c71f6b0c8670d2e7f7401 == Messages.cfae0353700ac778a8355ee0553b25cd6(7934)) {
                                        result.c15291a4d2d5d491bc9db01e65ceb1cb4 = Direction.Specified;
                                    }
                                }
                            } finally {
                                entries.Dispose();
                            }
                        }

                        if (sourceItem.c2e2bb3fd3386f28912ace9ba23eb6909) {
                            object defaultValue = sourceItem.cb4f5e413d2c56e38f16eb6b7a9c612c1;
                            NamedValue2 valueType = sourceItem.c15e30c1aa05a9d0ca9246c28531f5601;
                            result.cc05e8dc6a5dfcdbb84b797a5d96d5179 = ParameterEmitter.c05c1d9abba656a23b44b37cf7cd3ed76(defaultValue, valueType, false);
                        }

                        ParameterEmitter.cc6bdc12c046916bd86c23ee8d8ce6665(result, sourceItem, null);
                        // The cast throws `InvalidCastException` if the item's member is not a
                        // `NamedType`; the resulting slot is passed to every attribute built
                        // below.
                        slot = ((NamedType)sourceItem.c544352e561195123e8cce02a2fb6bf85).cc2b84b99f544dc42bd54b3d943e491c5;
                        if (sourceItem.cba2dd7e4400952a57b915d765f107d42) {
                            AttributeInstance marshal = ParameterEmitter.c049db48a5785d796a3745215c8606425(sourceItem, slot);
                            result.caf48a6d2703d76cd2660de7250abd769.Add(new AttributeItem(marshal));
                        }

                        // An `Unspecified` direction adds no In/Out attributes; otherwise each
                        // flag adds its attribute independently, so both flags set give both
                        // attributes.
                        if (result.c15291a4d2d5d491bc9db01e65ceb1cb4 != Direction.Unspecified) {
                            if (sourceItem.c29876c3891ff1d9150456d07c46d6f82) {
                                AttributeInstance inAttribute = ParameterEmitter.c88c426f82e35d7ffa1e53eb1c46161e0(typeof(InAttribute), slot);
                                result.caf48a6d2703d76cd2660de7250abd769.Add(new AttributeItem(inAttribute));
                            }

                            if (sourceItem.ca682398f436a2934b2f2ee0b87f08513) {
                                AttributeInstance outAttribute = ParameterEmitter.c88c426f82e35d7ffa1e53eb1c46161e0(typeof(OutAttribute), slot);
                                result.caf48a6d2703d76cd2660de7250abd769.Add(new AttributeItem(outAttribute));
                            }
                        }

                        // Stores the model for `Current` and sets state 3 so the next call resumes
                        // at case 3; `completed` stops the `finally` block from disposing.
                        ca937a5c8b8cbea1b9651f6e383a3fafe = result;
                        cc10e75f49811acd3167066819d820aec = 3;
                        completed = true;
                        return true;
                    }

                    // The source is exhausted: state becomes -1, so later calls return false.
                    DisposeEnumerator();
                    completed = true;
                    return false;
                } finally {
                    // Reached only when an exception escapes; state 1 or 3 at that point makes
                    // `Dispose` release the source enumerator before the exception propagates.
                    if (!completed) {
                        ((IDisposable)this).Dispose();
                    }
                }
            }

            /// <summary>
            /// Returns the model stored by the last successful `MoveNext`; finishing enumeration
            /// does not clear it.
            /// </summary>
            ParameterModel IEnumerator<ParameterModel>.Current {
                [DebuggerHidden]
                get {
                    ParameterModel current = ca937a5c8b8cbea1b9651f6e383a3fafe;
                    return current;
                }
            }

            [DebuggerHidden]
            void IEnumerator.Reset() {
                // The iterator cannot be rewound.
                throw new NotSupportedException();
            }

            /// <summary>
            /// Only states 1 and 3 hold an open source enumerator: state 0 has not opened one and
            /// -1 has already released it, so repeated `Dispose` calls are harmless.
            /// </summary>
            void IDisposable.Dispose() {
                int state = cc10e75f49811acd3167066819d820aec;
                if (state == 1 || state == 3) {
                    DisposeEnumerator();
                }
            }

            object IEnumerator.Current {
                [DebuggerHidden]
                get {
                    object current = ca937a5c8b8cbea1b9651f6e383a3fafe;
                    return current;
                }
            }

            /// <summary>
            /// State goes to -1 before disposing, so the iterator counts as finished even if the
            /// source enumerator's `Dispose` throws.
            /// </summary>
            private void DisposeEnumerator() {
                cc10e75f49811acd3167066819d820aec = -1;
                bool missing = enumerator == null;
                if (!missing) {
                    enumerator.Dispose();
                }
            }
        }

        /// <summary>
        /// Each matcher compares a reference's name to `Expected`'s name with string equality;
        /// `Expected` must be assigned before use or the comparison throws
        /// `NullReferenceException`.
        /// </summary>
        private sealed class ParameterNameMatcher {
            public NamedElement Expected;

            public bool MatchesParameterName(ParameterRef parameter) {
                string name = parameter.c36e4178d5ac1329806b253a7aacb4262;
                NamedElement expected = Expected;
                bool matches = name == expected.c36e4178d5ac1329806b253a7aacb4262;
                return matches;
            }
        }

        /// <summary>
        /// Same name comparison as the parameter matcher, applied to attribute references.
        /// </summary>
        private sealed class AttributeNameMatcher {
            public NamedElement Expected;

            public bool MatchesAttributeName(AttributeRef attribute) {
                string name = attribute.c36e4178d5ac1329806b253a7aacb4262;
                NamedElement expected = Expected;
                bool matches = name == expected.c36e4178d5ac1329806b253a7aacb4262;
                return matches;
            }
        }

        private sealed class ParameterNameMatcherAlt {
            public NamedElement Expected;

            public bool MatchesParameterNameAlt(ParameterRef parameter) {
                string name = parameter.c36e4178d5ac1329806b253a7aacb4262;
                NamedElement expected = Expected;
                bool matches = name == expected.c36e4178d5ac1329806b253a7aacb4262;
                return matches;
            }
        }

        private sealed class AttributeNameMatcherAlt {
            public NamedElement Expected;

            public bool MatchesAttributeNameAlt(AttributeRef attribute) {
                string name = attribute.c36e4178d5ac1329806b253a7aacb4262;
                NamedElement expected = Expected;
                bool matches = name == expected.c36e4178d5ac1329806b253a7aacb4262;
                return matches;
            }
        }

        /// <summary>
        /// A candidate matches only when its assembly name equals `Target`'s and the optional
        /// `Filter` accepts it, where a null `Filter` counts as accepting; only then is the version
        /// compared.
        /// </summary>
        private sealed class PredicateFilter<TAssembly> where TAssembly : IAssemblyInfo {
            public IAssemblyInfo Target;

            public Predicate<TAssembly> Filter;

            public bool Matches(TAssembly candidate) {
                bool isMatch;
                // Short-circuiting means `Filter` is never invoked for a candidate whose name
                // differs.
                if (candidate.AssemblyName == Target.AssemblyName && (Filter == null || Filter(candidate))) {
                    isMatch = SignatureComparer.c767a4fe8bdad31192692e632a6ac5919(candidate, Target.Version);
                } else {
                    isMatch = false;
                }

                bool matches = isMatch;
                return matches;
            }
        }
    }
}
