using System.Collections.Generic;
using System.Runtime.InteropServices;
using Pelreza.SpeedTrace.TraceProcessing.SourceManagement;

namespace Pelreza.SpeedTrace.Shared40
{
   /// <summary>
   /// The fixed Guid and the dual interface type let COM clients bind either early, through the
   /// vtable, or late, through IDispatch.
   /// </summary>
   [ComVisible(true), 
   InterfaceType(ComInterfaceType.InterfaceIsDual),
   Guid("32331A10-120D-41ea-A745-E3BDDACCC40D")] 
   public interface IDecompile
   {
      string DecompileByModuleTypeMethodName(string modulePath, int metaDataToken, string typeName, string methodName, string parms, string lang);
      uint   ResolveMetadataToken(string modulePath, int metaDataTokenHint, string typeName, string methodName);

      bool CreateMethodSourceManager3(string modulePath, bool reloadPDB, SourceNotFoundDelegate mgr_PDBNotFound);
      MethodSource GetMethodSourceFromMethodSourceManager3(string modulePath, uint token);
      void ReleaseMethodSourceManager3();
      Dictionary<string, string> GetTargetFrameWorkInfo(IList<string> assemblyList);

      bool CheckUpdate(string context);
   }
}
