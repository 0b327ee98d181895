/*
 * Reads selected custom attributes of a reflected member without creating them, by walking
 * CustomAttributeData and copying constructor and named arguments into a snapshot. An attribute
 * counts only when both its type name and its namespace match entries taken from StringTable
 * codes. The nested snapshot's Load does the walk. The reader keeps the member and resolver, loads
 * a snapshot the first time an accessor finds the cache empty, and then serves conditional
 * symbols, the obsolete marker and the CLS flag from it. Members with no matching attribute share
 * the single Empty snapshot, whose fields are all null.
 */
#pragma warning disable 1591

namespace Metadata
{
    using System;
    using System.Reflection;
    
    
    internal abstract class MemberAttributeReader : AttributeReaderBase
    {
        /// <summary>
        /// Holder for the attribute values found on one member; a field stays null when its
        /// attribute was not present.
        /// </summary>
        protected class AttributeSnapshot
        {
            
            public AttributeUsageAttribute Usage;
            
            public ObsoleteAttribute Obsolete;
            
            /// <summary>
            /// Holds the argument of every matching attribute, in the order reflection reports
            /// them; it is null, not an empty array, when none matched.
            /// </summary>
            public string[] Conditions;
            
            public string Description;
            
            /// <summary>
            /// Null means the attribute was absent, which is kept apart from an explicit false.
            /// </summary>
            public bool?ClsCompliant;
            
            public ClrType TypeReference;
            
            /// <summary>
            /// Shared result for members with no matching attribute, so Load never returns null.
            /// </summary>
            public static readonly AttributeSnapshot Empty = new AttributeSnapshot();
            
            public static MemberAttributeReader.AttributeSnapshot Load(System.Reflection.MemberInfo member, TypeResolver resolver)
            {
                // The snapshot is created only when the first matching attribute is seen, so
                // members without one allocate no snapshot of their own.
                AttributeSnapshot snapshot = null;
                System.Collections.Generic.List<string> conditions = null;
                var attributes = System.Reflection.CustomAttributeData.GetCustomAttributes(member);
                foreach (System.Reflection.CustomAttributeData data in attributes)
                {
                    System.Type type = data.Constructor.DeclaringType;
                    System.String name = type.Name;
                    if (name == StringTable.GetCode(195640))
                    {
                        // A type with the same name from another namespace is skipped, so only the
                        // expected attribute type counts; the same check guards every branch
                        // below.
                        if (type.Namespace != StringTable.GetCode(7934))
                        {
                            continue ;
                        }
                        if (snapshot == null)
                        {
                            snapshot = new AttributeSnapshot();
                        }
                        var arguments = data.ConstructorArguments;
                        // Follows the argument count at the attribute site: one argument gives a
                        // message, two give a message and the error flag, and any other count uses
                        // the parameterless form.
                        if (arguments.Count == 1)
                        {
                            snapshot.Obsolete = new ObsoleteAttribute(((String)(arguments[0].Value)));
                        }
                        else if (arguments.Count == 2)
                        {
                            snapshot.Obsolete = new ObsoleteAttribute(((String)(arguments[0].Value)), ((Boolean)(arguments[1].Value)));
                        }
                        else
                        {
                            snapshot.Obsolete = new ObsoleteAttribute();
                        }
                    }
                    else if (name == StringTable.GetCode(195852))
                    {
                        if (type.Namespace != StringTable.GetCode(22674))
                        {
                            continue ;
                        }
                        if (snapshot == null)
                        {
                            snapshot = new AttributeSnapshot();
                        }
                        if (conditions == null)
                        {
                            conditions = new System.Collections.Generic.List<string>(2);
                        }
                        // Each match adds one entry, so a member with two such attributes yields a
                        // two-element array; only the first constructor argument is read.
                        conditions.Add(((String)(data.ConstructorArguments[0].Value)));
                    }
                    else if (name == StringTable.GetCode(147370))
                    {
                        if (type.Namespace != StringTable.GetCode(7934))
                        {
                            continue ;
                        }
                        if (snapshot == null)
                        {
                            snapshot = new AttributeSnapshot();
                        }
                        // A later matching attribute overwrites an earlier value here, as it does
                        // for the other single-valued fields.
                        snapshot.ClsCompliant = ((Boolean)(data.ConstructorArguments[0].Value));
                    }
                    else if ((member.MemberType == MemberTypes.TypeInfo) 
                                || (member.MemberType == MemberTypes.NestedType))
                    {
                        if (name == StringTable.GetCode(18054))
                        {
                            if (type.Namespace != StringTable.GetCode(18099))
                            {
                                continue ;
                            }
                            if (snapshot == null)
                            {
                                snapshot = new AttributeSnapshot();
                            }
                            snapshot.Description = ((String)(data.ConstructorArguments[0].Value));
                        }
                        else if (name == StringTable.GetCode(196135))
                        {
                            if (type.Namespace != StringTable.GetCode(7934))
                            {
                                continue ;
                            }
                            if (snapshot == null)
                            {
                                snapshot = new AttributeSnapshot();
                            }
                            snapshot.Usage = new AttributeUsageAttribute(((AttributeTargets)(data.ConstructorArguments[0].Value)));
                            // Only two named arguments are copied, matched by member name; any
                            // other named argument is ignored, and unset properties keep the
                            // defaults of the new AttributeUsageAttribute.
                            foreach (System.Reflection.CustomAttributeNamedArgument argument in data.NamedArguments)
                            {
                                if (argument.MemberInfo.Name == StringTable.GetCode(194180))
                                {
                                    snapshot.Usage.AllowMultiple = ((Boolean)(argument.TypedValue.Value));
                                }
                                else if (argument.MemberInfo.Name == StringTable.GetCode(194207))
                                {
                                    snapshot.Usage.Inherited = ((Boolean)(argument.TypedValue.Value));
                                }
                            }
                        }
                        else if (name == StringTable.GetCode(196102))
                        {
                            if (type.Namespace != StringTable.GetCode(22300))
                            {
                                continue ;
                            }
                            if (snapshot == null)
                            {
                                snapshot = new AttributeSnapshot();
                            }
                            // The argument holds a reflected Type, which the resolver turns into
                            // the program's ClrType.
                            snapshot.TypeReference = resolver.Resolve(((System.Type)(data.ConstructorArguments[0].Value)));
                        }
                    }
                }
                // With no match at all, the shared Empty instance is returned instead of a new
                // snapshot.
                if (snapshot == null)
                {
                    return Empty;
                }
                if (conditions != null)
                {
                    snapshot.Conditions = conditions.ToArray();
                }
                return snapshot;
            }
        }
        
