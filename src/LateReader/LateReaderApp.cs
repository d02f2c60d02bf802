using System;
using System.Collections.Generic;
using System.Windows.Forms;
using StedySoft.SenseSDK.DrawingCE.SenseAPIs;
using System.Reflection;
using System.IO;
using System.ComponentModel;
using System.Threading;
using System.Net;
using System.Drawing;
using org.hs.ui.html;
using StedySoft.SenseSDK;

namespace LateReader
{
	/// <summary>
	/// Owns the API client, database, settings and the reused forms. Dialogs are opened through
	/// ShowDialog so the form stack decides which form is visible.
	/// </summary>
	public class LateReaderApp
	{
		// Api section
		private RILAPI api;
		
		// Database section
		private LateReaderDB db;
		
		// Settings section
		private LateReaderSettings settings;
		
		public LateReaderSettings Settings
		{
			get {
				return settings;
			}
		}
		
		// File system stuff
		private string lateReaderFolder;
		private string lateReaderDataFolder;
		private string lateReaderDownloadsFolder;
		
		// Form stack used in showing dialogs in right order
		private Stack<Form> formStack;
		
		// Forms section
		private LateReaderMainForm mainForm;
		private ReadingListForm readingListForm;
		private CurrentlyReadingForm currentlyReadingForm;
		private const int BufferSize = 8 * 1024;
		private EditItemForm editItemForm;
		private SettingsForm settingsForm;
		
		public LateReaderApp()
		{
			CreateLateReaderFolders();
			
			settings = LateReaderSettings.LoadFromFolder(lateReaderFolder);
			api = RILAPI.Create("YOUR_RIL_API_KEY", settings.ApiBaseURL, settings.ApiTextBaseURL);
			// Settings without a downloads folder fall back to the Downloads folder under Data.
			// The database is then pointed at the same folder as the settings.
			if(settings.DownloadsFolder==null)
				settings.DownloadsFolder = lateReaderDownloadsFolder;
			db = LateReaderDB.LoadFromFolder(lateReaderDataFolder);
			db.DownloadsFolder = settings.DownloadsFolder;
			
			mainForm = new LateReaderMainForm(this);
			readingListForm = new ReadingListForm(this);
			currentlyReadingForm = new CurrentlyReadingForm(this);
			editItemForm = new EditItemForm(this);
			settingsForm = new SettingsForm(this);
			
			formStack = new Stack<Form>();
		}
		
		public System.Drawing.Image LoadImageResource(string imageName)
		{
			string applicationPath = Assembly.GetExecutingAssembly().Location;
			string applicationDir = Path.GetDirectoryName(applicationPath);
			string imagesDir = Path.Combine(applicationDir, "images");
			string imagePath = Path.Combine(imagesDir, imageName);
			return new Bitmap(imagePath);
		}
		
		public void CreateLateReaderFolders()
		{
			string applicationPath = Assembly.GetExecutingAssembly().Location;
			lateReaderFolder =Path.GetDirectoryName(applicationPath);
			
			lateReaderDataFolder = Path.Combine(lateReaderFolder, "Data");
			if(!Directory.Exists(lateReaderDataFolder))
				Directory.CreateDirectory(lateReaderDataFolder);
			
			lateReaderDownloadsFolder = Path.Combine(lateReaderDataFolder, "Downloads");
			if(!Directory.Exists(lateReaderDownloadsFolder))
				Directory.CreateDirectory(lateReaderDownloadsFolder);
		}
		
		public void RunApplication()
		{
			formStack.Push(mainForm);
			Application.Run(mainForm);
		}
		
		private void ShowDialog(Form nextDialog)
		{
			Cursor.Current = Cursors.WaitCursor;
			
			// The dialog is pushed before it opens so the Activated and Closing handlers find it
			// on top with the form it covers directly beneath. Peek after the pop needs a form
			// below, so this must only run after RunApplication has pushed the main form.
			formStack.Push(nextDialog);
			// Both handlers remove themselves after firing once, so forms that are reused across
			// calls never collect duplicate handlers.
			nextDialog.Activated += new EventHandler(nextDialog_Activated);
			nextDialog.Closing += new CancelEventHandler(nextDialog_Closing);
			nextDialog.ShowDialog();
			readingListForm.KeepHandle();
			formStack.Pop();
			formStack.Peek().Visible = true;
			// On the desktop the window shown again is not always activated again, so the main
			// window's entries are refreshed here as its Activated handler does.
			if(formStack.Peek() == mainForm)
				mainForm.UpdateInfo();
		}

