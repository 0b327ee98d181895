/*
 * Raises a per-node-type event each time the visitor reaches one of eleven expression node kinds,
 * then hands the node on to produce the visitor's result. Each event's add and remove accessors
 * update one field (cy, cz, da through di) with a compare-and-swap retry loop, so concurrent
 * subscribers never overwrite each other's changes. Each explicit IAstVisitor method copies its
 * field into a local, invokes any subscribed handlers with the node and data, and then returns
 * whatever cf66140f6684ab61dd2ab7169d138b26c produces for the same node and data. Handlers run
 * first and return nothing, so TResult comes only from that final call.
 */
using ICSharpCode.NRefactory.CSharp;
using System;
using System.Threading;

namespace Metadata
{
    public partial class EventedAstVisitor<TData, TResult> : IAstVisitor<TData, TResult>
    {
        /// <summary>
        /// Subscribers receive each AssignmentExpression node and the caller's data before the
        /// result is computed. A handler added twice is invoked twice per visit.
        /// </summary>
        public event Action<AssignmentExpression, TData> AssignmentExpressionVisited
        {
            // Lock-free add: read the current handler list, build a combined one, and publish it
            // only if cy still holds the list that was read; otherwise retry.
            add
            {
                Action<AssignmentExpression, TData> _cy = cy;
                Action<AssignmentExpression, TData> _cyOld;
                Action<AssignmentExpression, TData> _cy2;
                do
                {
                    _cyOld = _cy;
                    // Delegate.Combine builds a new delegate and leaves _cyOld untouched. When
                    // _cyOld is null it returns value itself, so the first subscription needs no
                    // special case, and a null value leaves the list as it was.
                    _cy2 = (Action<AssignmentExpression, TData>)Delegate.Combine(_cyOld, value);
                    // CompareExchange stores _cy2 only if cy still equals _cyOld, and it returns
                    // what cy held beforehand. Example: this thread reads list L, another thread
                    // publishes L+B, this exchange fails and returns L+B, the loop sees L+B differ
                    // from L and retries by combining onto L+B, so B's handler is kept.
                    _cy = Interlocked.CompareExchange(ref cy, _cy2, _cyOld);
                }
                while ((object)_cy != (object)_cyOld);
            }
            // Removal uses the same retry loop, so a concurrent add that lands between the read
            // and the exchange is not lost.
            remove
            {
                Action<AssignmentExpression, TData> _cy = cy;
                Action<AssignmentExpression, TData> _cyOld;
                Action<AssignmentExpression, TData> _cy2;
                do
                {
                    _cyOld = _cy;
                    // Delegate.Remove drops the last occurrence of value. If value was never
                    // added, the list comes back unchanged. Removing the only handler yields null,
                    // which returns the event to having no subscribers.
                    _cy2 = (Action<AssignmentExpression, TData>)Delegate.Remove(_cyOld, value);
                    _cy = Interlocked.CompareExchange(ref cy, _cy2, _cyOld);
                }
                while ((object)_cy != (object)_cyOld);
            }
        }

        /// <summary>
        /// Explicit interface implementation, so it is reachable only through an
        /// IAstVisitor&lt;TData, TResult&gt; reference, not through the class type.
        /// </summary>
        TResult IAstVisitor<TData, TResult>.VisitAssignmentExpression(AssignmentExpression assignmentExpression, TData data)
        {
            // Reading the field once into a local means a concurrent removal that nulls cy after
            // the null check cannot cause a null invocation here. A handler removed during this
            // call may still run this one time.
            Action<AssignmentExpression, TData> _cy = cy;
            if (_cy != null)
            {
                // Handlers run synchronously in subscription order on the visiting thread. If one
                // throws, the remaining handlers and the call below are skipped and the exception
                // reaches the caller.
                _cy(assignmentExpression, data);
            }
            // Handlers can affect this result only through changes they make to the node or to
            // data, because they return nothing.
            TResult item = cf66140f6684ab61dd2ab7169d138b26c(assignmentExpression, data);
            return item;
        }

