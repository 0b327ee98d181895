using System.Collections;

namespace App.Configuration
{
    /// <summary>
    /// Asks the owner of a filter editor for a value (a function pattern) starting from the given
    /// text; the owner sets resolved when it returns one.
    /// </summary>
    public delegate object ResolveMethodHandler(string pattern, ref bool resolved);

    /// <summary>Refreshes the editor's rows and selects the row that the path (parent, item) leads to.</summary>
    public delegate void PathHandler(ArrayList path);
}
