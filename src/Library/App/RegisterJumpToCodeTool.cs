using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App
{
    /// <summary>
    /// Registers the studio as the jump-to-code tool of an IDE package: the studio's executable
    /// under the product's registry key, in a subkey named after the package.
    /// </summary>
    public class RegisterJumpToCodeTool
    {
        public RegisterJumpToCodeTool(Form owner, string registryPath, string packageId)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(registryPath + @"\JumpToCode\" + packageId))
                {
                    if (key != null)
                        key.SetValue("", Application.ExecutablePath);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