		/// <summary>
		/// Makes the form underneath visible again before the dialog goes away. The stack is left
		/// in its original order.
		/// </summary>
		void nextDialog_Closing(object sender, CancelEventArgs e)
		{
			// Bubble Top form to bottom of stack and make new Top visible
			Form DialogPopped = formStack.Pop();
			DialogPopped.Closing-=nextDialog_Closing;
			formStack.Peek().Visible = true;
			formStack.Push(DialogPopped);
		}
		
		/// <summary>
		/// Hides the covering form only once the dialog is really on screen, and ends the wait
		/// cursor started in ShowDialog. The stack is left in its original order.
		/// </summary>
		void nextDialog_Activated(object sender, EventArgs e)
		{
			// Bubble Top form to bottom of stack and make new Top visible
			Form DialogPopped = formStack.Pop();
			DialogPopped.Activated-=nextDialog_Activated;
			formStack.Peek().Visible = false;
			DialogPopped.Visible = true;
			formStack.Push(DialogPopped);
			Cursor.Current = Cursors.Default;
		}
		
		public void ShowReadingList()
		{
			readingListForm.IsArchive = false;
			ShowDialog(readingListForm);
		}
		
		public void ShowArchiveList()
		{
			Cursor.Current = Cursors.WaitCursor;
			readingListForm.IsArchive = true;
			ShowDialog(readingListForm);
		}
		
		// returns false if user cancelled
		public bool ShowLoginForm(out string username, out string pass)
		{
			LoginSignupForm loginForm = new LoginSignupForm();
			bool finished = false;
			username = null;
			pass = null;
			while(!finished)
			{
				ShowDialog(loginForm);
				
				if(loginForm.IsCancelled)
				{
					loginForm.Dispose();
					return false;
				}
				
				username = loginForm.Username;
				pass = loginForm.Password;
				string pass2 = loginForm.Password2;
				
				// check if signup or login
				if(loginForm.IsSignup())
				{
					// Signing up
					if(!pass2.Equals(pass))
					{
						ShowInfoMessage("Passwords do not match!");
						continue;
					}
					
					RILResponse response = api.Signup(username, pass);
					if(!response.IsSuccessfull())
					{
						ShowInfoMessage("Signup error : "+response.StatusErrorDetail);
						continue;
					}
					
					// signup is successfull
					finished = true;
				}
				else
				{
					// Logging in
					RILResponse response = api.Authenticate(username, pass);
					if(!response.IsSuccessfull())
					{
						ShowInfoMessage("Login error : "+response.StatusErrorDetail);
						continue;
					}
					finished = true;
				}
			}
			loginForm.Dispose();
			return true;
		}

		public void SetSyncStatusErrorText(string error)
		{
			readingListForm.SetSyncStatusErrorText(error);
		}
		
		public void SetSyncStatusText(string status)
		{
			readingListForm.SetSyncStatusText(status);
		}
		
		public void SetSyncProgress(float progress)
		{
			readingListForm.SetSyncProgress(progress);
		}
		
		// function to be called from UI thread
		public void Sync()
		{
			if(this.IsSyncing)
				return;
			
			// The flag is set before the thread starts so a second call from the UI returns at
			// once. The stop flag is reset before Start so an earlier stop request cannot end the
			// new run immediately.
			isSyncing = true;
			syncThread = new Thread(SyncWorkerStartingPoint);
			syncStopRequested = false;
			syncThread.Start();
		}

		// function to be called from UI thread
		public void StopSync()
		{
			// Cooperative only: the worker checks this between steps and per item, so a network
			// call already in progress finishes first.
			syncStopRequested = true;
		}

