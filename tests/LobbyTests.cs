using Xunit;

public class LobbyTests
{
    [Fact]
    public void StartPlaysTheVideoThenTheAdviceThenTheLobbyWithTheKeptObjectsAlive()
    {
        using Server server = new Server();
        Player player = new Player(server.Port);
        // At 1.5 seconds of game time the advice is not shown yet, and at 2.5 it is shown without
        // the lobby. By 5.5 the advice is gone and the lobby has taken over, with its music and
        // register button.
        Assert.DoesNotContain("Advice", player.Do("wait 1.5", "look"));
        string advice = player.Do("wait 1", "look");
        Assert.Contains("Canvas/Advice: 健康游戏忠告", advice);
        Assert.DoesNotContain("Scene: LabbyScene", advice);
        string lobby = player.Do("wait 3", "look");
        Assert.Contains("Scene: LabbyScene", lobby);
        Assert.Contains("Audio: Labby", lobby);
        Assert.DoesNotContain("Canvas/Advice", lobby);
        Assert.Contains("[RegisterBtn]", lobby);
    }

    [Fact]
    public void RegisterChecksTheNameAndRemembersAnAcceptedOne()
    {
        using Server server = new Server();
        Player player = new Player(server.Port);
        player.Do("wait 6");
        Assert.Contains("RegisterHint: 用户名错误", player.Do("tap RegisterBtn", "look"));
        // The empty name and the eleven-letter name get the same hint, while the ten-letter name
        // below is accepted, so ten letters is the longest allowed.
        Assert.Contains("RegisterHint: 用户名错误", player.Do("type Username abcdefghijk", "tap RegisterBtn", "look"));
        Assert.Contains("RegisterHint: 用户名存在敏感词汇", player.Do("type Username 我是客服", "tap RegisterBtn", "look"));
        player.Do("type Username abcdefghij", "tap RegisterBtn");
        string accepted = player.Look("Hint: 登录成功");
        Assert.Contains("LabbyUIForm/Hint: 登录成功", accepted);
        Assert.DoesNotContain("[RegisterBtn]", accepted);

        // A second game on the first game's folder logs in by itself and shows no register button,
        // so the accepted name is kept in that folder.
        string again = new Player(server.Port, player.Folder).Look("Hint: 登录成功");
        Assert.DoesNotContain("[RegisterBtn]", again);
        Assert.Contains("LabbyUIForm/Hint: 登录成功", again);
    }

    [Fact]
    public void LoginTimesOutWithoutAServerAndAsksForAnUpdateOnAnotherVersion()
    {
        // Port 1 has no server, so Register's wait for the connect line uses up its 600 steps of
        // 0.1 seconds before the name is sent.
        Player alone = new Player(1);
        alone.Register("Alice");
        Player remembered = new Player(1, alone.Folder);
        // The remembered name makes this game try to log in with no reply; the timeout hint is
        // absent at 14 seconds and shown by 16.
        Assert.DoesNotContain("登录超时", remembered.Do("wait 14", "look"));
        Assert.Contains("Hint: 登录超时", remembered.Do("wait 2", "look"));

        using Server server = new Server(1, "2.0");
        Assert.Contains("Hint: 版本需要更新", new Player(server.Port).Register("Bob").Do("look"));
    }

    [Fact]
    public void ShopBuysRefusesAndSelectsRoles()
    {
        using Server server = new Server();
        Player player = new Player(server.Port).Register("Alice");
        // A new player starts with 20 coins, and Role1 costs 10 of them. The 10 that are left are
        // too few for Role2.
        Assert.Contains("LabbyUIForm/Coin: 20", player.Do("look"));
        string bought = player.Do("tap Role1", "look");
        Assert.Contains("LabbyUIForm/Coin: 10", bought);
        Assert.Contains("Hint: 购买成功", bought);
        Assert.Contains("Role1/Text: 选择", bought);
        Assert.Contains("Model skin 1", bought);
        Assert.Contains("Hint: 应用成功", player.Look("Hint: 应用成功"));
        Assert.Contains("Hint: 金币不足", player.Do("tap Role2", "look"));

        player.Do("tap Role0");
        string selected = player.Look("Hint: 应用成功");
        Assert.Contains("Model skin 0", selected);
        Assert.Contains("Hint: 应用成功", selected);
        // Look returns at once if the hint from selecting Role0 is still shown, so the wait lets
        // time pass before Role1 is tapped.
        player.Do("wait 3", "tap Role1");
        Assert.Contains("Model skin 1", player.Look("Hint: 应用成功"));

        // Reopening on the same folder and server shows that the bought role, the coins left and
        // the selected skin are all kept.
        string again = new Player(server.Port, player.Folder).Look("Hint: 登录成功");
        Assert.Contains("Role1/Text: 选择", again);
        Assert.Contains("LabbyUIForm/Coin: 10", again);
        Assert.Contains("Model skin 1", again);
    }

    [Fact]
    public void TwoPlayersMatchSeeEachOtherPayAndEnterTheGame()
    {
        using Server server = new Server(2);
        Player alice = new Player(server.Port).Register("Alice");
        Player bob = new Player(server.Port).Register("Bob");
        alice.Do("tap MatchBtn");
        // With a room size of 2, Alice alone stays queued and sees the matching label.
        Assert.Contains("Load/Matching: 匹配中...", alice.Do("wait 0.5", "look"));
        bob.Do("tap MatchBtn");
        string seen = alice.Look("Dummy/Canvas/Username: Bob");
        Assert.Contains("Dummy/Canvas/Username: Bob", seen);
        // Entering the match takes Alice's coins from 20 to 0.
        Assert.Contains("LabbyUIForm/Coin: 0", seen);
        Assert.DoesNotContain("Matching", seen);
        Assert.Contains("Dummy/Canvas/Username: Alice", bob.Look("Dummy/Canvas/Username: Alice"));
        Assert.Contains("Scene: GameScene", alice.Until("Scene: GameScene"));
    }

    [Fact]
    public void CancellingWhileQueuedLeavesTheQueueAndCancellingTooLateFails()
    {
        using Server server = new Server(2);
        Player player = new Player(server.Port).Register("Alice");
        player.Do("tap MatchBtn", "wait 0.2", "tap CancelBtn");
        string cancelled = player.Look("Hint: 取消匹配");
        Assert.Contains("Hint: 取消匹配", cancelled);
        Assert.DoesNotContain("Matching", cancelled);
        // Alice left the queue after 0.2 seconds, so Bob queueing alone afterwards does not fill a
        // room with her.
        new Player(server.Port).Register("Bob").Do("tap MatchBtn");
        Assert.DoesNotContain("Dummy", player.Do("wait 1", "look"));

        // Bob is already queued, so Alice's match fills the room of two. The cancel sent right
        // after it fails, and she ends up matched with Bob.
        player.Do("wait 3", "tap MatchBtn", "tap CancelBtn");
        Assert.Contains("Hint: 取消失败", player.Look("Hint: 取消失败"));
        Assert.Contains("Dummy/Canvas/Username: Bob", player.Look("Dummy/Canvas/Username: Bob"));
    }
}
