using System;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using Microsoft.Win32;
using org.hs.network;

namespace LateReader
{
    // status=200	200 OK	Request was successful [this code is not a part of xml body]
    // status=400	400 Invalid request	Something you did didn't work. 
    //                      If there is an X-Error header present, there is an indication of what went wrong.
    // status=401	401 Invalid credentials	Username and/or password are incorrect
    // status=403	403 Rate limit exceeded	You should wait a bit (< 1 hour) before resubmitting.
    // status=503	503 Down for maintenance    / Sync server is currently down, try again later

    public class RILAPI
    {
        /// <summary>
        /// Sent on every call, both hosts, as the first query parameter.
        /// </summary>
        private String apikey;
        private String apiBaseURL;
        private String apiTextBaseURL;
        /// <summary>
        /// Set only by a successful Authenticate or Signup; while null, non-text calls carry no
        /// credentials.
        /// </summary>
        private String username;
        private String password;

        protected RILAPI(String apikey, String apiBaseURL, String apiTextBaseURL)
        {
            this.apikey = apikey;
            this.apiBaseURL = apiBaseURL;
            this.apiTextBaseURL = apiTextBaseURL;
        }

        public static RILAPI Create(String apikey)
        {
            // Only the "text" method goes to the second host; every other method uses the first.
            return RILAPI.Create(apikey, "https://lb.readitlater.com/v2/", "https://text.readitlaterlist.com/v2/");
        }

        public static RILAPI Create(String apikey, String apiBaseURL, String apiTextBaseURL)
        {
            return new RILAPI(apikey, apiBaseURL, apiTextBaseURL);
        }

        protected String ConstructGETMethodURLForText(String methodName, params String[] paramValuePairs)
        {
            return InternalConstructGETMethodURL(methodName, apiTextBaseURL, null, null, apikey, paramValuePairs);
        }

        protected String ConstructGETMethodURLForNonText(String methodName, params String[] paramValuePairs)
        {
            return InternalConstructGETMethodURL(methodName, apiBaseURL, username, password, apikey, paramValuePairs);
        }

        /// <summary>
        /// Routing is by exact name: only "text" skips credentials and uses the text host.
        /// </summary>
        protected String ConstructGETMethodURL(String methodName, params String[] paramValuePairs)
        {
            if ("text".Equals(methodName))
            {
                return ConstructGETMethodURLForText(methodName, paramValuePairs);
            }
            else
            {
                return ConstructGETMethodURLForNonText(methodName, paramValuePairs);
            }
        }


        private static String InternalConstructGETMethodURL(String methodName, String baseURL, String username, String password, String apikey, params String[] paramValuePairs)
        {
            // The base URL must end with a slash, as the defaults do, because the method name is
            // appended directly.
            String url = baseURL + methodName + "?apikey=" + apikey;

            // Credentials are added only when a username is stored. The text builder passes null,
            // so text calls never carry them.
            if (username != null) url += "&username=" + HttpUtility.UrlEncodeUnicode(username) + "&password=" + HttpUtility.UrlEncodeUnicode(password);

            // Arguments alternate name, value. An odd count throws, and MakeGenericAPICall turns
            // that into LOCAL_ERROR.
            if (paramValuePairs.Length % 2 != 0)
                throw new IndexOutOfRangeException("paramValuePair parameter must have even number of items!");

            for (int i = 0; i < paramValuePairs.Length; i += 2)
            {
                String paramName = paramValuePairs[i];
                String paramValue = paramValuePairs[i + 1];

                // A null value drops the whole pair, so optional arguments left null never reach
                // the server. Names are appended unencoded.
                if (paramValue != null)
                    url += "&" + paramName + "=" + HttpUtility.UrlEncodeUnicode(paramValue);
            }


            // Only "get" and "stats" ask for XML; other methods get the server's default format.
            if ("get".Equals(methodName) || "stats".Equals(methodName))
            {
                url += "&format=xml";
            }

            return url;
        }


        /**
         * Replaces spaces with '+' characters.
        */

        private static String UrlEncode(String input)
        {
            return input.Replace(" ", "+");
        }