		/// <summary>
		/// Written on the UI thread and read on the worker thread, hence volatile.
		/// </summary>
		private volatile bool syncStopRequested;
		private Thread syncThread;
		private volatile bool isSyncing;
		
		public bool IsSyncing
		{
			get{
				return isSyncing;
			}
			set{
				isSyncing = value;
			}
		}
		
		/// <summary>
		/// Progress milestones are 0, 1%, 5%, 9%, 19% and 20%, then icons from 20-40%, list texts
		/// from 40-70% and archive texts from 70-100%. Every early return still reaches the finally
		/// block, which clears status and progress. Only failed server responses leave an error
		/// text; a stop request leaves none.
		/// </summary>
		private void SyncWorkerStartingPoint()
		{
			// Work will be done in a thread, so synchronization should be taken into account
			
			// variable for error
			string syncErrorStatus = null;
			
			try{
			// Don't want to lock the UI while syncing, so let's do the work in a new thread
			// Order of operation :
			// 1. Take a snapshot of ReadingList since last sync
			// 2. Authenticate if needed
			// 3. Clear the cache(upload) changes to the RIL
			// 4. Get All RIL list since last sync
			// 5. Update current list with changed and get changed items
			// 6. Download favicons if not downloaded already
			// 7. Download page text of desired items
			
			LateReaderSettings settingsSnapshot = (LateReaderSettings)settings.Clone();
			
			RILItemList addedItemList;
			RILItemList updatedTitleList;
			RILItemList updatedTagsList;
			RILItemList markedAsReadList;
			
			SetSyncProgress(0);
			SetSyncStatusText("Getting changes since last sync...");
			db.GetChangesSinceLastSync(out addedItemList, out markedAsReadList, out updatedTitleList, out updatedTagsList);
			SetSyncProgress(1/100f);
			
			if(syncStopRequested) return;
			
			// sync with RIL
			RILResponse response;
			
			// authenticate if needed
			if(!api.IsAuthenticated())
			{
				SetSyncStatusText("Authenticating...");
				response = api.Authenticate(settingsSnapshot.rilUser.Username, settingsSnapshot.rilUser.Password);
				if(!response.IsSuccessfull())
				{
					syncErrorStatus = response.StatusMessage;
					return;
				}
			}
			SetSyncProgress(5/100f);
			
			if(syncStopRequested) return;
			
			// clear the cache
			if((addedItemList!=null && addedItemList.Size()>0) || 
			   (updatedTitleList!=null && updatedTitleList.Size()>0) || 
			   (updatedTagsList!=null && updatedTagsList.Size()>0) ||
			   (markedAsReadList!=null && markedAsReadList.Size()>0))
			{
				SetSyncStatusText("Uploading local changes...");
				response = api.SendChangesToList(addedItemList, markedAsReadList, updatedTitleList, updatedTagsList);
				if(!response.IsSuccessfull())
				{
					syncErrorStatus = response.StatusMessage;
					return;
				}
			}
			
			SetSyncProgress(9/100f);
			
			if(syncStopRequested) return;

			// Get All RIL list since last sync
			// Pass ril since to get changes since last sync
			string lastSyncTime = db.ReadingList==null ? "0" : db.ReadingList.Since; 
			
			SetSyncStatusText("Downloading up to date list...");
			response = api.GetAll(lastSyncTime);
			
			SetSyncProgress(19/100f);
			
			if(!response.IsSuccessfull())
			{
				syncErrorStatus = response.StatusMessage;
				return;
			}
			
			RILReadingList updatedList = (RILReadingList)response.Value;
			
			SetSyncStatusText("Saving up to date list...");
			db.SetUpToDateReadingList(updatedList);
			
			// Taken after SetUpToDateReadingList so page texts are fetched for the merged list,
			// not only for the changes.
			RILReadingList readingListSnapshot = db.ReadingList;
			RILReadingList archiveSnapshot = db.LoadArchive();
			
			SetSyncProgress(20/100f);
			
			InvokeUpdateReadingListAll();
			
			// Download favicons and Download page text
			// These operations need readingList and db
			
			SetSyncStatusText("Downloading icons...");
			// Icons are checked only for items in the server response. Page texts below walk the
			// whole local list.
			DownloadFavicons(updatedList, 20/100f, 40/100f);
			
			SetSyncProgress(40/100f);
			
			SetSyncStatusText("Downloading page texts...");
			DownloadPageTexts(readingListSnapshot, settingsSnapshot, 40/100f, 70/100f); // 30%
			
			// Saves the cleared download marks and page text states of the reading list. The
			// archive is a separately loaded list and is saved on its own below.
			db.Save();
			
			SetSyncProgress(70/100f);
			
			SetSyncStatusText("Downloading arvhive page texts...");
			DownloadPageTexts(archiveSnapshot, settingsSnapshot, 70/100f, 100/100f); // 30%
			
			db.SaveArchive(archiveSnapshot);
			
			SetSyncProgress(100/100f);
			}catch(ThreadAbortException){
			}finally{
			isSyncing = false;
			// A stopped or refused sync never reaches 100%, so the Sync menu item is put back
			// here too.
			readingListForm.InvokeSyncFinished();
			SetSyncProgress(0);
			SetSyncStatusText("");
			if(syncErrorStatus!=null)
			   SetSyncStatusErrorText(syncErrorStatus);
		}
		}
		
