/*
 * Serializable holder for a user's item collection and a sync flag; clear empties the item list
 * but leaves the flag as it is.
 */
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace LateReader
{
	/// <summary>
	/// Summary description for RILUser.
	/// </summary>
    [Serializable]
    public class RILUser
    {
		public bool ForceSeveralItemsInSync= false; 
		public Collection<RILItem> Items;

		public RILUser()
		{
			
		}

		public void clear()
		{
			this.Items.Clear();
		}
    }
}
