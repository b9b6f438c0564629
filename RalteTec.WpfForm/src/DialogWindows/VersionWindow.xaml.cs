using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.PublicClass;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RalteTec.WpfForm.DialogWindows {
  public partial class VersionWindow : Window {
    public string VerisionText { get; set; }
    public VersionWindow() {
      this.InitializeComponent();
      this.version.Text = "V" + VersionHelper.GetPublishVerionString();
      // The stored install language is parsed as an integer and appended, after a space, as its
      // LanguageCode enum name.
      this.version.Text += string.Format(" {0}", (RalteTec.Config.LanguageCode)int.Parse(LanguageConfigHelper.GetInstallLanguage()));
      this.copyright.Text = "©2018-" + DateTime.Now.Year.ToString() + " Example Vendor Ltd";
      this.Loaded += this.VersionWindow_Loaded;
    }
    private void VersionWindow_Loaded(object sender, RoutedEventArgs e) {
      this.SetLogoImageByLanguage();
    }

    private void SetLogoImageByLanguage() {
      this.imgKdLogo.Source = new BitmapImage(new Uri("/Images/RaltetecImages/Version_Logo.png", UriKind.Relative));
      this.imgVersionString.Source = new BitmapImage(new Uri("/Images/RaltetecImages/VersionString.png", UriKind.Relative));
    }

    private void Btn_Click(object sender, RoutedEventArgs e) {
      this.Close();
    }
  }
}