		private void InvokeUpdateReadingListAll()
		{
			readingListForm.InvokeListModified();
		}
		
		private void InvokeUpdateReadingList(RILItem item)
		{
			readingListForm.InvokeListItemModified(item);
		}
		
		private void DownloadPageTexts(RILReadingList readingList, LateReaderSettings settingsSnapshot, float startingProgress, float endingProgress)
		{
			// This function was created to reduce code duplication for downloading op in 2 readingLists
			// Please don't make any changes to db from this function!!

			int cnt = readingList.ItemList.Size();
			float idx_progress = startingProgress;
			// With 60 items over 0.40-0.70 each item adds 0.005. With no items this divides by
			// zero, which yields infinity for floats without throwing, and the loop never runs.
			// Items without a UniqueID add nothing, so progress can stop short of the end value.
			float progressIncrement = (endingProgress - startingProgress) / cnt;
			// download page texts
			for(int idx = 0; idx < cnt; idx++)
			{
				SetSyncStatusText("Checking item for download ("+idx+"/"+cnt+")...");
				RILItem item = readingList.ItemList.Get(idx);
				if (item.UniqueID != null)
				{
					// Automatic download covers non-archived items when the all-page-text option
					// is on. Archived items are included only if the archive option is also on.
					bool downloadTwoOptions = settingsSnapshot.IsDownloadAllPageTextDuringSync && (item.State != RILItemState.READ || settingsSnapshot.IsDownloadAllArchivePageTextDuringSync);
					bool downloadLess = item.PageMarkedForDownloadLess;
					bool downloadMore = item.PageMarkedForDownloadMore;
					
					if(syncStopRequested)
						return;
					
					if(downloadTwoOptions || downloadLess)
					{
						SetSyncStatusText("Downloading Less mode page text ("+idx+"/"+cnt+")...");
						// Passing the mark as forceDownload re-fetches text the user marked even
						// if it is already stored. Automatic download fetches only missing text.
						DownloadPageText(item, true, downloadLess, false);
						// The mark is cleared even if the download failed. The failure is kept in
						// the item's page text state instead.
						item.PageMarkedForDownloadLess = false;
					}
					if(syncStopRequested)
						return;
					// download full-page version
					if(downloadTwoOptions || downloadMore)
					{
						SetSyncStatusText("Downloading More mode page text ("+idx+"/"+cnt+")...");
						DownloadPageText(item, false, downloadMore, false);
						item.PageMarkedForDownloadMore = false;
					}
					if(downloadTwoOptions || downloadMore || downloadLess)
						InvokeUpdateReadingList(item);
					
					idx_progress+=progressIncrement;
					SetSyncProgress(idx_progress);
				}
			}
		}
		
		/// <summary>
		/// Always downloads again, replacing any stored text for that mode.
		/// </summary>
		public void UpdatePageText(RILItem item, bool isLessMode, bool useWaitCursor)
		{
			DownloadPageText(item, isLessMode, true, useWaitCursor);
		}

