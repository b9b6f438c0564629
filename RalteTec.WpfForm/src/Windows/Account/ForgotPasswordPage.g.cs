#pragma warning disable 1591

namespace RalteTec.WpfForm.Windows.Account {
    
    
    /// <summary>
    /// ForgotPasswordPage
    /// </summary>
    public partial class ForgotPasswordPage : RalteTec.WpfForm.BasePage, System.Windows.Markup.IComponentConnector {
        
        
        #line 50 "..\..\..\..\Windows\Account\ForgotPasswordPage.xaml"
        internal RalteTec.WpfForm.UserControls.WindowTitleBar TitleBar;
        
        #line default
        #line hidden
        
        
        #line 91 "..\..\..\..\Windows\Account\ForgotPasswordPage.xaml"
        internal RalteTec.WpfForm.UserControls.GNormalButton btnVerCodeHint;
        
        #line default
        #line hidden
        
        
        #line 122 "..\..\..\..\Windows\Account\ForgotPasswordPage.xaml"
        internal RalteTec.WpfForm.Windows.Account.ForgotPassPhoneUserControl PhoneUserControl;
        
        #line default
        #line hidden
        
        
        #line 128 "..\..\..\..\Windows\Account\ForgotPasswordPage.xaml"
        internal RalteTec.WpfForm.Windows.Account.ForgotPassEmailUserControl EmailUserControl;
        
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
            System.Uri resourceLocater = new System.Uri("/RalteTec.WpfForm;component/windows/account/forgotpasswordpage.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\Windows\Account\ForgotPasswordPage.xaml"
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
            this.TitleBar = ((RalteTec.WpfForm.UserControls.WindowTitleBar)(target));
            return;
            case 2:
            this.btnVerCodeHint = ((RalteTec.WpfForm.UserControls.GNormalButton)(target));
            return;
            case 3:
            this.PhoneUserControl = ((RalteTec.WpfForm.Windows.Account.ForgotPassPhoneUserControl)(target));
            return;
            case 4:
            this.EmailUserControl = ((RalteTec.WpfForm.Windows.Account.ForgotPassEmailUserControl)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
