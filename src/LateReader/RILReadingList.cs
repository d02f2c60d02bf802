/*
 * Holds a reading list of items parsed from an XML web response and offers a filtered view of it
 * that is rebuilt only when needed. LoadFromResponse, Merge, MoveReadItemsTo and Sort change
 * ItemList, and they and the two filter setters set the nested view's Dirty flag. The view's
 * indexer and Count rebuild its snapshot on next access, keeping items whose state matches
 * StatusFilter and whose lowercased title or tags contain TitleTagFilter. Merge, MoveReadItemsTo,
 * Sort and GetCounts lock the list object, the same monitor the view takes while rebuilding.
 */
using System;
using System.IO;
using System.Xml;
using System.Net;
using System.Xml.Serialization;
using System.Collections;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace LateReader
{
	[Serializable()]
	public class RILReadingList : RILResponseValue
	{
		/// <summary>
		/// Created in the constructor with a back reference to this list; every change to the items
		/// or the filters sets its Dirty flag.
		/// </summary>
		private FilteredRILItemList filteredItemList;
		/// <summary>
		/// Matched with Contains against the lowercased title and tags, so the filter text is
		/// expected in lowercase; null disables the text filter.
		/// </summary>
		[XmlIgnore()]
		private string titleTagFilter;
		/// <summary>
		/// NOT_DEFINED lets every item through; any other value must equal the item's StateEx
		/// exactly.
		/// </summary>
		[XmlIgnore()]
		private RILItemStateEx statusFilter;
		/// <summary>
		/// One comparer is reused by every Sort call, which sets its sortType first.
		/// </summary>
		[XmlIgnore()]
		private Sorter sorter;
		/// <summary>
		/// Starts as NEWEST and is only recorded by Sort; nothing here re-sorts with it.
		/// </summary>
		[XmlIgnore()]
		private ReadingListSortType sortType;

		public RILReadingListStatus Status
		{
			get;set;
		}
		public String Since
		{
			get;set;
		}
		/// <summary>
		/// Not serialized because it is derived from ItemList and the filters.
		/// </summary>
		[XmlIgnore()]
		public FilteredRILItemList FilteredItemList
		{
			get
			{
				return this.filteredItemList;
			}
		}
		public RILItemList ItemList
		{
			get;set;
		}
		[XmlIgnore()]
		public string TitleTagFilter
		{
			get
			{
				return this.titleTagFilter;
			}
			// Setting Dirty makes the next Count or indexer access rebuild the view with the new
			// filter.
			set
			{
				this.titleTagFilter = value;
				this.filteredItemList.Dirty = true;
			}
		}
		[XmlIgnore()]
		public RILItemStateEx StatusFilter
		{
			get
			{
				return this.statusFilter;
			}
			set
			{
				this.statusFilter = value;
				this.filteredItemList.Dirty = true;
			}
		}
		/// <summary>
		/// The view must be created here, because both filter setters dereference filteredItemList.
		/// </summary>
		public RILReadingList()
		{
			this.ItemList = new RILItemList();
			this.sorter = new Sorter();
			this.sortType = ReadingListSortType.NEWEST;
			this.filteredItemList = new FilteredRILItemList(this);
		}
		
		/// <summary>
		/// Merges the other reading list object to this one.
		/// </summary>
		/// <param name='other'>
		/// Other.
		/// </param>
		public void Merge(RILReadingList other)
		{
			// Only this list is locked, not other; Since and Status are overwritten with the other
			// list's values.
			lock(this)
			{
				this.ItemList.AddAll (other.ItemList);
				this.Since = other.Since;
				this.Status = other.Status;
				// The merged list changed, so the filtered list may be out of date
				filteredItemList.Dirty = true;
			}
		}
		
		/// <summary>
		/// Archived items move to destination; the rest keep their order. Only this list is locked,
		/// not destination. Both filtered views are marked for rebuilding.
		/// </summary>
		public void MoveReadItemsTo(RILReadingList destination)
		{
			lock(this)
			{
				RILItemList resultList = new RILItemList();
				// Example: [A read, B unread, C read] appends A and C to destination and leaves B
				// here.
				for (int x = 0; x < ItemList.Size(); x++)
				{
					RILItem item = ItemList.Get(x);
					if (item.State == RILItemState.READ)
						destination.ItemList.Add(item);
					else
						resultList.Add(item);
				}
				// Surviving items are restored after the walk, because removing items inside the
				// loop would shift the indices it walks.
				ItemList.Clear();
				ItemList.AddAll(resultList);				
				filteredItemList.Dirty = true;
				destination.FilteredItemList.Dirty = true;
			}
		}

		/// <summary>
		/// Loads from response.
		/// </summary>
		/// <param name='response'>
		/// Web response holding the reading list.
		/// </param>
		public void LoadFromResponse(WebResponse response)
		{
			// This method takes no lock, unlike the other methods that change ItemList.
			StreamReader sr = new StreamReader (response.GetResponseStream());
			string xml;
			try {
				// The first line stays ahead of the added root, where an XML declaration must sit;
				// the rest is wrapped in one root so several top-level elements still load as one
				// document.
				xml = sr.ReadLine() + "<dummy_root>" + sr.ReadToEnd() + "</dummy_root>";
			} finally {
				sr.Close ();
			}
			
			XmlDocument xmlDoc = new XmlDocument ();
			// With no resolver, no external DTDs or entities are fetched while parsing.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml (xml);
			XmlNodeList nodes = xmlDoc.GetElementsByTagName ("status");
			// A status of "1" gives NORMAL and any other text gives NOT_CHANGED; a missing status
			// element makes nodes[0] null and this line throws.
			this.Status = (nodes [0].InnerText.Trim().Equals("1")? 
				RILReadingListStatus.NORMAL:
				RILReadingListStatus.NOT_CHANGED);

			this.Since = xmlDoc.GetElementsByTagName ("since")[0].InnerText;

			var itemNodes = xmlDoc.GetElementsByTagName ("item");
			// Old items are discarded first, so an item missing item_id, url, time_updated,
			// time_added or state throws midway and leaves the list only partly filled.
			this.ItemList.Clear();
			foreach (XmlNode itemNode in itemNodes) {
				RILItem item=new RILItem();
				item.UniqueID = itemNode ["item_id"].InnerText;
				// Title and tags are optional and default to an empty string.
				item.Title = itemNode ["title"] != null ? itemNode ["title"].InnerText : "";
				item.Tags = itemNode ["tags"] != null ? itemNode ["tags"].InnerText : "";
				item.URL = itemNode ["url"].InnerText;
				item.TimeUpdated = itemNode ["time_updated"].InnerText;
				item.TimeAdded = itemNode ["time_added"].InnerText;
				// A state of "1" means READ; any other text means UNREAD.
				item.State = (itemNode ["state"].InnerText.Trim().Equals ("1") ?
					RILItemState.READ : RILItemState.UNREAD);
				this.ItemList.Add (item);
			}
			// The items were replaced, so the filtered view is rebuilt on its next use.
			filteredItemList.Dirty = true;
		}
		
		public void Sort(ReadingListSortType sortType)
		{
			lock (this)
			{
				this.sortType = sortType;
				this.sorter.sortType = sortType;
				// The order of items that compare equal is left to the list's sort.
				this.ItemList.Sort(sorter);
				this.filteredItemList.Dirty = true;
			}
		}

		/// <summary>
		/// read and unread count only StateEx READ and NEW, so items in other states appear only in
		/// total; downloaded is counted on its own. Example: NEW, READ and one other state give
		/// total 3, read 1, unread 1.
		/// </summary>
		public void GetCounts(ref int total, ref int read,ref int unread, ref int downloaded)
		{
			lock(this)
			{
				total = this.ItemList.Size();
				read = 0;unread = 0;
				downloaded = 0;
				for (int index = 0; index < this.ItemList.Size(); index++)
				{
					RILItem item =this.ItemList.Get(index);
					if(item.StateEx == RILItemStateEx.NEW)
						unread++;
					else if(item.StateEx == RILItemStateEx.READ)
						read++;
					if(item.PageTextStateLess == RILPageTextState.AVAILABLE)
						downloaded ++;
				}
			}
		}

		/// <summary>
		/// Snapshot of the owner's items that pass both filters, kept in the owner's order.
		/// </summary>
		public class FilteredRILItemList
		{
			private RILReadingList list;
			/// <summary>
			/// Starts true, so the first access builds the snapshot.
			/// </summary>
			public bool Dirty = true;
			private ArrayList filteredList;
			
			public FilteredRILItemList(RILReadingList list)
			{
				this.list = list;
				this.Dirty=true;
				this.filteredList=new ArrayList();
			}

			public RILItem this[int index]
			{
				// Synchronized on an instance accessor locks this view object, so one rebuild runs
				// at a time; CheckDirty then also locks the owning list, always in that order.
				[MethodImpl(MethodImplOptions.Synchronized)]
				get
				{
					this.CheckDirty();
					return (RILItem)this.filteredList[index];
				}
			}
			public int Count
			{
				[MethodImpl(MethodImplOptions.Synchronized)]
				get
				{
					this.CheckDirty();
					return this.filteredList.Count;
				}
			}
			
			private void CheckDirty()
			{
				if (!this.Dirty)
				{
					return;
				}
				lock(list)
				{
					this.filteredList.Clear();
					int nextMatch = 0;
					// Each found index is added and the search resumes one past it until -1.
					// Example: matches at 0 and 3 of 5 items give next(0)=0, next(1)=3,
					// next(4)=-1.
					while ((nextMatch = this.NextMatchingItemIndex(nextMatch)) != -1)
					{
						this.filteredList.Add(this.list.ItemList.Get(nextMatch));
						nextMatch++;
					}
					this.Dirty = false;
				}
			}
			
			/// <summary>
			/// Returns the first index at or after beginIndex whose item passes both filters, or
			/// -1.
			/// </summary>
			private int NextMatchingItemIndex(int beginIndex)
			{
				for (int originali = beginIndex; originali < this.list.ItemList.Size(); originali++)
				{
					RILItem item = this.list.ItemList.Get(originali);
					// Null title and tags are treated as empty, so they only match a null or empty
					// filter.
					String title=item.Title == null ? "": item.Title;
					String tags=item.Tags == null ? "": item.Tags;
					bool stateMatch = false;
					if (this.list.StatusFilter == RILItemStateEx.NOT_DEFINED)
						stateMatch = true;
					else
					{
						stateMatch = (item.StateEx == this.list.StatusFilter);
					}
					if (stateMatch)
					{
						// An empty filter also matches every item, because Contains of an empty
						// string is true.
						if (list.TitleTagFilter == null ||
						    tags.ToLower(CultureInfo.InvariantCulture).Contains(list.TitleTagFilter) ||
						    title.ToLower(CultureInfo.InvariantCulture).Contains(list.TitleTagFilter))
							return originali;
					}
				}
				return -1;
			}
		}
		
		private class Sorter : IComparer
		{
			public ReadingListSortType sortType;
			
			public Sorter()
			{
			}

			public int Compare(object x, object y)
			{
				RILItem item1 = (RILItem)x;
				RILItem item2 = (RILItem)y;
				// Casting null succeeds, so nulls reach this check and raise ArgumentException.
				if (x == null || y == null)
				{
					throw new System.ArgumentException();
				}
				else if (this.sortType == ReadingListSortType.NEWEST)
				{
					// NEWEST swaps the operands of the OLDEST comparison, putting the largest
					// TimeAdded first.
					return item2.TimeAdded.CompareTo(item1.TimeAdded);
				}
				else if (this.sortType == ReadingListSortType.OLDEST)
				{
					return item1.TimeAdded.CompareTo(item2.TimeAdded);
				}
				else if (this.sortType == ReadingListSortType.SITE)
				{
					return item1.GetSite().CompareTo(item2.GetSite());
				}
				else if (this.sortType == ReadingListSortType.TITLE)
				{
					String itemtitle1=item1.Title == null ? "" : item1.Title;
					String itemtitle2=item2.Title == null ? "" : item2.Title;
					return itemtitle1.CompareTo(itemtitle2);
				}
				// A sort type with no branch throws.
				throw new System.Exception();
			}
		}

	}
}
