namespace Metadata
{
    internal static class ConversionEmitter
    {
        /// <summary>
        /// Maps the pair made of source.Header.Stage and target.Stage to a step. The step is a
        /// Transition that carries a rule, a Halt, or a chain built from these. Only the pairs
        /// spelled out below produce a step. Every other pair returns null, and so does any source
        /// stage with no case here. Callers must check for null.
        /// </summary>
        public static ComponentInitializer Resolve(IQueryBinder binder, ComponentInitializer source, ClrType target)
        {
            // Same-stage pairs, such as Initial to Initial, are never listed, so they also return
            // null.
            switch (source.Header.Stage)
            {
                // Initial cannot move directly to Loading or Saving, so those requests return
                // null.
                case Phases.Stage.Initial:
                    switch (target.Stage)
                    {
                        case Phases.Stage.Opened:
                            return new Transition(source, target, Transition.Rules.InitialToOpened);
                        case Phases.Stage.Pending:
                            return new Transition(source, target, Transition.Rules.InitialToPending);
                        case Phases.Stage.Active:
                            return new Transition(source, target, Transition.Rules.InitialToActive);
                        case Phases.Stage.Paused:
                            return new Transition(source, target, Transition.Rules.InitialToPaused);
                        case Phases.Stage.Closing:
                            return new Transition(source, target, Transition.Rules.InitialToClosing);
                        case Phases.Stage.Faulted:
                            // A Faulted target is never reached in one step. The item first moves
                            // to the Paused marker from binder.Markers under the Initial-to-Paused
                            // rule, and that step is then wrapped in a Halt aimed at the Faulted
                            // target. The Loading and Saving cases below follow the same shape.
                            return new Halt(new Transition(source, binder.Markers.Paused, Transition.Rules.InitialToPaused), target, target, true);
                    }
                    break;
                // Opened has the fewest exits: it can go only back to Initial or on to Closing.
                case Phases.Stage.Opened:
                    switch (target.Stage)
                    {
                        case Phases.Stage.Initial:
                            return new Transition(source, target, Transition.Rules.OpenedToInitial);
                        case Phases.Stage.Closing:
                            return new Transition(source, target, Transition.Rules.OpenedToClosing);
                    }
                    break;
                case Phases.Stage.Loading:
                    switch (target.Stage)
                    {
                        case Phases.Stage.Initial:
                            return new Transition(source, target, Transition.Rules.LoadingToInitial);
                        case Phases.Stage.Opened:
                            return new Transition(source, target, Transition.Rules.LoadingToOpened);
                        case Phases.Stage.Pending:
                            return new Transition(source, target, Transition.Rules.LoadingToPending);
                        case Phases.Stage.Active:
                            return new Transition(source, target, Transition.Rules.LoadingToActive);
                        case Phases.Stage.Paused:
                            return new Transition(source, target, Transition.Rules.LoadingToPaused);
                        case Phases.Stage.Closing:
                            return new Transition(source, target, Transition.Rules.LoadingToClosing);
                        case Phases.Stage.Faulted:
                            return new Halt(new Transition(source, binder.Markers.Paused, Transition.Rules.LoadingToPaused), target, target, true);
                    }
                    break;
                // Pending cannot go to Active, Paused or Saving. Those requests return null.
                case Phases.Stage.Pending:
                    switch (target.Stage)
                    {
                        case Phases.Stage.Initial:
                            return new Transition(source, target, Transition.Rules.PendingToInitial);
                        case Phases.Stage.Opened:
                            return new Transition(source, target, Transition.Rules.PendingToOpened);
                        case Phases.Stage.Loading:
                            return new Transition(source, target, Transition.Rules.PendingToLoading);
                        case Phases.Stage.Closing:
                            return new Transition(source, target, Transition.Rules.PendingToClosing);
                    }
                    break;
                case Phases.Stage.Saving:
                    switch (target.Stage)
                    {
                        case Phases.Stage.Initial:
                            return new Transition(source, target, Transition.Rules.SavingToInitial);
                        case Phases.Stage.Opened:
                            return new Transition(source, target, Transition.Rules.SavingToOpened);
                        case Phases.Stage.Loading:
                            return new Transition(source, target, Transition.Rules.SavingToLoading);
                        case Phases.Stage.Pending:
                            return new Transition(source, target, Transition.Rules.SavingToPending);
                        case Phases.Stage.Active:
                            return new Transition(source, target, Transition.Rules.SavingToActive);
                        case Phases.Stage.Paused:
                            return new Transition(source, target, Transition.Rules.SavingToPaused);
                        case Phases.Stage.Closing:
                            return new Transition(source, target, Transition.Rules.SavingToClosing);
                        case Phases.Stage.Faulted:
                            return new Halt(new Transition(source, binder.Markers.Paused, Transition.Rules.SavingToPaused), target, target, true);
                    }
                    break;
                // Active has no case for Paused or Cancelled, so those requests return null.
                case Phases.Stage.Active:
                    switch (target.Stage)
                    {
                        case Phases.Stage.Initial:
                            return new Transition(source, target, Transition.Rules.ActiveToInitial);
                        case Phases.Stage.Opened:
                            return new Transition(source, target, Transition.Rules.ActiveToOpened);
                        case Phases.Stage.Loading:
                            return new Transition(source, target, Transition.Rules.ActiveToLoading);
                        case Phases.Stage.Pending:
                            return new Transition(source, target, Transition.Rules.ActiveToPending);
                        case Phases.Stage.Saving:
                            return new Transition(source, target, Transition.Rules.ActiveToSaving);
                        case Phases.Stage.Closing:
                            return new Transition(source, target, Transition.Rules.ActiveToClosing);
                    }
                    break;
                // Cancelled can move to any ordinary stage, but it has no route to Faulted,
                // Retrying or Restart.
                case Phases.Stage.Cancelled:
                    switch (target.Stage)
                    {
                        case Phases.Stage.Initial:
                            return new Transition(source, target, Transition.Rules.CancelledToInitial);
                        case Phases.Stage.Opened:
                            return new Transition(source, target, Transition.Rules.CancelledToOpened);
                        case Phases.Stage.Loading:
                            return new Transition(source, target, Transition.Rules.CancelledToLoading);
                        case Phases.Stage.Pending:
                            return new Transition(source, target, Transition.Rules.CancelledToPending);
                        case Phases.Stage.Saving:
                            return new Transition(source, target, Transition.Rules.CancelledToSaving);
                        case Phases.Stage.Active:
                            return new Transition(source, target, Transition.Rules.CancelledToActive);
                        case Phases.Stage.Paused:
                            return new Transition(source, target, Transition.Rules.CancelledToPaused);
                        case Phases.Stage.Closing:
                            return new Transition(source, target, Transition.Rules.CancelledToClosing);
                    }
                    break;
                case Phases.Stage.Paused:
                    switch (target.Stage)
                    {
                        case Phases.Stage.Initial:
                            return new Transition(source, target, Transition.Rules.PausedToInitial);
                        case Phases.Stage.Opened:
                            return new Transition(source, target, Transition.Rules.PausedToOpened);
                        case Phases.Stage.Loading:
                            return new Transition(source, target, Transition.Rules.PausedToLoading);
                        case Phases.Stage.Pending:
                            return new Transition(source, target, Transition.Rules.PausedToPending);
                        case Phases.Stage.Saving:
                            return new Transition(source, target, Transition.Rules.PausedToSaving);
                        case Phases.Stage.Active:
                            return new Transition(source, target, Transition.Rules.PausedToActive);
                        case Phases.Stage.Cancelled:
                            return new Transition(source, target, Transition.Rules.PausedToCancelled);
                        case Phases.Stage.Closing:
                            return new Transition(source, target, Transition.Rules.PausedToClosing);
                        case Phases.Stage.Retrying:
                            // Paused to Retrying first chains to the Cancelled marker, then halts
                            // at Retrying. This is the only way into Retrying that this method
                            // builds.
                            return new Halt(ConversionHelper.Chain(source, binder.Markers.Cancelled), target, true);
                    }
                    break;
                // Closing can go only back to Initial, Opened or Loading.
                case Phases.Stage.Closing:
                    switch (target.Stage)
                    {
                        case Phases.Stage.Initial:
                            return new Transition(source, target, Transition.Rules.ClosingToInitial);
                        case Phases.Stage.Opened:
                            return new Transition(source, target, Transition.Rules.ClosingToOpened);
                        case Phases.Stage.Loading:
                            return new Transition(source, target, Transition.Rules.ClosingToLoading);
                    }
                    break;
                // Finished covers every ordinary stage plus Restart. It has no route to Archived.
                case Phases.Stage.Finished:
                    switch (target.Stage)
                    {
                        case Phases.Stage.Initial:
                            return new Transition(source, target, Transition.Rules.FinishedToInitial);
                        case Phases.Stage.Opened:
                            return new Transition(source, target, Transition.Rules.FinishedToOpened);
                        case Phases.Stage.Loading:
                            return new Transition(source, target, Transition.Rules.FinishedToLoading);
                        case Phases.Stage.Pending:
                            return new Transition(source, target, Transition.Rules.FinishedToPending);
                        case Phases.Stage.Saving:
                            return new Transition(source, target, Transition.Rules.FinishedToSaving);
                        case Phases.Stage.Active:
                            return new Transition(source, target, Transition.Rules.FinishedToActive);
                        case Phases.Stage.Cancelled:
                            return new Transition(source, target, Transition.Rules.FinishedToCancelled);
                        case Phases.Stage.Paused:
                            return new Transition(source, target, Transition.Rules.FinishedToPaused);
                        case Phases.Stage.Closing:
                            return new Transition(source, target, Transition.Rules.FinishedToClosing);
                        case Phases.Stage.Restart:
                            // Restart is reachable only from Finished and Archived, and only as a
                            // bare Halt with no transition rule.
                            return new Halt(source, target, true);
                    }
                    break;
                // Archived is the only stage with a rule that leads to Finished.
                case Phases.Stage.Archived:
                    switch (target.Stage)
                    {
                        case Phases.Stage.Initial:
                            return new Transition(source, target, Transition.Rules.ArchivedToInitial);
                        case Phases.Stage.Opened:
                            return new Transition(source, target, Transition.Rules.ArchivedToOpened);
                        case Phases.Stage.Loading:
                            return new Transition(source, target, Transition.Rules.ArchivedToLoading);
                        case Phases.Stage.Pending:
                            return new Transition(source, target, Transition.Rules.ArchivedToPending);
                        case Phases.Stage.Saving:
                            return new Transition(source, target, Transition.Rules.ArchivedToSaving);
                        case Phases.Stage.Active:
                            return new Transition(source, target, Transition.Rules.ArchivedToActive);
                        case Phases.Stage.Cancelled:
                            return new Transition(source, target, Transition.Rules.ArchivedToCancelled);
                        case Phases.Stage.Paused:
                            return new Transition(source, target, Transition.Rules.ArchivedToPaused);
                        case Phases.Stage.Closing:
                            return new Transition(source, target, Transition.Rules.ArchivedToClosing);
                        case Phases.Stage.Finished:
                            return new Transition(source, target, Transition.Rules.ArchivedToFinished);
                        case Phases.Stage.Restart:
                            return new Halt(source, target, true);
                    }
                    break;
                case Phases.Stage.Faulted:
                    switch (target.Stage)
                    {
                        case Phases.Stage.Initial:
                            // A Faulted source never goes straight to a rule. It is first wrapped
                            // in a Halt that moves its own header to the Active marker, and the
                            // rule that runs next is the one written for Active as the source.
                            // This is why ActiveToInitial appears here and not a Faulted-specific
                            // rule.
                            return new Transition(new Halt(source, source.Header, (ClrType)binder.Markers.Active, true), target, Transition.Rules.ActiveToInitial);
                        case Phases.Stage.Loading:
                            return new Transition(new Halt(source, source.Header, (ClrType)binder.Markers.Active, true), target, Transition.Rules.ActiveToLoading);
                        case Phases.Stage.Saving:
                            // Here there is no fixed rule for the second step: after halting to
                            // Active, ConversionHelper.Chain builds the step to Saving.
                            return ConversionHelper.Chain(new Halt(source, source.Header, (ClrType)binder.Markers.Active, true), target);
                        case Phases.Stage.Active:
                            // Faulted to Active needs only the Halt, because Active is already the
                            // stage the other Faulted branches halt to.
                            return new Halt(source, source.Header, target, true);
                        case Phases.Stage.Cancelled:
                            // Faulted to Cancelled halts to Paused instead of Active, then chains
                            // on to Cancelled.
                            return ConversionHelper.Chain(new Halt(source, source.Header, (ClrType)binder.Markers.Paused, true), target);
                    }
                    // Faulted to Opened, Pending, Paused, Closing, Faulted and every other target
                    // not listed above falls through to null.
                    break;
                case Phases.Stage.Retrying:
                    // Retrying has no direct rules. It can only leave to Active, by halting to the
                    // Saving marker and then chaining, or to Paused, by halting to the Cancelled
                    // marker and then chaining.
                    if(target.Stage == Phases.Stage.Active)
                    {
                        return ConversionHelper.Chain(new Halt(source, source.Header, (ClrType)binder.Markers.Saving, true), target);
                    }
                    if(target.Stage == Phases.Stage.Paused)
                    {
                        return ConversionHelper.Chain(new Halt(source, source.Header, (ClrType)binder.Markers.Cancelled, true), target);
                    }
                    break;
                // Restart can leave for every stage listed here. Retrying, Faulted and Restart
                // itself are not listed, so those targets give null.
                case Phases.Stage.Restart:
                    switch (target.Stage)
                    {
                        case Phases.Stage.Opened:
                        case Phases.Stage.Initial:
                        case Phases.Stage.Closing:
                        case Phases.Stage.Loading:
                        case Phases.Stage.Pending:
                        case Phases.Stage.Saving:
                        case Phases.Stage.Active:
                        case Phases.Stage.Cancelled:
                        case Phases.Stage.Paused:
                        case Phases.Stage.Finished:
                        case Phases.Stage.Archived:
                            // These cases use the four-argument Halt that carries source.Header,
                            // unlike the three-argument Halt used when entering Restart.
                            return new Halt(source, source.Header, target, true);
                    }
                    break;
            }
            // This is reached by any pair whose case ended in break, or whose source stage has no
            // case above.
            return null;
        }
    }
}
