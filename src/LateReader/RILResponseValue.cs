/*
 * Serializable response payload base, plus AddNewURLResult, which carries four integer counts as
 * public fields.
 */
using System;

namespace LateReader
{
    [Serializable]
    public class RILResponseValue {
    }

    [Serializable]
    public class AddNewURLResult : RILResponseValue {
        public int NoticeCount;
        public int UnreadCount;
        public int LatestCount;
        public int ArchiveCount;
    }
}
