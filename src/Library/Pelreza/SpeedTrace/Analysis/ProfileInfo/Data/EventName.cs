/*
 * Plain record of the parts of a traced event's name, all public strings that start null.
 */
namespace Pelreza.SpeedTrace.Analysis.ProfileInfo.Data
{
    public class EventName
    {
        public string Namespace;
        public string ClassName;
        public string MethodName;
        public string Signature;
        public string Text;
        public string Module;
    }
}
