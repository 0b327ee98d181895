/*
 * Holds the list on the right side of an IN operator and binds, rewrites and emits its children.
 * Binding classifies the list by its first child. A string constant starts a constant list with
 * duplicates reported, while another non-boolean expression makes the list partial. Each later
 * child must match that mode. The partial flag set during binding then chooses whether Rewrite
 * wraps the children in a return or in a loop over the query source variable.
 */
using System;
using System.Collections.Generic;
namespace Metadata
{
	public class CompositeNode3 : Element2
	{
		private IList<ComponentInitializer> children;
		private bool isPartial;

		public CompositeNode3(IList<ComponentInitializer> children, Context diagnosticLocation)
		{
			this.children = children;
			this.diagnosticLocation = diagnosticLocation;
		}

		/// <summary>
		/// Shared empty instance over a read-only array; CloneInto builds a new List, so clones of
		/// it are mutable.
		/// </summary>
		public static readonly CompositeNode3 Empty = new CompositeNode3(Array.AsReadOnly(new ComponentInitializer[0]), Context.None);

		public bool IsEmpty => children.Count == 0;
		/// <summary>
		/// Stays false until RewriteChildren classifies the first child, so callers before binding
		/// see the list as non-partial.
		/// </summary>
		public bool IsPartial => isPartial;
		public IList<ComponentInitializer> Children => children;

		protected override void CloneInto(Binder cloneBinder, ComponentInitializer target)
		{
			var result = (CompositeNode3)target;
			result.children = new List<ComponentInitializer>(children.Count);
			foreach (ComponentInitializer child in children)
			{
				result.children.Add((ComponentInitializer)child.Clone(cloneBinder));
			}
		}

		public override bool AnyChildFails()
		{
			foreach (ComponentInitializer child in children)
			{
				if (child.AnyChildFails())
				{
					return true;
				}
			}
			return false;
		}

		public override ComponentInitializer Rewrite(IQueryBinder binder)
		{
			var result = Rewrite(binder, isPartial);
			return result;
		}

		public ComponentInitializer Rewrite(IQueryBinder binder, bool asReturn)
		{
			// Children that rewrite to null are left out of the body.
			var body = new Label(children.Count, diagnosticLocation);
			foreach (ComponentInitializer child in children)
			{
				ComponentInitializer rewritten = child.Rewrite(binder);
				if (rewritten != null)
				{
					body.Add(rewritten);
				}
			}
			// A partial list yields ReturnNode(body); a constant list yields a LoopNode over a
			// term bound from binder.Query.Source.Variable.
			if (asReturn)
			{
				return new ReturnNode(body, diagnosticLocation);
			}
			else
			{
				return new LoopNode(new VariableTerm(binder.Query.Source.Variable.Bind(), diagnosticLocation), body, diagnosticLocation);
			}
		}

		protected override ComponentInitializer RewriteChildren(IQueryBinder binder)
		{
			// Tracks the distinct constant values seen so far; it is created only when the first
			// child is a string constant.
			List<string> list = null;
			for (int i = 0; i < children.Count; ++i)
			{
				ComponentInitializer child = children[i];
				var constant = child as StringConstant;
				if (i == 0)
				{
					if (constant != null)
					{
						list = new List<string>(children.Count);
						list.Add(constant.Value);
					}
					else if (child is BooleanConstant)
					{
						var bound = child.Bind(binder);
						throw new CodedException("Second subexpression of IN must not be boolean constant.");
					}
					else
					{
						// The operand must be assignable to the current target's result type
						// unless that type is a collection. On mismatch, error 1922 is reported
						// before any child is bound, and binding yields null.
						var targetType = binder.CurrentTarget.ResultType;
						if (!targetType.IsAssignableFrom(binder.Operand.Type, false) && targetType.Kind != Phases.Stage.Collection)
						{
							binder.Errors.Report(1922, diagnosticLocation, Messages.GetString(135967), binder.CurrentTarget.Describe(), NodeHelpers.GetTypeName(binder.CurrentTarget.ResultType), NodeHelpers.GetTypeName((ClrType)binder.Operand.Type));
							return null;
						}
						else
							isPartial = true;
					}
				}
				else if (isPartial == (constant != null))
				{
					// A child whose kind contradicts the mode is reported and skipped without
					// binding: a constant in a partial list, or a non-constant in a constant list.
					binder.Errors.Report(747, child.DiagnosticLocation, "Non-constant list part of the IN operator must resolve to ", isPartial ? "strings" : "lists");
					continue;
				}
				else if (!isPartial)
				{
					// Reaching here means the first child was a string constant, so list exists.
					// For example, "a", "b", "a" reports 1912 on the third child, which is still
					// bound.
					if (list.Contains(constant.Value))
					{
						binder.Errors.Report(1912, constant.DiagnosticLocation, "Duplicate constant in the list part of the IN operator: ", constant.Value);
					}
					else
					{
						list.Add(constant.Value);
					}
				}
				ComponentInitializer compiled = child.Bind(binder);
				if (compiled == NodeMarker.Removed)
				{
					// Decrementing i keeps the loop on the child that shifts into this index: with
					// [x, y, z] and y removed at i=1, the next pass binds z at index 1.
					children.RemoveAt(i--);
				}
				else
				{
					children[i] = compiled;
				}
			}
			// The target type comes from the current target after all children are bound;
			// AnnotatedCompositeNode sets that target to its proxy.
			TargetType = binder.CurrentTarget.ResultType;
			if (isPartial && NodeHelpers.IsElementNode(TargetType))
			{
				binder.Errors.Report(1925, diagnosticLocation, "Target collection object of the IN operator must not be empty: ", NodeHelpers.GetTypeName(TargetType));
			}
			State = SlotState.Pair;
			return this;
		}

		public override void Accept(ILGeneratorContext generator)
		{
			VisitChildren(generator);
		}

		public override void VisitChildren(ILGeneratorContext generator)
		{
			// Both Accept and VisitChildren walk the children by calling VisitChildren on each, so
			// a child's own Accept is not invoked here.
			foreach (Element2 child in children)
			{
				bool isNewLocation = generator.IsNewLocation(child.DiagnosticLocation);
				child.VisitChildren(generator);
			}
		}
	}
}
