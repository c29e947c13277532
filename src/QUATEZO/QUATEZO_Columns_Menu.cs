/*
 * Extension methods that keep the "IDS_ColumnShow" submenu of a context menu in step with grid
 * columns, and remove items by key.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.Windows;
using ZwSoft.ZwCAD.ApplicationServices;
using System.Windows.Forms;
using System;
using System.Collections.Generic;

namespace QUATEZO
{
	public static class QUATEZO_Columns_Menu
	{
		public static void Add(this ContextMenuStrip menu, ToolStripButton button, DataGridViewColumn column)
		{
			// The header text names the button, and a column with an empty header falls back to
			// its Name.
			string name = column.HeaderText;

			if (name == "")
				name = column.Name;

			button.Text = name;
			button.Name = name;

			// The menu must hold an item under this key that is a ToolStripMenuItem, or this line
			// or the next one throws.
			ToolStripMenuItem show = (ToolStripMenuItem)menu.Items["IDS_ColumnShow"];

			// Duplicate names are skipped, so two columns with the same header get only one
			// button.
			if (show.DropDownItems.ContainsKey(button.Name)) return;
			show.DropDownItems.Add(button);
		}

		public static void Remove(this ContextMenuStrip menu, ToolStripButton button)
		{
			ToolStripMenuItem show = (ToolStripMenuItem)menu.Items["IDS_ColumnShow"];

			if (show.DropDownItems.ContainsKey(button.Name))
				show.DropDownItems.Remove(button);
		}

		/// <summary>
		/// Only top-level items are searched, not the entries of the column submenu.
		/// </summary>
		public static bool Contains(this ContextMenuStrip menu, string button)
		{
			if (menu.Items.IndexOfKey(button) < 0) return false;
			return true;
		}

		public static void Remove(this ContextMenuStrip menu, string button)
		{
			if (menu.Contains(button))
				menu.Items.RemoveByKey(button);
		}


	}
}
