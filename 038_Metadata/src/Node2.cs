/*
 * Defines an abstract tree node whose behaviour rests on a chain of frames, each holding a bit
 * set, a depth and a matched flag. Create picks a concrete subclass by kind, and the constructor
 * builds a first frame on top of the parent node's current frame and hands it to the subclass
 * through Attach; Emit later pushes further frames the same way. Accepts, TryMatch and the Can*
 * checks forward up the Parent chain until a subclass overrides them. Walkers reach a node's bits
 * through its current frame, and matched frames are skipped unless forced or, for Accept and
 * Visit, the walker sets IncludeAll. Frames can be combined, spliced or flattened into one, and a
 * Backward frame refuses to combine with an unmatched one.
 */
using System;
using System.Text;
namespace Metadata
{
    public abstract class Node2
    {
        public readonly Node2.NodeKind
     Kind;
        public readonly Scope
     Span;
        public readonly Node2
     Parent;
        public readonly Context
     Options;
        /// <summary>
        /// Sequence number from the shared static counter, so the first node built gets 1; it is
        /// used only in ToString and Description.
        /// </summary>
        private int id;
        /// <summary>
        /// The frame the subclass holds now; children and Emit stack their new frames on top of it.
        /// </summary>
        public abstract Node2.Frame
     CurrentFrame { get; }
        /// <summary>
        /// Called from the base constructor, so a subclass's Attach runs before that subclass's own
        /// constructor body and field initializers have set its fields.
        /// </summary>
        protected abstract void Attach(Node2.Frame frame);
        /// <summary>
        /// Gives up this node's frame to another node's Combine, which appends its bits onto the
        /// caller's frame.
        /// </summary>
        protected abstract Node2.Frame TakeFrame();
        protected Node2
    (Node2 parent,
    Node2.NodeKind
     kind,
    Node2.Direction
     direction,
    Scope
     span, Context
     diagnosticLocation)
        {
            Parent = parent;
            Span = span;
            Options = diagnosticLocation;
            Kind = kind;
            // Pre-increment, so ids start at 1 and each new node gets the next id.
            id = counter += 1;
            Node2.Frame frame;
            // With a Span, the frame's depth comes from Span.Depth and a root node may pass a null
            // parent; without one, the depth is copied from Parent.CurrentFrame, so Parent must
            // not be null.
            bool noSpan = Span == null;
            if (!noSpan)
            {
                Node2.Frame parentFrame = parent !=
         null ? parent.CurrentFrame : null;
                frame =
         new Node2.Frame(direction,
             parentFrame, Span, diagnosticLocation,
             Span.Depth);
            }
            else
            {
                frame =
         new Node2.Frame(direction,
             Parent.CurrentFrame,
             null, diagnosticLocation);
            }
            // The frame is built before the subclass exists as a fully set up object, so Attach
            // must not rely on fields that the subclass constructor sets.
            Attach(frame);
        }
        private static int counter = 0;
        /// <summary>
        /// Maps each kind to a subclass and a walk direction: Literal gives a Backward LiteralNode,
        /// Repeat a Forward LiteralNode, Optional a Forward SetNode, None an AnyNode with
        /// Direction.None, and Single or Marker fall to the default Forward AnyNode.
        /// </summary>
        public static Node2 Create(Node2 parent,
     Node2.NodeKind kind, Scope span,
     Context diagnosticLocation)
        {
            switch (kind)
            {
                // These four kinds cannot be built and throw before any node or frame is made, so
                // the id counter does not advance.
                case Node2.NodeKind.Unsupported:
                case Node2.NodeKind.Pending:
                case Node2.NodeKind.Closed:
                case Node2.NodeKind.Reserved:
                    throw new InvalidOperationException();
                case Node2.NodeKind.Literal:
                    Node2 node;
                    node =
                 new LiteralNode(parent,
                     kind,
                     Node2.Direction.Backward,
                     span, diagnosticLocation);
                    return node;
                case Node2.NodeKind.None:
                    return
                 new AnyNode(parent,
                     kind,
                     Node2.Direction.None,
                     span, diagnosticLocation);
                case Node2.NodeKind.Repeat:
                    return
                 new LiteralNode(parent,
                     kind,
                     Node2.Direction.Forward,
                     span, diagnosticLocation);
                case Node2.NodeKind.Optional:
                    return
                 new SetNode(parent,
                     kind,
                     Node2.Direction.Forward,
                     span, diagnosticLocation);
                default:
                    return
                 new AnyNode(parent,
                     kind,
                     Node2.Direction.Forward,
                     span, diagnosticLocation);
            }
        }
        /// <summary>
        /// Pushes a new frame on the parent's current frame, taking its depth from that frame, and
        /// replaces this node's frame through Attach; Parent must not be null.
        /// </summary>
        public virtual void Emit
    (Scope span,
    Node2.Direction direction)
        {
            Node2.Frame
     frame =
         new Node2.Frame(direction,
             Parent.CurrentFrame, span,
             Options);
            Attach(frame);
        }
        /// <summary>
        /// Same as Emit with no span and Forward direction.
        /// </summary>
        public void Emit()
        {
            Emit(null, Node2.Direction.Forward);
        }
        /// <summary>
        /// Takes the other node's frame, appends its bits into this node's frame with replace set,
        /// so the matched flag is overwritten, and returns the other node's frame, not this one's.
        /// </summary>
        public Node2.Frame Combine
    (Node2 other)
        {
            return
         CurrentFrame.Combine(other.TakeFrame(), true);
        }

