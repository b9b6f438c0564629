/*
 * Sets up a text page: the constructor enables the title bar's back button, routes its click to
 * imgBtnBack_Click, and shows the given title and content.
 */
using System.Windows;
using RalteTec.WpfForm.UserControls;

namespace RalteTec.WpfForm.Windows.Account
{
	/// <summary>
	/// TextInfoPage.xaml 的交互逻辑
	/// </summary>
	public partial class TextInfoPage : BasePage
	{
		public TextInfoPage(string title, string content)
		{
			this.InitializeComponent();
            TitleBar.SetBackEnable(true);
            TitleBar.BackClick += imgBtnBack_Click;
            TitleBar.SetTitle(title);
            textInfo.Text = content;
		}
	}
}