        /// <summary>
        /// Same subscribe-then-forward scheme as AssignmentExpressionVisited, with cz as the field
        /// the accessors and VisitBaseReferenceExpression share.
        /// </summary>
        public event Action<BaseReferenceExpression, TData> BaseReferenceExpressionVisited
        {
            add
            {
                Action<BaseReferenceExpression, TData> _cz = cz;
                Action<BaseReferenceExpression, TData> _czOld;
                Action<BaseReferenceExpression, TData> _cz2;
                do
                {
                    _czOld = _cz;
                    _cz2 = (Action<BaseReferenceExpression, TData>)Delegate.Combine(_czOld, value);
                    // On a failed exchange _cz already holds the newer list returned by
                    // CompareExchange, so the next pass combines onto it without rereading the
                    // field.
                    _cz = Interlocked.CompareExchange(ref cz, _cz2, _czOld);
                }
                while ((object)_cz != (object)_czOld);
            }
            remove
            {
                Action<BaseReferenceExpression, TData> _cz = cz;
                Action<BaseReferenceExpression, TData> _czOld;
                Action<BaseReferenceExpression, TData> _cz2;
                do
                {
                    _czOld = _cz;
                    // Removing a handler that was added twice removes only one copy; the other
                    // still fires on later visits.
                    _cz2 = (Action<BaseReferenceExpression, TData>)Delegate.Remove(_czOld, value);
                    _cz = Interlocked.CompareExchange(ref cz, _cz2, _czOld);
                }
                while ((object)_cz != (object)_czOld);
            }
        }

        TResult IAstVisitor<TData, TResult>.VisitBaseReferenceExpression(BaseReferenceExpression baseReferenceExpression, TData data)
        {
            // The local snapshot fixes which BaseReferenceExpression handlers run for this visit,
            // even if subscriptions change meanwhile.
            Action<BaseReferenceExpression, TData> _cz = cz;
            if (_cz != null)
            {
                _cz(baseReferenceExpression, data);
            }
            // Runs only after every handler has returned normally.
            TResult item = cf66140f6684ab61dd2ab7169d138b26c(baseReferenceExpression, data);
            return item;
        }

        /// <summary>
        /// Handlers for BinaryOperatorExpression nodes; the accessors and
        /// VisitBinaryOperatorExpression share the da field.
        /// </summary>
        public event Action<BinaryOperatorExpression, TData> BinaryOperatorExpressionVisited
        {
            add
            {
                Action<BinaryOperatorExpression, TData> _da = da;
                Action<BinaryOperatorExpression, TData> _daOld;
                Action<BinaryOperatorExpression, TData> _da2;
                do
                {
                    _daOld = _da;
                    _da2 = (Action<BinaryOperatorExpression, TData>)Delegate.Combine(_daOld, value);
                    _da = Interlocked.CompareExchange(ref da, _da2, _daOld);
                }
                while ((object)_da != (object)_daOld);
            }
            remove
            {
                Action<BinaryOperatorExpression, TData> _da = da;
                Action<BinaryOperatorExpression, TData> _daOld;
                Action<BinaryOperatorExpression, TData> _da2;
                do
                {
                    _daOld = _da;
                    _da2 = (Action<BinaryOperatorExpression, TData>)Delegate.Remove(_daOld, value);
                    _da = Interlocked.CompareExchange(ref da, _da2, _daOld);
                }
                while ((object)_da != (object)_daOld);
            }
        }

        TResult IAstVisitor<TData, TResult>.VisitBinaryOperatorExpression(BinaryOperatorExpression binaryOperatorExpression, TData data)
        {
            // With no subscribers da is null, and the visit goes straight to the result call.
            Action<BinaryOperatorExpression, TData> _da = da;
            if (_da != null)
            {
                _da(binaryOperatorExpression, data);
            }
            TResult item = cf66140f6684ab61dd2ab7169d138b26c(binaryOperatorExpression, data);
            return item;
        }

        /// <summary>
        /// Handlers for CastExpression nodes; db is shared by the accessors below and
        /// VisitCastExpression.
        /// </summary>
        public event Action<CastExpression, TData> CastExpressionVisited
        {
            add
            {
                Action<CastExpression, TData> _db = db;
                Action<CastExpression, TData> _dbOld;
                Action<CastExpression, TData> _db2;
                do
                {
                    _dbOld = _db;
                    _db2 = (Action<CastExpression, TData>)Delegate.Combine(_dbOld, value);
                    // Identical retry protocol: a lost race with another add or remove repeats the
                    // combine against the list that won.
                    _db = Interlocked.CompareExchange(ref db, _db2, _dbOld);
                }
                while ((object)_db != (object)_dbOld);
            }
            remove
            {
                Action<CastExpression, TData> _db = db;
                Action<CastExpression, TData> _dbOld;
                Action<CastExpression, TData> _db2;
                do
                {
                    _dbOld = _db;
                    _db2 = (Action<CastExpression, TData>)Delegate.Remove(_dbOld, value);
                    _db = Interlocked.CompareExchange(ref db, _db2, _dbOld);
                }
                while ((object)_db != (object)_dbOld);
            }
        }

