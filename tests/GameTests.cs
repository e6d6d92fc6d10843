/*
 * Plays rounds against a Server through Player, reading the printed look output for chairs,
 * camera, scores, boards and level changes across the DontBeLate, Work and Parkour levels. Solo
 * and Pair build one- and two-player rooms, Drive holds both kick buttons for a time, and Chair
 * pulls the last printed x and z of a chair. Two-player tests move both players on together with
 * Player.Wait.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

public class GameTests
{
    /// <summary>A one-player room: from the start into the game scene, the explanation showing.</summary>
    static Player Solo(Server server, out string entering)
    {
        // entering gathers all output from the match tap until GameScene loads, plus one look,
        // which falls during the explanation.
        Player player = new Player(server.Port).Register("Alice");
        entering = player.Do("tap MatchBtn") + player.Until("Scene: GameScene") + player.Do("look");
        return player;
    }

    /// <summary>A two-player room of Alice and Bob, the explanation over.</summary>
    static (Player, Player) Pair(Server server)
    {
        Player alice = new Player(server.Port).Register("Alice");
        Player bob = new Player(server.Port).Register("Bob");
        alice.Do("tap MatchBtn");
        bob.Do("tap MatchBtn");
        alice.Until("Scene: GameScene");
        bob.Until("Scene: GameScene");
        // 3.5 seconds covers the explanation, after which the kick buttons appear, as the first
        // test checks.
        Player.Wait(3.5, alice, bob);
        return (alice, bob);
    }

    /// <summary>Kicks with both feet for the given seconds.</summary>
    static string Drive(Player player, double seconds) =>
        player.Do("down LeftKickOut", "down RightKickOut", "wait " + seconds.ToString(CultureInfo.InvariantCulture), "up LeftKickOut", "up RightKickOut", "look");

    /// <summary>The position that the last look printed for the named chair.</summary>
    static float[] Chair(string look, string name)
    {
        // Captures the three printed coordinates of each mention of the chair.
        MatchCollection found = Regex.Matches(look, "chair " + name + @" at \((.+), (.+), (.+)\)");
        Assert.True(found.Count > 0, look);
        GroupCollection last = found[found.Count - 1].Groups;
        // Keeps the last mention, since one string can hold several looks, and returns only x and
        // z, as [0] and [1]; y is dropped.
        return new[] { float.Parse(last[1].Value, CultureInfo.InvariantCulture), float.Parse(last[3].Value, CultureInfo.InvariantCulture) };
    }

    [Fact]
    public void GameStartsWithRoomChairCameraMusicAndExplanationThenAnInterstitialAndTheControls()
    {
        using Server server = new Server();
        Player player = Solo(server, out string start);
        Assert.Contains("Audio: DontBeLate", start);
        Assert.Contains("Explain/Panel/Title: 别迟到", start);
        Assert.Contains("chair Alice at (0.00, 0.00, 0.00)", start);
        Assert.Contains("camera at (0.00, 5.00, -8.00)", start);
        Assert.DoesNotContain("[LeftKickOut]", start);
        string play = player.Do("wait 3.5", "look");
        Assert.Contains("Ad: interstitial YOUR_INTERSTITIAL_CODE_ID shown", play);
        Assert.Contains("[LeftKickOut]", play);
        Assert.DoesNotContain("Explain", play);
    }

    [Fact]
    public void FeetSentThroughTheServerMoveAndTurnTheChairOnEveryScreenAndTheCameraFollows()
    {
        using Server server = new Server(2);
        (Player alice, Player bob) = Pair(server);
        float[] before = Chair(alice.Do("look"), "Alice");
        alice.Do("down LeftKickOut", "down RightKickOut");
        Player.Wait(0.5, alice, bob);
        string seen = bob.Do("look");
        // Alice's moves reach Bob through the server, so Bob's look is polled up to 20 times, 0.1
        // s apart, until her z has grown by more than 0.5.
        for (int i = 0; i < 20 && Chair(seen, "Alice")[1] < before[1] + 0.5; i++) seen = bob.Do("wait 0.1", "look");
        float[] forward = Chair(seen, "Alice");
        // Both feet together drive straight ahead: x matches to two decimals.
        Assert.Equal(before[0], forward[0], 2);
        Assert.True(forward[1] > before[1] + 0.5, seen);
        Assert.Equal(0, Chair(seen, "Bob")[1], 2);

        // With only the left foot still kicking, the chair turns, so a second later x has grown by
        // over 0.1 and the camera has left (0, 5, -8).
        alice.Do("up RightKickOut");
        Player.Wait(1, alice, bob);
        string turned = alice.Do("up LeftKickOut", "look");
        Assert.True(Chair(turned, "Alice")[0] > before[0] + 0.1, turned);
        Assert.DoesNotContain("camera at (0.00, 5.00, -8.00)", turned);
    }

    [Fact]
    public void AnAwardScoresWithAPopupTheEndPointPassesAndTheScoreBoardLeadsToTheNextLevel()
    {
        using Server server = new Server();
        Player player = Solo(server, out _);
        player.Do("wait 3.5");
        // Four seconds of both feet reach the award, the +1 in the popup, and the end point; the
        // chair and controls are then gone and the board lacks CloseBtn.
        string passed = Drive(player, 4);
        Assert.Contains("Popup/Panel/Username: Alice", passed);
        Assert.Contains("Popup/Panel/Rank: +1", passed);
        Assert.Contains("Score/Board/Item0/Username: Alice", passed);
        Assert.Contains("Score/Board/Item0/Score: 1", passed);
        Assert.DoesNotContain("chair Alice", passed);
        Assert.DoesNotContain("[CloseBtn]", passed);
        Assert.DoesNotContain("[LeftKickOut]", passed);
        // The Work music marks the next level, which opens with its explanation and the chair back
        // at the origin.
        string next = player.Until("Audio: Work") + player.Do("look");
        Assert.Contains("Explain/Panel/Title: 上班", next);
        Assert.DoesNotContain("Score/Board", next);
        Assert.Contains("chair Alice at (0.00, 0.00, 0.00)", next);
    }

    [Fact]
    public void TheCountdownShowsUnderThirtySecondsAndTheTimeOutPasses()
    {
        using Server server = new Server();
        Player player = Solo(server, out _);
        // At 9.5 seconds the countdown text is empty, hence the bare newline; two seconds on it
        // reads 28, so under thirty seconds remain.
        Assert.Contains("DontBeLate/Countdown: \n", player.Do("wait 9.5", "look"));
        Assert.Contains("DontBeLate/Countdown: 28", player.Do("wait 2", "look"));
        // Thirty more seconds run out the time: the round ends with the end message and a score of
        // 0, and the Work level follows.
        string timeOut = player.Do("wait 30", "look");
        Assert.Contains("结束本轮游戏", timeOut);
        Assert.Contains("Score/Board/Item0/Score: 0", timeOut);
        Assert.Contains("Explain/Panel/Title: 上班", player.Until("Audio: Work") + player.Do("look"));
    }

    [Fact]
    public void WorkPhonesRingOneSpawnPointAfterAnotherAndHangUpAfterFifteenSeconds()
    {
        using Server server = new Server();
        Player player = Solo(server, out _);
        player.Do("wait 3.5");
        Drive(player, 4);
        player.Until("Audio: Work");
        // Five and a half seconds into Work a phone rings at (0, 0, 10); its sound is named after
        // the phone with a digit from 0 to 3.
        string ringing = player.Do("wait 5.5", "look");
        Match phone = Regex.Match(ringing, @"phone (\w+) at \(0.00, 0.00, 10.00\)");
        Assert.True(phone.Success, ringing);
        Assert.Matches("Audio: " + phone.Groups[1].Value + "[0-3]", ringing);
        // Fifteen seconds later that spawn point is empty and a phone rings at the next one, (2,
        // 0, 10).
        string later = player.Do("wait 15", "look");
        Assert.DoesNotContain("at (0.00, 0.00, 10.00)", later);
        Assert.Matches(@"phone \w+ at \(2.00, 0.00, 10.00\)", later);
    }

    [Fact]
    public void PhonesAreAnsweredGlassBreaksThePitRevivesAtTheCheckpointAndTheFinalScoreOffersItsButtons()
    {
        using Server server = new Server();
        Player player = Solo(server, out _);
        player.Do("wait 3.5");
        Drive(player, 4);
        player.Until("Audio: Work");
        player.Do("wait 5.5");
        // Driving through Work answers its phones: the board rises from 1 to 3 and no phone is
        // left.
        string answered = Drive(player, 4);
        Assert.Contains("Score/Board/Item0/Score: 3", answered);
        Assert.DoesNotContain("phone", answered);

        player.Until("Audio: Parkour");
        player.Do("wait 3.5");
        // Half a second of kicking, then 2.2 seconds: four glass pieces, the cash-register sound,
        // and the chair revived at x 5, z between 10 and 20.
        string parkour = Drive(player, 0.5) + player.Do("wait 2.2", "look");
        Assert.Equal(4, Regex.Matches(parkour, "piece at").Count);
        Assert.Contains("Audio: cash-register", parkour);
        float[] revived = Chair(parkour, "Alice");
        Assert.True(revived[0] == 5 && revived[1] > 10 && revived[1] < 20, parkour);

        // The last drive finishes Parkour at a total of 6, and this final board offers CloseBtn,
        // BackBtn and WatchAD; CloseBtn hides it.
        string final = Drive(player, 3);
        Assert.Contains("Score/Board/Item0/Score: 6", final);
        Assert.Contains("[CloseBtn]", final);
        Assert.Contains("[BackBtn]", final);
        Assert.Contains("[WatchAD]", final);
        Assert.DoesNotContain("Board", player.Do("tap CloseBtn", "look"));
    }

    [Fact]
    public void APlayerWhoLeavesAfterTheOthersPassedEndsTheLevelForThem()
    {
        using Server server = new Server(2);
        (Player alice, Player bob) = Pair(server);
        // Only Alice drives, so only she passes; Bob sees her popup and her chair gone.
        alice.Do("down LeftKickOut", "down RightKickOut");
        Player.Wait(4, alice, bob);
        string passed = bob.Do("look");
        Assert.Contains("Popup/Panel/Username: Alice", passed);
        Assert.DoesNotContain("chair Alice", passed);

        // Bob is no longer advanced, so the server in time sees him leave; Alice's board then
        // lists only her, and Work follows without Bob's chair.
        string left = alice.Until("中途有玩家退出", 600) + alice.Do("look");
        Assert.Contains("Score/Board/Item0/Username: Alice", left);
        Assert.DoesNotContain("Bob", left);
        string next = alice.Do("wait 5.5", "look");
        Assert.Contains("Explain/Panel/Title: 上班", next);
        Assert.DoesNotContain("chair Bob", next);
    }

    [Fact]
    public void APlayerWhoPassedAndLeavesIsDroppedFromTheOthersScores()
    {
        using Server server = new Server(2);
        (Player alice, Player bob) = Pair(server);
        alice.Do("down LeftKickOut", "down RightKickOut");
        Player.Wait(4, alice, bob);
        // The server sees Alice leave once she has been silent for three seconds of real time.
        string left = "";
        // Forty rounds of 0.1 s of game time and 100 ms of sleep give about four seconds of real
        // time, past the three-second silence.
        for (int i = 0; i < 40; i++, System.Threading.Thread.Sleep(100)) left += bob.Do("wait 0.1");
        Assert.DoesNotContain("Exception", left);
        Drive(bob, 4);
        // Bob then passes alone; his board has no second row, so Alice was dropped even though she
        // had passed.
        string board = bob.Look("Score/Board/Item0/Username: Bob");
        Assert.DoesNotContain("Item1", board);
    }

    [Fact]
    public void AfterTheFinalScoreAWatchedVideoPaysTwentyCoinsAndBackReturnsToTheLobbyWhileTheOthersSeeTheQuit()
    {
        using Server server = new Server(2);
        (Player alice, Player bob) = Pair(server);
        // Both drive through all three levels; null marks the last, after which there is no next
        // music to wait for.
        foreach (string level in new[] { "Audio: Work", "Audio: Parkour", null })
        {
            alice.Do("down LeftKickOut", "down RightKickOut");
            bob.Do("down LeftKickOut", "down RightKickOut");
            Player.Wait(4, alice, bob);
            if (level == null) break;
            alice.Until(level);
            bob.Until(level);
            Player.Wait(3.5, alice, bob);
        }
        Assert.Contains("Score/Board/Item1/Username", bob.Do("look"));
        Assert.Contains("Ad: reward video YOUR_REWARD_CODE_ID shown", alice.Do("tap WatchAD", "wait 0.1"));
        // BackBtn returns Alice to LabbyScene, where the reward video shows and 20 coins are
        // credited, with no Dummy text and no RegisterBtn printed.
        string lobby = alice.Do("tap BackBtn") + alice.Until("Scene: LabbyScene") + alice.Do("wait 0.5", "look");
        Assert.Contains("Ad: reward video YOUR_REWARD_CODE_ID shown", lobby);
        Assert.Contains("LabbyUIForm/Coin: 20", lobby);
        Assert.DoesNotContain("Dummy", lobby);
        Assert.DoesNotContain("[RegisterBtn]", lobby);

        // Bob sees Alice's quit: his board keeps only himself.
        string left = bob.Do("wait 0.5", "look");
        Assert.Contains("Score/Board/Item0/Username: Bob", left);
        Assert.DoesNotContain("Item1", left);
    }
}
