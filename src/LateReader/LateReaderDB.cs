/*
 * Keeps the reading list and the queued local changes (new, read, retitled and retagged items)
 * that the next sync must send, stores them as XML in a folder, and keeps downloaded page texts as
 * one XML file per item and mode. A sync takes copies of the queues with GetChangesSinceLastSync.
 * When the server's list comes back, SetUpToDateReadingList merges it, drops only the copied items
 * from the queues, moves read items into the archive file and saves both files. An instance gets
 * its folder only through LoadFromFolder, and DownloadsFolder must be set before page texts are
 * read or written. Methods that change the queues lock on the instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml.Serialization;


namespace LateReader
{
    /// <summary>
    /// XmlSerializer writes this class whole into ReadingList.xml; only public read/write
    /// properties go into the file, so the private folder fields and XmlIgnore members must be set
    /// again after loading.
    /// </summary>
    [Serializable()]
    public class LateReaderDB
    {
        private const string READING_LIST_FILE_NAME = "ReadingList.xml";
        /// <summary>
        /// The archive is found by this exact name, so renaming it leaves archives saved earlier
        /// unread.
        /// </summary>
        private const string ARCHIVE_READING_LIST_FILE_NAME = "ArchieveReadingList.xml";

        /// <summary>
        /// Set by LoadFromFolder and combined with both file names; being private, it is never
        /// written to the XML.
        /// </summary>
        private string lateReaderFolder;
        private string downloadsFolder;

        /// <summary>
        /// Not persisted; the setter checks every item of ReadingList, and the current item,
        /// against files in the new folder.
        /// </summary>
        [XmlIgnore()]
        public string DownloadsFolder
        {
            get { return downloadsFolder; }
            set
            {
                downloadsFolder = value;
                AdjustPageTextStates(ReadingList);
            }
        }
        /// <summary>
        /// Queues of local changes waiting for the next sync; being public and settable, they are
        /// saved in ReadingList.xml and survive a restart.
        /// </summary>
        public RILItemList newList { get; set; }
        public RILItemList readList { get; set; }
        public RILItemList updateTitleList { get; set; }
        public RILItemList updateTagsList { get; set; }
        public RILItem CurrentlyReadingItem { get; set; }
        public bool CurrentlyReadingIsLessMode { get; set; }
        public RILReadingList ReadingList { get; set; }

        /// <summary>
        /// XmlSerializer calls this parameterless constructor before filling properties, so a queue
        /// missing from the file stays an empty list rather than null.
        /// </summary>
        public LateReaderDB()
        {
            newList = new RILItemList();
            readList = new RILItemList();
            updateTagsList = new RILItemList();
            updateTitleList = new RILItemList();
            ReadingList = new RILReadingList();
        }

        /// <summary>
        /// The changes handed to the running sync; SetUpToDateReadingList drops only these.
        /// </summary>
        private RILItemList[] sentChanges;

        /// <summary>
        /// Hands out copies of the lists, so a change made while the sync runs stays queued for
        /// the next one.
        /// </summary>
        public void GetChangesSinceLastSync(
            out RILItemList newList, 
            out RILItemList readList, 
            out RILItemList updateTitleList, 
            out RILItemList updateTagsList)
        {
            // Same lock as AddNewItem and the toggles, so the copy never sees a half-made change.
            lock (this)
            {
                // Replaced on each call; if a sync is started twice before SetUpToDateReadingList,
                // only the latest copies are cleared from the queues.
                sentChanges = new RILItemList[] { new RILItemList(), new RILItemList(), new RILItemList(), new RILItemList() };
                newList = sentChanges[0];
                readList = sentChanges[1];
                updateTitleList = sentChanges[2];
                updateTagsList = sentChanges[3];
                // The out parameters hide the fields of the same names, so "this." picks the live
                // queues; items are copied, and anything queued later lands only in the live
                // lists.
                newList.AddAll(this.newList);
                readList.AddAll(this.readList);
                updateTitleList.AddAll(this.updateTitleList);
                updateTagsList.AddAll(this.updateTagsList);
            }
        }

        /// <summary>Removes from the list the items that the running sync has sent.</summary>
        private void ClearSent(RILItemList list, int index)
        {
            // Null when no sync is pending, e.g. a second SetUpToDateReadingList call, so nothing
            // is removed.
            if (sentChanges == null)
                return;
            // Example: the sync was handed A and B, the user added C meanwhile; the live list A,
            // B, C becomes C, which waits for the next sync.
            foreach (RILItem item in sentChanges[index].GetEnumerable())
                list.Remove(item);
        }

        public void SetUpToDateReadingList(RILReadingList readingList)
        {
            lock (this)
            {
                // combine to me user's view
                this.ReadingList.Merge(readingList);

                // clear the changes that were sent
                ClearSent(this.newList, 0);
                ClearSent(this.readList, 1);
                ClearSent(this.updateTitleList, 2);
                ClearSent(this.updateTagsList, 3);
                // Reset so a repeated call removes nothing more.
                sentChanges = null;

                // move read items to achieve
                RILReadingList archiveList = LoadArchive();
                // Read items leave the merged list and join the archive loaded from disk, which
                // keeps its earlier items.
                ReadingList.MoveReadItemsTo(archiveList);

                // save changes
                this.Save();
                // Save takes lock(this) again, which is allowed because Monitor locks are
                // reentrant; both files are written after the move.
                SaveArchive(archiveList);
            }
        }

        public void AddNewItem(string url, string title)
        {
            lock (this)
            {
                // Re-creates the queue if it was set to null through its public setter.
                if (this.newList == null)
                {
                    this.newList = new RILItemList();
                }

                RILItem item = new RILItem();
                item.URL = url;
                item.Title = title;

                // The same item object goes into the queue and the reading list, so state set
                // through one is seen in the other.
                this.newList.Add(item);
                this.ReadingList.ItemList.Add(item);
            }
        }

        public void SaveArchive(RILReadingList archiveList)
        {
            string archiveReadingListFilePath = Path.Combine(lateReaderFolder, ARCHIVE_READING_LIST_FILE_NAME);
            XmlSerializer serializer = new XmlSerializer(typeof(RILReadingList));
            // Passing false makes the writer overwrite the file rather than append.
            TextWriter writer = new StreamWriter(archiveReadingListFilePath, false);
            serializer.Serialize(writer, archiveList);
            writer.Close();
        }

        public RILReadingList LoadArchive()
        {
            string archiveReadingListFilePath = Path.Combine(lateReaderFolder, ARCHIVE_READING_LIST_FILE_NAME);
            // No archive file yet yields an empty list.
            if (!File.Exists(archiveReadingListFilePath))
            {
                return new RILReadingList();
            }

            XmlSerializer serializer = new XmlSerializer(typeof(RILReadingList));
            TextReader reader = new StreamReader(archiveReadingListFilePath);
            RILReadingList archiveReadingList;
            try
            {
                archiveReadingList = (RILReadingList)serializer.Deserialize(reader);
            }
            finally
            {
                reader.Close();
            }

            // Page text states are recomputed against downloadsFolder, since the files may have
            // changed since the archive was saved.
            AdjustPageTextStates(archiveReadingList);

            return archiveReadingList;
        }

        public void SavePageText(RILItem item, bool isLessMode, RILPageText pageText)
        {
            // The unique ID forms the file name, so without it there is nowhere to write.
            if (item == null || item.UniqueID == null)
            {
                throw new Exception("Cannot save item. Either item is null or item does not have a unique id!");
            }

            string pageTextFilePath = GetPageTextFileName(item, isLessMode);

            XmlSerializer serializer = new XmlSerializer(typeof(RILPageText));
            TextWriter writer = new StreamWriter(pageTextFilePath, false);
            serializer.Serialize(writer, pageText);
            writer.Close();
        }

        /// <summary>
        /// Returns null when the item has no ID or no file exists for this mode.
        /// </summary>
        public RILPageText LoadPageText(RILItem item, bool isLessMode)
        {
            if (!IsPageTextAvailable(item, isLessMode))
            {
                return null;
            }

            string pageTextFilePath = GetPageTextFileName(item, isLessMode);

            XmlSerializer serializer = new XmlSerializer(typeof(RILPageText));
            TextReader reader = new StreamReader(pageTextFilePath);
            RILPageText pageText;
            try
            {
                pageText = (RILPageText) serializer.Deserialize(reader);
            }
            finally
            {
                reader.Close();
            }

            // Both properties are XmlIgnore, so they come back empty from the file and are
            // restored from the arguments.
            pageText.IsLessMode = isLessMode;
            pageText.RelatedRILItem = item;
            return pageText;
        }

        private bool IsPageTextAvailable(RILItem item, bool isLessMode)
        {
            if (item == null || item.UniqueID == null)
            {
                return false;
            }

            string pageTextFilePath = GetPageTextFileName(item, isLessMode);
            return File.Exists(pageTextFilePath);
        }

        /// <summary>
        /// Example: UniqueID "42" in less mode gives downloadsFolder/42_less.xml; more mode gives
        /// 42_more.xml.
        /// </summary>
        private string GetPageTextFileName(RILItem item, bool isLessMode)
        {
            return Path.Combine(downloadsFolder, item.UniqueID + "_" + (isLessMode ? "less" : "more") + ".xml");
        }

        /// <summary>
        /// Passes false, so a file found sets AVAILABLE, a missing file only downgrades AVAILABLE,
        /// and any other state is kept.
        /// </summary>
        private void AdjustPageTextStates(RILReadingList list)
        {
            foreach (RILItem item in list.ItemList.GetEnumerable())
            {
                AdjustPageTextState(item, false);
            }

            if (this.CurrentlyReadingItem != null)
            {
                AdjustPageTextState(this.CurrentlyReadingItem, false);
            }
        }

        /// <summary>
        /// Less mode is checked with true and more mode with false. With the override set, a
        /// missing file always yields NOT_AVAILABLE; otherwise it does so only when the state
        /// claimed AVAILABLE.
        /// </summary>
        private void AdjustPageTextState(RILItem item, bool overrideStateIfNotAvailable)
        {
            if (IsPageTextAvailable(item, true))
            {
                item.PageTextStateLess = RILPageTextState.AVAILABLE;
            }
            else if (overrideStateIfNotAvailable || item.PageTextStateLess == RILPageTextState.AVAILABLE)
            {
                item.PageTextStateLess = RILPageTextState.NOT_AVAILABLE;
            }

            if (IsPageTextAvailable(item, false))
            {
                item.PageTextStateMore = RILPageTextState.AVAILABLE;
            }
            else if (overrideStateIfNotAvailable || item.PageTextStateMore == RILPageTextState.AVAILABLE)
            {
                item.PageTextStateMore = RILPageTextState.NOT_AVAILABLE;
            }
        }

        /// <summary>
        /// Forces each mode to AVAILABLE or NOT_AVAILABLE from the files, whatever the earlier
        /// state.
        /// </summary>
        public void ResetPageTextAvailable(RILItem item)
        {
            AdjustPageTextState(item, true);
        }

        /// <summary>
        /// A missing ReadingList.xml yields a fresh database with empty lists; DownloadsFolder is
        /// not set here, so page text states stay as saved until it is assigned.
        /// </summary>
        public static LateReaderDB LoadFromFolder(string lateReaderFolder)
        {
            string settingsFile = Path.Combine(lateReaderFolder, READING_LIST_FILE_NAME);

            LateReaderDB lateReaderDB;
            if (!File.Exists(settingsFile))
            {
                lateReaderDB = new LateReaderDB();
            }
            else
            {
                XmlSerializer serializer = new XmlSerializer(typeof(LateReaderDB));
                TextReader reader = new StreamReader(settingsFile);
                try
                {
                    lateReaderDB = (LateReaderDB)serializer.Deserialize(reader);
                }
                finally
                {
                    reader.Close();
                }
            }

            // Set after deserializing because the private field is not in the XML.
            lateReaderDB.lateReaderFolder = lateReaderFolder;
            return lateReaderDB;
        }

        public void Save()
        {
            lock (this)
            {
                string settingsFile = Path.Combine(lateReaderFolder, READING_LIST_FILE_NAME);

                XmlSerializer serializer = new XmlSerializer(typeof(LateReaderDB));
                // StreamWriter with only a path overwrites an existing file.
                TextWriter writer = new StreamWriter(settingsFile);
                serializer.Serialize(writer, this);
                writer.Close();
            }
        }

        /// <summary>
        /// A change that cancels a pending opposite change removes it instead of queuing both.
        /// Example: an item marked read, still in readList, then marked unread is just taken out of
        /// readList; an unread item still in newList that gets marked read only leaves newList and
        /// is never sent as read.
        /// </summary>
        public void ToggleReadMark(RILItem item)
        {
            lock (this)
            {
                if (item.State == RILItemState.READ)
                {
                    if (this.readList.Contains(item))
                    {
                        this.readList.Remove(item);
                    }
                    else if (!this.newList.Contains(item))
                    {
                        this.newList.Add(item);
                    }

                    item.State = RILItemState.UNREAD;
                    item.StateEx = RILItemStateEx.NEW;
                }
                else
                {
                    if (this.newList.Contains(item))
                    {
                        this.newList.Remove(item);
                    }
                    else if (!this.readList.Contains(item))
                    {
                        this.readList.Add(item);
                    }

                    item.State = RILItemState.READ;
                    item.StateEx = RILItemStateEx.READ;
                }
            }
        }

        /// <summary>
        /// Only READ archive items are accepted, and any other state throws ArgumentException. The
        /// item leaves the archive, joins the reading list and is queued as new; the archive's
        /// filtered list is flagged Dirty.
        /// </summary>
        public void ToggleArchieveItemReadMark(RILReadingList archive, RILItem item)
        {
            lock (this)
            {
                if (item.State == RILItemState.READ)
                {
                    archive.ItemList.Remove(item);
                    archive.FilteredItemList.Dirty = true;

                    this.newList.Add(item);
                    this.ReadingList.ItemList.Add(item);

                    item.State = RILItemState.UNREAD;
                    item.StateEx = RILItemStateEx.NEW;
                }
                else
                {
                    throw new ArgumentException();
                }
            }
        }

    }

    [Serializable()]
    public class RILPageText : RILResponseValue
    {
        public string Text { get; set; }
        public string TitleDetectedByRIL { get; set; }
        public bool IsLoginFound { get; set; }
        public string NextPageURLOfMultipageText { get; set; }
        public string ContentType { get; set; }

        /// <summary>
        /// Runtime only; LoadPageText fills these from its arguments.
        /// </summary>
        [XmlIgnore()]
        public bool IsLessMode { get; set; }

        [XmlIgnore()]
        public RILItem RelatedRILItem { get; set; }

        public void LoadFromResponse(WebResponse response)
        {
            this.TitleDetectedByRIL = response.Headers["X-Title"];
            // True when the header is present at all, whatever its value.
            this.IsLoginFound = response.Headers["X-Login-Found"]!=null;
            this.NextPageURLOfMultipageText = response.Headers["X-Next"];
            this.ContentType = response.Headers["Content-Type"];

            // The whole response body is read as text with StreamReader's default UTF-8 decoding.
            StreamReader reader = new StreamReader(response.GetResponseStream());
            try
            {
                this.Text = reader.ReadToEnd();
            }
            finally
            {
                reader.Close();
            }
        }
    }
}
