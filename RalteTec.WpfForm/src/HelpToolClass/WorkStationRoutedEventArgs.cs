/*
 * Plain event data with settable properties; the flags default to full screen and login required.
 */
using System;

namespace RalteTec.WpfForm.HelpToolClass
{
    public class WorkStationRoutedEventArgs : EventArgs
    {
        /// <summary>
        /// Defaults to false, so a new instance asks for no saving on close unless the flag is set.
        /// </summary>
        private bool needSave ; //点关闭的时候TAB是否需要存储 
        private bool fullScreen = true;
        private bool needLogin = true;

        public string Url { get; set; }

        public string Title { get; set; }

        public bool TitleLock { get; set; }

        public string Tag { get; set; }

        public bool FullScreen
        {
            get { return fullScreen; }
            set { fullScreen = value; }
        }

        public bool NeedLogin
        {
            get { return needLogin; }
            set { needLogin = value; }
        }

        public bool NeedSave
        {
            get { return needSave; }
            set { needSave = value; }
        }
    }
}
