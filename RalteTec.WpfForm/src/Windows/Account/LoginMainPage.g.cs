#pragma warning disable 1591

namespace RalteTec.WpfForm.Windows.Account {
    
    
    /// <summary>
    /// LoginMainPage
    /// </summary>
    public partial class LoginMainPage : RalteTec.WpfForm.BasePage, System.Windows.Markup.IComponentConnector {
        
        
        #line 61 "..\..\..\..\Windows\Account\LoginMainPage.xaml"
        internal System.Windows.Controls.Grid MainLoginPage;
        
        #line default
        #line hidden
        
        
        #line 65 "..\..\..\..\Windows\Account\LoginMainPage.xaml"
        internal System.Windows.Controls.TabControl tabControl;
        
        #line default
        #line hidden
        
        
        #line 66 "..\..\..\..\Windows\Account\LoginMainPage.xaml"
        internal System.Windows.Controls.TabItem tabPhone;
        
        #line default
        #line hidden
        
        
        #line 71 "..\..\..\..\Windows\Account\LoginMainPage.xaml"
        internal RalteTec.WpfForm.Windows.Account.LoginPhoneUserControl phoneLogin;
        
        #line default
        #line hidden
        
        
        #line 80 "..\..\..\..\Windows\Account\LoginMainPage.xaml"
        internal System.Windows.Controls.TabItem tabEmail;
        
        #line default
        #line hidden
        
        
        #line 85 "..\..\..\..\Windows\Account\LoginMainPage.xaml"
        internal RalteTec.WpfForm.Windows.Account.LoginEmailUserControl EmailLogin;
        
        #line default
        #line hidden
        
        
        #line 92 "..\..\..\..\Windows\Account\LoginMainPage.xaml"
        internal System.Windows.Controls.CheckBox chkAutoLogin;
        
        #line default
        #line hidden
        
        
        #line 98 "..\..\..\..\Windows\Account\LoginMainPage.xaml"
        internal RalteTec.WpfForm.UserControls.GNormalButton btnUserRegister;
        
        #line default
        #line hidden
        
        
        #line 111 "..\..\..\..\Windows\Account\LoginMainPage.xaml"
        internal RalteTec.WpfForm.UserControls.GNormalButton btnUserForgetPassword;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/RalteTec.WpfForm;component/windows/account/loginmainpage.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\Windows\Account\LoginMainPage.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.MainLoginPage = ((System.Windows.Controls.Grid)(target));
            return;
            case 2:
            this.tabControl = ((System.Windows.Controls.TabControl)(target));
            return;
            case 3:
            this.tabPhone = ((System.Windows.Controls.TabItem)(target));
            return;
            case 4:
            this.phoneLogin = ((RalteTec.WpfForm.Windows.Account.LoginPhoneUserControl)(target));
            return;
            case 5:
            this.tabEmail = ((System.Windows.Controls.TabItem)(target));
            return;
            case 6:
            this.EmailLogin = ((RalteTec.WpfForm.Windows.Account.LoginEmailUserControl)(target));
            return;
            case 7:
            this.chkAutoLogin = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 8:
            this.btnUserRegister = ((RalteTec.WpfForm.UserControls.GNormalButton)(target));
            return;
            case 9:
            this.btnUserForgetPassword = ((RalteTec.WpfForm.UserControls.GNormalButton)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
