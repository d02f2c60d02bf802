namespace LateReader {
    /// <summary>
    /// Holds credentials for any kind of user account
    /// </summary>
    [System.Serializable]
    public class User {
        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        /// <value>
        /// The username.
        /// </value>
        public string Username { get; set; }
        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password { get; set; }
    }
}
