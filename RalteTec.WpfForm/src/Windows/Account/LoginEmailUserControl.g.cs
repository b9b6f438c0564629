#pragma warning disable 1591

namespace RalteTec.WpfForm.Windows.Account {
    
    
    /// <summary>
    /// LoginEmailUserControl
    /// </summary>
    public partial class LoginEmailUserControl : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        
        #line 55 "..\..\..\..\Windows\Account\LoginEmailUserControl.xaml"
        internal System.Windows.Controls.TextBlock lblAccount;
        
        #line default
        #line hidden
        
        
        #line 64 "..\..\..\..\Windows\Account\LoginEmailUserControl.xaml"
        internal RalteTec.WpfForm.UserControls.EmailInputTextBox txtEmail;
        
        #line default
        #line hidden
        
        
        #line 73 "..\..\..\..\Windows\Account\LoginEmailUserControl.xaml"
        internal System.Windows.Controls.TextBlock lblPassword;
        
        #line default
        #line hidden
        
        
        #line 82 "..\..\..\..\Windows\Account\LoginEmailUserControl.xaml"
        internal RalteTec.WpfForm.UserControls.HintPassWordBox txtPassword;
        
        #line default
        #line hidden
        
        
        #line 113 "..\..\..\..\Windows\Account\LoginEmailUserControl.xaml"
        internal RalteTec.WpfForm.UserControls.GNormalButton btnLogin;
        
        #line default
        #line hidden
        
        
        #line 135 "..\..\..\..\Windows\Account\LoginEmailUserControl.xaml"
        internal RalteTec.WpfForm.UserControls.PopupMessage popPassword;
        
        #line default
        #line hidden
        
        
        #line 136 "..\..\..\..\Windows\Account\LoginEmailUserControl.xaml"
        internal System.Windows.Controls.Border popPasswordBorder;
        
        #line default
        #line hidden
        
        
        #line 138 "..\..\..\..\Windows\Account\LoginEmailUserControl.xaml"
        internal RalteTec.WpfForm.UserControls.PopupTextMsg popupPasswordText;
        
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
            System.Uri resourceLocater = new System.Uri("/RalteTec.WpfForm;component/windows/account/loginemailusercontrol.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\Windows\Account\LoginEmailUserControl.xaml"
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
            this.lblAccount = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 2:
            this.txtEmail = ((RalteTec.WpfForm.UserControls.EmailInputTextBox)(target));
            return;
            case 3:
            this.lblPassword = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 4:
            this.txtPassword = ((RalteTec.WpfForm.UserControls.HintPassWordBox)(target));
            return;
            case 5:
            this.btnLogin = ((RalteTec.WpfForm.UserControls.GNormalButton)(target));
            return;
            case 6:
            this.popPassword = ((RalteTec.WpfForm.UserControls.PopupMessage)(target));
            return;
            case 7:
            this.popPasswordBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 8:
            this.popupPasswordText = ((RalteTec.WpfForm.UserControls.PopupTextMsg)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
