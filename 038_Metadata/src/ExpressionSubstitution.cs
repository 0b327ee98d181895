/*
 * Substitutes generic parameters in type trees and renames parameters between two scopes.
 * Substitution keeps parallel arrays of parameter symbols and their values, matched by reference
 * identity. Substitute walks a type recursively and rebuilds only the parts that change.
 * TermMapper pairs the source and target scopes by position. It renames parameters and caches each
 * Apply result per input type in a dictionary it creates on first use.
 */
using System;
using System.Collections.Generic;

namespace Metadata {
	public struct Substitution {
		readonly ClrType head;
		readonly GenericArgumentNode[] symbols;
		readonly ClrType[] values;
		readonly TypeContext signature;

		public Substitution(Substitution other, ClrType head)
		    : this(other.signature, head, other.symbols, other.values) { }

		public Substitution(TypeContext signature,
			ClrType head, GenericArgumentNode[] symbols,
			ClrType[] values) {
			// Lookup pairs symbols[i] with values[i], so both arrays must have the same length.
			if (symbols.Length != values.Length) {
				throw new ArgumentException(Messages.GetCode(68318));
			}
			this.signature = signature;
			this.symbols = symbols;
			this.values = values;
			this.head = head;
		}

		public TypeContext Signature => signature;

		public ClrType Head => head;

		public GenericArgumentNode[] Symbols => symbols;

		public ClrType Substitute(ClrType type) {
			if (type is GenericArgumentNode symbol) {
				return Lookup(symbol);
			}
			// The element is compared by reference, so a new term is built only when the element
			// changed; otherwise the same instance is returned.
			if (type is ApplicationTerm application) {
				ClrType element = Substitute(application.Element);
				if ((object)element != (object)application.Element) {
					type = ApplicationTerm.Create(signature.Resolver, element, application.Modifier);
				}
				return type;
			}
			// The declaring type is substituted first and the nested type is rebuilt from name and
			// arity. If it has arity above zero but no arguments, its definition's own parameters
			// stand in. For example, arity 1 with no arguments takes that one parameter and passes
			// it through Lookup.
			if (type.IsNested) {
				ClrType declaringType = Substitute(type.DeclaringType);
				ClrType[] arguments = type.GenericArguments;
				if (arguments.Length == 0 && type.GenericArity > 0) {
					arguments = type.Definition.Symbols;
				}
				type = GenericInstantiator.MakeNested(declaringType, type.Name, type.GenericArity);
				if (arguments.Length > 0) {
					ClrType[] substituted = new ClrType[arguments.Length];
					for (int index = 0; index < arguments.Length; index++) {
						substituted[index] = Substitute(arguments[index]);
					}
					type = type.Instantiate(signature, substituted);
				}
				return type;
			}
			if (type.GenericArity == 0) {
				return type;
			}
			ClrType[] results = new ClrType[type.GenericArity];
			// Variadic types substitute their current arguments and instantiate the definition.
			// Other generic types ignore their current arguments and look up each definition
			// parameter directly.
			if (type is IVariadicTerm) {
				for (int i = 0; i < results.Length; i++) {
					results[i] = Substitute(type.GenericArguments[i]);
				}
				type = type.ToDefinition();
			}
			else {
				int index = 0;
				GenericArgumentNode[] parameters = type.Definition.Symbols;
				foreach (GenericArgumentNode parameter in parameters) {
					results[index++] = Lookup(parameter);
				}
			}
			return type.Instantiate(signature, results);
		}

		/// <summary>
		/// Matching is by reference, and an unmapped symbol comes back as itself, so free
		/// parameters survive substitution.
		/// </summary>
		public ClrType Lookup(GenericArgumentNode symbol) {
			for (int i = 0; i < symbols.Length; i++) {
				if ((object)symbols[i] == (object)symbol) {
					return values[i];
				}
			}
			return symbol;
		}
	}

	public class TermMapper {
		readonly ResourceScope source;
		readonly ResourceScope target;
		Dictionary<ClrType, ClrType> cache;

		public TermMapper(ResourceScope source, ResourceScope target) {
			// Entries are paired by index, so both scopes need equal counts.
			if (source.Count != target.Count) {
				throw new ArgumentException();
			}

			this.source = source;
			this.target = target;
		}

		public ResourceScope Entries => source;

		public static ClrType Normalize(ClrType type) {
			if (type is IVariadicTerm) {
				if (type.DeclaringType == null) {
					return type.ToDefinition();
				}
				ClrType declaringType = Normalize(type.DeclaringType);
				type = GenericInstantiator.Rebase<ClrType>(declaringType, type);
			}
			return type;
		}

		public ClrType Apply(ClrType type) {
			ClrType result;
			if (cache != null && cache.TryGetValue(type, out result)) {
				return result;
			}
			result = type.Apply(this);
			if (cache == null) {
				cache = new Dictionary<ClrType, ClrType>();
			}
			cache.Add(type, result);
			return result;
		}

		/// <summary>
		/// The i-th source parameter becomes the i-th target parameter, and a symbol not found in
		/// the source is returned unchanged.
		/// </summary>
		public GenericArgumentNode Rename(GenericArgumentNode symbol) {
			for (int i = 0; i < source.Count; i++) {
				if ((object)source[i].Parameter == (object)symbol) {
					return target[i].Parameter;
				}
			}
			return symbol;
		}

		/// <summary>
		/// The input array itself is returned when no element changed by reference, so callers can
		/// detect a no-op by identity.
		/// </summary>
		public ClrType[] ApplyAll(ClrType[] values) {
			ClrType[] results = new ClrType[values.Length];
			bool changed = false;
			for (int i = 0; i < values.Length; i++) {
				results[i] = Apply(values[i]);
				changed |= (object)values[i] != (object)results[i];
			}
			if (!changed) {
				return values;
			}
			return results;
		}
	}
}