		/// <summary>
		/// The available flag is set only after SavePageText returns, so it never claims text that
		/// was not stored. The finally block restores the cursor even when the request throws.
		/// </summary>
		public void DownloadPageText(RILItem item, bool isLessMode, bool forceDownload, bool useWaitCursor)
		{
			// Added wait cursor
			if(useWaitCursor)
				Cursor.Current = Cursors.WaitCursor;
			try{
			// download page texts
			if(forceDownload || !item.IsPageTextAvailable(isLessMode))
			{
				RILResponse response = api.GetPageText(item.URL, isLessMode, false);
				if(response.IsSuccessfull())
				{
					db.SavePageText(item, isLessMode, (RILPageText)response.Value);
					item.SetPageTextAvailable(isLessMode, true);
				}
				else
				{
					// download error
					if(isLessMode)
						item.PageTextStateLess = RILPageTextState.DOWNLOAD_ERROR;
					else
						item.PageTextStateMore = RILPageTextState.DOWNLOAD_ERROR;
				}
			}
			}finally{
			if(useWaitCursor)
				Cursor.Current = Cursors.Default;
			}
		}

		private void DownloadFavicons(RILReadingList readingList, float startingProgress, float endingProgress)
		{
			// download favicons
			int cnt = readingList.ItemList.Size();
			float idx_progress = startingProgress;
			float progressIncrement = (endingProgress - startingProgress) / cnt;
			for(int idx = 0; idx < cnt; idx++)
			{
				SetSyncStatusText("Checking item icon ("+idx+"/"+cnt+")...");
				RILItem item = readingList.ItemList.Get(idx);
				if(syncStopRequested)
					return;
				if (item.UniqueID != null)
				{
					// One icon file per site, shared by all its items. An existing file means no
					// request is made.
					string favicon = item.GetSite()+".favicon.ico";
					string localIcon = Path.Combine(lateReaderDownloadsFolder, favicon);
					if (!File.Exists(localIcon))
					{
						SetSyncStatusText("Downloading page icon ("+idx+"/"+cnt+")...");
						DownloadFavicon(item.GetFaviconURL(), localIcon);
					}
					InvokeUpdateReadingList(item);
					
					idx_progress+=progressIncrement;
					SetSyncProgress(idx_progress);
				}
			}
		}
		
		/// <summary>
		/// Function from stackoverflow to download favicon
		/// </summary>
		/// <param name="faviconURL"></param>
		/// <param name="saveFilePath"></param>
		private void DownloadFavicon(string faviconURL, string saveFilePath)
		{
			try {
				WebRequest request = WebRequest.Create(faviconURL);
				// 3000 ms. A timeout raises WebException, which is swallowed below so the
				// remaining items still get processed.
				request.Timeout = 3000;
				using (WebResponse response = request.GetResponse ())
				{
					// If favicon.ico doesn't exist in site it tries to download default favicon from Apache2
					// And it works as usual and you have it corrupted favicon.ico in db folder
					// so solution is to check whether URL in response is as same with URL in request
					if(!response.ResponseUri.AbsoluteUri.Equals(request.RequestUri.AbsoluteUri))
						return;
					using (Stream stream = response.GetResponseStream ())
					{
						using (FileStream fileStream = File.Create(saveFilePath))
						{
							Copy(stream, fileStream);
						}
					}
				}
			} catch (WebException) {
				// this exception will be raised if the server didn't return favicon or the timeout has expired
				// a partly written icon is removed so the next sync tries again; other items go on
				File.Delete(saveFilePath);
			}
		}
		
		/// <summary>
		/// Function from stackoverflow to copy one stream to another
		/// </summary>
		/// <param name="input"></param>
		/// <param name="output"></param>
		public static void Copy(Stream input, Stream output)
		{
			byte[] buffer = new byte[BufferSize];
			int bytesRead;
			// Read returns 0 only at end of stream. Writing just bytesRead bytes keeps the last
			// partial chunk from adding stale buffer bytes.
			while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
				output.Write(buffer, 0, bytesRead);
		}
		
