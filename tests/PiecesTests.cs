/*
 * Tests small components one at a time: level pieces moved by the D key, a sound played on enable,
 * an object kept across scene loads, safe-area fitting, pooled score text and the EasyTouch sample
 * scripts. Add<T> puts each component on its own object; fields are set before the objects are
 * activated.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PiecesTests
{
    /// <summary>
    /// The component is added and returned unactivated; callers set fields such as wallType, zhou
    /// and index, then activate the object.
    /// </summary>
    static T Add<T>(string name = "Piece") where T : Component
    {
        GameObject go = H.Obj(name, null);
        var c = go.AddComponent<T>();
        return c;
    }

    [Fact]
    public void LevelPieces_WallRotateMoveSoundKeepAndSafeArea()
    {
        H.Fresh();
        var wall = Add<YLZJ_WallCol>();
        var side = Add<YLZJ_WallCol>();
        side.wallType = WallType.VER;
        var spin = Add<RotateCol>();
        spin.zhou = Zhou.y;
        var move = Add<Move>();
        var sound = Add<PlaySound>();
        sound.index = 7;
        var keep = Add<DontDestory>();
        var fit = H.Ui("Safe", null, typeof(FitSafeArea));
        // The insets must be set before the fitter is activated. Left and bottom become offsetMin
        // (10, 40), and right and top become the negated offsetMax (-30, -20).
        lygame.LyGames.safeInsets = new lygame.SafeInsets { left = 10, top = 20, right = 30, bottom = 40 };
        foreach (Component c in new Component[] { wall, side, spin, move, sound, keep, fit.transform }) c.gameObject.SetActive(true);
        // Enabling PlaySound with index 7 plays "Audio/7" as a one-shot.
        Assert.Equal("Audio/7", AudioManager.Instance.gameObject.GetComponents<AudioSource>()[1].lastOneShot.name);

        // With D held, 60 frames of 1/60 s make one simulated second. By then the default wall
        // sits at y -10, the VER wall at x 10, the y-axis spinner has turned 60 degrees and Move
        // sits at x -1.
        UnityHost.PressKey(KeyCode.D);
        H.Frames(60, 1f / 60);
        Assert.Equal(-10f, wall.transform.position.y, 3);
        Assert.Equal(10f, side.transform.position.x, 3);
        Assert.Equal(Quaternion.AngleAxis(60, Vector3.up) * Vector3.forward, spin.transform.forward);
        Assert.Equal(-1f, move.transform.position.x, 3);
        RectTransform rect = fit.GetComponent<RectTransform>();
        Assert.Equal(new Vector2(-30, -20), rect.offsetMax);
        Assert.Equal(new Vector2(10, 40), rect.offsetMin);

        // Re-enabling plays index 7 again, replacing the sound 1 played in between.
        sound.gameObject.SetActive(false);
        AudioManager.Instance.PlaySound(1);
        sound.gameObject.SetActive(true);
        Assert.Equal("Audio/7", AudioManager.Instance.gameObject.GetComponents<AudioSource>()[1].lastOneShot.name);

        // After a scene load, the DontDestory object still exists, while the wall compares equal
        // to null because it was destroyed.
        SceneManager.LoadScene("Other");
        H.Frames(1);
        Assert.True(keep != null);
        Assert.True(wall == null);
    }

    [Fact]
    public void ScoreText_ShowsScoreAndReturnsToPool()
    {
        H.Fresh();
        new Game().Start();
        Transform text = PathologicalGames.PoolManager.Pools["UIPool"].Spawn("txtScore");
        // Active(12) shows "$+" followed by the score.
        text.GetComponent<YLZJ_TxtScoreCol>().Active(12);
        Assert.Equal("$+12", text.GetComponent<Text>().text);
        // The text is still visible after 41 frames and inactive by 43; it then goes back to the
        // pool, and the next Spawn returns the same transform.
        H.Frames(41);
        Assert.True(text.gameObject.activeSelf);
        H.Frames(2);
        Assert.False(text.gameObject.activeSelf);
        Assert.Same(text, PathologicalGames.PoolManager.Pools["UIPool"].Spawn("txtScore"));

        // After 50 frames of ObjMonve, localPosition.y is 1 and the object is inactive again.
        text.GetComponent<YLZJ_TxtScoreCol>().ObjMonve();
        H.Frames(50);
        Assert.Equal(1f, text.localPosition.y, 3);
        Assert.False(text.gameObject.activeSelf);
    }

    [Fact]
    public void TouchSamples_SelectLoadCamerasLayersAndFingers()
    {
        H.Fresh();
        Add<CubeSelect>().gameObject.SetActive(true);
        GameObject cube1 = H.Obj("Cube", null, typeof(Renderer)), cube2 = H.Obj("Cube", null, typeof(Renderer));
        // CubeSelect turns a tapped cube red. Tapping a second cube turns that one red and gives
        // the first the colour asserted below; the sphere tap in between is not checked.
        EasyTouch.RaiseSimpleTap(new Gesture { pickedObject = cube1 });
        Assert.Equal(Color.red, cube1.GetComponent<Renderer>().material.color);
        EasyTouch.RaiseSimpleTap(new Gesture { pickedObject = H.Obj("Sphere", null, typeof(Renderer)) });
        EasyTouch.RaiseSimpleTap(new Gesture { pickedObject = cube2 });
        Assert.Equal(Color.red, cube2.GetComponent<Renderer>().material.color);
        Assert.Equal(new Color(0.23529412f, 0.56078434f, 0.7882353f), cube1.GetComponent<Renderer>().material.color);

        Add<LoadExamples>().LoadExample("MultiCamera");
        Assert.Equal("MultiCamera", SceneManager.GetActiveScene().name);

        var cameras = Add<MultiCameraUI>();
        cameras.cam2 = Add<Camera>("Cam2");
        // AddCamera2(true) adds cam2 to touchCameras and false removes it.
        cameras.AddCamera2(true);
        Assert.Contains(cameras.cam2, EasyTouch.touchCameras);
        cameras.AddCamera2(false);
        Assert.DoesNotContain(cameras.cam2, EasyTouch.touchCameras);

        var layers = Add<MultiLayerUI>();
        layers.SetAutoSelect(false);
        layers.SetAutoUpdate(true);
        Assert.False(EasyTouch.GetEnableAutoSelect());
        Assert.True(EasyTouch.GetAutoUpdatePickedObject());
        layers.Layer1(true);
        layers.Layer3(true);
        // Layer 0 (bit 1) is already set; Layer1 adds layer 8 and Layer3 adds layer 10, giving
        // 1281. Layer1(false) then clears 8, and Layer2(false) leaves the unset layer 9 alone,
        // giving 1025.
        Assert.Equal(1 | 1 << 8 | 1 << 10, (int)EasyTouch.Get3DPickableLayer());
        layers.Layer1(false);
        layers.Layer2(false);
        Assert.Equal(1 | 1 << 10, (int)EasyTouch.Get3DPickableLayer());

        GameObject cam = H.Obj("Main Camera", null, typeof(Camera));
        // The MainCamera tag lets Camera.main find this camera.
        cam.tag = "MainCamera";
        cam.SetActive(true);
        var fingers = Add<MutliFingersScreenTouch>();
        fingers.touchGameObject = H.Prefab("Finger", false, typeof(FingerTouch));
        fingers.gameObject.SetActive(true);
        // A touch that picks an object spawns no marker. A touch on empty screen at (540, 960)
        // spawns one with fingerId 2 at world (0, 0, 5).
        EasyTouch.RaiseTouchStart(new Gesture { pickedObject = cube1, fingerIndex = 1 });
        Assert.Null(Object.FindObjectOfType<FingerTouch>());
        EasyTouch.RaiseTouchStart(new Gesture { fingerIndex = 2, position = new Vector2(540, 960) });
        FingerTouch marker = Object.FindObjectOfType<FingerTouch>();
        Assert.Equal(2, marker.fingerId);
        Assert.Equal(new Vector3(0, 0, 5), marker.transform.position);
    }
}
