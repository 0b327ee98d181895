using System.Windows.Forms;

namespace Pelreza.SpeedTrace.TraceAgent.UserInterfacePro
{
    /// <summary>The assembly browser's member that 029's ReflectionTreeHost calls and 030's form lacks.</summary>
    public partial class ReflectionTreeForm
    {
        /// <summary>Closes the browser before its application domain is unloaded.</summary>
        public void Shutdown()
        {
            if (InvokeRequired)
                Invoke(new MethodInvoker(Close));
            else
                Close();
        }
    }

    /// <summary>Chooses which of an assembly's references the browser loads too.</summary>
    public class AssemblyDependencyDialog : App.DialogForm
    {
        public readonly CheckedListBox checkedListAssemblies;

        public AssemblyDependencyDialog() : base("Referenced Assemblies")
        {
            checkedListAssemblies = AddField("Load these references too:", new CheckedListBox { Height = 140, CheckOnClick = true });
        }

        public void AddAssemblyName(string name)
        {
            checkedListAssemblies.Items.Add(name, true);
        }
    }

    /// <summary>Makes a member's display text usable as a trigger or filter text.</summary>
    public static class NameFormatter
    {
        /// <summary>Drops the characters an identifier can't hold: generic arity marks and control characters.</summary>
        public static string CleanUndefinedIdChars(string text)
        {
            if (text == null)
                return null;
            System.Text.StringBuilder result = new System.Text.StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (c != '`' && !char.IsControl(c))
                    result.Append(c);
            }
            return result.ToString();
        }
    }
}