		public void ShowEditItemForm(RILItem selectedRILItem)
		{
			editItemForm.SetCurrentRILItem(selectedRILItem);
			ShowDialog(editItemForm);
			if(!editItemForm.IsCancelled)
			{
				RILItem editedItem = editItemForm.GetItemFromGUI();
				// Collecting updated items for server update
				if(!selectedRILItem.Title.Equals(editedItem.Title))
				{
					selectedRILItem.Title = editedItem.Title;
					// Contains keeps an item from being queued twice when edited more than once
					// before a sync.
					if(!db.updateTitleList.Contains(selectedRILItem))
						db.updateTitleList.Add(selectedRILItem);
					readingListForm.Refresh();
				}
				if(!selectedRILItem.Tags.Equals(editedItem.Tags))
				{
					selectedRILItem.Tags = editedItem.Tags;
					if(!db.updateTagsList.Contains(selectedRILItem))
						db.updateTagsList.Add(selectedRILItem);
				}
				// Store changes to local DB
				db.Save();
			}
		}
		
		public void ShowAddForm()
		{
			// Stub
		}
		
		public void ShowSettingsForm()
		{
			settingsForm.SetGUIFromSettings(this.Settings);
			ShowDialog(settingsForm);
			if(!settingsForm.IsCancelled)
			{
				settingsForm.GetSettingsFromGUI(this.Settings);
				this.Settings.Save();
			}
		}
		
		public void ShowHelpForm()
		{
			// Stub
		}
		
		public bool PerformFirstUsageCheck()
		{
			// Is first time running, the user settings are not set yet
			User rilUser = settings.rilUser;
			if(rilUser == null)
			{
				ShowInfoMessage("It looks like this is the first time you are running LateReader. "+
				                "You will need to login or signup in order to browse your list.");
				string username;
				string pass;
				if(!ShowLoginForm(out username, out pass))
				{
					// user cancelled
					CloseApplication();
					// Returns false after CloseApplication so the caller does not go on to show
					// the main UI.
					return false; 
				}
				rilUser = new User();
				rilUser.Username = username;
				rilUser.Password = pass;
				settings.rilUser = rilUser;
				// Saved before Sync because the worker authenticates with a clone of these
				// settings, which needs rilUser already set.
				settings.Save();
				// Notify the user that the first sync will occur
				ShowInfoMessage("Now LateReader will sync in order to download your RIL list. "+
				                "Then you can view/change your list and sync again. "+
				                "Initially page texts (for offline viewing) are not downloaded. "+
				                "You can mark items in your list for downloading with the next sync. "+
				                "You can also make LateReader download page text of every item. "+
				                "See Options for this.");
				Sync();
			}
			return true;
		}
		
		public void CloseApplication()
		{
			if(syncThread!=null)
			{
				// Gives the worker 100 ms to stop at a check point before it is aborted.
				syncStopRequested = true;
				Thread.Sleep(100);
				syncThread.Abort();
			}
			currentlyReadingForm.Close();
			readingListForm.Close();
			mainForm.Close();
			Application.Exit();
		}
		
		public void ShowCurrentlyReading()
		{
			if(db.CurrentlyReadingItem==null)
			{
				ShowInfoMessage("You do not have a currently reading item!");
				return;
			}
			ShowPageText(db.CurrentlyReadingItem, db.CurrentlyReadingIsLessMode);
		}
		
		public RILItem CurrentlyReadingItem
		{
			get{
				return db.CurrentlyReadingItem;
			}
		}
		
		public void ShowPageText(RILItem rilItem)
		{
			ShowPageText(rilItem, true);
		}
		
		public void ShowPageText(RILItem rilItem, bool isLessMode)
		{
			if(!rilItem.IsPageTextAvailable(isLessMode))
			{
				ShowInfoMessage("Selected page text is not available offline, please mark item for download and sync!");
				return;
			}
			
			Cursor.Current = Cursors.WaitCursor;
			// Stored so ShowCurrentlyReading can reopen the same item and mode later.
			db.CurrentlyReadingItem = rilItem;
			db.CurrentlyReadingIsLessMode = isLessMode;
			db.Save();
			
			currentlyReadingForm.displayItem(rilItem, db.LoadPageText(db.CurrentlyReadingItem, isLessMode), isLessMode);
			Cursor.Current = Cursors.Default;
			// If the reading form is already open, its content is replaced in place instead of
			// pushing it onto the stack a second time.
			if(!currentlyReadingForm.Visible)
				ShowDialog(currentlyReadingForm);
		}
		
