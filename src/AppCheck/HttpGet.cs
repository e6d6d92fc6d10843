using System.IO;
using System.Net;
using System.Text;
using UnityEngine;

namespace AppCheck
{
    public partial class CheckApkInstall
    {
        /// <summary>
        /// Fetches the package list of a game. The certificate must pass CheckValidationResult; a
        /// network failure is thrown as WebException.
        /// </summary>
        public static PackageModel HttpGet(string url, string path, string gameID)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url + path + "?gameid=" + gameID);
            request.Method = "GET";
            request.Timeout = 5000;
            request.ServerCertificateValidationCallback = CheckValidationResult;
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return JsonUtility.FromJson<PackageModel>(reader.ReadToEnd());
            }
        }
    }
}
