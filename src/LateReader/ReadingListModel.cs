/*
 * Adapts a RILReadingList to the HListModel interface, switching between the app's live reading
 * list and an archive list that the app loads. Each read or change of the filtered items locks the
 * FilteredItemList object, and listeners are notified only after that lock is released. Sorting,
 * filtering, archive switching and read-mark toggles fire a full DataChanged, while a
 * download-mark toggle reports only the one changed row.
 */
namespace LateReader
{
    using org.hs.ui;
    using System;
	using System.Runtime.CompilerServices;

	using System.Windows.Forms;

	using StedySoft.SenseSDK.DrawingCE;

	using org.hs.ui.gesture;

	public class ReadingListModel : AbstractHListModel
	{
		private LateReaderApp lateReader;
		private RILReadingList readingList;

		private bool isArchieve;
        public bool IsArchieve
        {
            get { return isArchieve; }
            set
            {
                isArchieve = value;

                // Switching lists resets the status filter to NOT_DEFINED, and FireDataChanged
                // makes an attached HList rebuild every row height and scroll back to the top.
                readingList = (isArchieve) ? lateReader.LoadArchieveList() : lateReader.ReadingList;

                readingList.StatusFilter = RILItemStateEx.NOT_DEFINED;

                FireDataChanged();
            }
        }

		public ReadingListModel(LateReaderApp lateReader)
		{
			this.lateReader = lateReader;

			// Assigning through the property rather than the field is what loads readingList, so
			// the object never exists with a null list.
			IsArchieve = false;
		}

		public override int GetRowCount()
		{
			lock (this.readingList.FilteredItemList)
			{
				return readingList.FilteredItemList.Count;
			}
		}

		public override object GetRowObject(int row)
		{
			lock (this.readingList.FilteredItemList)
			{
				return readingList.FilteredItemList[row];
			}
		}

		public void Sort(ReadingListSortType sortType)
		{
			lock (this.readingList.FilteredItemList)
			{
				readingList.Sort(sortType);
			}

			FireDataChanged();
		}

		public void SetTitleTagFilter(string filter)
		{
			lock (this.readingList.FilteredItemList)
			{
				readingList.TitleTagFilter = filter;
			}

			FireDataChanged();
		}

		public void SetStatusFilter(RILItemStateEx filter)
		{
			lock (this.readingList.FilteredItemList)
			{
                // In archive mode the requested status filter is ignored and stays at the
                // NOT_DEFINED set by IsArchieve, yet listeners are still notified.
                if (! IsArchieve)
                {
				    readingList.StatusFilter = filter;
                }
			}

			FireDataChanged();
		}

		public void ToggleReadMark(int row)
		{
			// GetRowObject takes and releases the lock by itself, so row is resolved against the
			// filtered list as it is at this moment.
			RILItem item = (RILItem)GetRowObject(row);
			if (IsArchieve)
			{
				lateReader.ToggleArchieveItemReadMark(readingList, item);
			}
			else
			{
				lateReader.ToggleReadMark(item);
			}

			lock (readingList.FilteredItemList)
			{
				readingList.FilteredItemList.Dirty = true;
			}
			// Unlike ToggleMarkForDownload, this reports a full data change rather than a single
			// changed row.
			FireDataChanged();
		}

		public void ToggleMarkForDownload(int row)
		{
			RILItem item = (RILItem)GetRowObject(row);
			lock (readingList.FilteredItemList)
			{
				if (IsArchieve)
				{
					lateReader.ToggleMarkForDownload(readingList, item);
				}
				else
				{
					lateReader.ToggleMarkForDownload(item);
				}
			}

			// Only this row is reported, so HList recomputes just its height instead of rebuilding
			// all rows.
			FireRowsChanged(row, 1);
		}
	}
}
