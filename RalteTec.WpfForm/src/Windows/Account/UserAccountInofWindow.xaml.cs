/*
 * Lets the logged-in user view and edit the profile. The constructor starts loading the industry
 * choices and reads the localized sex labels; once rendered, the form is filled from the in-memory
 * account, with a masked phone or email standing in for an empty nickname. A new avatar goes from
 * a file dialog through the KDImgClip cropper to a JPEG in the image cache and is uploaded at
 * once, leaving its server value in fixHeadImag until the update is sent. Confirm sends the whole
 * form and closes the window about a second later, while the close button asks first when
 * BackCheck finds unsaved changes.
 */
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.UserControls;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using RalteTec.Config;

namespace RalteTec.WpfForm.Windows.Account
{
    /// <summary>
    /// UserAccountInofWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UserAccountInofWindow : BaseWindow
    {
        /// <summary>
        /// Localized sex labels filled in the constructor; the account's sex is compared against
        /// these strings, and GetSexText returns one of them.
        /// </summary>
        private string SEX_MAN = "";
        private string SEX_WOMEN = "";
        private string SEX_SECRET = "";

        /// <summary>
        /// Filled by GetIndustryList and used as the dropdown's item source; empty until that
        /// request succeeds.
        /// </summary>
        private List<string> IndustryList = new List<string>();

        /// <summary>
        /// True when the account had no nickname; BackCheck then ignores nickname edits, and
        /// UserInfoUpdate sends the stored nickname while the placeholder is untouched.
        /// </summary>
        private bool normalNickName = false;

        /// <summary>
        /// The masked phone or email shown in the nickname box when the account had no nickname.
        /// </summary>
        private string placeholderNickName = "";

        /// <summary>
        /// Stays null when not logged in; BackCheck then reports no changes.
        /// </summary>
        private UserAccountModel UserAccount = null; // 服务端返回的用户信息
        /// <summary>
        /// Server value of an avatar uploaded but not yet saved; non-empty means an unsaved avatar
        /// change.
        /// </summary>
        private string fixHeadImag = "";
        /// <summary>
        /// Local JPEG path of that upload, used for the large preview.
        /// </summary>
        private string fixLocalHeadImag = "";

        public UserAccountInofWindow()
        {
            InitializeComponent();
            TitleBar.SetBackEnable(false);
            TitleBar.SetTitle((string)this.FindResource("us_account_info"));
            TitleBar.AddOptionsMenu(0, new Uri("/Images/TopToolBar/close.svg", UriKind.Relative));
            TitleBar.RightOptionsMenuClick += RightOptionsMenuClick;

            // Async void and not awaited, so the window can show before the list is filled.
            GetIndustryList();

            SEX_MAN = (string)this.FindResource("us_sex_man");
            SEX_WOMEN = (string)this.FindResource("us_sex_women");
            SEX_SECRET = (string)this.FindResource("us_sex_secret");

            this.Title = (string)this.FindResource("us_account_info");
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);

            // Nothing is filled when logged out, so UserAccount stays null and the close check
            // passes.
            if (UserAccountMemoryHelper.IsLogin())
            {
                btnConfirm.IsEnabled = true;
                btnChangeHead.IsEnabled = true;
                UserAccount = UserAccountMemoryHelper.GetUserAccount();

                /*
                 * 判定是否需要为空昵称显示手机号（优先）或邮箱
                 */
                if(UserAccount.nickName.Length <= 0)
                {
                    // Fallback order: masked phone when a prefix is also present, else masked
                    // email, else the bare phone; with none of these, the box keeps its existing
                    // text.
                    normalNickName = true;

                    if (UserAccount.phone.Length > 0 && UserAccount.suffix.Length > 0)
                    {
                        // 手机号
                        txtNickName.Text = StringConvertTool.EncryptionPhone(UserAccount.phone, UserAccount.suffix);

                    }
                    else if (UserAccount.eMail.Length > 0)
                    {
                        // 邮箱
                        txtNickName.Text = StringConvertTool.EncryptionEmail(UserAccount.eMail);
                    } else if(UserAccount.phone.Length > 0)
                    {
                        // 虽然没有国际前缀
                        txtNickName.Text = UserAccount.phone;
                    }
                    // Remembered so UserInfoUpdate can tell an untouched placeholder from a typed
                    // nickname.
                    placeholderNickName = txtNickName.Text;
                }
                else
                {
                    txtNickName.Text = UserAccount.nickName;
                }

                // 性别判断
                if (string.Equals(UserAccount.sex, SEX_MAN))
                {
                    // Any value matching neither label, null included, selects the secret option.
                    rbSexMan.IsChecked = true;
                }  else if (string.Equals(UserAccount.sex, SEX_WOMEN))
                {
                    rbSexWoman.IsChecked = true;
                }
                else
                {
                    rbSexSecret.IsChecked = true;
                }

                /*
                 * 国际漫游地点
                 */
                if (UserAccount.CountryName.Length > 0)
                {
                    // An empty country name leaves the field as it is.
                    CountryBelong.Text = UserAccount.CountryName;
                }

                // 获取行业
                txtIndustry.Content = UserAccount.industry;

                // 加载头像
                String fixUrl = UserAccount.headImgs;
                // A value not starting with http is treated as a cloud image name and put into the
                // download URL template.
                if (!fixUrl.StartsWith("http"))
                {
                    fixUrl = string.Format(UrlConfig.CloudImageDownloadUrl, UserAccount.headImgs);
                }
                var bitmapFrame = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(fixUrl),System.Windows.Media.Imaging.BitmapCreateOptions.IgnoreImageCache, System.Windows.Media.Imaging.BitmapCacheOption.Default, new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.CacheIfAvailable));
                
