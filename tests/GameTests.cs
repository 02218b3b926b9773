/*
 * Checks Game through the same text commands a player would type, comparing positions, counts,
 * animator booleans and audio state after set amounts of simulated time. Engine's state is static
 * and shared, so the assembly attribute turns off parallel runs, which would mix objects from
 * different games. Watch samples a condition every 0.1 s for events whose exact frame the tests
 * leave open.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test builds a new Game and resets Engine.
    /// </summary>
    Game game = new Game();

    Transform Goblin => game.goblin.Goblin.transform;

    // Waits in steps of 0.1 s and tells whether the condition held at any step.
    bool Watch(float seconds, Func<bool> condition)
    {
        var seen = false;
        for (float t = 0; t < seconds; t += 0.1f)
        {
            game.Run("wait 0.1");
            // Once true, seen stays true, so a condition that holds for a single step still
            // counts.
            seen |= condition();
        }
        return seen;
    }

    [Fact]
    public void HopMovesTheGoblinOnceThatWay()
    {
        game.Run("right");
        game.Run("wait 0.5");
        game.Run("right");
        game.Run("wait 2");
        // Only one hop counts: the second right, 0.5 s into the first hop, adds no distance, so x
        // is 15 * 0.58, about 8.7, within 0.4.
        Assert.Equal(15 * 0.58f, Goblin.position.x, 0.4f);
        Assert.Equal(0, Goblin.eulerAngles.y);
        Assert.True(game.goblin.idle);

        game.Run("left");
        game.Run("wait 2");
        Assert.Equal(0, Goblin.position.x, 0.4f);
        Assert.Equal(180, Goblin.eulerAngles.y);

        // A pointer-down alone, with no onClick, also turns the goblin right and hops it back to
        // about 8.7.
        game.goblin.moveRightButton.gameObject.GetComponent<IPointerDownHandler>().OnPointerDown(new PointerEventData());
        game.Run("wait 2");
        Assert.Equal(15 * 0.58f, Goblin.position.x, 0.4f);
    }

    [Fact]
    public void JumpRisesThenLands()
    {
        game.Run("jump");
        game.Run("wait 1");
        Assert.True(Goblin.position.y > Engine.ground + 3);
        game.Run("wait 2");
        // Exact equality holds because Gravity clamps a body to the ground line exactly.
        Assert.Equal(Engine.ground, Goblin.position.y);
        Assert.True(game.goblin.idle);
    }

    [Fact]
    public void IdleGoblinBlinks()
    {
        game.Run("wait 5.04");
        Assert.True(game.goblin.LeftEyeHalfShut.activeSelf && game.goblin.RightEyeHalfShut.activeSelf);
        game.Run("wait 0.5");
        Assert.True(game.goblin.LeftEyeNeutral.activeSelf && !game.goblin.LeftEyeHalfShut.activeSelf);
    }

    [Fact]
    public void GoblinEatsLandedFoodOnly()
    {
        game.Run("chicken");
        // At x + 1 the chicken's 1-wide box overlaps the goblin's 2-wide box at once, since 1 * 2
        // < 2 + 1.
        GameObject.FindGameObjectsWithTag("Chicken")[0].transform.position = Goblin.position + Vector3.right;
        game.Run("wait 0.1");
        game.Run("right");
        game.Run("wait 2.5");
        Assert.Equal(0, Game.Count("Chicken"));
        Assert.Equal(0, Goblin.position.x);

        game.Run("chicken");
        game.Run("wait 3");
        var chicken = GameObject.FindGameObjectsWithTag("Chicken")[0];
        var eating = false;
        // Up to 20 rounds, each stepping toward the chicken and watching 5 s for isEating,
        // stopping once the chicken is gone.
        for (int i = 0; i < 20 && Game.Count("Chicken") == 1; i++)
        {
            game.Run(chicken.transform.position.x > Goblin.position.x ? "right" : "left");
            eating |= Watch(5, () => game.goblin.animator.GetBool("isEating"));
        }
        Assert.True(eating);
        Assert.Equal(0, Game.Count("Chicken"));
        Assert.True(game.goblin.idle);

        game.Run("apple");
        // The apple starts at y 14 above the goblin; no eating may show while it falls or after
        // the goblin hops right, and the apple must remain.
        GameObject.FindGameObjectsWithTag("Apple")[0].transform.position = new Vector3(Goblin.position.x, 14, 0);
        var rock = new GameObject("Rock");
        rock.AddComponent<Collider2D>();
        // A Collider2D with no script, 4 units right; at rest 4 * 2 = 8 is not below 2 + 1, so it
        // does not touch the goblin yet.
        rock.transform.position = Goblin.position + Vector3.right * 4;
        var eatenAbove = Watch(3, () => game.goblin.animator.GetBool("isEating"));
        game.Run("right");
        Assert.False(eatenAbove || Watch(5, () => game.goblin.animator.GetBool("isEating")));
        Assert.Equal(1, Game.Count("Apple"));
    }

    [Fact]
    public void GoblinDancesOnlyByTheLandedMusicBox()
    {
        game.Run("music");
        game.Run("wait 0.1");
        // Before landing, the play button sits at y 15; afterwards the three buttons sit 2.5 above
        // the box, with next and previous 2.2 to either side.
        Assert.Equal(15, game.audio.playButton.transform.position.y);
        game.Run("wait 3");
        var box = game.audio.musicBox.transform.position;
        Assert.Equal(box + new Vector3(0, 2.5f, 0), game.audio.playButton.transform.position);
        Assert.Equal(box + new Vector3(2.2f, 2.5f, 0), game.audio.nextButton.transform.position);
        Assert.Equal(box + new Vector3(-2.2f, 2.5f, 0), game.audio.previousButton.transform.position);
        Assert.True(Watch(100, () => !game.goblin.idle));

        // Hops left, at most 10 times, until the goblin is more than 11 units left of the box.
        for (int i = 0; i < 10 && Goblin.position.x > box.x - 11; i++)
        {
            game.Run("left");
            game.Run("wait 2");
        }
        game.Run("wait 10");
        Assert.Equal(15, game.audio.playButton.transform.position.y);
        Assert.Equal(15, game.audio.nextButton.transform.position.y);
        Assert.Equal(15, game.audio.previousButton.transform.position.y);
        Assert.False(Watch(100, () => !game.goblin.idle));
    }

    [Fact]
    public void ExitEndsTheRun()
    {
        // Main reads Console.In; exit quits, so the following right line is left for the assertion
        // to read.
        Console.SetIn(new StringReader("exit\nright\n"));
        Game.Main();
        Assert.Equal("right", Console.In.ReadLine());
    }

    [Fact]
    public void MalformedLinesChangeNothing()
    {
        // Each line fails a different check: no such button, no such key, too few click words, and
        // a wait that is not a number.
        foreach (var line in new[] { "dance", "key Q", "click 1", "wait soon" })
        {
            Assert.StartsWith("commands:", game.Run(line));
        }
        Assert.True(game.goblin.idle);
    }

    [Fact]
    public void ButtonsAndKeysDropFood()
    {
        game.Run("chicken");
        game.Run("apple");
        game.Run("carrot");
        Assert.Equal((1, 1, 1), (Game.Count("Chicken"), Game.Count("Apple"), Game.Count("Carrot")));
        game.Run("key F");
        // key F adds one food of some kind.
        Assert.Equal(4, Game.Count("Chicken") + Game.Count("Apple") + Game.Count("Carrot"));

        var carrots = Game.Count("Carrot");
        game.Run("key LeftShift");
        game.Run("carrot");
        game.Run("wait 1");
        // After LeftShift, one carrot press gives 10 carrots within a second; the next press gives
        // one.
        Assert.Equal(carrots + 10, Game.Count("Carrot"));
        game.Run("carrot");
        Assert.Equal(carrots + 11, Game.Count("Carrot"));
    }

    [Fact]
    public void MagicShowsTheWandAndThrowsSparklesOnce()
    {
        game.Run("magic");
        Assert.True(game.goblin.animator.GetBool("magic"));
        game.Run("wait 0.6");
        Assert.True(game.items.magicWand.activeSelf);
        game.Run("magic");
        game.Run("wait 5");
        Assert.Equal(30, Game.Count("Sparkle"));
        Assert.False(game.items.magicWand.activeSelf);
    }

    [Fact]
    public void MusicBoxAppearsOnTheGoblinsSideAndPlays()
    {
        game.Run("left");
        game.Run("wait 2");
        game.Run("music");
        // The box appears 7.5 units left of the goblin, which now faces left.
        Assert.Equal(Goblin.position.x - 7.5f, game.audio.musicBox.transform.position.x);
        Assert.True(game.audio.musicSource.isPlaying);
        Assert.Equal("Track 1", game.audio.musicSource.clip.name);
        Assert.Equal(0.2f, game.audio.musicSource.volume);
        game.Run("wait 3");
        Assert.True(game.audio.musicBox.transform.position.y < -1.7f);

        game.Run("music");
        Assert.False(game.audio.musicBox.activeSelf);
        Assert.False(game.audio.musicSource.isPlaying);
    }

    [Fact]
    public void PlayPauseAndTracksWrap()
    {
        game.Run("music");
        game.Run("play");
        Assert.False(game.audio.musicSource.isPlaying);
        game.Run("play");
        Assert.True(game.audio.musicSource.isPlaying);
        // previous from Track 1 wraps to Track 5, and next wraps back.
        game.Run("previous");
        Assert.Equal("Track 5", game.audio.musicSource.clip.name);
        game.Run("next");
        Assert.Equal("Track 1", game.audio.musicSource.clip.name);

        game.Run("key RightBracket");
        game.Run("key LeftBracket");
        game.Run("key LeftBracket");
        Assert.Equal("Track 5", game.audio.musicSource.clip.name);
        game.Run("key P");
        Assert.False(game.audio.musicSource.isPlaying);

        game.Run("music");
        game.Run("key RightBracket");
        Assert.Equal(4, game.audio.track);
    }

    [Fact]
    public void ClickingTheMusicButtonObjectTogglesTheBox()
    {
        // Raycast sees only Collider, not Collider2D, and the one such object is the music button
        // at (20, 10), so a click at 0 0 hits nothing.
        game.Run("click 0 0");
        Assert.False(game.audio.musicBox.activeSelf);
        game.Run("click 20 10");
        Assert.True(game.audio.musicBox.activeSelf);
    }
}
