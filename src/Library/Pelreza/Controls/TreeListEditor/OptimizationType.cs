namespace Pelreza.Controls.TreeListEditor
{
    /// <summary>
    /// How an optimization rule of the tree-list editor (its "Tall" layout) weighs the calls that
    /// its call-stack pattern matches: by a factor, or by a percentage of relief.
    /// </summary>
    public enum OptimizationType
    {
        By_Factor,
        PercentageRelief
    }
}
