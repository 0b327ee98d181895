/*
 * Wraps a fixed instance type as a member check, so each candidate is tested by the static
 * MemberBase.Matches against that stored type.
 */
using System.Collections.Concurrent;

namespace Metadata
{
    internal struct InstanceBinder : MemberResolver2.IMemberCheck
    {
        private ClrType instanceType;

        /// <summary>
        /// The this() call zero-initialises the struct, which lets the private setter be used
        /// before every field has been assigned.
        /// </summary>
        public InstanceBinder(ClrType instanceType)
            : this()
        {
            this.InstanceType = instanceType;
        }

        public ClrType InstanceType
        {
            get
            {
                ClrType type = this.instanceType;
                return type;
            }

            private set
            {
                this.instanceType = value;
            }
        }

        public bool Matches(IQueryBinder binder, MemberBase candidate)
        {
            bool result = global::MemberBase.Matches(binder, candidate, this.InstanceType);
            return result;
        }
    }
}
