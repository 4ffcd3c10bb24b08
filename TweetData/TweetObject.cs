/*
 * Shows one tweet as a panel with icon, name and text that slides left across the parent form, and
 * handles the actions a user can take on it. The constructor lays out the supplied panel and wires
 * the hover, click and context-menu handlers. ThrowThreadStart then starts a background thread
 * running TweetThreading, which moves the panel through Invoke until its right edge passes x = 0.
 * The pacing in throws and the pause flag ThreadAlive are shared between the UI handlers and that
 * thread. Dispose tears everything down and can be called from either thread.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using Twitterizer;
using CommonFunctions;
using NicoTweet;

namespace TweetData {
    /// <summary>
    /// Holds the slide pacing: SleepTime is the delay in milliseconds between steps and SlidingNum
    /// is the number of pixels moved per step. With f true the result is a stopped 90 ms tick.
    /// Otherwise longer text moves faster: len 45 and speed 3 give 45 / 10 + 3 = 7 pixels every 30
    /// ms.
    /// </summary>
    public class ThrowIntervalNums {
        public int SleepTime;
        public int SlidingNum;

        public ThrowIntervalNums(bool f, int len, int speed) {
            if (f) {
                this.SleepTime = 90;
                this.SlidingNum = 0;
            } else {
                this.SleepTime = 30;
                this.SlidingNum = len / 10 + speed;
            }
        }
    }
    /// <summary>
    /// Nothing here adds TweetPanel to this control's Controls. The visible part is the caller's
    /// panel, which this object fills, moves and disposes.
    /// </summary>
    public class TweetObject : Control {
        /* メンバ変数 */
        public ThrowIntervalNums throws;
        /// <summary>
        /// Assigned only in ThrowThreadStart, and aborted in Dispose, so Dispose expects
        /// ThrowThreadStart to have run.
        /// </summary>
        public Thread th;
        public Label TweetLabel = new Label();
        public Label NameLabel;
        public PictureBox UserIcon;
        public Panel TweetPanel;
        private delegate void DisposingThread();
        private delegate void ThreadStartingFunc();//Threadを開始する
        private delegate void TweetThreadFunction();//Threadの中身
        private delegate void TweetVisibleFalses(bool values);

        /* ツイートデータ */
        public TwitterStatus status;
        private MainForm parentForm;

        //流れる速さ:
        private int ThrowSpeedNum;
        /// <summary>
        /// Read by the slide thread on every pass: false stops movement without ending the loop. It
        /// is set while the pointer is over the tweet and by Dispose.
        /// </summary>
        private bool ThreadAlive;

        //消えるまでの時間:
        private System.Windows.Forms.Timer deleteTimer;
        
        /// <summary>
        /// Owns deleteTimer, so disposing it also disposes the timer. It stays null after the
        /// parameterless constructor, and Dispose then skips the whole cleanup block.
        /// </summary>
        private System.ComponentModel.IContainer components;

        //コンストラクタ
        public TweetObject() {
            // Builds empty parts with a zero step, so nothing moves. status, parentForm and
            // components stay null.
            this.TweetLabel = new Label();
            this.TweetPanel = new Panel();
            this.NameLabel = new Label();
            this.UserIcon = new PictureBox();
            this.throws = new ThrowIntervalNums(false, 0, 0);
        }

        /// <summary>
        /// pl becomes TweetPanel and is disposed with this object. tsc supplies the tweet font and
        /// colours, and ThrowSpeed is added to the per-step pixel count.
        /// </summary>
        public TweetObject(string labelText, Panel pl, string name, string IconPath, TwitterStatus ts, MainForm f, TabSettingClass tsc, int ThrowSpeed) {

            this.throws = new ThrowIntervalNums(false, 0, 0);

            status = ts;
            parentForm = f;
            this.ThrowSpeedNum = ThrowSpeed;
            
            this.TweetLabel = new Label();
            this.NameLabel = new Label();
            this.UserIcon = new PictureBox();
            UserIcon.WaitOnLoad = true;

            // Only line feeds are removed, so the label stays on one line and its AutoSize width
            // grows with the text.
            TweetLabel.Text = labelText.Replace("\n", "");
            TweetLabel.Font = tsc.TweetFont;
            this.TweetPanel = pl;
            TweetPanel.BackColor = tsc.TweetBackColor;

            TweetLabel.AutoSize = true;
            TweetPanel.AutoSize = true;
            NameLabel.AutoSize = true;

            NameLabel.Text = name;
            NameLabel.Font = new System.Drawing.Font("メイリオ", 10f);
            UserIcon.Size = new System.Drawing.Size(50, 50);
            UserIcon.SizeMode = PictureBoxSizeMode.StretchImage;
            UserIcon.BackColor = System.Drawing.Color.Snow;
            TweetLabel.ForeColor = tsc.TweetForeColor;
            NameLabel.ForeColor = System.Drawing.Color.Brown;
            TweetLabel.BackColor = System.Drawing.Color.Transparent;
            NameLabel.BackColor = System.Drawing.Color.Transparent;

            NameLabel.MouseEnter += new EventHandler(this.Label_MouseEnter);
            NameLabel.MouseLeave += new EventHandler(this.Label_MouseLeave);
            NameLabel.Click += new EventHandler(TweetLabel_Click);

            TweetLabel.MouseEnter += new EventHandler(this.Label_MouseEnter);
            TweetLabel.MouseLeave += new EventHandler(this.Label_MouseLeave);
            TweetLabel.Click += new EventHandler(this.TweetLabel_Click);

            UserIcon.MouseEnter += new EventHandler(this.Label_MouseEnter);
            UserIcon.MouseLeave += new EventHandler(this.Label_MouseLeave);
            UserIcon.Click += new EventHandler(this.TweetLabel_Click);
            TweetPanel.MouseEnter += new EventHandler(this.Label_MouseEnter);
            TweetPanel.MouseLeave += new EventHandler(this.Label_MouseLeave);
            TweetLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            TweetPanel.Cursor = System.Windows.Forms.Cursors.Hand;
            NameLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            
            TweetPanel.Controls.Add(this.TweetLabel);
            TweetPanel.Controls.Add(this.UserIcon);
            TweetPanel.Controls.Add(this.NameLabel);
            
            // Each tweet gets its own menu, and handlers are attached by index. The item order in
            // Utility.GetContextMenuStrip must therefore match: 0 reply, 1 retweet, 2 quote, 3
            // favorite, 4 tweet details, 5 user details, 6 delete.
            ContextMenuStrip ccms = Utility.GetContextMenuStrip();

            ccms.Items[0].Click += new EventHandler(ReplyClick);
            ccms.Items[1].Click += new EventHandler(ReTweetClick);
            ccms.Items[2].Click += new EventHandler(LinkTweet);
            ccms.Items[3].Click += new EventHandler(FavariteClick);
            ccms.Items[4].Click += new EventHandler(ShowDetails);
            ccms.Items[5].Click += new EventHandler(UserDetails);
            ccms.Items[6].Click += new EventHandler(Delete);
            //メニューを開いている間は止めておき、閉じたら流れを戻す
            ccms.Opened += (s, e) => this.TweetThreadStop();
            // Replaces throws rather than restoring the old object. After the menu closes,
            // SleepTime is back to 30 ms and SlidingNum is recomputed from the text length and
            // speed.
            ccms.Closed += (s, e) => this.throws = new ThrowIntervalNums(false, this.TweetLabel.Text.Length, this.ThrowSpeedNum);
            
            TweetLabel.ContextMenuStrip = ccms;
            TweetPanel.ContextMenuStrip = ccms;
            // Only drops the local reference; TweetLabel and TweetPanel still hold the menu.
            ccms = null;

            components = new System.ComponentModel.Container();
            deleteTimer = new System.Windows.Forms.Timer(components);
            deleteTimer.Tick += new EventHandler(deleteTimer_Tick);
            // The tweet disposes itself once the pointer has stayed over it for 30000 ms. The
            // timer runs only between MouseEnter and MouseLeave.
            deleteTimer.Interval = 30000;
            UserIcon.Location = new Point(0, 0);
            // The icon is 50 px wide, so the name and text start at x = 56, with the text 20 px
            // below the name.
            NameLabel.Location = new Point(UserIcon.Size.Width + 6, 0);
            TweetLabel.Location = new Point(UserIcon.Size.Width + 6, 20);
            TweetPanel.Size =new System.Drawing.Size(UserIcon.Size.Width + TweetLabel.Size.Width, 50);

            // Same formula as ThrowIntervalNums with f false. For example, 73 characters at speed
            // 2 give 73 / 10 + 2 = 9 pixels per step.
            this.throws.SlidingNum = TweetLabel.Text.Length / 10 + ThrowSpeedNum;
            TweetPanel.Visible = true;
            TweetLabel.Visible = true;
            UserIcon.Visible = true;
            NameLabel.Visible = true;
            this.ThreadAlive = true;
        }


        /// <summary>
        /// Stops the timer first, then hides the panel and disposes the tweet after 30 s of
        /// hovering.
        /// </summary>
        void deleteTimer_Tick(object sender, EventArgs e) {
            this.deleteTimer.Enabled = false;
            this.TweetPanel.Visible = false;
            this.Dispose(true);
        }


        /// <summary>
        /// Reached from the slide thread, the menu, the timer and the error paths. Off the UI
        /// thread, the parameterless Dispose is posted, and it re-enters here with disposing true
        /// on the UI thread.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (this.InvokeRequired && this.IsHandleCreated) {
                //流れ終わったスレッドからは、待たずに画面のスレッドへ渡す (ウィンドウが先に消えていればこのスレッドで解放する)
                this.BeginInvoke(new DisposingThread(this.Dispose));
            } else {
                if (disposing && (components != null)) {
                    //止めたスレッドが自分をもう一度解放しないように
                    this.ThreadAlive = false;
                    this.th.Abort();
                    this.status = null;
                    this.TweetPanel.Visible = false;
                    this.TweetLabel.Dispose();
                    this.UserIcon.Dispose();
                    this.NameLabel.Dispose();
                    this.TweetPanel.Dispose();
                    components.Dispose();
                }
                base.Dispose(disposing);
                // Forces a collection of every generation each time a tweet is released.
                GC.Collect(GC.MaxGeneration);
            }
        }

        /// <summary>
        /// Calls from other threads are marshalled with Invoke, which blocks the caller until the
        /// UI thread applies the change. Any exception from the base call disposes the tweet
        /// instead of propagating.
        /// </summary>
        protected override void SetVisibleCore(bool value) {
            if (this.InvokeRequired) {
                TweetVisibleFalses k = new TweetVisibleFalses(this.SetVisibleCore);
                this.Invoke(k, new object[] { value });
            } else {
                try {
                    base.SetVisibleCore(value);
                } catch (System.InvalidOperationException) {
                    this.Dispose();
                } catch (Exception) {
                    this.Dispose();

                }
            }
        }

        /// <summary>
        /// Marshals to the UI thread, stores the new thread in th and starts TweetThreading. If
        /// starting fails, the message is logged and the tweet disposed; an
        /// InvalidOperationException also hides the panel.
        /// </summary>
        public void ThrowThreadStart() {
            if (this.InvokeRequired) {
                this.Invoke(new ThreadStartingFunc(this.ThrowThreadStart));
            } else {
                try {

                    th = new Thread(new System.Threading.ThreadStart(this.TweetThreading));
                    th.Start();
                } catch (System.InvalidOperationException ioe) {
                    this.TweetPanel.Visible = false;
                    Utility.PrintLog("log.log", ioe.Message);
                    this.Dispose(true);
                } catch (Exception e) {
                    Utility.PrintLog("log.log", e.Message);
                    this.Dispose(true);
                }
            }
        }


        //流すスレッドの中身。待つのはこのスレッドで、パネルを動かすのだけ画面のスレッドで行う
        public void TweetThreading() {
            try {
                //ツイートの画面上のX軸の位置+横幅(ここは動的なので要注意
                //もし0より左に行けば、それは見えない位置なので、スレッドを中断して、
                //使用済みのオブジェクトを解放
                while (this.TweetPanel.Location.X + this.TweetPanel.Size.Width > 0) {
                    if (this.ThreadAlive) {
                        // Only the move runs on the UI thread, and Invoke blocks here until it is
                        // applied. SlidingNum is read inside the call, so TweetThreadStop takes
                        // effect on the next step.
                        this.Invoke(new TweetThreadFunction(() => this.TweetPanel.Location = new Point(this.TweetPanel.Location.X - throws.SlidingNum, this.TweetPanel.Location.Y)));
                        System.Threading.Thread.Sleep(throws.SleepTime);
                    } else {
                        // Paused while hovered: the panel does not move, and the thread polls
                        // every 200 ms until MouseLeave sets ThreadAlive again.
                        System.Threading.Thread.Sleep(200);
                    }
                }
            } catch (System.InvalidOperationException ioe) {
                this.TweetPanel.Visible = false;
                Utility.PrintLog("log.log", ioe.Message);
            } catch (Exception e) {
                this.TweetPanel.Visible = false;
                Utility.PrintLog("log.log", e.Message);
            } finally {
                // Disposal is skipped when ThreadAlive is false. That covers a Dispose already
                // under way and a hover pause at the moment an exception ended the loop.
                if (this.ThreadAlive) {
                    this.Dispose(true);
                }
            }
        }
        /// <summary>
        /// The thread keeps looping but moves 0 px per step. The menu's Closed handler restores the
        /// step by replacing throws.
        /// </summary>
        public void TweetThreadStop() {
            this.throws.SlidingNum = 0;
        }

        /// <summary>
        /// Pausing and bringing the panel to the front lets the user read or click a tweet that
        /// overlaps others. Enabling deleteTimer starts the 30 s countdown.
        /// </summary>
        private void Label_MouseEnter(object sender, EventArgs e) {
            try {
                this.ThreadAlive = false;
                this.TweetPanel.BringToFront();
                this.deleteTimer.Enabled = true;
            } catch (System.InvalidOperationException ioe) {
                this.TweetPanel.Visible = false;
                Utility.PrintLog("log.log", ioe.Message);
            } catch (Exception e2) {
                this.TweetPanel.Visible = false;
                Utility.PrintLog("log.log", e2.Message);
            }
        }

        /// <summary>
        /// Resumes sliding and cancels the countdown, so the next hover starts again from 30 s.
        /// </summary>
        private void Label_MouseLeave(object sender, EventArgs e) {
            try {
                this.ThreadAlive = true;
                this.deleteTimer.Enabled = false;
            } catch (System.InvalidOperationException ioe) {
                this.TweetPanel.Visible = false;

                Utility.PrintLog("log.log", ioe.Message);
            } catch (Exception e2) {
                this.TweetPanel.Visible = false;
                Utility.PrintLog("log.log", e2.Message);
            }
        }

        /// <summary>
        /// Hides the panel first so it vanishes at once, then disposes, which also aborts the slide
        /// thread.
        /// </summary>
        private void Delete(object sender, EventArgs e) {
            this.TweetPanel.Visible = false;
            this.Dispose(true);
        }

        /// <summary>
        /// Shared by the name, text and icon. A right click returns early because it opens the
        /// context menu. The details dialog is modal, so this handler waits until it closes.
        /// </summary>
        private void TweetLabel_Click(object sender, EventArgs e) {

            if (this.status == null || (e as MouseEventArgs)?.Button == MouseButtons.Right) return;

            TweetDetails td = new TweetDetails(
                this.status,
                parentForm.accessToken,
                parentForm.parentForm);
            td.ShowDialog();
            td.BringToFront();
            td.Dispose();

        }

        private void ReplyClick(object sender, EventArgs e) {
            //ダイアログの間に流れ終わって解放されても、このツイートに返信する
            TwitterStatus status = this.status;
            if (status == null) return;

            // Example: a tweet by alice reading "@bob @me hi", with own name me, gives "@alice
            // @bob ". The author comes first, then the other mentions, without one's own.
            string strReplaceStrings = "@" + status.User.ScreenName + " "
            + Utility.GetReplyTweetUsers(status.Text, "@" + parentForm.parentForm.GetUserName() + " ");

            ReplyBox rb = new ReplyBox(strReplaceStrings, Utility.GetUserIcon(status.User.ProfileImageLocation), status.Text);
            if (rb.ShowDialog() == DialogResult.OK) {
                // InReplyToStatusId ties the new post to the tweet being answered.
                StatusUpdateOptions op = new StatusUpdateOptions { InReplyToStatusId = status.Id };

                TwitterResponse<TwitterStatus> TR = TwitterStatus.Update(parentForm.accessToken, rb.text, op);

                if (TR.Result == RequestResult.Success) {
                    // Both message windows are shown non-modally, so the handler returns at once.
                    MessageWindow mw = new MessageWindow("返信しました");
                    mw.Show();
                }

                else {
                    MessageWindow mw2 = new MessageWindow("返信に失敗しました");
                    mw2.Show();
                }
            }

            rb.Dispose();
        }

        private void ReTweetClick(object sender, EventArgs e) {
            //ダイアログの間に流れ終わって解放されても、このツイートをリツイートする
            TwitterStatus status = this.status;
            if (status == null) return;

            Check check = new Check("確認", "リツイートします\r\n宜しいですか?");
            
            if (check.ShowDialog() == DialogResult.OK) {

                try {
                    // Exceptions from the request are only logged, and the user sees no message in
                    // that case.
                    if (status.Retweet(parentForm.accessToken).Result == RequestResult.Success) {
                        MessageWindow mw = new MessageWindow("あなたのフォロワーにリツイートしました");
                        mw.Show();
                    } else {
                        MessageWindow mw = new MessageWindow("リツイートに失敗しました");
                        mw.Show();
                    }
                } catch (Exception ee) {
                    Utility.PrintLog("log.log", ee.Message);
                }
            }

            check.Dispose();
        }

        private void LinkTweet(object sender, EventArgs e) {

            if (status == null) return;

            // Overwrites the tweet box text with the quote, leading space included. The box is
            // opened only if it is hidden.
            parentForm.parentForm.tBox.textBox1.Text = " RT @" + status.User.ScreenName + " " + status.Text;

            if (parentForm.parentForm.tBox.Statuses == false) {
                parentForm.parentForm.tBox.BoxVisible(true);
            }

            parentForm.parentForm.tBox.textBox1.Focus();
        }

        private void FavariteClick(object sender, EventArgs e) {

            if (status == null) return;

            // The response is not read, and no message is shown either way.
            TwitterFavorite.Create(parentForm.accessToken, status.Id);
        }

        private void ShowDetails(object sender, EventArgs e) {

            if (status == null) return;

            TweetDetails Td = new TweetDetails(this.status, parentForm.accessToken,
                this.parentForm.parentForm);
            // Shown non-modally, unlike in TweetLabel_Click, and not disposed here.
            Td.Show();
        }

        private void UserDetails(object sender, EventArgs e) {

            if (status == null) return;

            UserInfo ud = new UserInfo(this.status.User, this.parentForm.accessToken,
                this.parentForm.parentForm);
            ud.Show();
        }
    }
}
