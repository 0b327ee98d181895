/*
 * Method-building description: calling convention, return and parameter types, attributes,
 * declaring type, spec, generic state, and a body emitter.
 */
using System.Reflection;
using System.Reflection.Emit;

namespace Metadata
{
    public interface IMethodBuilderInfo : AttributeRequest, TypeContext
    {
        CallingConventions CallingConvention
        {
            get;
        }

        Context ReturnType
        {
            get;
        }

        CallingConventionInfo ParameterTypes
        {
            get;
        }

        ClrType Attributes
        {
            get;
        }

        CharMapper DeclaringType
        {
            get;
        }

        MethodMember Spec
        {
            get;
        }

        bool IsGeneric
        {
            get;
        }

        NodeSelection Generator
        {
            get;
        }

        /// <summary>
        /// Name is the only member with a setter.
        /// </summary>
        CallSiteInfo Name
        {
            get;
            set;
        }

        /// <summary>
        /// Writes the method body into the given ILGenerator, tied to a symbol document, and
        /// returns a generation context.
        /// </summary>
        ILGeneratorContext EmitBody(ILGenerator il, SymbolDocument document);
    }
}
