/*
 * Checks, through Unity's Android bridge, whether the game this client belongs to is installed and
 * whether any listed unwanted app is installed with it. checkIsInstall takes the current
 * activity's PackageManager and gets a PackageModel for the gameID from HttpGet. It probes the
 * expected packages and, only after one is found, the undesirable ones. It then returns a
 * CheckApkInstallResult holding a Status, a UI message and, when the game is missing, the game
 * link.
 */
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

namespace AppCheck
{
    public partial class CheckApkInstall
    {
        public static CheckApkInstallResult checkIsInstall(string gameID)
        {
            CheckApkInstallResult result = new CheckApkInstallResult();
            // Starting at NotInstallError means that any path that finds no expected package,
            // including a null PackageManager or a null model, ends with that status.
            result.status = Status.NotInstallError;
            try
            {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaObject PackageManager = obj_Activity.Call<AndroidJavaObject>("getPackageManager");
                if (PackageManager != null)
                {
                    //获取包名列表
                    PackageModel packageModel = HttpGet("https://huodong3.3839.com", "/qudao/kuaibao/", gameID);
                    if (packageModel != null)
                    {
                        string[] expecteds = packageModel.expected;//期望包名
                        if (expecteds != null)
                        {
                            // The first installed expected package wins; with expected [a, b] and
                            // only b installed, a is skipped and b sets Success.
                            for (int i = 0; i < expecteds.Length; i++)
                            {
                                // getPackageInfo throws NameNotFoundException for a package that
                                // is not installed; the empty catch counts that as not installed
                                // and tries the next name.
                                try
                                {
                                    //判断期望包名是否存在
                                    var pkgInfo = PackageManager.Call<AndroidJavaObject>("getPackageInfo", expecteds[i], 0);
                                    if (pkgInfo != null)
                                    {
                                        //期望包名存在
                                        result.status = Status.Success;
                                        break;
                                    }
                                }
                                catch
                                {

                                }
                            }

                        }

                        string[] unexpecteds = packageModel.undesirable;//非期望包名
                        // A device without the game never reaches the unwanted-app check, so it
                        // gets the not-installed message instead.
                        if (result.status == Status.Success && unexpecteds != null)
                        {
                            //期望包名存在时才继续判断
                            for (int i = 0; i < unexpecteds.Length; i++)
                            {
                                try
                                {
                                    //判断非期望包名是否存在
                                    var pkgInfo = PackageManager.Call<AndroidJavaObject>("getPackageInfo", unexpecteds[i], 0);
                                    if (pkgInfo != null)
                                    {
                                        //非期望包名存在
                                        result.status = Status.UnExpected;
                                        // The name comes from the same index as the matched
                                        // package; with undesirable [x, y] and only y installed,
                                        // {appname} is replaced by undesirable_appname[1].
                                        string appname = packageModel.undesirable_appname[i];//获取非期望app的名称
                                        result.msg = packageModel.malwaremsg.Replace("{appname}", appname);
                                        break;
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                        //最后判断，期望包名不存在时
                        if (result.status == Status.NotInstallError)
                        {
                            result.msg = packageModel.notinstallmsg;
                            result.link = packageModel.gameurl;
                        }
                    }
                }

            }
            catch (WebException)
            {
                result.status = Status.WebError;
                result.msg = "网络异常";
            }
            catch
            {
                // Other failures set only the message; status keeps its starting NotInstallError.
                result.msg = "系统异常";
            }
            return result;
        }

        //仅在证书校验无错误时通过
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Has the shape of RemoteCertificateValidationCallback, so it can be registered as
            // one.
            return sslPolicyErrors == SslPolicyErrors.None;
        }
    }

    /// <summary>
    /// Public fields on a Serializable class let Unity's serializer fill the model by field name;
    /// checkIsInstall treats a null expected or undesirable array as nothing to probe.
    /// </summary>
    [System.Serializable]
    public class PackageModel
    {
        /// <summary>
        /// 期望app包名
        /// </summary>
        public string[] expected;
        /// <summary>
        /// 非期望app包名
        /// </summary>
        public string[] undesirable;
        /// <summary>
        /// 非期望app名（与包名一一对应）UI提示用
        /// </summary>
        public string[] undesirable_appname;
        /// <summary>
        /// 检测到异常后弹出的提示语（{appname}为非期望app名）
        /// </summary>
        public string malwaremsg;
        /// <summary>
        /// 游戏未安装时的提示语
        /// </summary>
        public string notinstallmsg;
        /// <summary>
        /// 游戏直达链接
        /// </summary>
        public string gameurl;
    }

    [System.Serializable]
    public class CheckApkInstallResult
    {
        /// <summary>
        /// 状态：0检查成功；1遇到非期望app；2检查网络异常；3未安装游戏apk
        /// </summary>
        public Status status;

        /// <summary>
        /// UI提示语
        /// </summary>
        public string msg;

        /// <summary>
        /// 游戏直达链接: 发生场景，status为3游戏未安装或者游戏版本低，游戏直达链接，UI显示"先下载XXX游戏xx版本再领取福利"
        /// </summary>
        public string link;
    }

    /// <summary>
    /// The explicit values fix each member's integer, which is what the numeric codes in
    /// CheckApkInstallResult's status comment refer to.
    /// </summary>
    public enum Status
    {
        Success = 0,
        UnExpected = 1,
        WebError = 2,
        NotInstallError = 3,
    }
}