                if (bitmapFrame.IsDownloading) {
                    bitmapFrame.DownloadCompleted += InfoHeadBitmapFrameCompleted;
                    bitmapFrame.DownloadFailed += InfoHeadBitmapFrameFailed;
                } else {
                    // 图片失败直接加载默认图片
                    if (bitmapFrame.PixelWidth > 1 && bitmapFrame.PixelHeight > 1)
                    {
                        // Width and height must both exceed 1 pixel; for example a 100x1 frame
                        // falls back to the default head.
                        imgUserHead.Source = bitmapFrame;
                    }
                    else
                    {
                        imgUserHead.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("../Images/TopToolBar/DefaultUserHead.png", UriKind.Relative));
                    }
                }
            }
        }

        /// <summary>
        /// Download failed: show the bundled default head instead.
        /// </summary>
        private void InfoHeadBitmapFrameFailed(object sender, System.Windows.Media.ExceptionEventArgs e) {
            var bitmapImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Images/TopToolBar/DefaultUserHead.png", UriKind.Relative));
            imgUserHead.Source = bitmapImage;
        }

        /// <summary>
        /// The sender is the frame that finished downloading.
        /// </summary>
        private void InfoHeadBitmapFrameCompleted(object sender, EventArgs e) {
            System.Windows.Media.Imaging.BitmapFrame bitmapFrame = (System.Windows.Media.Imaging.BitmapFrame)sender;
            imgUserHead.Source = bitmapFrame;
        }

        /// <summary>
        /// 获取行业列表
        /// </summary>
        private async void GetIndustryList()
        {
            // The same key is used in the request and in the filter below; only entries with this
            // key and the app's current language are kept.
            const string applyKey = "所属职业";
            (HttpResponse response, NetBean<List<UserAccountLogic.IndustryModel>> netBean) = await UserAccountLogic.GetIndustryList(applyKey);
            // On any failure the list is not touched and keeps its earlier content.
            if (response.IsSuccess && netBean.IsOk())
            {
                var data = netBean.Data;
                // Cleared before refilling, so a null payload leaves an empty list.
                IndustryList.Clear();
                if(data != null)
                {
                    var lang = LanguageConfigHelper.GetAppLanguage();
                    foreach(var i in data)
                    {
                        if (string.Equals(i.apply_key, applyKey) && string.Equals(i.lang, lang))
                        {
                            IndustryList.Add(i.values);
                        }
                    }
                }
            }
        }

        private void RightOptionsMenuClick(int id, GNormalButton button, RoutedEventArgs e)
        {
            // Id 0 is the close button added in the constructor; other ids are ignored.
            if (id == 0)
            {
                // 关闭窗口
                if (BackCheck())
                {
                    Close();
                }
                else
                {
                    
                    // Unsaved changes: close only when the user confirms.
                    ConfirmWindow ConfirmWin = new ConfirmWindow((string)this.FindResource("us_data_change_hint"))
                    {
                        Owner = this,
                        
                    };
                    bool? dr = ConfirmWin.ShowDialog();
                    if (dr == true)
                    {
                        Close();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when there is nothing unsaved. Checks run in order: no account, pending
        /// avatar, nickname, sex, industry; the first difference returns false.
        /// </summary>
        private bool BackCheck()
        {
            if (UserAccount == null)
            {
                return true;
            }

            if (!string.IsNullOrEmpty(fixHeadImag))
            {
                return false;
            }

            // Skipped while a placeholder was shown, so editing it never blocks closing.
            if (!string.Equals(UserAccount.nickName, txtNickName.InputText) && !normalNickName)
            {
                return false;
            }

            if (!string.Equals(UserAccount.sex, GetSexText()))
            {
                return false;
            }

            // Content is object, so object.Equals is used; for two strings it compares text, and
            // null against null counts as equal.
            if (!object.Equals(UserAccount.industry, txtIndustry.Content))
            {
                return false;
            }

            return true;
        }

        private string GetSexText()
        {
            // Radio buttons are read in the order man, woman; anything else reports the secret
            // label.
            if (rbSexMan.IsChecked.Value)
            {
                return SEX_MAN;
            } else if (rbSexWoman.IsChecked.Value)
            {
                return SEX_WOMEN;
            }
            return SEX_SECRET;
        }

        private void btnChangeHead_Click(object sender, RoutedEventArgs e)
        {
            var desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

            // Single-file picker starting on the desktop, with its title and filter taken from
            // resources.
            System.Windows.Forms.OpenFileDialog OpenFileDialog = new System.Windows.Forms.OpenFileDialog()
            {
                InitialDirectory = desktopPath + "\\",
                Multiselect = false, /*是否可以多选*/
                Title = (string)this.FindResource("openFileDialogTitle"), /*窗口提示文字*/
                Filter = (string)this.FindResource("us_select_head_img_filter"),/*文件滤镜*/
                FilterIndex = 1,/*文件滤镜下拉框第一项开始*/
                FileName = string.Empty,/*默认文件名*/
                DefaultExt = "jpg"/*点击确定按钮时，添加扩展名，但用户输入有扩展名，则不添加*/
            };

            System.Windows.Forms.DialogResult dialogResult = OpenFileDialog.ShowDialog();

            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                var FileName = OpenFileDialog.FileName;

                // The cropper is modal; its ClipDelegate hands the cropped bitmap to
                // ClipReturnHandle.
                KDImgClip clip = new KDImgClip();
                clip.ClipDelegate += ClipReturnHandle;
                clip.Owner = this;
                clip.SetImage(FileName);
                clip.ShowDialog();

            }
        }

        private void ClipReturnHandle(System.Drawing.Bitmap image)
        {
            // A null image means nothing is saved or uploaded.
            if(image != null)
            {
                // 临时图片存放文件夹是否存在
                if (!Directory.Exists(PathConfig.ImageCachePath))
                {
                    Directory.CreateDirectory(PathConfig.ImageCachePath);
                }
                // A fresh GUID in N format (32 hex digits, no dashes) plus .jpeg gives each crop
                // its own file name.
                var id = Guid.NewGuid().ToString("N") + ".jpeg";

                string fileName = System.IO.Path.Combine(PathConfig.ImageCachePath, id);

                image.Save(fileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                // The bitmap is disposed here; only the saved file is used from now on.
                image.Dispose();

                UploadHeadImg(fileName);
            }
        }

        private async void UploadHeadImg(string path)
        {
            (HttpResponse rsp, NetBean<UserAccountLogic.UploadHeadImgModel> netBean) = await UserAccountLogic.UploadHeadImg(path);
            // A transport error message is shown only when the response asks for it; a server-side
            // error shows the server's message.
            if (rsp.IsSuccess)
            {
                if (netBean.IsOk())
                {
                    UserAccountLogic.UploadHeadImgModel data = netBean.Data;
                    if (data != null)
                    {
                        // The preview is shown from the local file; storing the server value makes
                        // BackCheck report a change and UserInfoUpdate send the new avatar.
                        ImageLoader.load(imgUserHead, path);
                        this.fixHeadImag = data.imgs;
                        this.fixLocalHeadImag = path;
                    }
                }
                else
                {
                    ViewLogic.ShowMessage(this, netBean.Message);
                }
            }
            else if (rsp.showMsg)
            {
                ViewLogic.ShowMessage(this, rsp.errorMsg);
            }
        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            // Dragging with the left button moves the window, unless the event target is a
            // Control.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (e.Device.Target is Control)
                {
                    // 如果当前位置是控件就不可拖动
                    return;
                }
                DragMove();
            }
        }

        /// <summary>
        /// 点击行业的DockPanel（附加了一个Label）后的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DPIndustry_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ShowIndustryPop();
        }

        /// <summary>
        /// 选中下拉列表中的行业
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelectSpecMark_Click(object sender, RoutedEventArgs e)
        {
            // Each dropdown button carries its industry text in Tag.
            String value = (sender as GNormalButton).Tag.ToString();

            txtIndustry.Content = value;

            GlobalRoamingPopup.IsOpen = false;
        }

        /// <summary>
        /// 显示行业下拉列表，并定位到当前选中的项
        /// </summary>
        private void ShowIndustryPop()
        {
            // Ignores repeated clicks while the dropdown is open.
            if (GlobalRoamingPopup.IsOpen)
            {
                return;
            }

            var hasOffsetData = false;

            // The body is sent back to the UI thread through Dispatcher.Invoke, so all control
            // access happens there.
            Task.Run(() =>
            {
                this.Dispatcher.Invoke(() =>
                {
                    cmbGlobalRoaming.ItemsSource = IndustryList;

                    // 用来定位下拉框滚动条
                    for(var i = 0; i < IndustryList.Count; i++)
                    {
                        // Finds the current industry to scroll it into view; rows are taken as 26
                        // units high, so index 3 scrolls to 78.
                        if (object.Equals(IndustryList[i], txtIndustry.Content))
                        {
                            // 定位下拉滚动条
                            BackElement.ScrollToVerticalOffset(26 * i);
                            hasOffsetData = true;
                            break;
                        }
                    }

                    GlobalRoamingPopup.IsOpen = true;

                    // No match: the list starts at the top.
                    if (!hasOffsetData)
                    {
                        // 滚动条回到顶部
                        BackElement.ScrollToTop();
                    }
                });
            });
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Re-enabled by UserInfoUpdate once the response has been handled.
            btnConfirm.IsEnabled = false;
            // 调用更新接口
            UserInfoUpdate();
        }

        /// <summary>
        /// 应用户要求，更新个人信息
        /// </summary>
        private async void UserInfoUpdate()
        { 
            // Sends the pending avatar when there is one, otherwise the stored one.
            var headImg = string.IsNullOrEmpty(fixHeadImag) ? UserAccount.headImgs : fixHeadImag;
            // An untouched placeholder is not a nickname, so the stored one is sent instead.
            var nickName = normalNickName && string.Equals(txtNickName.InputText, placeholderNickName) ? UserAccount.nickName : txtNickName.InputText;
 
            (HttpResponse rsp, NetBean<UserAccountModel> netBean) = await UserAccountLogic.UserInfoUpdate
                (nickName, headImg, GetSexText(), (string)txtIndustry.Content);
            if (rsp.IsSuccess)
            {
                // The message is shown whenever the request itself succeeded, whether the server
                // accepted the update or not.
                if (netBean.IsOk())
                {
                    UserAccountModel data = netBean.Data;
                    if (data != null)
                    {
                        // Taking the server's copy and clearing the pending avatar makes BackCheck
                        // see the saved state.
                        this.UserAccount = data;
                        fixHeadImag = "";
                        fixLocalHeadImag = "";
                    }
                }
                // 展示弹窗
                ViewLogic.ShowMessage(this, netBean.Message);
            }
            else if (rsp.showMsg)
            {
                ViewLogic.ShowMessage(this, rsp.errorMsg);
            }

            btnConfirm.IsEnabled = true;

            // The window closes about one second after any outcome, success or failure.
            Task.Run(async () => {
                await Task.Delay(1000);
                this.Dispatcher.Invoke(() => {
                    this.Close();
                });
            });
        }

        /// <summary>
        /// 查看头像大图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnImagHeader_Click(object sender, RoutedEventArgs e)
        {

            // 查看图片
            if (UserAccount != null)
            {
                try
                {
                    // Same URL building as the avatar load in OnContentRendered.
                    String fixUrl = UserAccount.headImgs;
                    if (!fixUrl.StartsWith("http"))
                    {
                        fixUrl = string.Format(UrlConfig.CloudImageDownloadUrl, UserAccount.headImgs);
                    }
                    // A pending upload is shown from its local file, otherwise the stored image;
                    // any exception here is caught and ignored.
                    ImageDetailWindow.showImage(string.IsNullOrEmpty(fixHeadImag) ? fixUrl : fixLocalHeadImag);
                } catch (System.Exception)
                {

                }
            } 
        }
    }
}
