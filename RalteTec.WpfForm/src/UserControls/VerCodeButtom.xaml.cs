using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// "Send code" button with a 60-second countdown. StartTime is the moment the countdown ends;
    /// the forms keep it in a static field and hand it back to a new instance, which then resumes
    /// the countdown. IsEnable is the form's own switch, apart from the countdown.
    /// </summary>
    public partial class VerCodeButtom : UserControl
    {
        private const int CountdownSeconds = 60;
        private readonly DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        private DateTime startTime = DateTime.Now;
        private bool isEnable = true;

        public event RoutedEventHandler Click;

        public VerCodeButtom()
        {
            InitializeComponent();
            timer.Tick += (sender, e) => Refresh();
            Unloaded += (sender, e) => timer.Stop();
        }

        public DateTime StartTime
        {
            get { return startTime; }
            set
            {
                startTime = value;
                if (startTime > DateTime.Now)
                {
                    timer.Start();
                }
                Refresh();
            }
        }

        public bool IsEnable
        {
            get { return isEnable; }
            set
            {
                isEnable = value;
                Refresh();
            }
        }

        public void startCountdown()
        {
            StartTime = DateTime.Now.AddSeconds(CountdownSeconds);
        }

        private void Refresh()
        {
            int left = (int)Math.Ceiling((startTime - DateTime.Now).TotalSeconds);
            if (left > 0)
            {
                btnSend.Content = left + "s";
                btnSend.IsEnabled = false;
            }
            else
            {
                timer.Stop();
                btnSend.SetResourceReference(ContentProperty, "rg_get_ver_code");
                btnSend.IsEnabled = isEnable;
            }
        }

        private void BtnSend_Click(object sender, RoutedEventArgs e)
        {
            Click?.Invoke(this, e);
        }
    }
}
