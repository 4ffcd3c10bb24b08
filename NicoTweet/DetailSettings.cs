/*
 * Options dialog that copies a settings object into its controls and keeps the font and text
 * colour in fields. On OK it builds a fresh ntSetting in ret; ret stays null if the dialog closes
 * any other way. While the dialog is shown, the main window's panel1 is undocked, tinted and
 * attached to a MovableController. DetailSettingsShown and DetailSettingsFormClosed work as a
 * pair. The first saves the panel colour and attaches the controller. The second detaches it,
 * restores the colour and re-docks the panel unless the result is OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TweetData;

namespace NicoTweet
{
    /// <summary>
    /// オプション画面　OKで閉じたとき、変更した設定の複製がretに入る（元の設定は変えない）
    /// 開いている間はツイートの流れる枠をドラッグで動かしたり大きさを変えたりできる
    /// </summary>
    public class DetailSettings : Form
    {
        public ntSetting ret;

        private MainForm mainPanel;
        private MovableController controller = new MovableController();
        private Color panelBackColor;
        private Font defaultFont;
        private Color defaultForeColor;

        private System.Windows.Forms.CheckBox FrontVisibleCheck;
        private System.Windows.Forms.CheckBox MessageWindowCheck;
        private System.Windows.Forms.CheckBox UpdateCheck;
        private System.Windows.Forms.CheckBox AutoTweetCheck;
        private System.Windows.Forms.Label IntervalLabel;
        private System.Windows.Forms.NumericUpDown IntervalNum;
        private System.Windows.Forms.Label LaneLabel;
        private System.Windows.Forms.NumericUpDown LaneNum;
        private System.Windows.Forms.Label SpeedLabel;
        private System.Windows.Forms.NumericUpDown SpeedNum;
        private System.Windows.Forms.Button FontButton;
        private System.Windows.Forms.Button ColorButton;
        private System.Windows.Forms.Label SampleLabel;
        private System.Windows.Forms.Label PanelLabel;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button CancelButton1;

        public DetailSettings(ntSetting settings, MainForm panel, TweetList owner)
        {
            InitializeComponent();
            mainPanel = panel;
            this.FrontVisibleCheck.Checked = settings.FrontVisibleEnabled;
            this.MessageWindowCheck.Checked = settings.MessageWindowEnabled;
            this.UpdateCheck.Checked = settings.UpdateEnabled;
            this.AutoTweetCheck.Checked = settings.AutoTweetCheckEnabled;
            // Each Value must lie in its control's range, or NumericUpDown throws. That range is
            // set by InitializeComponent above: interval 0.5 to 60 in steps of 0.5, lane count 1
            // to 30, speed 1 to 20.
            this.IntervalNum.Value = settings.AutoTweetCheckInterval;
            this.LaneNum.Value = settings.OnceVisibleTweetNum;
            this.SpeedNum.Value = settings.ThrowSpeedNum;
            defaultFont = settings.DefaultFont;
            defaultForeColor = settings.DefaultForeColor;
            // Runs after defaultFont and defaultForeColor are set, because ShowSample reads both.
            ShowSample();
        }

        private void InitializeComponent()
        {
            this.FrontVisibleCheck = new System.Windows.Forms.CheckBox();
            this.MessageWindowCheck = new System.Windows.Forms.CheckBox();
            this.UpdateCheck = new System.Windows.Forms.CheckBox();
            this.AutoTweetCheck = new System.Windows.Forms.CheckBox();
            this.IntervalLabel = new System.Windows.Forms.Label();
            this.IntervalNum = new System.Windows.Forms.NumericUpDown();
            this.LaneLabel = new System.Windows.Forms.Label();
            this.LaneNum = new System.Windows.Forms.NumericUpDown();
            this.SpeedLabel = new System.Windows.Forms.Label();
            this.SpeedNum = new System.Windows.Forms.NumericUpDown();
            this.FontButton = new System.Windows.Forms.Button();
            this.ColorButton = new System.Windows.Forms.Button();
            this.SampleLabel = new System.Windows.Forms.Label();
            this.PanelLabel = new System.Windows.Forms.Label();
            this.OKButton = new System.Windows.Forms.Button();
            this.CancelButton1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.IntervalNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LaneNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpeedNum)).BeginInit();
            this.SuspendLayout();
            // 
            // FrontVisibleCheck
            // 
            this.FrontVisibleCheck.Location = new System.Drawing.Point(12, 12);
            this.FrontVisibleCheck.Name = "FrontVisibleCheck";
            this.FrontVisibleCheck.Size = new System.Drawing.Size(300, 20);
            this.FrontVisibleCheck.Text = "流れるツイートを最前面に表示する";
            // 
            // MessageWindowCheck
            // 
            this.MessageWindowCheck.Location = new System.Drawing.Point(12, 36);
            this.MessageWindowCheck.Name = "MessageWindowCheck";
            this.MessageWindowCheck.Size = new System.Drawing.Size(300, 20);
            this.MessageWindowCheck.Text = "@メッセージを受信したらお知らせする";
            // 
            // UpdateCheck
            // 
            this.UpdateCheck.Location = new System.Drawing.Point(12, 60);
            this.UpdateCheck.Name = "UpdateCheck";
            this.UpdateCheck.Size = new System.Drawing.Size(300, 20);
            this.UpdateCheck.Text = "起動時にアップデートを確認する";
            // 
            // AutoTweetCheck
            // 
            this.AutoTweetCheck.Location = new System.Drawing.Point(12, 84);
            this.AutoTweetCheck.Name = "AutoTweetCheck";
            this.AutoTweetCheck.Size = new System.Drawing.Size(300, 20);
            this.AutoTweetCheck.Text = "ツイートを自動で取得する";
            // 
            // IntervalLabel
            // 
            this.IntervalLabel.Location = new System.Drawing.Point(12, 114);
            this.IntervalLabel.Name = "IntervalLabel";
            this.IntervalLabel.Size = new System.Drawing.Size(200, 20);
            this.IntervalLabel.Text = "自動取得の間隔（分）";
            // 
            // IntervalNum
            // 
            this.IntervalNum.DecimalPlaces = 1;
            this.IntervalNum.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            this.IntervalNum.Location = new System.Drawing.Point(220, 112);
            this.IntervalNum.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
            this.IntervalNum.Minimum = new decimal(new int[] { 5, 0, 0, 65536 });
            this.IntervalNum.Name = "IntervalNum";
            this.IntervalNum.Size = new System.Drawing.Size(92, 19);
            // 
            // LaneLabel
            // 
            this.LaneLabel.Location = new System.Drawing.Point(12, 140);
            this.LaneLabel.Name = "LaneLabel";
            this.LaneLabel.Size = new System.Drawing.Size(200, 20);
            this.LaneLabel.Text = "一度に流すツイートの数";
            // 
            // LaneNum
            // 
            this.LaneNum.Location = new System.Drawing.Point(220, 138);
            this.LaneNum.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.LaneNum.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.LaneNum.Name = "LaneNum";
            this.LaneNum.Size = new System.Drawing.Size(92, 19);
            // 
            // SpeedLabel
            // 
            this.SpeedLabel.Location = new System.Drawing.Point(12, 166);
            this.SpeedLabel.Name = "SpeedLabel";
            this.SpeedLabel.Size = new System.Drawing.Size(200, 20);
            this.SpeedLabel.Text = "流れる速さ";
            // 
            // SpeedNum
            // 
            this.SpeedNum.Location = new System.Drawing.Point(220, 164);
            this.SpeedNum.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.SpeedNum.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.SpeedNum.Name = "SpeedNum";
            this.SpeedNum.Size = new System.Drawing.Size(92, 19);
            // 
            // FontButton
            // 
            this.FontButton.Location = new System.Drawing.Point(12, 192);
            this.FontButton.Name = "FontButton";
            this.FontButton.Size = new System.Drawing.Size(100, 23);
            this.FontButton.Text = "フォント...";
            this.FontButton.Click += new System.EventHandler(this.FontButtonClick);
            // 
            // ColorButton
            // 
            this.ColorButton.Location = new System.Drawing.Point(118, 192);
            this.ColorButton.Name = "ColorButton";
            this.ColorButton.Size = new System.Drawing.Size(100, 23);
            this.ColorButton.Text = "文字色...";
            this.ColorButton.Click += new System.EventHandler(this.ColorButtonClick);
            // 
            // SampleLabel
            // 
            this.SampleLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.SampleLabel.Location = new System.Drawing.Point(12, 221);
            this.SampleLabel.Name = "SampleLabel";
            this.SampleLabel.Size = new System.Drawing.Size(300, 40);
            this.SampleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PanelLabel
            // 
            this.PanelLabel.Location = new System.Drawing.Point(12, 268);
            this.PanelLabel.Name = "PanelLabel";
            this.PanelLabel.Size = new System.Drawing.Size(300, 34);
            this.PanelLabel.Text = "ツイートの流れる枠はドラッグで動かし、\r\n端をドラッグして大きさを変えられます";
            // 
            // OKButton
            // 
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(156, 306);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.Text = "OK";
            this.OKButton.Click += new System.EventHandler(this.OKButtonClick);
            // 
            // CancelButton1
            // 
            this.CancelButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton1.Location = new System.Drawing.Point(237, 306);
            this.CancelButton1.Name = "CancelButton1";
            this.CancelButton1.Size = new System.Drawing.Size(75, 23);
            this.CancelButton1.Text = "キャンセル";
            // 
            // DetailSettings
            // 
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.CancelButton1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 341);
            this.Controls.Add(this.FrontVisibleCheck);
            this.Controls.Add(this.MessageWindowCheck);
            this.Controls.Add(this.UpdateCheck);
            this.Controls.Add(this.AutoTweetCheck);
            this.Controls.Add(this.IntervalLabel);
            this.Controls.Add(this.IntervalNum);
            this.Controls.Add(this.LaneLabel);
            this.Controls.Add(this.LaneNum);
            this.Controls.Add(this.SpeedLabel);
            this.Controls.Add(this.SpeedNum);
            this.Controls.Add(this.FontButton);
            this.Controls.Add(this.ColorButton);
            this.Controls.Add(this.SampleLabel);
            this.Controls.Add(this.PanelLabel);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DetailSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "オプション";
            this.Shown += new System.EventHandler(this.DetailSettingsShown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DetailSettingsFormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.IntervalNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LaneNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpeedNum)).EndInit();
            this.ResumeLayout(false);
        }

        private void ShowSample()
        {
            this.SampleLabel.Font = defaultFont;
            this.SampleLabel.ForeColor = defaultForeColor;
            // For a 10.5-point font the label shows the font name, a space, and 10.5.
            this.SampleLabel.Text = defaultFont.Name + " " + defaultFont.SizeInPoints;
        }

        private void FontButtonClick(object sender, EventArgs e)
        {
            using (var dialog = new FontDialog())
            {
                // The dialog opens on the current font; cancelling leaves defaultFont and the
                // sample unchanged.
                dialog.Font = defaultFont;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    defaultFont = dialog.Font;
                    ShowSample();
                }
            }
        }

        private void ColorButtonClick(object sender, EventArgs e)
        {
            using (var dialog = new ColorDialog())
            {
                dialog.Color = defaultForeColor;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    defaultForeColor = dialog.Color;
                    ShowSample();
                }
            }
        }

        private void DetailSettingsShown(object sender, EventArgs e)
        {
            // 枠を固定から外し、見えるように色を付けてドラッグできるようにする
            panelBackColor = mainPanel.panel1.BackColor;
            // 固定を外すと固定する前の大きさに戻るので、今の位置と大きさを保つ（Monoでは外す前、.NETでは外した後の設定が効く）
            var bounds = mainPanel.panel1.Bounds;
            mainPanel.panel1.Bounds = bounds;
            mainPanel.panel1.Dock = DockStyle.None;
            mainPanel.panel1.Bounds = bounds;
            mainPanel.panel1.BackColor = Color.LightSteelBlue;
            controller.Attach(mainPanel.panel1);
            // モーダルのダイアログは他のウィンドウを使えなくするので、枠のあるウィンドウだけ使えるように戻す
            // （Monoは表示の後で使えなくするので、その後に戻す）
            BeginInvoke((MethodInvoker)delegate
            {
                mainPanel.Enabled = false;
                mainPanel.Enabled = true;
            });
        }

        private void OKButtonClick(object sender, EventArgs e)
        {
            // OKButton carries DialogResult.OK, so this Click handler runs before the form closes,
            // and ret is already filled when FormClosed fires.
            ret = new ntSetting();
            ret.FrontVisibleEnabled = this.FrontVisibleCheck.Checked;
            ret.MessageWindowEnabled = this.MessageWindowCheck.Checked;
            ret.UpdateEnabled = this.UpdateCheck.Checked;
            ret.AutoTweetCheckEnabled = this.AutoTweetCheck.Checked;
            ret.AutoTweetCheckInterval = this.IntervalNum.Value;
            ret.OnceVisibleTweetNum = this.LaneNum.Value;
            // SpeedNum has no decimal places, so the cast loses nothing; the interval and lane
            // count are assigned as decimal.
            ret.ThrowSpeedNum = (int)this.SpeedNum.Value;
            ret.DefaultFont = defaultFont;
            ret.DefaultForeColor = defaultForeColor;
            // 枠の位置は画面上の位置で持つ
            ret.PanelLocation = mainPanel.PointToScreen(mainPanel.panel1.Location);
            ret.PanelSize = mainPanel.panel1.Size;
        }

        private void DetailSettingsFormClosed(object sender, FormClosedEventArgs e)
        {
            // Undoes the Attach made in DetailSettingsShown.
            controller.Detach(mainPanel.panel1);
            mainPanel.panel1.BackColor = panelBackColor;
            // OKのときは呼び出し元が新しい位置と大きさで枠を固定し直す
            if (this.DialogResult != DialogResult.OK)
            {
                mainPanel.panel1.Dock = DockStyle.Fill;
            }
        }
    }
}
