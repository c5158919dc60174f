/*
 * Checks smaller scene behaviours: the mouse pointer, the wand stick turning and zooming the
 * board, the missile preview, components that face or swing or time out, and the PrimitivePlus
 * material helper. Each test runs the game through Play.Start; the facing test first checks the
 * logo after Play.Load, while still in the intro.
 */
using System;
using System.Linq;
using PrimitivePlus;
using UnityEngine;
using Xunit;

public class PartsTests
{
    [Fact]
    public void MouseMovesThePointerOverItsQuadAndTheWheelSetsItsHeight()
    {
        Play.Start();
        Transform pointer = GameObject.Find("mouse3Dpointer").transform;
        // Pixel (1440, 270) maps back to board x = 1440 / 240 - 4 = 2 and z = 270 / 135 - 4 = -2,
        // the inverse of Play.Aim, and the pointer rests there at height 1.5.
        UnityEngine.Input.mousePosition = new Vector3(1440f, 270f, 0f);
        Play.Wait(1f / 60f);
        Play.Near(new Vector3(2f, 1.5f, -2f), pointer.position);
        // A wheel step of 1 gives height 4, while 10 and -10 give 10 and 0, so these readings stay
        // within 0 to 10.
        float[] wheel = { 1f, 10f, -10f };
        float[] height = { 4f, 10f, 0f };
        for (int i = 0; i < wheel.Length; i++)
        {
            UnityEngine.Input.wheel = wheel[i];
            Play.Wait(1f / 60f);
            Assert.Equal(height[i], pointer.position.y, 3);
        }
        // Starting the game locks and hides the system cursor.
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void WandStickTurnsTheBoardAboutTheOriginAndZoomsItWithinItsLimits()
    {
        Play.Start();
        Transform board = GameObject.Find("Tilt Five Game Board").transform;
        Transform wand = GameObject.Find("WandController").transform;
        Transform boardscale = GameObject.Find("boardscale").transform;
        // Yaw in degrees comes from the board's forward vector through atan2(x, z).
        Func<float> yaw = () => MathF.Atan2(board.forward.x, board.forward.z) * 180f / MathF.PI;
        // the 0.1 offset turns the board 10 degrees a second; the deadzone drops a tilt of 0.1
        float[] tilt = { 0.5f, 0.1f };
        // Because the tilt of 0.1 is dropped, only the offset turns the board, and 10 degrees a
        // second over 0.5 s gives 5 degrees; a tilt of 0.5 turns the board 30 degrees in the same
        // time.
        float[] turn = { 30f, 5f };
        for (int i = 0; i < tilt.Length; i++)
        {
            float before = yaw();
            TiltFive.Input.stick = new Vector2(tilt[i], 0f);
            Play.Wait(0.5f);
            Assert.InRange(yaw() - before, turn[i] - 0.5f, turn[i] + 0.5f);
        }
        Play.Near(Vector3.zero, board.position);
        TiltFive.Input.stick = new Vector2(0f, 1f);
        Play.Wait(2f);
        // Two seconds of full stick up reaches a scale of 1.5, while the wand and boardscale take
        // the inverse, 1 / 1.5 ≈ 0.667; three seconds of full stick down reaches the lower limit
        // of 0.6.
        Assert.Equal(1.5f, board.localScale.x, 3);
        Assert.Equal(1f / 1.5f, wand.localScale.x, 3);
        Assert.Equal(1f / 1.5f, boardscale.localScale.x, 3);
        Play.Near(board.forward, boardscale.forward);
        TiltFive.Input.stick = new Vector2(0f, -1f);
        Play.Wait(3f);
        Assert.Equal(0.6f, board.localScale.x, 3);
    }

    [Fact]
    public void PreviewFacesTheGlassesAboutTheVerticalAndScalesWithDistanceAndBoard()
    {
        GM gm = Play.Start();
        gm.spawnmaxlimit = 0;
        Play.Missile(new Vector3(3f, 4f, 0f), true, 0);
        Play.Wait(2f / 60f);
        Transform preview = Play.All<previewprefab>().Single().transform;
        Transform glasses = GameObject.Find("Tilt Five Camera").transform;
        Transform board = GameObject.Find("Tilt Five Game Board").transform;
        Vector3 toGlasses = glasses.position - preview.position;
        // The preview faces the glasses with the vertical part of that direction removed.
        Play.Near(new Vector3(toGlasses.x, 0f, toGlasses.z).normalized, preview.forward);
        // The scale is (1.1 + squared distance / 4000) / board scale, so a squared distance of 40
        // on a board of scale 1 gives 1.11.
        Assert.Equal((1.1f + toGlasses.sqrMagnitude / 4000f) / board.localScale.x, preview.localScale.x, 3);
    }

    [Fact]
    public void SmallComponentsFaceThePointerSwingAndTimeOut()
    {
        Play.Load();
        Transform logo = GameObject.Find("GameLogo").transform;
        Play.Wait(1f);
        // A second into the intro the logo's forward has no x part but does have a y part, so it
        // is tilted about the x axis.
        Assert.Equal(0f, logo.forward.x, 3);
        Assert.True(logo.forward.y < -0.01f || logo.forward.y > 0.01f);

        GM gm = Play.Start();
        gm.spawnmaxlimit = 0;
        Play.Aim(new Vector3(2f, 0f, 2f));
        Transform head = Play.All<rotate_towards_crosshair>()[0].transform;
        // The turret head points straight at the pointer.
        Play.Near((GameObject.Find("mouse3Dpointer").transform.position - head.position).normalized, head.forward);
        Transform crosshair = gm.PlayerCrosshair;
        Play.Near(Vector3.forward, crosshair.forward);
        // The crosshair still faces world forward while its up vector has left the vertical, so it
        // is turned about its forward axis.
        Assert.True(crosshair.up.x < -0.01f || crosshair.up.x > 0.01f);
        gm.powerup(0);
        Transform drop = Play.Tagged("drop").Single().transform;
        Play.Wait(0.5f);
        // The drop stays upright while its forward leaves the x = 0 plane, so it turns about the
        // vertical.
        Play.Near(Vector3.up, drop.up);
        Assert.True(drop.forward.x < -0.01f || drop.forward.x > 0.01f);

        // an explosion flashes its renderer for its last 3 seconds of 4, then goes
        explode boom = Play.Boom(new Vector3(0f, 5f, 0f));
        Renderer look = boom.GetComponent<Renderer>();
        int firstFlash = 0;
        // Single frames are stepped until the renderer first reads as disabled, which must happen
        // between frames 60 and 70, about one second in.
        for (int i = 1; i < 235 && firstFlash == 0; i++)
        {
            Host.Frame(1f / 60f);
            firstFlash = look.enabled ? 0 : i;
        }
        Assert.InRange(firstFlash, 60, 70);
        // About 3.8 to 4 s in, the explosion still exists, and 0.3 s later it is gone, which
        // brackets its 4 s life.
        Play.Wait(2.8f);
        Assert.True(boom != null);
        Play.Wait(0.3f);
        Assert.True(boom == null);
    }

    [Fact]
    public void PrimitivePlusMaterialGivesItsRendererACopyOrASharedMaterial()
    {
        Play.Start();
        PrimitivePlusMaterial primitive = Play.All<PrimitivePlusMaterial>()[0];
        MeshRenderer look = primitive.GetComponent<MeshRenderer>();
        Material before = look.sharedMaterial;
        primitive.SetNewMaterial();
        // SetNewMaterial puts a different material named New Material on the renderer, while
        // SetSharedMaterial assigns the given instance itself, as Assert.Same checks reference
        // identity.
        Assert.NotSame(before, look.sharedMaterial);
        Assert.Equal("New Material", look.sharedMaterial.name);
        Material shared = new Material();
        primitive.SetSharedMaterial(shared);
        Assert.Same(shared, look.sharedMaterial);
    }
}
