/*
 * Orders ListView items by the text of one subitem column, chosen at construction and defaulting
 * to column 0.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace WinClient.Utilidades
{
    class ListViewItemComparer : IComparer
    {
        private int col;
        public ListViewItemComparer()
        {
            col = 0;
        }
        public ListViewItemComparer(int column)
        {
            col = column;
        }
        public int Compare(Object x, Object y)
        {
            // Compares as text, so "10" sorts before "9"; both arguments must be ListViewItems
            // with a subitem at col, or the cast or index throws.
            return String.Compare(((ListViewItem)x).SubItems[col].Text, ((ListViewItem)y).SubItems[col].Text);
        }
    }
}
