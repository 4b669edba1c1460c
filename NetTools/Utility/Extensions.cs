/*
 * Adds an item to a tree node's context menu, creating the menu on first use, so repeated calls
 * add items in call order.
 */
using System;
using System.Windows.Forms;

namespace NetTools.Utility.Extensions
{
    public static class TreeNodeExtensions
    {
        public static void AddContextMenuItem(this TreeNode node, string text, Action action)
        {
            if (node.ContextMenuStrip == null)
            {
                node.ContextMenuStrip = new ContextMenuStrip();
            }

            node.ContextMenuStrip.Items.Add(text, null, (sender, e) => action());
        }
    }
}