        TResult IAstVisitor<TData, TResult>.VisitCastExpression(CastExpression castExpression, TData data)
        {
            Action<CastExpression, TData> _db = db;
            if (_db != null)
            {
                // Handlers receive the same data value that is then passed to
                // cf66140f6684ab61dd2ab7169d138b26c, so any changes they make to a mutable data
                // object are visible to that call.
                _db(castExpression, data);
            }
            TResult item = cf66140f6684ab61dd2ab7169d138b26c(castExpression, data);
            return item;
        }

        /// <summary>
        /// Handlers for CheckedExpression nodes, kept in dc.
        /// </summary>
        public event Action<CheckedExpression, TData> CheckedExpressionVisited
        {
            add
            {
                Action<CheckedExpression, TData> _dc = dc;
                Action<CheckedExpression, TData> _dcOld;
                Action<CheckedExpression, TData> _dc2;
                do
                {
                    _dcOld = _dc;
                    _dc2 = (Action<CheckedExpression, TData>)Delegate.Combine(_dcOld, value);
                    _dc = Interlocked.CompareExchange(ref dc, _dc2, _dcOld);
                }
                while ((object)_dc != (object)_dcOld);
            }
            remove
            {
                Action<CheckedExpression, TData> _dc = dc;
                Action<CheckedExpression, TData> _dcOld;
                Action<CheckedExpression, TData> _dc2;
                do
                {
                    _dcOld = _dc;
                    // Removing the last CheckedExpression handler publishes null, which the visit
                    // method's null check then skips.
                    _dc2 = (Action<CheckedExpression, TData>)Delegate.Remove(_dcOld, value);
                    _dc = Interlocked.CompareExchange(ref dc, _dc2, _dcOld);
                }
                while ((object)_dc != (object)_dcOld);
            }
        }

        /// <summary>
        /// Handlers fire first, then the result is produced, matching every other visit method
        /// here.
        /// </summary>
        TResult IAstVisitor<TData, TResult>.VisitCheckedExpression(CheckedExpression checkedExpression, TData data)
        {
            Action<CheckedExpression, TData> _dc = dc;
            if (_dc != null)
            {
                _dc(checkedExpression, data);
            }
            TResult item = cf66140f6684ab61dd2ab7169d138b26c(checkedExpression, data);
            return item;
        }

        /// <summary>
        /// Handlers for ConditionalExpression nodes, kept in dd.
        /// </summary>
        public event Action<ConditionalExpression, TData> ConditionalExpressionVisited
        {
            add
            {
                Action<ConditionalExpression, TData> _dd = dd;
                Action<ConditionalExpression, TData> _ddOld;
                Action<ConditionalExpression, TData> _dd2;
                do
                {
                    _ddOld = _dd;
                    _dd2 = (Action<ConditionalExpression, TData>)Delegate.Combine(_ddOld, value);
                    // A null value changes nothing, so the first exchange succeeds and the loop
                    // exits after one pass.
                    _dd = Interlocked.CompareExchange(ref dd, _dd2, _ddOld);
                }
                while ((object)_dd != (object)_ddOld);
            }
            remove
            {
                Action<ConditionalExpression, TData> _dd = dd;
                Action<ConditionalExpression, TData> _ddOld;
                Action<ConditionalExpression, TData> _dd2;
                do
                {
                    _ddOld = _dd;
                    _dd2 = (Action<ConditionalExpression, TData>)Delegate.Remove(_ddOld, value);
                    _dd = Interlocked.CompareExchange(ref dd, _dd2, _ddOld);
                }
                while ((object)_dd != (object)_ddOld);
            }
        }

        TResult IAstVisitor<TData, TResult>.VisitConditionalExpression(ConditionalExpression conditionalExpression, TData data)
        {
            // The snapshot in _dd is what gets invoked. A handler added by another thread after
            // this read is not called for this node.
            Action<ConditionalExpression, TData> _dd = dd;
            if (_dd != null)
            {
                _dd(conditionalExpression, data);
            }
            TResult item = cf66140f6684ab61dd2ab7169d138b26c(conditionalExpression, data);
            return item;
        }