		public RILReadingList ReadingList
		{
			get{
				return db.ReadingList;
			}			
		}
		
		public void ToggleReadMark(RILItem item)
		{
			db.ToggleReadMark(item);
			db.Save();
		}

		public void ToggleArchieveItemReadMark(RILReadingList archive, RILItem item)
		{
			Cursor.Current = Cursors.WaitCursor;
			db.ToggleArchieveItemReadMark(archive, item);
			db.Save();
			db.SaveArchive(archive);
			Cursor.Current = Cursors.Default;
		}

		public void ShowInfoMessage(string message)
		{
			SenseMessageBox.Show(message, "Information", SenseMessageBoxButtons.OK);
		}
		
		public void ShowWarningMessage(string message)
		{
			SenseMessageBox.Show(message, "Warning", SenseMessageBoxButtons.OK);
		}
		
		public void ShowErrorMessage(string message)
		{
			SenseMessageBox.Show(message, "Error", SenseMessageBoxButtons.OK);
		}
		
		public bool ShowApprovalMessage(string message)
		{
			DialogResult response = SenseMessageBox.Show(message, "Question", SenseMessageBoxButtons.YesNoCancel);
			// No and Cancel both count as refusal.
			return (response == DialogResult.Yes);
		}
		
		public void ShowItemInExternalBrowser(RILItem item)
		{
			try
			{
				System.Diagnostics.Process.Start(item.URL, "");
			}catch(Exception e)
			{
				ShowErrorMessage("Exception occurred while starting external browser : "+e.Message+"!");
			}
		}
		
		public System.Drawing.Image GetDefaultFavicon()
		{
			return LoadImageResource("blank_favicon.png");
		}

		public System.Drawing.Image GetFavicon(RILItem item)
		{
			string favicon = item.GetSite()+".favicon.ico";
			string localIcon = Path.Combine(lateReaderDownloadsFolder, favicon);
			if (!File.Exists(localIcon))
			{
				return GetDefaultFavicon();
			}else{
				// Any failure reading or decoding the icon falls back to the default image. The file
				// and the icon are released either way; only the drawn image is kept.
				try{
					using (System.IO.Stream iconStream = new FileStream(localIcon, FileMode.Open, FileAccess.Read))
					using (Icon icon = new Icon(iconStream))
					{
						iconStream.Close();
						Image image = new Bitmap(icon.Width, icon.Height);
						using (Graphics graphics = Graphics.FromImage(image))
							graphics.DrawIcon(icon, 0, 0);
						return image;
					}
				}catch(Exception)
				{
					return GetDefaultFavicon();
				}
			}
		}
		
		public FontSizeType DisplayFontSize
		{
			get{
				return settings.FontSize;
			}
			set{
				// Persisted immediately on every change.
				settings.FontSize = value;
				settings.Save();
			}
		}
		
		public void ToggleMarkForDownload(RILItem item)
		{
			ToggleMarkForDownload(null, item);
		}

		public void ToggleMarkForDownload(RILReadingList archieve, RILItem item)
		{
			// Ignored during sync because the worker reads and clears these marks.
			if(IsSyncing)
				return;
			// Each flag is inverted on its own, so flags that differ before the toggle still
			// differ after it.
			item.PageMarkedForDownloadLess = !item.PageMarkedForDownloadLess;
			item.PageMarkedForDownloadMore = !item.PageMarkedForDownloadMore;
			// Archive items are stored in the archive file, all others in the main database.
			if(archieve!=null)
				db.SaveArchive(archieve);
			else
				db.Save();
		}
		
		public void ToggleColorScheme()
		{
			this.settings.IsDayColorsUsed = !this.settings.IsDayColorsUsed;
			this.settings.Save();
		}
		
		public RILReadingList LoadArchieveList()
		{
			return db.LoadArchive();
		}
	}
}
