using System;
using System.IO;

namespace Pelreza.RuntimeAnalyzer
{
    /// <summary>
    /// A module loaded into the profiled process: its file, where it lies in memory and when it was
    /// loaded (processor ticks), and how much IL its methods hold. A native image (ngen) names the IL
    /// module it was made from (ManagedModule).
    /// </summary>
    public class ModuleInfo
    {
        public string ModulePath { get; set; }

        public long ModuleBaseAddress { get; set; }

        public long ModuleImageSize { get; set; }

        public long LoadTime { get; set; }

        /// <summary>Bytes of IL of the module's methods (0: no managed code).</summary>
        public long SumIlSize { get; set; }

        /// <summary>The module that holds the IL of this one (itself for an IL module).</summary>
        public ModuleInfo ManagedModule { get; set; }

        /// <summary>A precompiled native image of a managed module.</summary>
        public bool IsNativeImage
        {
            get
            {
                string path = ModulePath ?? string.Empty;
                string name = Path.GetFileName(path);
                return name.IndexOf(".ni.", StringComparison.OrdinalIgnoreCase) >= 0
                    || path.IndexOf(@"\NativeImages", StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        /// <summary>A plain native module: no IL of its own and none it was made from.</summary>
        public bool IsWin32 => SumIlSize == 0 && ManagedModule == null;

        public override string ToString() => ModulePath ?? string.Empty;
    }
}
