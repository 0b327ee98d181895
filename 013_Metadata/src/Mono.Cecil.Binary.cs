/*
 * Runs in Item2 mode, reading the node with a callback that attaches the mapper and returns the
 * locker unchanged.
 */
using System;

namespace Metadata {

	sealed class LightValidationRule : MappingBase {

		public LightValidationRule (RuleHost session)
			: base (session, Mode.Item2)
		{
		}

		protected override void Execute ()
		{
			node.Read<Locker, Locker> (node, new Func<Locker, NodeMapper, Locker> (OnRead));
		}

		Locker OnRead (Locker locker, NodeMapper mapper)
		{
			Attach (mapper);
			return locker;
		}
	}
}
