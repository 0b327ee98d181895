/*
 * Plain record of a traced function's name parts, display text and module, held as mutable string
 * fields.
 */
namespace Pelreza.SpeedTrace.Analysis.ProfileInfo.Data
{
    public class EventName
    {
        #region Public Fields 
        public string Namespace;
        public string ClassName;
        public string MethodName;
        public string Signature; 
        public string Text;
        public string Module;
        #endregion 
    }
}