        /// <summary>
        /// The base versions of this and the following checks only ask the parent; a node with a
        /// null Parent throws unless a subclass overrides the method.
        /// </summary>
        public virtual bool Accepts
    (Context diagnosticLocation)
        {
            bool result = Parent.Accepts(diagnosticLocation);
            return
             result;
        }
        public virtual bool TryMatch
    (Token token, out int length)
        {
            bool result =
         Parent.TryMatch(token, out length);
            return result;
        }
        public virtual bool CanEnter
    (Node2.Frame frame, Context diagnosticLocation)
        {
            bool result =
         Parent.CanEnter(frame, diagnosticLocation);
            return
             result;
        }
        public virtual bool CanLeave
    (Node2.Frame frame, Context diagnosticLocation)
        {
            bool result =
         Parent.CanLeave(frame, diagnosticLocation);
            return
             result;
        }
        public virtual bool CanMatch
    (Node2.Frame frame, Pattern pattern)
        {
            bool result =
         Parent.CanMatch(frame, pattern);
            return
             result;
        }
        public virtual bool CanTest
    (Node2.Frame frame, Predicate2 predicate)
        {
            bool result =
         Parent.CanTest(frame, predicate);
            return
             result;
        }
        public bool Accept(IWalker walker)
        {
            bool result =
         CurrentFrame.Accept(walker, false);
            return
             result;
        }
        public bool AcceptNamed
    (IWalker walker, string name)
        {
            // The || stops early, so the named check runs only when the plain Accept returns
            // false.
            bool result =
         CurrentFrame.Accept(walker, false) ||
         CurrentFrame.AcceptNamed(walker,
             name);
            return
             result;
        }
        /// <summary>
        /// Looked up on every access from shared state, not cached per node.
        /// </summary>
        protected static ErrorReporter Log
        {
            get
            {
                ErrorReporter
         reporter =
             SharedStateHolder.SharedState.Diagnostics.Log;
                return
                 reporter;
            }
        }
        public void Visit(IWalker walker)
        {
            CurrentFrame.Visit(walker);
        }
        public void VisitNamed
    (IWalker walker, string name)
        {
            CurrentFrame.VisitNamed(walker,
         name);
        }
        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append(GetType()).Append (Messages.GetCode(13862));
            builder.Append(id).Append (Messages.GetCode(14747));
            builder.Append(Kind);
            if (Span != null)
            {
               builder
         .Append (Messages.GetCode(184885)).Append(Span.Start)
         .Append (Messages.GetCode(184885)).Append(Span.End);
          }
          builder.Append (Messages.GetCode(184885)).Append(CurrentFrame).Append (Messages.GetCode(9285));
            string text = builder.ToString();
            return text;
        }
        public string Description
        {
            get
            {
                string format = Messages.GetCode(184892);
                object[] args = new object[] { GetType(), id, Kind, Options };
                string text = string.Format(format, args);
                return

                 text;
            }
        }
        /// <summary>
        /// One step of a node's state: bits sized to Depth, a matched flag that children inherit,
        /// an upward Parent link and a sideways Next link that Flatten and Splice walk as a list.
        /// </summary>
        public class Frame
        {
            public readonly Node2.Direction
     Step;
            public Context Options;
            public readonly Scope
     Span;
            public readonly int Depth;
            public readonly Node2.Frame
     Parent;
            public Node2.Frame Next;
            private Bits
     bits;
            /// <summary>
            /// id comes from a counter kept apart from the node counter, so node and frame ids
            /// overlap.
            /// </summary>
            private bool matched; private int id;
            public Frame
        (Node2.Direction step, Node2.Frame parent,
        Scope span, Context diagnosticLocation,
        int depth)
            {
                Step = step;
                Span = span;
                Options = diagnosticLocation;
                Parent = parent;
                Depth = depth;
                // Depth 0 always gives Bits.Empty; otherwise the parent's bits, or Bits.Empty with
                // no parent, are rebuilt to the given depth.
                bits = depth ==
             0 ? Bits.Empty :
             new Bits(
         parent == null ? Bits.Empty :
         parent.bits, depth);
                // A child frame starts matched if its parent frame is matched.
                bool noParent = parent == null;
                if (!noParent)
                {
                    matched = parent.matched;
                }

                id = counter += 1;
            }
            /// <summary>
            /// Inherits the parent frame's depth, so parent must not be null.
            /// </summary>
            public Frame
        (Node2.Direction step, Node2.Frame parent,
        Scope span, Context diagnosticLocation)
        : this(step, parent,
         span, diagnosticLocation,
         parent.Depth)
            {
            }
            /// <summary>
            /// Used only by Flatten: Step is None, Depth stays 0 and there is no Parent, whatever
            /// the merged bits hold.
            /// </summary>
            private Frame
        (Bits bits, bool matched,
        Scope span, Context diagnosticLocation)
            {
                Step =
             Node2.Direction.None;
                Options = diagnosticLocation;
                Span = span;
                this.matched = matched;
                this.bits = bits;
                id = counter += 1;
            }
            private static int counter = 0;
            /// <summary>
            /// The copy has no Parent and no Next; its bits are cloned after the constructor has
            /// built them from the depth, so the two frames do not share the bits object.
            /// </summary>
            public Node2.Frame Clone()
            {
                Node2.Frame copy =
             new Node2.Frame(Step,
             null, Span,
             Options, Depth);
                copy.bits = bits.Clone();
                copy.matched = matched;
                return
                 copy;
            }
            public bool Accept
        (IWalker walker, bool force)
            {
                // Returns true without calling the walker when the frame is matched, unless force
                // is set or the walker's IncludeAll is on.
                bool skip =
             !force && !walker.IncludeAll && Matched;
                bool result =
                 skip ? true
         : walker.Accept(bits);
                return result;
            }
            public void Visit(IWalker walker)
            {
                bool visit = walker.IncludeAll || !Matched;
                if (visit)
                {
                    walker.Visit(bits);
                }
            }
            /// <summary>
            /// Unlike Accept, the named forms look only at Matched and ignore IncludeAll.
            /// </summary>
            public bool AcceptNamed
        (IWalker walker, string name)
            {
                bool skip = Matched;
                bool result =
                 skip ? true :
                 walker.AcceptNamed(bits,
             name);
                return result;
            }
            public void VisitNamed
        (IWalker walker, string name)
            {
                bool visit = !Matched;
                if (visit)
                {
                    walker.VisitNamed(bits, name);
                }
            }
            public bool Matched { get { return matched; } set { matched = value; } }
            public void Reset()
            {
                matched = false;
            }
            public void Mark()
            {
                matched = true;
            }
            /// <summary>
            /// With no Next, the same frame object is returned. Otherwise, for a chain of frames
            /// matched true, false, true, allMatched ends false and merged holds only the middle
            /// frame's bits; if every frame is matched, merged stays null.
            /// </summary>
            public static Node2.Frame Flatten
        (Node2.Frame frame, Context diagnosticLocation)
            {
                bool hasNext = !(frame.Next == null);
                if (!hasNext)
                {
                    return frame;
                }
                else
                {
                    Bits merged = null;
                    bool allMatched = frame.matched;
                    bool isMatched = frame.Matched;
                    if (!isMatched)
                    {
                        merged =
                 Bits.Merge(merged, frame.bits);
                    }
                    Node2.Frame current =
                 frame.Next;

                    while (current != null)
                    {
                        allMatched &= current.matched;
                        isMatched = current.Matched;
                        if (!isMatched)
                        {
                            merged = Bits.Merge(merged, current.bits);
                        }
                        current = current.Next;
                    }

                    return
                     new Node2.Frame(merged, allMatched, null, diagnosticLocation);
                }
            }
            /// <summary>
            /// Returns other in both branches; only this frame's bits and matched flag change.
            /// </summary>
            public Node2.Frame Combine
        (Node2.Frame other, bool replace)
            {
                bool otherMatched = other.matched;
                // Only a Backward step is checked: it goes on only when other is matched, and
                // otherwise reports code 163 and leaves both frames as they were.
                bool proceed =
             Step != Node2.Direction.Backward ? true : otherMatched;
                if (!proceed)
                {
                    Node2.Log.Report
             (163, Options, Messages.GetCode(216496));
                    return
                     other;
                }
                else
                {
                    bits =
                 Bits.Append(bits,
                     other.bits);
                    // After appending, the bits are rebuilt at Depth whenever their length differs
                    // from it.
                    bool keep = bits.Length == Depth;
                    if (!keep)
                    {
                        bits =
                     new Bits(bits, Depth);
                    }

                    // With replace, matched is copied from other, so true can turn to false;
                    // without it the flags are ORed and a matched frame stays matched.
                    keep = !replace;
                    if (!keep)
                    {
                       matched = otherMatched;
                    }
                    else
                    {
                    matched |= otherMatched;
                    }
                   return
             other;
                }
            }
            /// <summary>
            /// Merges the bits of every unmatched frame in the list starting at first into this
            /// frame; a null first changes nothing.
            /// </summary>
            public void Splice(Node2.Frame first)
            {
                bool hasFirst = !(first == null);
                if (!hasFirst)
                {
                    return;
                }

                // A matched frame first sets all its bits, so the merge starts from a full set.
                bool skip = !Matched || bits == null;
                if (!skip)
                {
                    bits.Fill(true);
                }

                Node2.Frame current = first;

                while (current != null)
                {
                    // The merged frames are all unmatched, so any merge leaves this frame
                    // unmatched. For example, a matched frame spliced with a list of one matched
                    // and one unmatched frame fills its bits, merges the second frame's bits and
                    // ends unmatched.
                    bool merge = !current.Matched;
                    if (merge)
                    {
                        bits = Bits.Merge(bits,
                 current.bits);
                        matched &= current.matched;
                    }
                    current = current.Next;
                }
            }
            public override string ToString()
            {
                string format = Messages.GetCode(216613);
                object[] args = new object[]
                { Step, id, matched, bits };
                string text = string.Format(format,
             args);
                return text;
            }
        }
        /// <summary>
        /// Create rejects Unsupported, Pending, Closed and Reserved.
        /// </summary>
        public enum NodeKind : byte
        {
            None = 0,
            Single = 1,
            Repeat = 2,
            Optional = 3,
            Unsupported = 4,
            Pending = 5,
            Closed = 6,
            Literal = 7,
            Reserved = 8,
            Marker = 9,
        }
        /// <summary>
        /// Combine checks only Backward; None is used for None-kind nodes and for flattened frames.
        /// </summary>
        public enum Direction : byte
        {
            None = 0,
            Forward = 1,
            Backward = 2,
            Lookahead = 3,
            Lookbehind = 4,
            Atomic = 5,
        }
}
}
