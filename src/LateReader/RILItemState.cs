namespace LateReader {

    /// <summary>
    /// READ is 0 and UNREAD is 1.
    /// </summary>
    public enum RILItemState
    {
        READ = 0,
        UNREAD = 1
    }

    public enum RILItemStateEx
    {
        NEW = 0,
        READ = 1,
        CURRENTLY_READING = 2,
        ARCHIEVE = 3,
        NOT_DEFINED = 4
    }

    /// <summary>
    /// With implicit numbering, AVAILABLE is 1 and DOWNLOAD_ERROR is 2.
    /// </summary>
    public enum RILPageTextState
    {
        /// <summary>
        /// not retrieved
        /// </summary>
        NOT_AVAILABLE = 0,

        /// <summary>
        /// retrieved
        /// </summary>
        AVAILABLE ,

        /// <summary>
        /// Error downloading url
        /// </summary>
        DOWNLOAD_ERROR
    }

    public enum RILReadingListStatus
    {
        /// <summary>
        /// Normal status
        /// </summary>
        NORMAL = 0,

        /// <summary>
        /// Not changed since last "since" point
        /// </summary>
        NOT_CHANGED = 1
    }

    /// <summary>
    /// Every type except LOCAL_ERROR comes from the Status header; LOCAL_ERROR is set on any
    /// client-side exception.
    /// </summary>
    public enum RILResponseStatusType
    {
        // status=200	200 OK	Request was successful [this code is not a part of xml body]
        SUCCESS=0,

        // status=400	400 Invalid request	Something you did didn't work. 
        // If there is an X-Error header present, there is an indication of what went wrong.
        INVALID=1,
        
        // status=401	401 Invalid credentials	Username and/or password are incorrect
        INCORRECT_USERNAME_PASSWORD=2,
        
        // status=403	403 Rate limit exceeded	You should wait a bit (< 1 hour) before resubmitting.
        RATE_LIMIT_EXCEEDED=3,

        // status=503	503 Down for maintenance
        SYNC_SERVER_DOWN_FOR_MAINTENANCE=4,


        // status is something else
        UNKNOWN=5, 

        /// <summary>
        /// An exception occurred on the client side while making the request or reading its response.
        /// </summary>
        LOCAL_ERROR=6
        
    }

    /// <summary>
    /// MakeGenericAPICall calls LoadFromResponse only when the status is SUCCESS.
    /// </summary>
    public interface RILResponseValue
    {
        void LoadFromResponse(System.Net.WebResponse response);
    }

    public enum ReadingListSortType
    {
        NEWEST = 0,
        OLDEST = 1,
        TITLE = 2,
        SITE = 3
    }

    public enum ScrollingTypeType
    {
        KINETIC_SCROLLING = 0,
        PAGE_BY_PAGE_SCROLLING = 1
    }
}