        /// <summary>
        /// Handlers for IdentifierExpression nodes, kept in de.
        /// </summary>
        public event Action<IdentifierExpression, TData> IdentifierExpressionVisited
        {
            add
            {
                Action<IdentifierExpression, TData> _de = de;
                Action<IdentifierExpression, TData> _deOld;
                Action<IdentifierExpression, TData> _de2;
                do
                {
                    _deOld = _de;
                    _de2 = (Action<IdentifierExpression, TData>)Delegate.Combine(_deOld, value);
                    _de = Interlocked.CompareExchange(ref de, _de2, _deOld);
                }
                while ((object)_de != (object)_deOld);
            }
            remove
            {
                Action<IdentifierExpression, TData> _de = de;
                Action<IdentifierExpression, TData> _deOld;
                Action<IdentifierExpression, TData> _de2;
                do
                {
                    _deOld = _de;
                    _de2 = (Action<IdentifierExpression, TData>)Delegate.Remove(_deOld, value);
                    // A failed exchange leaves de unchanged and retries Delegate.Remove against
                    // the newer list.
                    _de = Interlocked.CompareExchange(ref de, _de2, _deOld);
                }
                while ((object)_de != (object)_deOld);
            }
        }

        TResult IAstVisitor<TData, TResult>.VisitIdentifierExpression(IdentifierExpression identifierExpression, TData data)
        {
            Action<IdentifierExpression, TData> _de = de;
            if (_de != null)
            {
                // Each subscribed handler is invoked once per subscription for every identifier
                // node visited.
                _de(identifierExpression, data);
            }
            TResult item = cf66140f6684ab61dd2ab7169d138b26c(identifierExpression, data);
            return item;
        }

        /// <summary>
        /// Handlers for IndexerExpression nodes, kept in df.
        /// </summary>
        public event Action<IndexerExpression, TData> IndexerExpressionVisited
        {
            add
            {
                Action<IndexerExpression, TData> _df = df;
                Action<IndexerExpression, TData> _dfOld;
                Action<IndexerExpression, TData> _df2;
                do
                {
                    _dfOld = _df;
                    _df2 = (Action<IndexerExpression, TData>)Delegate.Combine(_dfOld, value);
                    // The exchange publishes the new list atomically, so a concurrent visit sees
                    // either the old or the new list, never a partial one.
                    _df = Interlocked.CompareExchange(ref df, _df2, _dfOld);
                }
                while ((object)_df != (object)_dfOld);
            }
            remove
            {
                Action<IndexerExpression, TData> _df = df;
                Action<IndexerExpression, TData> _dfOld;
                Action<IndexerExpression, TData> _df2;
                do
                {
                    _dfOld = _df;
                    _df2 = (Action<IndexerExpression, TData>)Delegate.Remove(_dfOld, value);
                    _df = Interlocked.CompareExchange(ref df, _df2, _dfOld);
                }
                while ((object)_df != (object)_dfOld);
            }
        }

        TResult IAstVisitor<TData, TResult>.VisitIndexerExpression(IndexerExpression indexerExpression, TData data)
        {
            Action<IndexerExpression, TData> _df = df;
            if (_df != null)
            {
                // An exception from a handler here escapes before
                // cf66140f6684ab61dd2ab7169d138b26c runs for this indexer node.
                _df(indexerExpression, data);
            }
            TResult item = cf66140f6684ab61dd2ab7169d138b26c(indexerExpression, data);
            return item;
        }

        /// <summary>
        /// Handlers for InvocationExpression nodes, kept in dg.
        /// </summary>
        public event Action<InvocationExpression, TData> InvocationExpressionVisited
        {
            add
            {
                Action<InvocationExpression, TData> _dg = dg;
                Action<InvocationExpression, TData> _dgOld;
                Action<InvocationExpression, TData> _dg2;
                do
                {
                    _dgOld = _dg;
                    _dg2 = (Action<InvocationExpression, TData>)Delegate.Combine(_dgOld, value);
                    _dg = Interlocked.CompareExchange(ref dg, _dg2, _dgOld);
                }
                while ((object)_dg != (object)_dgOld);
            }
            remove
            {
                Action<InvocationExpression, TData> _dg = dg;
                Action<InvocationExpression, TData> _dgOld;
                Action<InvocationExpression, TData> _dg2;
                do
                {
                    _dgOld = _dg;
                    _dg2 = (Action<InvocationExpression, TData>)Delegate.Remove(_dgOld, value);
                    // Same removal protocol as the other events: retry until the list that was
                    // read is still the current one.
                    _dg = Interlocked.CompareExchange(ref dg, _dg2, _dgOld);
                }
                while ((object)_dg != (object)_dgOld);
            }
        }

