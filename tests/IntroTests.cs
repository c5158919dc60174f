/*
 * Plays Scene1 through the Play helpers, which step frames at 60 a second and set the trigger,
 * keys and stick between them. The tests follow the intro from its prompt through a trigger press
 * to the handover to the game, check the boot text typing, map trigger levels to turret shots, and
 * check that Escape asks to quit in both the intro and the game.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class IntroTests
{
    [Fact]
    public void IntroWaitsForATriggerPressThenHandsTheBoardToTheGame()
    {
        Play.Load();
        intro startup = Play.All<intro>().Single();
        AudioSource music = startup.Music;
        Transform board = startup.GameBoard.transform;
        // 5.9 s rounds to 354 frames with the prompt still hidden, and 12 more frames show it, so
        // the prompt appears between 5.9 and 6.1 s in.
        Play.Wait(5.9f);
        Assert.False(startup.PressToStart.activeSelf);
        Play.Wait(0.2f);
        Assert.True(startup.PressToStart.activeSelf);

        // A full press held for a single frame is enough to start.
        TiltFive.Input.trigger = 1f;
        Play.Wait(1f / 60f);
        Assert.True(startup.StartSound.activeSelf);
        Assert.False(startup.PressToStart.activeSelf);
        Play.Wait(1f);
        Assert.InRange(board.localScale.x, 0.2f, 0.99f);
        Assert.True(music.volume < 1f);
        Assert.True(startup.GameLogo.transform.position.y > 3f);

        // past 0.99 the logo hides and one object a frame is enabled
        GameObject[] order = startup.EnableInOrder;
        // Stepping single frames finds the exact frame on which the first object turns on, so the
        // checks after it can count frames from there.
        while (!order[0].activeSelf)
        {
            Host.Frame(1f / 60f);
        }
        Assert.True(board.localScale.x > 0.99f);
        Assert.False(startup.GameLogo.activeSelf);
        Assert.False(music.isPlaying);
        Assert.False(order[1].activeSelf);
        Host.Frame(1f / 60f);
        Assert.True(order[1].activeSelf);
        Assert.False(order[2].activeSelf);
        Play.Wait(0.5f);
        Assert.All(order, go => Assert.True(go.activeSelf));
        Assert.True(startup.WandController.GetComponent<TiltFive.wandboardcontrol>().EnableStick);
        // Unity's overloaded == reports a destroyed component as null, so this shows the intro has
        // removed itself once the game manager exists.
        Assert.True(startup == null);
        Assert.NotNull(GM.instance);
    }

    [Fact]
    public void BootTextTypesACharacterAtATimeWithABeep()
    {
        Play.Load();
        Text text = GameObject.Find("BootText").GetComponent<Text>();
        teletype typer = text.GetComponent<teletype>();
        Assert.Equal("L", text.text);
        Play.Wait(2f / 60f);
        Assert.Equal("LO", text.text);
        // a vowel holds 0.04 s
        Play.Wait(2f / 60f);
        Assert.Equal("LO", text.text);
        // a space comes with the next character
        Play.Wait(6f / 60f);
        Assert.Equal("LOAD B", text.text);
        // Each new character restarts the beep from the beginning.
        Assert.True(typer.beep.isPlaying);
        Assert.Equal(0f, typer.beep.time);
        Assert.False(typer.finished);
        Play.Wait(60f);
        Assert.True(typer.finished);
        Assert.Contains("\n-PRESS TRIGGER TO LAUNCH ", text.text);
        string typed = text.text;
        Play.Wait(1f);
        Assert.Equal(typed, text.text);
    }

    [Fact]
    public void TriggerFiresOnlyOnANewPressAboveHalfAfterAReleaseBelowPointFour()
    {
        Play.Start();
        // Each level is held for two frames: 0.5 is not above half, 0.6 fires one turret, 0.45 and
        // the next 0.6 fire nothing because the trigger never fell below 0.4, then 0.39 re-arms it
        // and the last 0.6 fires a second turret.
        float[] levels = { 0.5f, 0.6f, 0.45f, 0.6f, 0.39f, 0.6f };
        int[] fired = { 0, 1, 1, 1, 1, 2 };
        for (int i = 0; i < levels.Length; i++)
        {
            TiltFive.Input.trigger = levels[i];
            Play.Wait(2f / 60f);
            Assert.Equal(fired[i], Play.All<turret>().Count(t => !t.ReadyToFire));
        }

        // a one-frame tap that settles between 0.4 and 0.5 fires once
        TiltFive.Input.trigger = 0f;
        // Waiting past the fire delay lets the earlier turrets recover, so the count below covers
        // only this tap.
        Play.Wait(GM.instance.FireDelay + 0.1f);
        TiltFive.Input.trigger = 0.6f;
        Play.Wait(1f / 60f);
        TiltFive.Input.trigger = 0.45f;
        Play.Wait(2f / 60f);
        Assert.Equal(1, Play.All<turret>().Count(t => !t.ReadyToFire));
    }

    [Fact]
    public void EscapeQuitsFromTheIntroAndFromTheGame()
    {
        Play.Load();
        Play.Key(KeyCode.Escape);
        Assert.True(Host.QuitRequested);
        // Reloading through Play.Start leaves no quit request pending before the second press.
        Play.Start();
        Assert.False(Host.QuitRequested);
        Play.Key(KeyCode.Escape);
        Assert.True(Host.QuitRequested);
    }
}
