/*
 * Runs the app through Player, whose Do plays steps such as waits and taps and returns what was
 * printed. The first three tests check the ad test scene and the lobby's ad and network hints; the
 * last checks CheckApkInstall.HttpGet against a real local HttpListener.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using AppCheck;
using Xunit;

public class AdTests
{
    [Fact]
    public void TheAdTestSceneAsksForInitialisationThenShowsEachAdAndTest01LogsTheCustomers()
    {
        Player player = new Player(1, scene: "AdTestScene");
        string before = player.Do("wait 0.1", "tap ShowReward", "tap ShowInterstitial", "tap ShowFullScreen");
        // One toast for each of the three show taps, since no Init tap has come yet.
        Assert.Equal(3, before.Split('\n').Count(l => l == "Toast: 请先初始化"));
        Assert.Contains("Alice (UnityEngine.Sprite)", before);

        string shown = player.Do("tap InitButton", "tap InitReward", "tap ShowReward", "wait 0.1", "tap InitInterstitial", "tap ShowInterstitial",
            "tap InitFullScreen", "tap ShowFullScreen", "tap SplashButton", "tap NativeButton");
        Assert.Contains("Toast: sdk init success", shown);
        Assert.Contains("Ad: reward video YOUR_REWARD_CODE_ID shown", shown);
        Assert.Contains("-onVideoAdClosed-", shown);
        Assert.DoesNotContain("Error", shown);
        Assert.Contains("Ad: interstitial YOUR_INTERSTITIAL_CODE_ID shown", shown);
        Assert.Contains("Ad: full screen video YOUR_FULLSCREEN_CODE_ID shown", shown);
        Assert.Contains("Ad: splash YOUR_SPLASH_CODE_ID shown", shown);
        Assert.Contains("Toast: native loaded", shown);
    }

    [Fact]
    public void AFailedRewardVideoShowsAHintOnlyInTheLobby()
    {
        Player player = new Player(1);
        player.Do("wait 0.1");
        // The first video failure arrives a tenth of a second after start; its failure callback is
        // logged, but no hint is shown.
        string start = player.Call("com.ad3839.adunion.HykbAdUnionVideo", "Fail", "no fill") + player.Do("wait 0.1", "look");
        Assert.Contains("-onVideoAdFailed-", start);
        Assert.DoesNotContain("广告加载失败", start);

        // Six seconds on, the same failure does put the hint on LabbyUIForm.
        player.Do("wait 6");
        player.Call("com.ad3839.adunion.HykbAdUnionVideo", "Fail", "no fill");
        Assert.Contains("LabbyUIForm/Hint: 广告加载失败", player.Do("wait 0.1", "look"));
    }

    [Fact]
    public void TheLobbyShowsTheNetworkHintWithoutTheDownloadButtonWhenThePackageListCannotBeFetched()
    {
        // With port 1 as the server, the package list cannot be fetched, so the check panel shows
        // its network hint and no ViewBtn.
        string lobby = new Player(1).Do("wait 6", "look");
        Assert.Contains("CheckPanel/CheckHint: 网络异常", lobby);
        Assert.DoesNotContain("[ViewBtn]", lobby);
    }

    [Fact]
    public async Task ThePackageListIsFetchedForTheGameAndAnUnreachableServerIsAWebException()
    {
        // Port 0 lets the system pick a free port, and stopping at once leaves it closed, so the
        // first HttpGet meets a refused connection and must throw WebException.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        Assert.Throws<WebException>(() => CheckApkInstall.HttpGet("http://127.0.0.1:" + port, "/list/", "7"));

        using HttpListener server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        Task<string> asked = Task.Run(() =>
        {
            HttpListenerContext context = server.GetContext();
            byte[] body = Encoding.UTF8.GetBytes("{\"expected\":[\"com.example.box\"],\"gameurl\":\"http://example.com/get\"}");
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
            return context.Request.Url.PathAndQuery;
        });
        PackageModel model = CheckApkInstall.HttpGet("http://127.0.0.1:" + port, "/list/", "7");
        // HttpGet appends the game id as a gameid query: "/list/" with "7" becomes
        // "/list/?gameid=7".
        Assert.Equal("/list/?gameid=7", await asked);
        Assert.Equal(new[] { "com.example.box" }, model.expected);
        Assert.Equal("http://example.com/get", model.gameurl);
    }
}
