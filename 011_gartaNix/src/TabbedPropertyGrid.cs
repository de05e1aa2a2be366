/*
 * Lets the Tab key move a PropertyGrid's selection to the next visible item while the mouse
 * pointer is over the grid. SetParent must be called with the hosting form. It turns on key
 * preview and hooks the form's KeyDown. The handler flattens the grid's item tree with FindItems
 * and selects the item after the current one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace gartaNix
{
	public class TabbedPropertyGrid : PropertyGrid
	{
		private IContainer components;

		public TabbedPropertyGrid()
		{
		}

		public void SetParent(Form form)
		{
			if (form == null)
			{
				throw new ArgumentNullException("form");
			}

			// Without key preview the form's KeyDown would not fire while a child control such as
			// the grid has focus.
			form.KeyPreview = true;
			form.KeyDown += Form_KeyDown;
		}

		private void Form_KeyDown(object? sender, KeyEventArgs e)
		{
			// Focus does not matter here, only where the pointer is.
			if (RectangleToScreen(ClientRectangle).Contains(Cursor.Position) == false) return;

			if (e.KeyCode != Keys.Tab) return;

			e.Handled = true;
			e.SuppressKeyPress = true;

			GridItem? selectedItem = SelectedGridItem;

			if (selectedItem == null) return;

			GridItem root = selectedItem;

			// Climbs to the root so every category is searched, not just the selected item's own
			// branch.
			while (root.GridItemType != GridItemType.Root)
			{
				root = root.Parent;
			}

			List<GridItem> gridItems = new List<GridItem>();

			// Recursively find grid items
			FindItems(root, gridItems);

			// A selection missing from the list gives -1, so the first item gets picked; on the
			// last item nothing changes.
			int index = gridItems.IndexOf(selectedItem);
			index++;
			if (index >= gridItems.Count) return;
			SelectedGridItem = gridItems[index];
		}

		/// <summary>
		/// Builds the list in display order: root and categories add only their children,
		/// properties add themselves and, when expanded, their children, and array values add
		/// nothing.
		/// </summary>
		private void FindItems(GridItem item,
								List<GridItem> gridItems)
		{
			GridItemType type = item.GridItemType;
			switch (type)
			{
				case GridItemType.Category:
				case GridItemType.Root:
				{
					foreach (GridItem child in item.GridItems)
					{
						FindItems(child, gridItems);
					}
					break;
				}
				case GridItemType.Property:
				{
					gridItems.Add(item);
					if (item.Expanded)
					{
						foreach (GridItem child in item.GridItems)
						{
							FindItems(child, gridItems);
						}
					}
					break;
				}
				case GridItemType.ArrayValue:
				{
					break;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if ((disposing) && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			base.AutoScaleMode = AutoScaleMode.Font;
		}
	}
}
