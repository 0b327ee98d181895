/*
 * Forwards debug-symbol events (documents, scopes, locals, variables, constants, exception-block
 * boundaries, labels) to the static Writer target, and does nothing when Writer is null. Calls
 * that record a position read the current IL offset from an ILGenerator through a non-public
 * static method. That method is found by reflection and bound to a delegate on first use. A second
 * bound delegate reads a Guid from a ModuleBuilder. Writer is shared static state: assign it
 * before emitting, and after Reset the forwarding calls are skipped, so OpenScope returns -1 and
 * DefineDocument returns null.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Metadata
{
	internal static class SymbolWriterBridge
	{
		private delegate int GetILOffsetDelegate(ILGenerator ig);

		private delegate Guid GetModuleGuidDelegate(ModuleBuilder mb);

		private static GetILOffsetDelegate getILOffset;

		private static GetModuleGuidDelegate getModuleGuid;

		public static ISymbolWriterTarget Writer;

		/// <summary>
		/// Binds both delegates in one pass, so the first use of either accessor costs two
		/// reflection lookups. A missing method raises MissingMethodException carrying its name.
		/// Because the offset delegate is assigned before the Guid lookup runs, it stays bound if
		/// that second lookup fails.
		/// </summary>
		private static void EnsureDelegates()
		{
			string offsetMethodName = Messages.GetCode(187373);
			MethodInfo method = typeof(ILGenerator).GetMethod(offsetMethodName, BindingFlags.Static | BindingFlags.NonPublic);
			if (method == null)
			{
				throw new MissingMethodException(offsetMethodName);
			}
			// CreateDelegate throws ArgumentException if the reflected method's signature does not
			// match the delegate type.
			getILOffset = (GetILOffsetDelegate)Delegate.CreateDelegate(typeof(GetILOffsetDelegate), method);
			string guidMethodName = Messages.GetCode(187416);
			method = typeof(ModuleBuilder).GetMethod(guidMethodName, BindingFlags.Static | BindingFlags.NonPublic);
			if (method == null)
			{
				throw new MissingMethodException(guidMethodName);
			}
			getModuleGuid = (GetModuleGuidDelegate)Delegate.CreateDelegate(typeof(GetModuleGuidDelegate), method);
		}

		/// <summary>
		/// Checks only the offset delegate, so EnsureDelegates runs again on later calls for as
		/// long as that delegate stays null.
		/// </summary>
		private static int GetILOffset(ILGenerator generator)
		{
			if (getILOffset == null)
			{
				EnsureDelegates();
			}
			return getILOffset(generator);
		}

		/// <summary>
		/// Unlike the other public members, this does not depend on Writer and works even when no
		/// writer is set.
		/// </summary>
		public static Guid GetModuleGuid(ModuleBuilder module)
		{
			if (getModuleGuid == null)
			{
				EnsureDelegates();
			}
			return getModuleGuid(module);
		}

		public static bool IsAvailable
		{
			get
			{
				if (Writer == null)
				{
					return false;
				}
				return true;
			}
		}

		public static void SetLocalName(string name, LocalBuilder local)
		{
			if (Writer != null)
			{
				Writer.SetLocalName(local.LocalIndex, name);
			}
		}

		public static SymbolDocument DefineDocument(DocumentUrl url, DocumentLanguageId language)
		{
			if (Writer != null)
			{
				return Writer.DefineDocument(url, -1, language);
			}
			return null;
		}

		public static void CloseMethod()
		{
			if (Writer != null)
			{
				Writer.CloseMethod();
			}
		}

		/// <summary>
		/// The returned value is what callers pass as the scope argument of DeclareLocal, so
		/// without a writer they receive -1.
		/// </summary>
		public static int OpenScope(ILGenerator generator)
		{
			if (Writer != null)
			{
				// The offset is the generator's position at the moment of the call, so the scope
				// starts wherever emission has reached.
				int num = GetILOffset(generator);
				return Writer.OpenScope(num);
			}
			return -1;
		}

		public static void CloseScope(ILGenerator generator)
		{
			if (Writer != null)
			{
				int num = GetILOffset(generator);
				Writer.CloseScope(num);
			}
		}

		public static void OpenNamespaceScope(int offset)
		{
			if (Writer != null)
			{
				Writer.OpenNamespaceScope(offset);
			}
		}

		public static void DeclareLocal(int scope, LocalBuilder local)
		{
			if (Writer != null)
			{
				Writer.DeclareLocal(scope, local.LocalIndex);
			}
		}

		public static void DeclareLocal(int scope)
		{
			if (Writer != null)
			{
				Writer.DeclareLocal(scope, -1);
			}
		}

		public static void DefineVariable(int index, string name, string signature)
		{
			if (Writer != null)
			{
				Writer.DefineVariable(index, name, signature);
			}
		}

		public static void DefineConstant(int index, string name, string signature)
		{
			if (Writer != null)
			{
				Writer.DefineConstant(index, name, signature);
			}
		}

		public static void SetScopeVariable(int index, string signature)
		{
			if (Writer != null)
			{
				Writer.SetScopeVariable(index, signature);
			}
		}

		public static void DefineVariableRange(int index, int offset, string signature)
		{
			if (Writer != null)
			{
				Writer.DefineVariableRange(index, offset, signature);
			}
		}

		/// <summary>
		/// Like the other Mark methods, this records the generator's current offset. Call it
		/// exactly where the block begins in emission order, because any instructions emitted first
		/// move the recorded offset later.
		/// </summary>
		public static void MarkCatchBlock(ILGeneratorContext context)
		{
			if (Writer != null)
			{
				int num = GetILOffset(context.Generator);
				Writer.MarkCatchBlock(num);
			}
		}

		public static void MarkFilterBlock(ILGeneratorContext context)
		{
			if (Writer != null)
			{
				int num = GetILOffset(context.Generator);
				Writer.MarkFilterBlock(num);
			}
		}

		public static void MarkFaultBlock(ILGeneratorContext context)
		{
			if (Writer != null)
			{
				int num = GetILOffset(context.Generator);
				Writer.MarkFaultBlock(num);
			}
		}

		public static void MarkFinallyBlock(ILGeneratorContext context)
		{
			if (Writer != null)
			{
				int num = GetILOffset(context.Generator);
				Writer.MarkFinallyBlock(num);
			}
		}

		public static void MarkTryBlock(ILGeneratorContext context)
		{
			if (Writer != null)
			{
				int num = GetILOffset(context.Generator);
				Writer.MarkTryBlock(num);
			}
		}

		public static void MarkLabel(ILGeneratorContext context)
		{
			if (Writer != null)
			{
				int num = GetILOffset(context.Generator);
				Writer.MarkLabel(num);
			}
		}

		/// <summary>
		/// Reads the source file and start/end from the diagnostic location, pairs them with the
		/// current IL offset, and always passes false for the last argument.
		/// </summary>
		public static void AddLocalScope(ILGenerator generator, Context diagnosticLocation)
		{
			if (Writer != null)
			{
				FileEntry file = diagnosticLocation.Source.File;
				int num = GetILOffset(generator);
				Writer.AddLocalScope(num, file, diagnosticLocation.Start, diagnosticLocation.End, false);
			}
		}

		/// <summary>
		/// Clears only Writer. The bound reflection delegates stay cached.
		/// </summary>
		public static void Reset()
		{
			Writer = null;
		}
	}
}