        TResult IAstVisitor<TData, TResult>.VisitInvocationExpression(InvocationExpression invocationExpression, TData data)
        {
            Action<InvocationExpression, TData> _dg = dg;
            if (_dg != null)
            {
                _dg(invocationExpression, data);
            }
            // The return value passes through untouched; nothing in this method alters it.
            TResult item = cf66140f6684ab61dd2ab7169d138b26c(invocationExpression, data);
            return item;
        }

        /// <summary>
        /// Handlers for DirectionExpression nodes, kept in dh.
        /// </summary>
        public event Action<DirectionExpression, TData> DirectionExpressionVisited
        {
            add
            {
                Action<DirectionExpression, TData> _dh = dh;
                Action<DirectionExpression, TData> _dhOld;
                Action<DirectionExpression, TData> _dh2;
                do
                {
                    _dhOld = _dh;
                    _dh2 = (Action<DirectionExpression, TData>)Delegate.Combine(_dhOld, value);
                    // Same compare-and-swap publish as the other add accessors.
                    _dh = Interlocked.CompareExchange(ref dh, _dh2, _dhOld);
                }
                while ((object)_dh != (object)_dhOld);
            }
            remove
            {
                Action<DirectionExpression, TData> _dh = dh;
                Action<DirectionExpression, TData> _dhOld;
                Action<DirectionExpression, TData> _dh2;
                do
                {
                    _dhOld = _dh;
                    _dh2 = (Action<DirectionExpression, TData>)Delegate.Remove(_dhOld, value);
                    _dh = Interlocked.CompareExchange(ref dh, _dh2, _dhOld);
                }
                while ((object)_dh != (object)_dhOld);
            }
        }

        TResult IAstVisitor<TData, TResult>.VisitDirectionExpression(DirectionExpression directionExpression, TData data)
        {
            // The local copy keeps the null check and the invocation consistent under concurrent
            // unsubscription.
            Action<DirectionExpression, TData> _dh = dh;
            if (_dh != null)
            {
                _dh(directionExpression, data);
            }
            TResult item = cf66140f6684ab61dd2ab7169d138b26c(directionExpression, data);
            return item;
        }

        /// <summary>
        /// Handlers for MemberReferenceExpression nodes, kept in di, the last of the eleven events
        /// here.
        /// </summary>
        public event Action<MemberReferenceExpression, TData> MemberReferenceExpressionVisited
        {
            add
            {
                Action<MemberReferenceExpression, TData> _di = di;
                Action<MemberReferenceExpression, TData> _diOld;
                Action<MemberReferenceExpression, TData> _di2;
                do
                {
                    _diOld = _di;
                    _di2 = (Action<MemberReferenceExpression, TData>)Delegate.Combine(_diOld, value);
                    // Retries until no other add or remove has changed di between the read and the
                    // exchange.
                    _di = Interlocked.CompareExchange(ref di, _di2, _diOld);
                }
                while ((object)_di != (object)_diOld);
            }
            remove
            {
                Action<MemberReferenceExpression, TData> _di = di;
                Action<MemberReferenceExpression, TData> _diOld;
                Action<MemberReferenceExpression, TData> _di2;
                do
                {
                    _diOld = _di;
                    _di2 = (Action<MemberReferenceExpression, TData>)Delegate.Remove(_diOld, value);
                    // If value is absent, Remove returns the same list, the exchange succeeds
                    // trivially and the loop exits.
                    _di = Interlocked.CompareExchange(ref di, _di2, _diOld);
                }
                while ((object)_di != (object)_diOld);
            }
        }

        TResult IAstVisitor<TData, TResult>.VisitMemberReferenceExpression(MemberReferenceExpression memberReferenceExpression, TData data)
        {
            // With no handlers subscribed, this visit adds only one field read and one null check
            // before the result call.
            Action<MemberReferenceExpression, TData> _di = di;
            if (_di != null)
            {
                _di(memberReferenceExpression, data);
            }
            // As in every visit method here, the result is computed after the event, so handlers
            // see the node before that call does.
            TResult item = cf66140f6684ab61dd2ab7169d138b26c(memberReferenceExpression, data);
            return item;
        }
    }
}
