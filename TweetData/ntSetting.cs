/*
 * Holds the display settings for the tweet view as public fields of a serializable class. The
 * constructor fills in every default, so a new instance is usable even when no saved settings
 * exist.
 */
using System;
using System.Drawing;

namespace TweetData
{
    /// <summary>
    /// Every field, including the Font and Color values, is part of the serialized form.
    /// </summary>
    [Serializable]
    public class ntSetting //ツイート欄の表示設定
    {
        /*表示カテゴリ*/
        public Boolean FrontVisibleEnabled;     //最前面に表示するか
        public Boolean MessageWindowEnabled;    //エラーをツイート画面に表示するか
        public Boolean UpdateEnabled;           //未取得ツイートがある場合表示するか
        public Boolean AutoTweetCheckEnabled;   //自動取得を有効にするか
        public Decimal AutoTweetCheckInterval;  //自動取得の間隔
        public Decimal OnceVisibleTweetNum;     //一巡の表示数
        public Int32 ThrowSpeedNum;             //流れる速度
        /*表示設定*/
        public Font DefaultFont;                //TweetBoxのデフォルトフォント
        public Color DefaultForeColor;          //TweetBoxのデフォルト文字色
        public Size PanelSize;                  //TweetPanelのサイズ
        public Point PanelLocation;             //TweetPanelの位置

        public ntSetting()
        {
            FrontVisibleEnabled = true;
            MessageWindowEnabled = true;
            UpdateEnabled = true;
            AutoTweetCheckEnabled = true;
            AutoTweetCheckInterval = 3;
            OnceVisibleTweetNum = 5;
            ThrowSpeedNum = 5;
            DefaultFont = new Font("メイリオ",18);
            DefaultForeColor = Color.Black;
            PanelLocation = new Point(0, 0);
            // The panel covers the primary screen's working area as it is when the object is
            // constructed, so a later change of screen size does not change this default.
            PanelSize = new System.Drawing.Size(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width, System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height);
        }
    }
}
