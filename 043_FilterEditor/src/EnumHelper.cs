/*
 * Declares the value sets and contracts shared across the namespace: state, direction, severity,
 * rank, channel and phase enums; delegate signatures for profile-filter entries, filter entries
 * and owner drawing; an interface for a column-sizing tree view; and an internal on/off switch. It
 * holds no logic, state or required call order.
 */
using System;
using System.Drawing;

namespace FilterEditor
{
    public enum ItemState
    {
        Idle = 0,
        Pending = 1,
        Queued = 2,
        Running = 3,
        Paused = 4,
        Stopped = 5,
        Failed = 6,
        Completed = 7,
    }

    public enum CompassDirection
    {
        North = 0,
        NorthEast = 1,
        East = 2,
        SouthEast = 3,
        South = 4,
        SouthWest = 5,
        West = 6,
        NorthWest = 7,
    }

    public enum SeverityLevel
    {
        Low = 0,
        Medium = 1,
        High = 2,
        Critical = 3,
    }

    public enum ToggleState
    {
        Off = 0,
        On = 1,
    }

    /// <summary>
    /// Ascending is 1 and Descending is -1, so default(SortOrder), which is 0, matches neither
    /// member.
    /// </summary>
    public enum SortOrder
    {
        Ascending = 1,
        Descending = -1,
    }

    public enum Rank
    {
        Lowest = 0,
        Low = 1,
        Medium = 2,
        High = 3,
        Highest = 4,
    }

    public enum ReleaseChannel
    {
        Nightly = 0,
        Beta = 1,
        Candidate = 2,
        Stable = 3,
    }

    public delegate void ProfileFilterHandler(Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry info);
    public delegate void FilterEntryHandler(Pelreza.SpeedTrace.TraceProcessing.FilterEntry info);
    /// <summary>
    /// Handlers receive the Graphics to paint with and the Rectangle bounding the item being drawn.
    /// </summary>
    public delegate void DrawItemHandler(object sender, Graphics g, Rectangle drawRect);

    /// <summary>
    /// With Flags, ReadWrite (3) equals Read | Write (1 | 2), and None (0) is the empty
    /// combination.
    /// </summary>
    [Flags]
    public enum AccessModes
    {
        None = 0,
        Read = 1,
        Write = 2,
        ReadWrite = 3,
    }

    public enum Phase
    {
        Initialize = 0,
        Load = 1,
        Process = 2,
        Finish = 3
    }

    public interface IColumnSizingView
    {
        void Reset();
        void RefreshNode(object node);
        void HandleSelectionChanged(object sender, EventArgs e);
        void ShowStatus(double progress, string message);
        bool HasColumn(string columnName);
        void RemoveColumn(string columnName);
        /// <summary>
        /// Implementers must accept a policy type from the Infralution VirtualTree library.
        /// </summary>
        void SetAutoSizePolicy(Infralution.Controls.VirtualTree.ColumnAutoSizePolicy policy);
    }

    /// <summary>
    /// Internal, so only code in this assembly can implement it or read IsActive.
    /// </summary>
    internal interface ISwitchable
    {
        bool IsActive
        {
            get;
            set;
        }
    }
}
