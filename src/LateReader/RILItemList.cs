using System.Collections;
using System;

namespace LateReader
{
	/// <summary>
	/// RILItemList is the serializable storage object for RILItems.
	/// This list provides the possibility
	/// to store them in a human-readable format.
	/// </summary>
    [Serializable]
	public class RILItemList {
		/// <value>Property representing the items (for serialization)</value>
		public RILItem[] SerializedList {
			get {
				// Returns a copy as an array, so changing the array does not change the list.
				RILItem[] ret = new RILItem[list.Count];
				list.CopyTo(ret);
				return ret;
			}
			set {
				// Null input keeps the current contents rather than clearing them.
				if(value == null)
					return;
				list.Clear();
				foreach(RILItem item in value)
					list.Add(item);
			}
		}

        private ArrayList list { get; set; }

		/// <summary>Construct new RILItemList</summary>
		public RILItemList() {
			list = new ArrayList();
		}
		
        public IEnumerable GetEnumerable() {
            return list;
        }
		/// <summary>Add RILItem <c>item</c> to this list</summary>
		public void Add(RILItem item) {
			list.Add(item);
		}

		/// <summary>Add all items of <c>other</c> to this list.</summary>
        /// Items of <c>other</c> that are already contained
        /// in this list replace the existing ones.
		public void AddAll(RILItemList other) {
			foreach(RILItem i in other.list){
				// Contains and Remove use the item's Equals, so an equal item is moved to the end
				// of the list with the new instance in its place.
				if(this.list.Contains(i)) {
					this.list.Remove(i);
				}
				this.list.Add(i);
			}
		}

		/// <summary>Get RILItem at <c>index</c></summary>
        public RILItem Get(int index){
			return (RILItem)list[index];
		}

		/// <summary>Get number of items in this list</summary>
        public int Size() {
			return list.Count;
		}

		/// <summary>Clear this list from all contents</summary>
		public void Clear() {
			list.Clear();
		}
		/// <summary>Sort this list accoring to <c>comparer</c></summary>
        public void Sort(IComparer comparer) {
			list.Sort(comparer);
		}

		/// <summary>True if list contains item, false otherwise</summary>
		public bool Contains(RILItem item) {
			return list.Contains(item);
		}

		/// <summary>Remove RILItem <c>item</c></summary>
        public void Remove(RILItem item) {
			list.Remove(item);
		}

		/// <summary>
		/// Serialize this list for uploading new entries.
		/// </summary>
        public string toNewJSONString() {
			return toJSONString(true, false);
		}

		/// <summary>Serialize this list for uploading read marks.</summary>
        public string toReadJSONString() {
			return toJSONString(false, false);
		}

		/// <summary>
		/// Serialize this list for uploading entries
        /// that have their titles modified.
		/// </summary>
        public string toUpdateTitleJSONString() {
			// Uses the same flags as toNewJSONString, so its output is the url and title only.
			return toJSONString(true, false);
		}

		/// <summary>
		/// Serialize this list for uploading entries
        /// that have their tags modified.
		/// </summary>
        public string toUpdateTagsJSONString() {
			return toJSONString(false, true);
		}

		/** +++ private method +++ */
		private string toJSONString(bool isTitleIncluded, bool isTagsIncluded) {
			// Output is keyed by position, for example { "0":{"url":"a", "title":"b" } }; quotes
			// and backslashes in the values are escaped.
			string json = "{ ";
			for(int i = 0; i < list.Count; i++){
				if(i != 0)
					json += ", ";
				json += "\""+i+"\":{";
				RILItem item = (RILItem)list[i];
				json += "\"url\":\""+Escape(item.URL)+"\"";
				if(isTitleIncluded)
					json += ", \"title\":\""+Escape(item.Title)+"\"";
				if(isTagsIncluded)
					json += ", \"tags\":\""+Escape(item.Tags)+"\"";
				json += " }";
			}
			json += " }";
			return json;
		}

		/// <summary>Escapes a value for a JSON string; null stays null.</summary>
		private static string Escape(string value) {
			return value == null ? null : value.Replace("\\", "\\\\").Replace("\"", "\\\"");
		}
	}
}
