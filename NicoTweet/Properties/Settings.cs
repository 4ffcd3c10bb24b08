/*
 * Holds the signed-in user's access token, secret and id as per-user settings that can be written
 * and saved, plus two addresses that are read-only and apply to the whole application. Each value
 * keeps its declared default until a stored value replaces it.
 */
namespace NicoTweet.Properties
{
    /// <summary>
    /// ユーザー設定（アクセストークン）とアプリケーション設定（アップデート確認先と画像の投稿先）
    /// </summary>
    [global::System.Configuration.SettingsProvider(typeof(global::System.Configuration.LocalFileSettingsProvider))]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the single shared instance so that reads and writes from several
        /// threads are serialized; Default hands out this one instance.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// User-scoped, so it can be set and is stored separately for each user by the local file
        /// provider.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AccessToken
        {
            // The indexer returns object, so the stored value is cast back to string.
            get { return ((string)(this["AccessToken"])); }
            set { this["AccessToken"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AccessTokenSecret
        {
            get { return ((string)(this["AccessTokenSecret"])); }
            set { this["AccessTokenSecret"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UserId
        {
            get { return ((string)(this["UserId"])); }
            set { this["UserId"] = value; }
        }

        /// <summary>
        /// Application-scoped and without a setter, so code can only read it; it changes only
        /// through the application's configuration.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:8765/version")]
        public string UpdateCheckAddress
        {
            get { return ((string)(this["UpdateCheckAddress"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:8765/upload")]
        public string PictureUploadAddress
        {
            get { return ((string)(this["PictureUploadAddress"])); }
        }
    }
}
