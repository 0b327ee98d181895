/*
 * Builds a System.Reflection.Emit method for a declaration. TryEmitOverride first asks the
 * writer's resolver for a method this one overrides or implements, reporting errors for
 * mismatches, then filters that match and adjusts Attributes to suit it. DefineBuilder then
 * defines a new MethodBuilder or updates one passed in. EmitBody needs the builder, so it runs
 * only after TryEmitOverride returned true, and it writes IL only when the body resolves.
 * ExportToken acts only after EmitBody has created a symbol document.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
namespace Metadata
{
	public class ProxyMethodEmitter
	{
		/// <summary>
		/// Shared by all instances and filled lazily in DefineBuilder, the first time an existing
		/// builder's attributes differ from Attributes.
		/// </summary>
		private static System.Reflection.FieldInfo attributesField;
		public readonly IMethodBuilderInfo Context;
		public MethodMember ResolvedMethod;
		protected TypeDescriptor Declaration;
		protected EntryKey Semantics;
		protected System.Reflection.MethodAttributes Attributes;
		protected ClrType BaseMethodInfo;
		protected MethodMember ImplementedMethod;
		private SymbolDocument symbolDocument;
		private System.Reflection.Emit.MethodBuilder methodBuilder;
		public ProxyMethodEmitter(TypeDescriptor declaration, EntryKey semantics, System.Reflection.MethodAttributes attributes, IMethodBuilderInfo context)
		{
			this.Declaration = declaration;
			this.Semantics = semantics;
			this.Attributes = attributes;
			this.Context = context;
		}

		/// <summary>
		/// Used when a MethodBuilder already exists; DefineBuilder then updates its signature
		/// instead of defining a new one.
		/// </summary>
		public ProxyMethodEmitter(TypeDescriptor declaration, EntryKey semantics, System.Reflection.MethodAttributes attributes, IMethodBuilderInfo context, System.Reflection.Emit.MethodBuilder builder, MethodMember implementedMethod) : this(declaration, semantics, attributes, context)
		{
			this.methodBuilder = builder;
			this.ImplementedMethod = implementedMethod;
		}

		public System.Reflection.Emit.MethodBuilder Builder
		{
			get
			{
				MethodBuilder builder = methodBuilder;
				return builder;
			}
		}

		public ClrType ReflectedMethod
		{
			get
			{
				ClrType baseMethodInfo = BaseMethodInfo;
				return baseMethodInfo;
			}
		}

		/// <summary>
		/// Returns false when no interface member matches, when a generic match meets a non-generic
		/// explicit implementation, or when no builder results; the other reported errors do not
		/// stop emission.
		/// </summary>
		public bool TryEmitOverride(OutputWriter writer, string name)
		{
			MethodResolver resolver = writer.Resolver;
			bool isOptional = false;
			MethodMember conflicting;
			System.String[] args;
			bool result;
			// Without a resolver nothing is looked up, conflicting is set to null, and
			// ResolvedMethod keeps its current value.
			if (resolver != null)
			{
				ResolvedMethod = resolver.FindMethod(Context.ParameterTypes, Declaration.InterfaceType, this, out conflicting, ref isOptional);
				// When the declaration names an interface type, finding no match is fatal and the
				// method is not emitted.
				if (Declaration.InterfaceType != null)
				{
					if (ResolvedMethod == null)
					{
						if (Declaration is InputBuffer)
						{
							ErrorReporter reporter = writer.Compiler.Report;
							int code = 550;
							Context location = Context.ReturnType;
							System.String message = Messages.GetCode(116901);
							args = new System.String[3];
							args[0] = Context.GetDescription();
							args[1] = NodeHelpers.TypeNameOf(Declaration.InterfaceType);
							// Keeps the text from the last '.' onward, dot included; for "A.B.C"
							// this gives ".C".
							args[2] = Declaration.GetDescription().Substring(Declaration.GetDescription().LastIndexOf('.'));
							reporter.Error(code, location, message, args);
						}
						else
						{
							writer.Compiler.Report.Error(539, Context.ReturnType, Messages.GetCode(117020), NodeHelpers.TypeNameOf(Declaration.InterfaceType), Declaration.ShortName);
						}
						return false;
					}
					if (ResolvedMethod.IsGeneric && !Context.IsGeneric)
					{
						writer.Compiler.Report.AddRelatedSymbol(ResolvedMethod);
						writer.Compiler.Report.Error(683, Context.ReturnType, Messages.GetCode(117166), Declaration.GetDescription(), NodeHelpers.NameOf(ResolvedMethod));
						return false;
					}
				}
				else if (ResolvedMethod != null)
				{
					// A non-generic declaration that resolves to a generic method is reported, but
					// emission goes on.
					if (!Context.IsGeneric)
					{
						if (ResolvedMethod.IsGeneric)
						{
							writer.Compiler.Report.AddRelatedSymbol(ResolvedMethod);
							writer.Compiler.Report.Error(470, Context.ReturnType, Messages.GetCode(117338), Context.GetDescription(), NodeHelpers.NameOf(ResolvedMethod));
						}
					}
					else if (ResolvedMethod.ContainingType.IsInterface)
					{
						if (!ResolvedMethod.IsGeneric)
						{
							writer.Compiler.Report.AddRelatedSymbol(ResolvedMethod);
							ErrorReporter reporter = writer.Compiler.Report;
							int code = 686;
							Context location = Context.ReturnType;
							System.String message = Messages.GetCode(117447);
							args = new System.String[3];
							args[0] = Context.GetDescription();
							args[1] = NodeHelpers.NameOf(ResolvedMethod);
							args[2] = writer.GetDescription();
							reporter.Error(code, location, message, args);
						}
						else
						{
							// Only an accessor with custom access can be non-public; every other
							// case counts as public.
							InputBuffer.Accessor accessor = Context as InputBuffer.Accessor;
							bool isPublic;
							if (accessor != null && accessor.HasCustomAccess)
							{
								isPublic = (accessor.Modifiers & EntryKey.PUBLIC) != 0;
							}
							else
							{
								isPublic = true;
							}
							if (!isPublic)
							{
								writer.Compiler.Report.AddRelatedSymbol(ResolvedMethod);
								writer.Compiler.Report.Error(277, Context.ReturnType, Messages.GetCode(117671), Context.GetDescription(), ResolvedMethod.GetDescription());
							}
						}
					}
				}
			}
			else
			{
				conflicting = null;
			}
			// Drops the match in the cases below, and the method is then emitted as a plain new
			// method with no override or implementation.
			if (ResolvedMethod != null)
			{
				if (Declaration.IsExplicitImplementation)
				{
					if (Context.DeclaringType.HasParams && !ResolvedMethod.Owner.HasParams)
					{
						writer.Compiler.Report.AddRelatedSymbol(ResolvedMethod);
						writer.Compiler.Report.Error(466, Context.ReturnType, Messages.GetCode(117821), Context.GetDescription());
					}
					if (conflicting != null)
					{
						writer.Compiler.Report.AddRelatedSymbol(conflicting);
						writer.Compiler.Report.AddRelatedSymbol(ResolvedMethod);
						writer.Compiler.Report.Warning(473, 2, Context.ReturnType, Messages.GetCode(117985), Context.GetDescription());
					}
				}
				else if (ResolvedMethod.ContainingType.IsInterface)
				{
					if ((Attributes & System.Reflection.MethodAttributes.MemberAccessMask) == System.Reflection.MethodAttributes.Public)
					{
						// A match flagged optional is kept only when its interface appears in
						// writer.Interfaces.
						if (isOptional && (writer.Interfaces == null || System.Array.IndexOf<ClrType>(writer.Interfaces, ResolvedMethod.ContainingType) < 0))
						{
							ResolvedMethod = null;
						}
					}
					else
					{
						ResolvedMethod = null;
					}
				}
				else
				{
					// A match on a class is kept only when this method is not private and is
					// marked override.
					if ((Attributes & System.Reflection.MethodAttributes.MemberAccessMask) == System.Reflection.MethodAttributes.Private)
					{
						ResolvedMethod = null;
					}
					else if ((Semantics & EntryKey.OVERRIDE) == 0)
					{
						ResolvedMethod = null;
					}
				}
				// A static method never keeps a match.
				if ((Semantics & EntryKey.STATIC) != 0)
				{
					ResolvedMethod = null;
				}
			}
			if (ResolvedMethod != null)
			{
				// VtableLayoutMask has the same bit as NewSlot, so an interface implementation
				// without override gets a fresh vtable slot.
				if ((Semantics & EntryKey.OVERRIDE) == 0 && ResolvedMethod.ContainingType.IsInterface)
				{
					Attributes |= System.Reflection.MethodAttributes.VtableLayoutMask;
				}
				Attributes |= System.Reflection.MethodAttributes.Virtual | System.Reflection.MethodAttributes.HideBySig;
				// With no abstract, virtual or override flag, the method is virtual only for
				// dispatch and is sealed against further overriding.
				if ((Semantics & (EntryKey.ABSTRACT | EntryKey.VIRTUAL | EntryKey.OVERRIDE)) == 0)
				{
					Attributes |= System.Reflection.MethodAttributes.Final;
				}
				// A second resolver call, this time recording the implementation; it overwrites
				// conflicting and isOptional.
				resolver.ImplementMethod(Context.ParameterTypes, Declaration.InterfaceType, this, Declaration.IsExplicitImplementation, out conflicting, ref isOptional);
				// An override of a generic class method takes the name of the base definition
				// instead of the name passed in.
				if (!ResolvedMethod.ContainingType.IsInterface && !Declaration.IsExplicitImplementation && ResolvedMethod.IsGeneric)
				{
					name = ResolvedMethod.Definition.Name;
				}
			}
			// Runs whether or not a match survived; the parameter types come from
			// Context.DeclaringType.
			DefineBuilder(writer, name, Context.DeclaringType);
			if (methodBuilder == null)
			{
				result = false;
			}
			else
			{
				BaseMethodInfo = writer.CurrentType;
				// An explicit implementation is bound to its interface method through a MethodImpl
				// entry, not by name.
				if (ResolvedMethod != null && Declaration.IsExplicitImplementation)
				{
					writer.TypeBuilder.DefineMethodOverride(methodBuilder, (System.Reflection.MethodInfo) ResolvedMethod.ResolveMethod());
				}
				result = true;
			}
			return result;
		}

		/// <summary>
		/// The return type comes from Context.Attributes and the parameter types from the given
		/// mapper.
		/// </summary>
		private void DefineBuilder(OutputWriter writer, string name, CharMapper parameters)
		{
			System.Type returnType = Context.Attributes.ResolveType();
			System.Type[] parameterTypes = parameters.ResolveTypes();
			if (methodBuilder == null)
			{
				methodBuilder = writer.TypeBuilder.DefineMethod(name, Attributes, Context.CallingConvention, returnType, parameterTypes);
			}
			else
			{
				methodBuilder.SetParameters(parameterTypes);
				methodBuilder.SetReturnType(returnType);
				// MethodBuilder has no public setter for its attributes, so a non-public field,
				// found by a name taken from Messages, is written by reflection. Any failure is
				// reported as unsupported rather than thrown.
				if (methodBuilder.Attributes != Attributes)
				{
					try
					{
						if (attributesField == null)
						{
							attributesField = typeof(System.Reflection.Emit.MethodBuilder).GetField(Messages.GetCode(118251), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
						}
						attributesField.SetValue(methodBuilder, Attributes);
					}
					catch
					{
						writer.Compiler.Report.ReportUnsupported(Context.ReturnType, Messages.GetCode(118262));
					}
				}
			}
		}

		/// <summary>
		/// Applies the declaring type's attributes to Builder before the body. If there is no body
		/// or it fails to resolve, no IL is written and symbolDocument stays null.
		/// </summary>
		public void EmitBody(OutputWriter writer)
		{
			AttributeRequest request = Context;
			Context.DeclaringType.ApplyAttributes(request, Builder);
			CallSiteInfo body = Context.Name;
			if (body != null)
			{
				EmitInvocation invocation = new EmitInvocation(request, (InvocationTarget) body, Context.Attributes);
				if (body.Resolve(null, invocation, Context))
				{
					symbolDocument = Declaration.Parent.CreateSymbolDocument();
					ILGeneratorContext ilContext = Context.EmitBody(Builder.GetILGenerator(), symbolDocument);
					body.EmitBody(ilContext);
				}
			}
		}

		/// <summary>
		/// Does nothing for methods whose body was never emitted; otherwise it gives the builder's
		/// metadata token to the symbol document.
		/// </summary>
		public void ExportToken(ArchiveFile file)
		{
			if (symbolDocument == null)
			{
				return;
			}
			System.Reflection.Emit.MethodToken token = methodBuilder.GetToken();
			int tokenValue = token.Token;
			symbolDocument.DefineMethod(file, tokenValue);
		}
	}
}