        protected readonly System.Reflection.MemberInfo member;
        
        /// <summary>
        /// Null until the first accessor call; after that it holds a snapshot, possibly Empty, so
        /// Load runs once per reader.
        /// </summary>
        protected MemberAttributeReader.AttributeSnapshot cache;
        
        protected readonly TypeResolver resolver;
        
        public MemberAttributeReader(System.Reflection.MemberInfo member, TypeResolver resolver)
        {
            this.member = member;
            this.resolver = resolver;
        }
        
        public bool IsAvailable
        {
            get
            {
                var a = true;
                return a;
            }
        }
        
        public virtual string MemberName
        {
            get
            {
                var a = member.Name;
                return a;
            }
        }
        
        /// <summary>
        /// Returns null, not an empty array, when the member has no matching attribute.
        /// </summary>
        public string[] GetConditionalSymbols()
        {
            if (cache == null)
            {
                EnsureLoaded();
            }
            var a = cache.Conditions;
            return a;
        }
        
        public System.ObsoleteAttribute GetObsoleteAttribute()
        {
            if (cache == null)
            {
                EnsureLoaded();
            }
            var a = cache.Obsolete;
            return a;
        }

        public System.Nullable<bool> CLSCompliant
        {
            get
            {
                if (cache == null)
                {
                    EnsureLoaded();
                }
                var a = cache.ClsCompliant;
                return a;
            }
        }
        
        /// <summary>
        /// Replaces the cache each time it is called; the accessors call it only while the cache is
        /// still null.
        /// </summary>
        protected void EnsureLoaded()
        {
            cache = MemberAttributeReader.AttributeSnapshot.Load(member, resolver);
        }
        
        public void Flush()
        {
        }
        
        public void Seal()
        {
        }
    }
}

#pragma warning restore 1591
