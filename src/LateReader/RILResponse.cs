using System;

namespace LateReader
{

	/// <summary>
	/// Summary description for RILResponse.
	/// </summary>
	public class RILResponse
	{
		public RILResponseValue Value { get; set; }
		public RILResponseStatusType Status { get; set; }
		public String StatusMessage { get; set; }
		public String StatusErrorDetail { get; set; }
		public Exception LocalError { get; set; }

		// rate limits
		public String rateLimitForUser { get; set; }
		/// <summary>
		/// Rate-limit figures are kept as the strings received, not parsed numbers.
		/// </summary>
		public String callsRemainingToHitLimitForUser { get; set; }
		public String secondsUntilLimitResetForUser { get; set; }
		public String rateLimitForAPIKey { get; set; }
		public String callsRemainingToHitLimitForAPIKey { get; set; }
		public String secondsUntilLimitResetForAPIKey { get; set; }

		/// <summary>
		/// Only SUCCESS counts; every other status returns false.
		/// </summary>
		public bool IsSuccessfull()
		{
			return this.Status == RILResponseStatusType.SUCCESS;
		}
	}
}
