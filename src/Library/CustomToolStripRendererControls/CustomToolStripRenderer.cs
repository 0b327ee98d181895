namespace CustomToolStripRendererControls
{
    /// <summary>
    /// A DrawControl event handler is used if you draw a ToolStripMenuItem.
    /// 
    /// </summary>
    public delegate void DrawControlEventHandler(object sender, System.Drawing.Graphics g, System.Drawing.Rectangle drawRect);
  
    /// <summary>
    /// Lets you choose a renderer from the predefinedrendererlist.
    /// Of course you can use a custom renderer too.
    /// </summary>
    public enum Renderer
    {
        /// <summary>
        /// Members have implicit values starting at zero, so inserting or reordering them changes
        /// the stored numbers of any persisted or compared Renderer value.
        /// </summary>
        ColorDarkness,
        ColorHalloween,
        ColorIce,
        CustomPicture,
        Blood,
        Professional,
        System,
        /// <summary>
        /// ColorBlood is separate from Blood; both names stay as distinct values.
        /// </summary>
        ColorBlood
    }

    /// <summary>
    /// A ToolStripMenuItem can have the following states.
    /// </summary>
    public enum State
    {
        /// <summary>
        /// Lowercase member names are part of the public contract, so renaming them breaks callers
        /// and any string parsing of State.
        /// </summary>
        hot,
        highlight = hot,
        pressed,
        disabled,
        normal,
    }

    /// <summary>
    /// The ToolStripGripHandleType enum defines different styles of dragging markers.
    /// </summary>
    public enum ToolStripGripHandleType
    {
        /// <summary>
        /// Draws dotted lines.
        /// </summary>
        dotted,
        /// <summary>
        /// Draws a single line.
        /// </summary>
        line,
        /// <summary>
        /// Draws two lines.
        /// </summary>
        doubleline,
        /// <summary>
        /// Doesn't draws anything.
        /// </summary>
        none
    }
   
    /// <summary>
    /// The MenuHighlightType enum defines different styles of marking selected menu entries.
    /// </summary>
    public enum MenuHighlightType
    {
        /// <summary>
        /// Highlights menu entries only from column 2 out to the last column (including the texts). Useful for menu's with an second column (ToolStripMenuItem.ImageScaling etc.),
        /// not very useful for a typical top level menu.
        /// </summary>
        WithColumn,
        /// <summary>
        /// Highlights menu entries the complete menu strip entry. Only useful to level 2-x menu entries.
        /// </summary>
        NoColumn
    }

    /// <summary>
    /// None is the first member and so the default value (zero) of an unset field.
    /// </summary>
    public enum MenuHighlightImageEffect
    {
        none,
        /// <summary>
        /// The four shadow directions are distinct members, and no combined direction exists
        /// because this is not a flags enum.
        /// </summary>
        shadowupleft,
        shadowupright,
        shadowdownright,
        shadowdownleft
    }

    /// <summary>
    /// Value whether the menu should popup to the top, bottom left or right
    /// </summary>
    public enum MenuDropDownDirection
    {
        /// <summary>
        /// Top is zero, so an unset MenuDropDownDirection field means the menu pops up upward, not
        /// downward.
        /// </summary>
        top,
        bottom,
        left,
        right
    }

}
