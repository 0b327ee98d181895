/*
 * Reads a locker in Item1 mode, then walks every related collection and property reachable from
 * it. Execute reads the node with OnRead as the callback. OnRead attaches the mapper, then
 * ApplyRules descends from the locker through nodes, nested nodes, fields, methods, parameters,
 * properties and events. Most steps are guarded by their Has flag, and each visited value is
 * passed to Touch.
 */
using System;

namespace Metadata {

	sealed class FullValidationRule : MappingBase {

		public FullValidationRule (RuleHost session)
			: base (session, Mode.Item1)
		{
		}

		protected override void Execute ()
		{
			node.Read<Locker, Locker> (node, new Func<Locker, NodeMapper, Locker> (OnRead));
		}

		/// <summary>
		/// Static, so it needs no rule instance. The assembly's attributes and resources are
		/// skipped when Assembly is null, after the locker's own collections are done.
		/// </summary>
		public static void ApplyRules (Locker locker)
		{
			if (locker.HasReferences)
				Touch (locker.References);
			if (locker.HasResources)
				Touch (locker.Resources);
			if (locker.HasModules)
				Touch (locker.Modules);
			if (locker.HasNodes)
				ReadList (locker.Nodes);
			if (locker.HasExports)
				Touch (locker.Exports);
			if (locker.HasChildren)
				Touch (locker.Children);

			AssemblyHandle assembly = locker.Assembly;
			if (assembly == null)
				return;

			if (assembly.HasCustomAttributes)
				Touch (assembly.CustomAttributes);
			if (assembly.HasResources)
				Touch (assembly.Resources);
		}

		/// <summary>
		/// Recurses through ReadNode, which calls back here for nested views, so the depth of
		/// nesting sets the stack depth.
		/// </summary>
		static void ReadList (ItemList<NodeView> views)
		{
			for (int i = 0; i < views.Count; i++)
				ReadNode (views [i]);
		}

		static void ReadNode (NodeView view)
		{
			ReadEntries (view);

			if (view.HasInterfaces)
				Touch (view.Interfaces);
			if (view.HasNested)
				ReadList (view.Nested);
			if (view.HasDepth)
				Touch (view.Size);
			if (view.HasFields)
				ReadFields (view);
			if (view.HasMethods)
				ReadMethods (view);
			if (view.HasProperties)
				ReadNotes (view);
			if (view.HasEvents)
				ReadPages (view);

			ReadFootnotes (view);
			ReadChildren (view);
		}

		/// <summary>
		/// Takes any Table, so node views and methods share it, and returns early when there are no
		/// custom attributes.
		/// </summary>
		static void ReadEntries (Table table)
		{
			if (!table.HasCustomAttributes)
				return;

			ItemList<Entry> entries = table.CustomAttributes;
			for (int i = 0; i < entries.Count; i++) {
				Entry entry = entries [i];

				if (entry.HasConstraints)
					Touch (entry.Constraints);
				if (entry.HasChildren)
					Touch (entry.Children);
			}
		}

		static void ReadFootnotes (Footnote provider)
		{
			if (provider.HasResources)
				Touch (provider.Resources);
		}

		static void ReadChildren (IHasChildren provider)
		{
			if (provider.HasChildren)
				Touch (provider.Children);
		}

		static void ReadFields (NodeView view)
		{
			ItemList<BinaryEntry> fields = view.Fields;
			for (int i = 0; i < fields.Count; i++) {
				BinaryEntry field = fields [i];

				if (field.HasValue)
					Touch (field.Value);
				if (field.HasDepth)
					Touch (field.Depth);
				// Data is guarded by Count being above zero rather than by a Has flag.
				if (field.Count > 0)
					Touch (field.Data);
				if (field.IsLoaded)
					Touch (field.Attributes);

				ReadChildren (field);
			}
		}

		static void ReadMethods (NodeView view)
		{
			ItemList<TypeDefinition> methods = view.Methods;
			for (int i = 0; i < methods.Count; i++) {
				TypeDefinition method = methods [i];

				ReadEntries (method);

				if (method.HasParameters)
					ReadParameters (method);
				if (method.HasMethods)
					Touch (method.Methods);
				if (method.IsScopeResolved)
					Touch (method.Scope2);

				ReadFootnotes (method);
				ReadChildren (method);

				// The return marker is read without a null check, so ReturnMarker must be non-null
				// for every method.
				Marker marker = method.ReturnMarker;
				if (marker.HasValue)
					Touch (marker.Value);
				if (marker.IsLoaded)
					Touch (marker.Attributes);

				ReadChildren (marker);
			}
		}

		static void ReadParameters (TypeDefinition method)
		{
			ItemList<FlaggedEntry2> parameters = method.Parameters;
			for (int i = 0; i < parameters.Count; i++) {
				FlaggedEntry2 parameter = parameters [i];

				if (parameter.HasValue)
					Touch (parameter.Value);
				if (parameter.IsLoaded)
					Touch (parameter.Attributes);

				ReadChildren (parameter);
			}
		}

		static void ReadNotes (NodeView view)
		{
			ItemList<Note> notes = view.Properties;
			for (int i = 0; i < notes.Count; i++) {
				Note note = notes [i];

				// Target is read for every note with no guard, unlike Value.
				Touch (note.Target);

				if (note.HasValue)
					Touch (note.Value);

				ReadChildren (note);
			}
		}

		static void ReadPages (NodeView view)
		{
			ItemList<PageCache> pages = view.Events;
			for (int i = 0; i < pages.Count; i++) {
				PageCache page = pages [i];

				Touch (page.Head);

				ReadChildren (page);
			}
		}

		/// <summary>
		/// Empty body; each call site still evaluates its argument expression, a property read.
		/// </summary>
		static void Touch (object value)
		{
		}

		/// <summary>
		/// Attach runs before the walk over the locker, and the locker is then returned unchanged.
		/// </summary>
		Locker OnRead (Locker locker, NodeMapper mapper)
		{
			Attach (mapper);
			ApplyRules (locker);
			return locker;
		}
	}
}
