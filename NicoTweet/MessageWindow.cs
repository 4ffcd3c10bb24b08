/*
 * A small always-on-top notice at the bottom-right of the primary screen's working area, which
 * closes itself after 4 seconds or when its text is clicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NicoTweet
{
    /// <summary>
    /// 画面の右下に小さく表示され、数秒で自動的に閉じるお知らせ
    /// </summary>
    public class MessageWindow : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label MessageLabel;
        private System.Windows.Forms.Timer CloseTimer;

        public MessageWindow(string message)
        {
            InitializeComponent();
            this.MessageLabel.Text = message;
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            // Width and Height already hold the size set in InitializeComponent, and StartPosition
            // is Manual, so this corner position is kept.
            this.Location = new Point(area.Right - this.Width, area.Bottom - this.Height);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.MessageLabel = new System.Windows.Forms.Label();
            this.CloseTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // MessageLabel
            // 
            this.MessageLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MessageLabel.Name = "MessageLabel";
            this.MessageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.MessageLabel.Click += new System.EventHandler(this.MessageLabelClick);
            // 
            // CloseTimer
            // 
            this.CloseTimer.Enabled = true;
            this.CloseTimer.Interval = 4000;
            this.CloseTimer.Tick += new System.EventHandler(this.CloseTimerTick);
            // 
            // MessageWindow
            // 
            this.BackColor = System.Drawing.Color.Snow;
            this.ClientSize = new System.Drawing.Size(260, 80);
            this.Controls.Add(this.MessageLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "MessageWindow";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "にこ ついーと";
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        private void CloseTimerTick(object sender, EventArgs e)
        {
            // Stopped first so the timer cannot tick again while the form closes.
            this.CloseTimer.Enabled = false;
            this.Close();
        }

        private void MessageLabelClick(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
