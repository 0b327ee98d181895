/*
 * Binds a call made through an instance value: the candidates come from a ChildPermission, and the
 * instance is the stored ComponentInitializer. Enumerate re-resolves the candidates from the
 * permission's scope. Lookup puts the instance in front of the arguments before the base
 * CallBuilder lookup runs, and the class acts as its own visitor for argument mismatches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;

namespace Metadata
{
    internal class ProxyCollection : CallBuilder, MemberResolver2.IValueVisitor
    {
        private ChildPermission source;
        /// <summary>
        /// The instance expression: its ResultType is the type that resolution runs against, and
        /// Lookup inserts it as the first argument.
        /// </summary>
        public readonly ComponentInitializer member;

        public ProxyCollection(ChildPermission source, ComponentInitializer initializer, Context diagnosticLocation)
            : base(source.Items.Cast<MemberBase>().ToList(), initializer.ResultType, diagnosticLocation)
        {
            this.source = source;
            this.member = initializer;
        }

        public override bool IsTerminal
        {
            get
            {
                bool result = true;
                return result;
            }
        }

        public override IList<MemberBase> Enumerate(ClrType condition)
        {
            bool isNull = this.source == null;
            IList<MemberBase> members;
            if (isNull)
            {
                members = null;
            }
            else
            {
                // A null Arguments list counts as zero arguments.
                int argumentCount = Arguments == null ? 0 : Arguments.Count;
                // The new permission replaces the stored one, so the next Enumerate starts from
                // this result. A null result makes every later call return null.
                this.source = this
                    .source
                    .Scope
                    .Resolve(
                        this.source.Key,
                        this.member.ResultType,
                        this.Label,
                        argumentCount,
                        this.source.Flags);
                isNull = this.source == null;
                if (isNull)
                {
                    members = null;
                }
                else
                {
                    members = this
                        .source
                        .Items
                        .Cast<MemberBase>()
                        .ToList();
                }
            }

            return members;
        }

        public override CallBuilder Rebase(IQueryBinder binder)
        {
            CallBuilder result = null;
            return result;
        }

        public override CallBuilder Lookup(IQueryBinder context, ref ParameterList nodes, MemberResolver2.IValueVisitor visitor, MemberResolver2.IMemberFilter filter)
        {
            bool isNull = nodes == null;
            if (isNull)
            {
                // The caller keeps this new list even when the lookup fails.
                nodes = new ParameterList(1);
            }

            // With two arguments the list becomes three, with the instance at index 0.
            nodes.Insert(0, new ArgumentSlot(this.member, ArgumentSlot.Kind.Instance));
            CallBuilder found = base.Lookup(context, ref nodes, visitor ?? this, filter);
            isNull = found == null;
            CallBuilder result;
            if (isNull)
            {
                // Removing the inserted slot restores the caller's list to its earlier length when
                // nothing matched.
                nodes.RemoveAt(0);
                result = null;
            }
            else
            {
                // Only an instance that is also a MemberBase is validated, and the Validate result
                // is not used.
                global::MemberBase baseMember = (object)this.member as global::MemberBase;
                isNull = baseMember == null;
                if (!isNull)
                {
                    bool defaultBool = baseMember.Validate(context, null);
                }

                this.resolvedTarget = null;
                result = this;
            }

            return result;
        }

        /// <summary>
        /// Conflicts, missing members and hidden members all return false, so this visitor handles
        /// only mismatches.
        /// </summary>
        bool MemberResolver2.IValueVisitor.OnConflict(IQueryBinder binder, MemberBase first, MemberBase second)
        {
            bool result = false;
            return result;
        }

        /// <summary>
        /// Marks and reports the candidate, then returns true. Index 0 is the slot that Lookup put
        /// first, so that case adds a second error naming the instance type and the owner type,
        /// casting the candidate to MethodMember.
        /// </summary>
        bool MemberResolver2.IValueVisitor.OnMismatch(IQueryBinder binder, MemberBase candidate, ArgumentSlot slot, int index)
        {
            binder.Errors.Mark(candidate);
            ErrorReporter reporter = binder.Errors;
            int code = 1928;
            Context location = diagnosticLocation;
            string format = Messages.GetCode(90941);
            string[] args = new string[3];
            args[0] = Target.GetName();
            args[1] = this.Label;
            args[2] = candidate.GetName();
            reporter.Report(code, location, format, args);
            bool isFirst = index == 0;
            if (isFirst)
            {
                binder.Errors.Report(1929, diagnosticLocation, Messages.GetCode(91171), slot.ResultType.GetName(), ((MethodMember)(object)candidate).Owner.Type.GetName());
            }

            bool handled = true;
            return handled;
        }

        bool MemberResolver2.IValueVisitor.OnMissing(IQueryBinder binder, MemberBase candidate)
        {
            bool result = false;
            return result;
        }

        bool MemberResolver2.IValueVisitor.OnHidden(IQueryBinder binder, MemberBase candidate)
        {
            bool result = false;
            return result;
        }
    }
}
