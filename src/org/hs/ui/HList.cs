/*
 * Draws a scrollable list of HListModel rows, each drawn by an HListItemRenderer. Each row's pixel
 * height is cached in rowHeights, and their sum is kept in virtualSize. Model notifications only
 * record a pending change kind with a row range and then invalidate. The next Render applies that
 * change in UpdateVirtualSize and then draws only the rows near the visible area. A touch finds
 * the row under it by walking the cached heights, schedules the old and new selected rows for
 * height recalculation and raises RowSelectionChanged. A single tap then raises RowClicked with
 * that row. AbstractHListModel supplies the listener list and notification helpers for models.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics.Contracts;
using System.Runtime.CompilerServices;


using System.Windows.Forms;

using StedySoft.SenseSDK.DrawingCE;

using org.hs.ui.gesture;
using org.hs.ui.physics;

namespace org.hs.ui
{
    /// <summary>
    /// The HList.
    /// </summary>
    public class HList : ScrollableControl, HListModelListener
	{

        /// <summary>
        /// Shared by every HList; each constructor sets it to dashed, and it draws the separator
        /// above each row except the first.
        /// </summary>
        private static Pen dashedPen = new Pen(SenseColors.Panel_Small);
        private static Insets insets = new Insets(0, 0, 0, 0);

		/// <summary>
		/// Only one pending change is held at a time; a second notification before the next Render
		/// turns it into a full recompute, so neither change is lost.
		/// </summary>
		private enum ChangeType
		{
            INSERTED,
            DELETED,
            MODIFIED,
            /// <summary>
            /// Rebuilds every row height from the model. It is also chosen when a second change
            /// arrives before Render, or when the width changes.
            /// </summary>
            ALL_DATA_CHANGED,
            /// <summary>
            /// Set once UpdateVirtualSize has applied a change; only in this state does a touch
            /// schedule the selection's rows as MODIFIED.
            /// </summary>
            NO_CHANGE
		}

 		public delegate void OnRowClickedDelegate(HList owner, int row);
		private OnRowClickedDelegate rowClickedHandlers;
		/// <summary>
		/// Handlers are added and removed under a lock on this instance through the Synchronized
		/// attribute.
		/// </summary>
		public event OnRowClickedDelegate RowClicked
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { rowClickedHandlers += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { rowClickedHandlers -= value; }
		}

		public delegate void OnRowSelectionChangedDelegate(HList owner, int row);
        private OnRowSelectionChangedDelegate rowSelectionChangedHandlers;
		public event OnRowSelectionChangedDelegate RowSelectionChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { rowSelectionChangedHandlers += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { rowSelectionChangedHandlers -= value; }
		}


		private Size virtualSize;
		/// <summary>
		/// Starts as a full rebuild, so the first Render computes every height.
		/// </summary>
		private ChangeType changeType = ChangeType.ALL_DATA_CHANGED;
		/// <summary>
		/// Inclusive row range of the pending change, with -1 meaning none; for example,
		/// RowsInserted(5, 3) gives rows 5 to 7.
		/// </summary>
		private int changeStartRow;
		private int changeEndRow;
		/// <summary>
		/// rowHeights[i] is row i's height as of the last UpdateVirtualSize. Drawing and
		/// hit-testing use this list, not the model's row count.
		/// </summary>
		private List<int> rowHeights = new List<int>();

		private HListItemRenderer renderer;
		public HListItemRenderer Renderer
		{
			get
			{
				return renderer;
			}
			set
			{
				// A new renderer can change every height, so a full rebuild is scheduled.
				renderer = value;
				changeType = ChangeType.ALL_DATA_CHANGED;
				Invalidate();
			}
		}

		private HListModel model;
		public HListModel Model
		{
			get
			{
				return model;
			}
			set
			{
				// The old model stops notifying this list before the new one is attached; a
				// rebuild is scheduled only for a non-null model.
				if (model != null)
					model.RemoveListener(this);
				model = value;
				if (model != null)
				{
					model.AddListener(this);
					changeType = ChangeType.ALL_DATA_CHANGED;
					Invalidate();
				}
			}
		}

		// display state
		private int currentlyDisplayedRowMin = -1;
		/// <summary>
		/// Render sets these to the first and last row drawn, or -1 when no row is drawn.
		/// </summary>
		private int currentlyDisplayedRowMax = -1;

		public HList()
		{
			// initialize change sets to invalidate display later
			this.changeType = ChangeType.ALL_DATA_CHANGED;

			this.virtualSize = new Size(0, 0);

	    	dashedPen.DashStyle = DashStyle.Dash;
			BgColor = Color.FromArgb(239, 235, 239);
			ScrollbarColor = Color.Black;

			// MouseDown sets selectedRow first, and the tap handler then reports that same row.
			mouseGestureRecognizer.SingleTap += mouseGestureRecognizer_Tap;
			MouseDown += HList_MouseDown;
		}

		/// <summary>
		/// Heights are computed for virtualSize.Width and the current selection, because renderer
		/// heights can depend on both. Each branch keeps virtualSize.Height equal to the sum of
		/// rowHeights.
		/// </summary>
		private void UpdateVirtualSize(Graphics g)
		{
			// A start row of -1 means there is no range to apply, except for a full rebuild, which
			// does not use a range; the change is then done with.
			if (changeType == ChangeType.NO_CHANGE || (changeStartRow == -1 && changeType != ChangeType.ALL_DATA_CHANGED))
			{
				changeType = ChangeType.NO_CHANGE;
				return;
			}

			int renderWidth = virtualSize.Width;
			switch (changeType)
			{
				case ChangeType.ALL_DATA_CHANGED:
					rowHeights.Clear();
					int totalHeight = 0;
					for (int row = 0; row < Model.GetRowCount(); row++)
					{
						int height = Renderer.CalculateItemHeight(this, g, row, Model.GetRowObject(row),
																  (row == selectedRow), renderWidth);
						totalHeight += height;
						rowHeights.Add(height);
					}

					virtualSize.Height = totalHeight;
					break;

				case ChangeType.INSERTED:
					int addHeight = 0;
					for (int row = changeStartRow; row <= changeEndRow; row++)
					{
						int height = Renderer.CalculateItemHeight(this, g, row, Model.GetRowObject(row),
																  (row == selectedRow), renderWidth);
						addHeight += height;
						// Inserting at the row index shifts the later heights down, matching the
						// model's new row indices.
						rowHeights.Insert(row, height);
					}

					virtualSize.Height += addHeight;
					break;

				case ChangeType.DELETED:
					int deleteHeight = 0;
					for (int row = changeStartRow; row <= changeEndRow; row++)
					{
						deleteHeight += rowHeights[row];
					}
					// The heights are summed before removal because RemoveRange discards them; for
					// rows 2 to 4 with heights 30, 40 and 50, three entries go and the height
					// drops by 120.
					rowHeights.RemoveRange(changeStartRow, changeEndRow - changeStartRow + 1);

					virtualSize.Height -= deleteHeight;
					break;

				case ChangeType.MODIFIED:
					int previousAggregateHeight = 0;
					for (int row = changeStartRow; row <= changeEndRow; row++)
					{
						previousAggregateHeight += rowHeights[row];
					}

					int newAggregateHeight = 0;
					for (int row = changeStartRow; row <= changeEndRow; row++)
					{
						int height = Renderer.CalculateItemHeight(this, g, row, Model.GetRowObject(row),
																  (row == selectedRow), renderWidth);
						newAggregateHeight += height;
						rowHeights[row] = height;
					}
					// Only the difference is applied; for old heights 40 and 40 and new heights 60
					// and 40, the height grows by 20.
					virtualSize.Height += (newAggregateHeight - previousAggregateHeight);
					break;

				case ChangeType.NO_CHANGE:
					break;
			}

			// The range is cleared so the same change is not applied twice.
			changeStartRow = -1;
			changeEndRow = -1;
			changeType = ChangeType.NO_CHANGE;
		}


	    private int selectedRow = -1;
	    public int SelectedRow
	    {
	        get { return selectedRow; }
	    }

        public override void Render(Graphics g, Rectangle renderRect)
		{
    		Cursor.Current = Cursors.WaitCursor;
			// Heights depend on the width, so any width change forces a full rebuild.
			if (virtualSize.Width != renderRect.Width)
			{
				virtualSize.Width = renderRect.Width;
				changeType = ChangeType.ALL_DATA_CHANGED;
			}
			UpdateVirtualSize(g);
    		Cursor.Current = Cursors.Default;

			using (Brush bgBrush = new SolidBrush(BgColor))
			{
				// This brush also uses BgColor, so a selected row gets the same background; only
				// the isSelected flag passed to the renderer differs.
				using (Brush hilitBrush = new SolidBrush(BgColor))
				{
					// Rows up to 100 pixels outside the view are drawn too; for renderRect.Y of
					// 500 and height of 300, every row overlapping y 400 to 900 is drawn.
					const int CULL_CUTOFF_PIXELS = 100;
					int minDisplayY = renderRect.Y - CULL_CUTOFF_PIXELS;
					int maxDisplayY = renderRect.Y + renderRect.Height + CULL_CUTOFF_PIXELS;

					int y = 0;
					currentlyDisplayedRowMin = -1;
					currentlyDisplayedRowMax = -1;
					for (int row = 0; row < rowHeights.Count; row++)
					{
						// cull elements if offscreen
						if (y + rowHeights[row] < minDisplayY)
						{
							// Skipped rows still advance y, so the rows after them keep their
							// positions.
							y += rowHeights[row];
							continue;
						}
						else if (y > maxDisplayY)
						{
							// Rows lie in increasing y, so once one starts past the cutoff, no
							// later row can be visible.
							break;
						}

						if (currentlyDisplayedRowMin == -1)
							currentlyDisplayedRowMin = row;
						currentlyDisplayedRowMax = row;

						int newX;
						int x = renderRect.X;
						// Converts the row's list position into the render area's coordinates,
						// plus one pixel; the fill, the item and the separator all use this value.
						int itemY = y - renderRect.Y + 1;
						int width = renderRect.Width;
						int height = rowHeights[row];

						Brush brush = (row == selectedRow) ? hilitBrush : bgBrush;
						{
							// clear the display in this component area
							g.FillRectangle(brush,
											x, itemY, width, height);

							Renderer.DrawItem(this, g, row, Model.GetRowObject(row), (row == selectedRow),
											  x, itemY, width, out newX);
						}

						if (row != 0)
						{
							g.DrawLine(dashedPen,
									   x, itemY,
									   x + renderRect.Width, itemY);
						}
						y += rowHeights[row];
					}
				}
			}
		}

        #region Events

		/// <summary>
		/// The touch Y plus the visible rectangle's Y gives a position in list coordinates, which
		/// is then matched against the cached row heights.
		/// </summary>
		void HList_MouseDown(object sender, MouseEventArgs e)
		{
			// A previous selection that is no longer a row (the list got shorter) counts as none.
			int oldRow = selectedRow < rowHeights.Count ? selectedRow : -1;

			selectedRow = -1;
			int hilitRow = -1;
			int accY = 0;
			int touchY = e.Y + GetVisibleRectangle().Y;
			for (int i = 0; i < rowHeights.Count; i++)
			{
				// Both bounds are inclusive, so a touch exactly on a border picks the upper row,
				// and a touch below the last row leaves selectedRow at -1.
				if (accY <= touchY && accY + rowHeights[i] >= touchY)
				{
					hilitRow = i;
					selectedRow = i;
					break;
				}

				accY += rowHeights[i];
			}


			// The selection's rows are scheduled only when nothing is pending; otherwise the
			// pending change is left as it is.
			if (changeType == ChangeType.NO_CHANGE)
			{
				changeType = ChangeType.MODIFIED;
				// Both the previously selected row and the new one are recomputed, because heights
				// depend on the selection; a -1 (no row) is left out of the range.
				changeStartRow = (oldRow == -1 || (hilitRow != -1 && hilitRow < oldRow)) ? hilitRow : oldRow;
				changeEndRow = (oldRow >= hilitRow) ? oldRow : hilitRow;

				Invalidate();
			}

			// Raised on every touch-down, even when the selection is unchanged, with -1 when the
			// touch misses every row.
			if (rowSelectionChangedHandlers != null)
			{
				rowSelectionChangedHandlers(this, selectedRow);
			}
		}

		private void mouseGestureRecognizer_Tap(TapEvent e)
		{
			if (rowClickedHandlers != null)
			{
				rowClickedHandlers(this, selectedRow);
			}
			Invalidate();
		}

        #endregion

        #region ScrollableControl implementation

        /// <summary>
        /// Reflects the last UpdateVirtualSize; the height is 0 before the first Render.
        /// </summary>
        public override Size GetVirtualSize()
        {
            return virtualSize;
        }

		public override Insets GetInsets()
		{
			return insets;
		}

        #endregion

        #region HListModelListener implementation

        public void DataChanged()
        {
    		lock (this)
    		{
				// Replaces any pending change and scrolls back to the top.
				changeType = ChangeType.ALL_DATA_CHANGED;
    			changeStartRow = -1;
    			changeEndRow = -1;
    		}

			Scroll(0, 0);

            Invalidate();
        }

        public void RowsInserted(int position, int count)
        {
    		lock (this)
    		{
				// A second range cannot be merged with one that is already pending, so the change
				// escalates to a full rebuild.
				changeType = changeType == ChangeType.NO_CHANGE ? ChangeType.INSERTED : ChangeType.ALL_DATA_CHANGED;
    			changeStartRow = position;
    			changeEndRow = position + count - 1;
    		}

			Invalidate();
        }

        public void RowsDeleted(int position, int count)
        {
    		lock (this)
    		{
				changeType = changeType == ChangeType.NO_CHANGE ? ChangeType.DELETED : ChangeType.ALL_DATA_CHANGED;
    			changeStartRow = position;
    			changeEndRow = position + count - 1;
    		}

			Invalidate();
        }

        public void RowsChanged(int position, int count)
        {
    		lock (this)
    		{
				changeType = changeType == ChangeType.NO_CHANGE ? ChangeType.MODIFIED : ChangeType.ALL_DATA_CHANGED;
    			changeStartRow = position;
    			changeEndRow = position + count - 1;
    		}

			Invalidate();
        }

        #endregion
	}

    public interface HListItemRenderer
    {
        /// <summary>
        /// HList passes a variable for the out value and does not read it afterwards.
        /// </summary>
        void DrawItem(HList ownerList, Graphics g,
            int row, object value, bool isSelected, //data for this row
            int topLeftX, int topLeftY, int width, out int height //positioning
            );

        /// <summary>
        /// The list lays rows out only from these cached values, so each one should match the
        /// height that DrawItem draws.
        /// </summary>
        int CalculateItemHeight(HList ownerList, Graphics g,
            int row, object value, bool isSelected, int width);
    }

    public interface HListModel
    {
        void AddListener(HListModelListener listener);

        void RemoveListener(HListModelListener listener);

        void RemoveAllListeners();

        int GetRowCount();

        object GetRowObject(int row);
    }

    public interface HListModelListener
    {
        void DataChanged(); //refresh entire table

        void RowsInserted(int position, int count);

        void RowsDeleted(int position, int count);

        void RowsChanged(int position, int count);
    }

    /// <summary>
    /// An HListModel that keeps its listeners and tells them of changes.
    /// </summary>
    public abstract class AbstractHListModel : HListModel
    {
        /// <summary>
        /// Duplicates are allowed: a listener added twice is notified twice, and Remove takes away
        /// one occurrence.
        /// </summary>
        private readonly List<HListModelListener> listeners = new List<HListModelListener>();

        public void AddListener(HListModelListener listener)
        {
            listeners.Add(listener);
        }

        public void RemoveListener(HListModelListener listener)
        {
            listeners.Remove(listener);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public abstract int GetRowCount();

        public abstract object GetRowObject(int row);

        public void FireDataChanged()
        {
            // Iterates over a copy, so a listener can add or remove listeners during notification
            // without breaking the loop.
            foreach (HListModelListener listener in listeners.ToArray())
                listener.DataChanged();
        }

        public void FireRowsChanged(int position, int count)
        {
            foreach (HListModelListener listener in listeners.ToArray())
                listener.RowsChanged(position, count);
        }
    }
}