        /// <summary>
        /// Maps the Status header's leading code onto a status type, e.g. "401 Invalid credentials"
        /// becomes INCORRECT_USERNAME_PASSWORD.
        /// </summary>
        protected void ProcessResponseHeader(WebHeaderCollection headers, ref RILResponse rilResponse)
        {
            // A response without a Status header makes StartsWith throw, and the caller reports
            // that as LOCAL_ERROR.
            String status = headers["Status"];
            String userLimit = headers["X-Limit-User-Limit"];
            String userRemaining = headers["X-Limit-User-Remaining"];
            String userReset = headers["X-Limit-User-Reset"];
            String appLimit = headers["X-Limit-Key-Limit"];
            String appRemaining = headers["X-Limit-Key-Remaining"];
            String appReset = headers["X-Limit-Key-Reset"];

            if (status.StartsWith("200"))
            {
                rilResponse.Status = RILResponseStatusType.SUCCESS;
                rilResponse.StatusMessage = "Request was successful";
            }
            else if (status.StartsWith("400"))
            {
                rilResponse.Status = RILResponseStatusType.INVALID;
                rilResponse.StatusMessage = "It seems that the RIL API has changed, please contact to developer of this program for an update";
            }
            else if (status.StartsWith("401"))
            {
                rilResponse.Status = RILResponseStatusType.INCORRECT_USERNAME_PASSWORD;
                rilResponse.StatusMessage = "Username and/or password is incorrect";
            }
            else if (status.StartsWith("403"))
            {
                rilResponse.Status = RILResponseStatusType.RATE_LIMIT_EXCEEDED;
                rilResponse.StatusMessage = "Rate limit exceeded, please wait a little bit before resubmitting";
            }
            else if (status.StartsWith("503"))
            {
                rilResponse.Status = RILResponseStatusType.SYNC_SERVER_DOWN_FOR_MAINTENANCE;
                rilResponse.StatusMessage = "Read It Later's sync server is down for scheduled maintenance";
            }
            else
            {
                rilResponse.Status = RILResponseStatusType.UNKNOWN;
                rilResponse.StatusMessage = "Unknown response status: " + status;
            }

            // X-Error is kept only for the known error codes; SUCCESS and UNKNOWN always end up
            // with a null detail.
            if ((rilResponse.Status != RILResponseStatusType.SUCCESS) && (rilResponse.Status != RILResponseStatusType.UNKNOWN))
            {
                rilResponse.StatusErrorDetail = headers["X-Error"];
            }
            else
            {
                rilResponse.StatusErrorDetail = null;
            }
        }

        /// <summary>
        /// Never throws. Every failure, including URL building and body parsing, comes back as a
        /// response with LOCAL_ERROR and the exception.
        /// </summary>
        protected RILResponse MakeGenericAPICall(String methodName, RILResponseValue value, params String[] paramValuePairs)
        {
            RILResponse rilResponse = new RILResponse();
            WebResponse response = null;

            try
            {
                String url = this.ConstructGETMethodURL(methodName, paramValuePairs);
                WebRequest request = System.Net.WebRequest.Create(url);
                try
                {
                    response = request.GetResponse();
                }
                catch (WebException e)
                {
                    // A refusal comes with its HTTP status; its headers still say why.
                    if (e.Response == null)
                        throw;
                    response = e.Response;
                }

                // Headers are read from error responses too, so 4xx and 5xx map to their own
                // status types instead of LOCAL_ERROR.
                ProcessResponseHeader(response.Headers, ref rilResponse);

                // The body is parsed only on success; otherwise the value is attached but left as
                // created.
                if ((rilResponse.Status == RILResponseStatusType.SUCCESS) && (value != null))
                {
                    value.LoadFromResponse(response);
                }

                rilResponse.Value = value;

                response.Close();
            }
            catch (Exception e)
            {
                rilResponse.LocalError = e;
                rilResponse.Status = RILResponseStatusType.LOCAL_ERROR;
                rilResponse.StatusMessage = e.Message;
            }
            finally
            {
                if (response != null)
                    response.Close();
            }

            return rilResponse;
        }

        public bool IsAuthenticated()
        {
            return username != null;
        }

        /**
         * This method authenticates with the credential provided.
         * If successfull, use GetAll() to get your reading list.
        */

        public RILResponse Authenticate(String username, String password)
        {
            // Clearing first means a failed attempt leaves the client unauthenticated rather than
            // keeping the old account.
            this.username = null;
            this.password = null;

            // With the stored username cleared, the builder adds nothing, so the only credentials
            // sent are these explicit parameters.
            RILResponse rilResponse = MakeGenericAPICall("auth", null, "username", username, "password", password);
            if (rilResponse.IsSuccessfull())
            {
                this.username = username;
                this.password = password;
            }

            return rilResponse;
        }

        //status=200	200 OK	Request was successful [this code is not a part of xml body]
        //status=400	400 Invalid request	Something you did didn't work. 
        // If there is an X-Error header present, there is an indication of what went wrong.
        //status=401	401 Invalid credentials	Username and/or password are incorrect
        //status=403	403 Rate limit exceeded	You should wait a bit (< 1 hour) before resubmitting.
        //status=409	User already exists	A user with this username already exists.
        //status=503	503 Down for maintenance	Sync server is currently down, try again later

