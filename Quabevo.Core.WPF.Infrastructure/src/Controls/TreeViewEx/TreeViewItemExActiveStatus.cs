namespace Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx
{
    /// <summary>
    /// How a TreeViewItemEx shows that it is the active node.
    /// </summary>
    public enum TreeViewItemExActiveStatus
    {
        /// <summary>Not marked.</summary>
        None,
        /// <summary>Marked in full.</summary>
        Full,
        /// <summary>The node's screen is open and active.</summary>
        Active,
        /// <summary>The node's screen is open but not active.</summary>
        Inactive
    }
}
