/*
 * Visits fields, methods and events, passing each call an ILGeneratorContext.
 */
namespace Metadata {
    public interface IMemberVisitor {
        
        void VisitField(ILGeneratorContext context);
        
        void VisitMethod(ILGeneratorContext context);
        
        void VisitEvent(ILGeneratorContext context);
    }
}