        /**
         * This method signup a new user with the credential provided.
         */
        public RILResponse Signup(String username, String password)
        {
            // As in Authenticate, any failure leaves no stored credentials.
            this.username = null;
            this.password = null;

            RILResponse rilResponse = MakeGenericAPICall("signup", null, "username", username, "password", password);
            if (rilResponse.IsSuccessfull())
            {
                this.username = username;
                this.password = password;
            }

            return rilResponse;
        }

        /**
         * This method saves a link to a user’s Read It Later list.
         */
        public RILResponse Add(String url)
        {
            return Add(url, null);
        }


        /**
         * This method saves a link with a title to a user’s Read It Later list.
         * 
         * Leave "title" undefined to let server to process the html into title, and etc.
         */
        public RILResponse Add(String url, String title)
        {
            // A null title is omitted from the query, so the server picks the title.
            return MakeGenericAPICall("add", null, "url", url, "title", title);
        }


        /**
         * This method sends a batch of changes to a user’s Read It Later list to the server.
         * 
         * The sending process could be happened in batches (i.e. fewer requests with each having more items).
         * 
         * Each RILItemList, could hold arbitrary RILReadingList.
         */
        public RILResponse SendChangesToList(RILItemList newList, RILItemList read,
            RILItemList updateTitle, RILItemList updateTags)
        {
            // A null list sends no parameter for that kind of change.
            String newJSONString = newList == null ? null : newList.toNewJSONString();
            String readJSONString = read == null ? null : read.toReadJSONString();
            String updateTitleJSONString = updateTitle == null ? null : updateTitle.toUpdateTitleJSONString();
            String updateTagsJSONString = updateTags == null ? null : updateTags.toUpdateTagsJSONString();

            return MakeGenericAPICall("send", null,
                    "new", newJSONString,
                    "read", readJSONString,
                    "update_title", updateTitleJSONString,
                    "update_tags", updateTagsJSONString
                );
        }

        /**
         * Same as calling "get" method with the given since and isRetrieveTags=true.
         * 
         * This means no other filtering on the server side, may have very large response.
        */

        public RILResponse GetAll(string since)
        {
            return Get(null, null, since, null, null, true);
        }

        /**
         * This method retrieves a list of what’s on a user's Read It Later list.
         * 
         * state: Filter for unread, read, or all
         * isMyAppOnly: Filter for those saved specifically by the application 
         *  making this request
         * since: Fetch all changes since given timestamp
         * count: Limit results to a number (default is no limit)
         * page: Request specific page (NOT page number!), has to be used with "count" to retrieve all data
         * isRetrieveTags: Include tags in response (all tags for a given link, not just the ones for this user)
        */

        public RILResponse Get(RILItemState? state, bool? isMyAppOnly, String since, int? count, int? page, bool? isRetrieveTags)
        {
            String stateStr = state == null ? null : ((state == 0 && state != null) ? "1" : "0");
            String isMyAppOnlyStr = isMyAppOnly == null ? null : isMyAppOnly.Value ? "1" : "0";
            String sinceStr = since;
            // Sent as a plain decimal string, e.g. count 20 gives "20".
            String countStr = count == null ? null : "" + count;
            String pageStr = page == null ? null : "" + page;
            String isRetrieveTagsStr = isRetrieveTags == null ? null : isRetrieveTags.Value ? "1" : "0";

            // Filled from the response body only when the call succeeds.
            RILReadingList resultList = new RILReadingList();

            return
                MakeGenericAPICall("get", resultList,
                    "state", stateStr,
                    "myAppOnly", isMyAppOnlyStr,
                    "since", sinceStr,
                    "count", countStr,
                    "page", pageStr,
                    "tags", isRetrieveTagsStr
                );
        }


        /**
         * This method return the extracted text of the web page, from RIL's server
         * 
         * isLoadImages: Load images in the text
         * isLessMode:   Less mode, true is for less aggressive text extraction
         *
         * RILPageText returned, may have its state to be RILPageTextState.DOWNLOAD_ERROR ("3" - Error downloading url)
         * rather than RILPageTextState.AVAILABLE if the text cannot be downloaded.
        */

        public RILResponse GetPageText(String url, bool isLessMode, bool isLoadImages)
        {
            // true sends "less", false sends "more".
            String modeStr = isLessMode ? "less" : "more";
            String isLoadImagesStr = isLoadImages ? "1" : "0";
            RILPageText text = new RILPageText();

            return
                MakeGenericAPICall("text", text,
                    "url", url,
                    "mode", modeStr,
                    "images", isLoadImagesStr
                );
        }

    }
}
