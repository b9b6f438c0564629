/*
 * Runs the app's startup work and raises InitFinishEvent once that work is done or a time limit
 * passes. start() resets the state, starts two DispatcherTimers and launches the async steps
 * without waiting for them. A counter tracks pending work. The one-second minimum delay always
 * counts, and the device id request counts only when no UUID is stored. Each of these calls
 * FinishTask when done, and the event fires when the count reaches zero. A ten-second timer raises
 * the event anyway, and IsFinish keeps it from firing twice.
 */
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace RalteTec.WpfForm.Logic
{
    public class AppDataIniter
    {
        public delegate void InitFinishHander();
        public event InitFinishHander InitFinishEvent;
        /// <summary>
        /// Number of pending steps; FinishTask raises the event once this drops to zero or below.
        /// </summary>
        private int taskCount = 0;
        /// <summary>
        /// Set when the event fires, so the counter path and the ten-second path raise it at most
        /// once per start().
        /// </summary>
        private bool IsFinish = false;
        /// <summary>
        /// Both timer ticks measure elapsed whole seconds from this point.
        /// </summary>
        private DateTime StartTime;
        /// <summary>
        /// Minimum and maximum wait in seconds; the maximum ends startup even if the device id
        /// request is still pending.
        /// </summary>
        private int MinDeylaySecond = 1;
        private int MaxDeylaySecond = 10;

        DispatcherTimer MinTimer;
        DispatcherTimer MaxTimer;

        public void start()
        {
            IsFinish = false;
            taskCount = 0;
            StartTime = DateTime.Now;
            MinDeylayTask();
            MaxDeylayTask();
            // These steps are async void methods or thread launches, so start() returns before
            // they finish; of them only RequestUDID holds back the finish event.
            ClearCacheFiles();
            RequestUDID();
            RecordApp();
            AutoLogin();
            GetIPShortCode();
            InitMobileLogModel();
        }

        private void AddTesk()
        {
            taskCount++;
        }

        private void FinishTask()
        {
            taskCount--;
            if (taskCount <= 0 && IsFinish == false)
            {
                IsFinish = true;
                InitFinishEvent?.Invoke();
                // Stopping the fallback timer here ends its polling; its tick would not raise the
                // event again anyway, because IsFinish is already set.
                MaxTimer.Stop();
            }
        }

        /// <summary>
        /// 设置最小执行时间，避免启动卡顿
        /// </summary>
        private void MinDeylayTask()
        {
            AddTesk();
            MinTimer = new DispatcherTimer();
            // 5,000,000 ticks of 100 ns is 0.5 s, so elapsed time is checked twice a second.
            MinTimer.Interval = new TimeSpan(5 * 1000 * 1000);
            MinTimer.Tick += MinTimer_Tick;
            MinTimer.Start();
        }

        private void MaxDeylayTask()
        {
            MaxTimer = new DispatcherTimer();
            // Same 0.5 s poll; with a 10 s limit the fallback fires on about the twentieth tick.
            MaxTimer.Interval = new TimeSpan(5 * 1000 * 1000);
            MaxTimer.Tick += MaxTimer_Tick;
            MaxTimer.Start();
        }

        private void MinTimer_Tick(object sender, EventArgs e)
        {
            // The cast truncates: at 0.5 s the value is 0 and at 1.0 s it is 1, so this passes
            // from about the second tick on.
            if ((int)(DateTime.Now - StartTime).TotalSeconds >= MinDeylaySecond)
            {
                MinTimer.Stop();
                Console.WriteLine("MinTimer_Tick " + DateTime.Now.ToString());
                FinishTask();
            }
        }

        private void MaxTimer_Tick(object sender, EventArgs e)
        {
            if ((int)(DateTime.Now - StartTime).TotalSeconds >= MaxDeylaySecond)
            {
                MaxTimer.Stop();
                // If the counter already reached zero, FinishTask raised the event and stopped
                // this timer, so this branch only acts when work is still pending at ten seconds.
                if (IsFinish == false)
                {
                    IsFinish = true;
                    InitFinishEvent?.Invoke();
                }
            }
        }

        private void ClearCacheFiles()
        {
            // Deletes the temporary download folder and its contents; the deletion runs on a
            // KDThread marked as background, so start() does not wait for it.
            if (System.IO.Directory.Exists(PathConfig.TempDataDownPath))
            {
                KDThread thread = new KDThread((() =>
                {
                    System.IO.Directory.Delete(PathConfig.TempDataDownPath, true);
                }), "appDataIniter.ClearCacheFiles", true);
                thread.IsBackground = true;
                thread.Start();
            }
        }

        private async void RequestUDID()
        {
            // This step counts as pending work only when no UUID is stored, so startup then waits
            // for the server to issue one.
            if (string.IsNullOrEmpty(APPUtils.GetUUID()))
            {
                AddTesk();
                RequestParams rp = new RequestParams();
                rp.asJsonContent = true;
                // A fresh 32-digit hex GUID goes into the JSON body both as plain text and
                // AES-encrypted.
                string sourcedata = Guid.NewGuid().ToString("N");
                string encryptedDataString = AESUtils.Encrypt(sourcedata, "PLACEHOLDER_KEY0");
                rp.AddBodyParam("encryptedDataString", encryptedDataString);
                rp.AddBodyParam("sourceData", sourcedata);

                (HttpResponse _hr, NetBean<UUIDModel> _nb) = await HttpManager.HttpRequest<NetBean<UUIDModel>>(UrlConfig.GetUDIDUrl, rp);
                HttpResponse hr = _hr;
                NetBean<UUIDModel> nb = _nb;
                // On success the id is saved first, then permissions are requested and the app
                // start is recorded, because RecordApp skips that record while no UUID exists.
                if (hr.IsSuccess == true && nb.IsOk() == true)
                {
                    APPUtils.SaveUUID(nb.Data.udid);
                    PermissionManager.RequestPermissionConfig();
                    RecordAppRequest();
                }
                // This is also called on failure, so a failed request does not hold startup to the
                // ten-second limit.
                FinishTask();
            }
        }

        private async void RecordApp()
        {
            await Task.Run(() =>
            {
                // The start is recorded here only when a UUID already exists; otherwise
                // RequestUDID records it after saving a new id.
                if (string.IsNullOrEmpty(APPUtils.GetUUID()) == false)
                {
                    RecordAppRequest();
                }
            });
        }

        private async void RecordAppRequest()
        {
            RequestParams rp = HttpManager.GetRequestParams();
            rp.asJsonContent = true;
            MobileLogModel mlm = HelpTool.GetDeviceInfomation();
            string config = "";
            // Without device info, clientConfig is sent as an empty string.
            if (mlm != null)
            {
                config = mlm.Config;
            }
            rp.AddBodyParam("clientConfig", config);
            await HttpManager.HttpRequest<NetBean<string>>(UrlConfig.RecordAppStartWithConfig, rp);
        }

        private async void AutoLogin()
        {
            await Task.Run(async () =>
            {
                if (HelpTool.IsConnected)
                {
                    UserAccountMemoryHelper.ClearUserAccount();
                    UserLoginDataModel data = UserAccountMemoryHelper.GetLoginData();
                    // Auto-login needs the setting enabled and both user name and password
                    // present; every other path on a connected machine logs out and requests the
                    // permission config again.
                    if (UserAccountMemoryHelper.IsAutoLogin()&& data!=null && string.IsNullOrEmpty(data.UserName) == false && string.IsNullOrEmpty(data.Password) == false)
                    {
                        (HttpResponse _hr, NetBean<UserAccountLogic.TokenModel> _nb) = await UserAccountLogic.Login(data.LoginType, data.UserName, data.Password, data.Suffix);
                        HttpResponse hr = _hr;
                        NetBean<UserAccountLogic.TokenModel> nb = _nb;
                        if (hr.IsSuccess)
                        {
                            if (nb.IsOk())
                            {
                                // Only the successful login path fetches user info instead of
                                // requesting the permission config.
                                await UserAccountLogic.GetUserInfo();
                            }
                            else
                            {
                                UserAccountMemoryHelper.LoginOut();
                                PermissionManager.RequestPermissionConfig();
                            }
                        }
                        else
                        {
                            UserAccountMemoryHelper.LoginOut();
                            PermissionManager.RequestPermissionConfig();
                        }
                    }
                    else
                    {
                        UserAccountMemoryHelper.LoginOut();
                        PermissionManager.RequestPermissionConfig();
                    }
                }
                else
                {
                    // When offline, a logged-in session is kept only while the permission config
                    // time is still valid.
                    if (UserAccountMemoryHelper.IsLogin() && PermissionManager.IsConfigTimeValid() == false)
                    {
                        UserAccountMemoryHelper.LoginOut();
                    }
                }
            });
        }

        private async void GetIPShortCode()
        {
            await Task.Run(() =>
            {
                // Runs on the thread pool; no result is used here.
                UserAccountMemoryHelper.GetIPResponse();
            });
        }

        private async void InitMobileLogModel()
        {
            await Task.Run(() =>
            {
                // Caches device info in HelpTool.mobileLog; RecordAppRequest fetches its own copy
                // through GetDeviceInfomation.
                HelpTool.mobileLog = HelpTool.GetDeviceInfomation();
            });
        }

        /// <summary>
        /// Shape of the Data part of the device id response; only udid is read.
        /// </summary>
        private class UUIDModel
        {
            public string udid;
        }
    }
}
