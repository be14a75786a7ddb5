using System;
using System.Threading;
using System.Windows.Forms;

namespace Easy3D
{
    /// <summary>
    /// Shows the wait image while a request runs. It can be shown modally on any thread, and
    /// SetBGWorkerStop closes it from any other thread.
    /// </summary>
    public class ProgressForm : Form
    {
        private PictureBox pictureWait;
        private System.Windows.Forms.Timer tmrStop;
        private volatile bool bBGWorkerStop = false;
        private ManualResetEvent oClosed = new ManualResetEvent(false);

        public ProgressForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.pictureWait = new PictureBox();
            this.tmrStop = new System.Windows.Forms.Timer();
            this.pictureWait.Dock = DockStyle.Fill;
            this.pictureWait.Image = Properties.Resources.wait;
            this.pictureWait.SizeMode = PictureBoxSizeMode.CenterImage;
            this.tmrStop.Interval = 100;
            this.tmrStop.Tick += new EventHandler(this.tmrStop_Tick);
            this.ClientSize = new System.Drawing.Size(120, 80);
            this.Controls.Add(this.pictureWait);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.Name = "ProgressForm";
            this.Text = "";
            this.Load += new EventHandler(this.ProgressForm_Load);
        }

        /// <summary>
        /// With true, the form closes on its own thread at the next tick of its timer, and the
        /// call returns once it has closed or after five seconds.
        /// </summary>
        public void SetBGWorkerStop(bool bStop)
        {
            bBGWorkerStop = bStop;
            if (bStop)
            {
                oClosed.WaitOne(5000);
            }
        }

        // The timer starts on the thread that shows the form, so its ticks run there.
        private void ProgressForm_Load(object sender, EventArgs e)
        {
            tmrStop.Start();
        }

        private void tmrStop_Tick(object sender, EventArgs e)
        {
            if (bBGWorkerStop)
            {
                Close();
            }
        }

        // The forms that this dialog disabled are enabled again only after the FormClosed
        // handlers have run, and Mono ignores Close() on a disabled form: signal after that.
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            tmrStop.Stop();
            base.OnFormClosed(e);
            oClosed.Set();
        }
    }
}
