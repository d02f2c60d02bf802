using System;
using System.Xml.Serialization;


namespace LateReader
{
	/// <summary>
	/// Summary description for RILItem.
	/// </summary>
	[Serializable]
	public class RILItem
	{
		[XmlIgnore()]
		private String title= null;

		[XmlIgnore()]
		private volatile RILPageTextState pageTextStateLess;

		[XmlIgnore()]
		private volatile RILPageTextState pageTextStateMore;

		[XmlIgnoreAttribute()]
		private RILItemStateEx stateEx= RILItemStateEx.NOT_DEFINED;
		

		public String UniqueID { get; set; }
		public String URL { get; set; }
		public String Title { 
			get{
				// Never returns null; a missing title reads as an empty string.
				if(this.title==null)
					return "";
				return this.title;
			}
			set{this.title = value;}
		}
		public String Tags { get; set; }
		public String TimeAdded { get; set; }
		public String TimeUpdated { get; set; }
		public RILItemState State { get; set; }
		public RILPageTextState PageTextStateLess 
		{ 
			get 
			{
				return this.pageTextStateLess;
			}
			set 
			{
				this.pageTextStateLess = value;
			}
		}
		
		public RILPageTextState PageTextStateMore 
		{ 
			get 
			{
				return this.pageTextStateMore;
			}
			set 
			{
				this.pageTextStateMore = value;
			}
		}

		public bool PageMarkedForDownloadLess=false;
		public bool PageMarkedForDownloadMore=false;

		public RILItemStateEx StateEx{
			get{
				// Without an explicit value, the extended state follows State: UNREAD maps to NEW,
				// any other state to READ.
				if(this.stateEx==RILItemStateEx.NOT_DEFINED)
				{
					if(this.State == RILItemState.UNREAD)
						return RILItemStateEx.NEW;
					else
						return RILItemStateEx.READ;
				}
				return this.stateEx;
			}
			set{this.stateEx = value;}
		}


		public String GetSite()
		{
			// Throws if URL is null or not an absolute URI.
			return new Uri(this.URL).Host;
		}
		public override bool Equals(object obj)
		{
			// Make sure that the types are the same
			if (obj == null || obj.GetType() != this.GetType()) return false;
			RILItem other = (RILItem)obj;

			// An item without an ID equals only itself.
			if (ReferenceEquals(this, obj)) return true;
			if (this.UniqueID == null || other.UniqueID == null) return false;
			return UniqueID.Equals(other.UniqueID);
		}

		public override int GetHashCode()
		{
			// Falls back to identity hashing when there is no ID, consistent with Equals.
			if (this.UniqueID == null) return base.GetHashCode();
			return this.UniqueID.GetHashCode();
		}

		public String GetFaviconURL()
		{
			// The authority keeps a port, so the icon comes from the same server as the page.
			String site = new Uri(this.URL).Authority;
			// The authority comes lowercased, so it is looked up in the URL ignoring case.
			int indexOfSite = URL.IndexOf(site, StringComparison.OrdinalIgnoreCase);
			return URL.Substring(0, indexOfSite + site.Length) + "/favicon.ico";
		}

		public bool IsPageTextAvailable(bool isLessMode)
		{
			if(isLessMode)
				return this.pageTextStateLess==RILPageTextState.AVAILABLE;
			else
				return this.pageTextStateMore==RILPageTextState.AVAILABLE;
		}

		/// <summary>
		/// Marks the page text of the mode AVAILABLE, or NOT_AVAILABLE when isAvailable is false.
		/// </summary>
		public void SetPageTextAvailable(bool isLessMode, bool isAvailable)
		{
			RILPageTextState state = isAvailable ? RILPageTextState.AVAILABLE : RILPageTextState.NOT_AVAILABLE;
			if(isLessMode)
				this.PageTextStateLess=state;
			else
				this.PageTextStateMore=state;
		}

	}
}
