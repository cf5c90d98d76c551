using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Core.Resource;
using UnityEngine;
using UnityEngine.UI;
using Wraper;
using Xunit;

// Fades, input and quality, scene components, file helpers and the device locale through the engine stand-in.
public class EngineSceneTests
{
    /// <summary>
    /// Passes when the two vectors are closer than tolerance by Euclidean distance, so small float
    /// drift from per-frame stepping is accepted.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
    {
        Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", got " + actual);
    }

    /// <summary>
    /// Compares Euler angles axis by axis modulo 360. IEEERemainder maps any whole turn to 0, so
    /// 370 against 10 differs by 360, gives a remainder of 0 and counts as equal within 0.05
    /// degrees.
    /// </summary>
    static void Angles(Vector3 expected, Vector3 actual)
    {
        Vector3 d = expected - actual;
        foreach (float a in new[] { d.x, d.y, d.z })
            Assert.True(Math.Abs(Math.IEEERemainder(a, 360)) < 0.05, "expected " + expected + ", got " + actual);
    }

    [Fact]
    public void Fades_RunOverFramesToTheirEnd()
    {
        Host.Reset();
        Material m = new GameObject("r").AddComponent<MeshRenderer>().material;
        FadeWaper.Instance.FadeToFloat(m, "_Alpha", 0.5f, 0, 10);
        // The start value is written at once, before any frame runs.
        Assert.Equal(0f, m.GetFloat("_Alpha"));
        Host.Frame();
        // A 0.5 s fade advanced by one 1/30 s frame is at t = (1/30)/0.5 = 1/15, so the value is
        // SmoothStep(0, 10, 1/15), checked to four decimals.
        Assert.Equal(Mathf.SmoothStep(0, 10, 1f / 15), m.GetFloat("_Alpha"), 4);
        // 21 frames in all are 0.7 s, past the 0.5 s duration, so the fade has finished.
        Host.Frames(20);
        Assert.Equal(10f, m.GetFloat("_Alpha"));                            // ends on the target

        Color from = new Color(0, 0, 0, 0.3f), to = new Color(1, 0.5f, 1, 1);
        FadeWaper.Instance.FadeToColor(m, "_Tint", 0.5f, from, to);
        FadeWaper.Instance.FadeColor(m, "_Back", 0.5f, from, to);
        Assert.Equal(new Color(1, 0.5f, 1, 0.3f), m.GetColor("_Back"));  // runs from target to source
        Host.Frames(20);
        Assert.Equal(new Color(1, 0.5f, 1, 0.3f), m.GetColor("_Tint"));    // alpha stays the source's
        Assert.Equal(from, m.GetColor("_Back"));                             // ends on the source exactly

        Image img = new GameObject("img").AddComponent<Image>();
        FadeWaper.Instance.FadeColorImage(img, 0.5f, Color.red, Color.blue);
        Host.Frames(20);
        Assert.Equal(Color.red, img.color);

        // A destroyed material or image ends the fade.
        Material gone = new GameObject("r2").AddComponent<MeshRenderer>().material;
        FadeWaper.Instance.FadeToFloat(gone, "_Alpha", 1, 0, 10);
        Image goneImg = new GameObject("img2").AddComponent<Image>();
        FadeWaper.Instance.FadeColorImage(goneImg, 1, Color.red, Color.blue);
        Host.Frame();
        // Both are destroyed one frame into a one-second fade, so they are mid-fade; gone == null
        // below holds through UnityEngine.Object's overloaded equality for destroyed objects.
        UnityEngine.Object.Destroy(gone);
        UnityEngine.Object.Destroy(goneImg.gameObject);
        Host.Frame();
        // The value read one frame after destruction must not change over the next 40 frames (1.33
        // s), which would otherwise finish a one-second fade.
        float last = gone.GetFloat("_Alpha");
        Host.Frames(40);
        Assert.True(gone == null);
        Assert.Equal(last, gone.GetFloat("_Alpha"));
        // The image never reaches its red target, because its fade ended when its object was
        // destroyed.
        Assert.NotEqual(Color.red, goneImg.color);
    }

    [Fact]
    public void InputAndQuality_PassThrough()
    {
        Host.Reset();
        // Host's input tables feed InputWaper, and each read below checks one table: Jump is held
        // and went down this frame but did not go up, and space is held but did not go down.
        Host.Axes["Horizontal"] = 0.5f;
        Host.Buttons.Add("Jump");
        Host.ButtonsDown.Add("Jump");
        Host.Keys.Add("space");
        Host.KeysUp.Add("a");
        Assert.Equal(0.5f, InputWaper.GetAxis("Horizontal"));
        // An axis that was never set reads 0. An axis name outside the known set is expected to
        // throw ArgumentException, as Unity's Input.GetAxis does for undefined axes.
        Assert.Equal(0f, InputWaper.GetAxis("Vertical"));
        Assert.True(InputWaper.GetButton("Jump"));
        Assert.True(InputWaper.GetButtonDown("Jump"));
        Assert.False(InputWaper.GetButtonUp("Jump"));
        Assert.True(InputWaper.GetKey("space"));
        Assert.False(InputWaper.GetKeyDown("space"));
        Assert.True(InputWaper.GetKeyUp("a"));
        Assert.Throws<ArgumentException>(() => InputWaper.GetAxis("Warp"));

        Screen.SetResolution(800, 600, false);                         // the device's screen
        QualityManager quality = QualityManager.Instance;
        quality.targetFrameRate = 45;
        Host.Frame();
        // DefaultScreenWidth is checked only after a frame has run with the 800-wide screen.
        Assert.Equal(800, quality.DefaultScreenWidth);
        // Quality index 0 maps to engine level 3 and index 1 to level 2. Setting a quality also
        // applies the manager's targetFrameRate of 45 to Application.
        quality.SetQuality(0);
        Assert.Equal(45, Application.targetFrameRate);
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        quality.SetQuality(1);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Screen.SetResolution(600, 800, false);                         // the screen turned
        // After the screen swaps to 600x800, SetDefaultResolution is expected to restore the
        // recorded 800x600, windowed.
        quality.SetDefaultResolution();
        Assert.Equal(new[] { 800, 600 }, new[] { Screen.width, Screen.height });
        Assert.False(Screen.fullScreen);
    }

    [Fact]
    public void SceneComponents_TurnEachFrame()
    {
        Host.Reset();
        AutoRotate spin = new GameObject("spin").AddComponent<AutoRotate>();
        spin.transform.eulerAngles = new Vector3(0, 10, 0);
        spin.Speed = new Vector3(30, 90, 45);
        // RotAxis gates Speed, which is in degrees per second on each axis. After one second, y
        // goes 10 + 90 = 100, z goes 0 + 45 = 45, and x stays at 0 despite its speed of 30.
        spin.RotAxis = new Vector3(0, 1, 1);                          // x is gated off
        XuanZhuan wheel = new GameObject("wheel").AddComponent<XuanZhuan>();
        // Tagged MainCamera: this is the camera the billboard is expected to face.
        GameObject cam = new GameObject("cam") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.transform.rotation = Quaternion.Euler(30, 45, 0);
        CameraFacingBillboard board = new GameObject("board").AddComponent<CameraFacingBillboard>();
        board.transform.position = new Vector3(3, 0, 5);

        Host.Frames(30);                                               // one second
        Angles(new Vector3(0, 100, 45), spin.transform.eulerAngles);
        Angles(new Vector3(0, 0, 45), wheel.transform.eulerAngles);
        // Facing the camera means the board's forward equals the camera's back, and the two up
        // vectors agree.
        Near(cam.transform.rotation * Vector3.back, board.transform.rotation * Vector3.forward);
        Near(cam.transform.rotation * Vector3.up, board.transform.rotation * Vector3.up);
        // A yaw of -90 turns the camera's back, (0,0,-1), into (1,0,0), so after one more frame
        // the board's forward must be Vector3.right.
        cam.transform.rotation = Quaternion.Euler(0, -90, 0);
        Host.Frame();
        Near(Vector3.right, board.transform.rotation * Vector3.forward);
    }

    /// <summary>
    /// Puts the path object at (1,2,3) and gives the walker a start pitch of 20 and roll of 10. The
    /// test can then see the offset added to the path points and the tilt removed.
    /// </summary>
    static DyMovePath MakePath(Vector3[] points, bool loop)
    {
        GameObject go = new GameObject("path");
        go.transform.position = new Vector3(1, 2, 3);
        DyMovePath path = go.AddComponent<DyMovePath>();
        path.PathPoints = points.ToList();
        path.IsGround = false;
        path.loop = loop;
        path.Target = new GameObject("walker").transform;
        path.Target.eulerAngles = new Vector3(20, 0, 10);
        return path;
    }

    [Fact]
    public void DyMovePath_LoopsOrStopsOffTheGround()
    {
        Host.Reset();
        Vector3[] points = { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(10, 5, 10), new Vector3(0, 0, 10) };
        DyMovePath looping = MakePath(points, true), once = MakePath(points, false);
        Host.Frames(75);                                               // 2.5 s at 0.1 laps a second
        // 0.25 laps puts the walker a quarter of the way along PointOnPath, shifted by the path
        // object's position (1,2,3).
        Near(iTween.PointOnPath(points, 0.25f) + new Vector3(1, 2, 3), looping.Target.position, 0.01f);
        Assert.Equal(0f, looping.Target.eulerAngles.x);                // yaw only
        Assert.Equal(0f, looping.Target.eulerAngles.z);

        Host.Frames(230);                                              // past the end of the first lap
        // The frames total 305, about 10.17 s or 1.0167 laps. The non-looping walker has stopped
        // near the last point, and the looping one has wrapped to 0.0167 of the path.
        Vector3 stopped = once.Target.position, moving = looping.Target.position;
        Near(points[3] + new Vector3(1, 2, 3), stopped, 0.5f);
        Host.Frames(10);
        // Ten more frames leave the stopped walker exactly where it was.
        Assert.Equal(stopped, once.Target.position);
        Assert.NotEqual(moving, looping.Target.position);
        Near(iTween.PointOnPath(points, 0.0167f) + new Vector3(1, 2, 3), moving, 0.05f);
    }

    [Fact]
    public void SceneComponents_SetOnRequest()
    {
        Host.Reset();
        GameObject arc = new GameObject("arc");
        LineRenderer line = arc.AddComponent<LineRenderer>();
        ParabolaObj parabola = arc.AddComponent<ParabolaObj>();
        // From the origin to (10,0,5), the line gets 25 points. Point 0 is one twenty-fifth of the
        // way across in x and z, (0.4, 0.2), and point 24 sits on the target.
        parabola.DrawParabolaObj(Vector3.zero, new Vector3(10, 0, 5));
        Assert.Equal(25, line.positionCount);
        Near(new Vector3(0.4f, 420f, 0.2f), line.GetPosition(0));     // one step out, rising
        Near(new Vector3(10, 0, 5), line.GetPosition(24), 0.01f);      // ends on the target

        IndicatorAngle indicator = new GameObject("ind").AddComponent<IndicatorAngle>();
        indicator.renders = new[] { new GameObject("a").AddComponent<MeshRenderer>(), new GameObject("b").AddComponent<MeshRenderer>() };
        // setAngle writes the angle to the _Angle float of every renderer's material.
        indicator.setAngle(60);
        Assert.All(indicator.renders, r => Assert.Equal(60f, r.material.GetFloat("_Angle")));

        FlyItemInterface fly = new GameObject("fly").AddComponent<FlyItemInterface>();
        fly.colors = new[] { Color.red, Color.green, Color.blue };
        fly.renders = new[] { new GameObject("c").AddComponent<MeshRenderer>() };
        fly.objs = new[] { new GameObject("o0"), new GameObject("o1"), new GameObject("o2") };
        // Index 1 picks the second colour for _TintColor and leaves only the second object active.
        fly.setColor(1);
        Assert.Equal(Color.green, fly.renders[0].material.GetColor("_TintColor"));
        Assert.Equal(new[] { false, true, false }, fly.objs.Select(o => o.activeSelf));
        fly.setColor(5);                                               // out of range: last colour, every object off
        Assert.Equal(Color.blue, fly.renders[0].material.GetColor("_TintColor"));
        Assert.All(fly.objs, o => Assert.False(o.activeSelf));

        GameObject shadow = new GameObject("shadow");
        Camera camera = shadow.AddComponent<Camera>();
        FastShadow.FastShadow fast = shadow.AddComponent<FastShadow.FastShadow>();
        Projector projector = shadow.GetComponent<Projector>();        // brought by RequireComponent
        projector.material = new Material(Shader.Find("Projector/Multiply"));
        Texture2D target = new Texture2D(128, 128);
        camera.targetTexture = target;
        fast.Size = 6;
        fast.Depth = 30;
        fast.orthographic = true;
        fast.ShadowColor = new Color(0, 0, 0, 0.5f);
        // Layer 8 as a mask is 256, which the camera's culling mask must equal. The projector is
        // expected to ignore every layer but 9, which is ~(1 << 9) = ~512.
        fast.CameraLayerMask = 1 << 8;
        fast.ProjectorLayerMask = 1 << 9;
        fast.SetPara();
        Assert.Equal(new object[] { CameraClearFlags.SolidColor, 256, true, 6f, 30f, Color.clear },
            new object[] { camera.clearFlags, camera.cullingMask, camera.orthographic, camera.orthographicSize, camera.farClipPlane, camera.backgroundColor });
        Assert.Equal(new object[] { true, 6f, 30f, ~512 },
            new object[] { projector.orthographic, projector.orthographicSize, projector.farClipPlane, projector.ignoreLayers });
        Assert.Equal(fast.ShadowColor, projector.material.GetColor("_Color"));
        // With no shadow texture assigned, the camera's render target becomes the projector's
        // _MainTex and its wrap mode is set to clamp.
        Assert.Same(target, projector.material.GetTexture("_MainTex"));
        Assert.Equal(TextureWrapMode.Clamp, target.wrapMode);
        fast.shadowTexture = new Texture2D(64, 64);                    // an assigned texture wins
        fast.SetPara();
        Assert.Same(fast.shadowTexture, projector.material.GetTexture("_MainTex"));
        Host.Frame();
        Assert.False(fast.enabled);                                    // its Update turns it off

        // With no parentTransform set, a created object has no parent.
        GameObject plain = ExMonoBehaviour.CreateGameObject("plain");
        Assert.Equal("plain", plain.name);
        Assert.Null(plain.transform.parent);
        Transform scripts = new GameObject("scripts").transform;
        ExMonoBehaviour.parentTransform = scripts;
        try
        {
            // A null name falls back to the engine's default, New Game Object. The static
            // parentTransform parents the object and is reset in finally so that other tests
            // create unparented objects.
            GameObject child = ExMonoBehaviour.CreateGameObject(null);
            Assert.Same(scripts, child.transform.parent);
            Assert.Equal("New Game Object", child.name);
        }
        finally { ExMonoBehaviour.parentTransform = null; }
    }

    [Fact]
    public void FileHelpers_UnderTheWriteDirectory()
    {
        Host.Reset();
        // The trailing slash lets the expected paths be built by plain concatenation.
        string dir = Path.Combine(Path.GetTempPath(), "engine-files-" + Guid.NewGuid().ToString("N")) + "/";
        FileUtil.SetWriteDirectory(dir);
        try
        {
            Assert.Equal(dir + "save/a.txt", FileWarper.getWritePath("save/a.txt"));
            FileWarper.createDir("save");
            File.WriteAllText(dir + "save/a.txt", "x");
            FileWarper.createDir("save");                              // there already: left alone
            Assert.True(File.Exists(dir + "save/a.txt"));
            // Deleting a file that does not exist is expected not to throw.
            FileWarper.deleteFile(dir + "save/none.txt");
            FileWarper.deleteFile(dir + "save/a.txt");                 // the path as given
            Assert.False(File.Exists(dir + "save/a.txt"));
        }
        finally { Directory.Delete(dir, true); }
    }

    [Fact]
    public void DeviceLocale_ThroughTheAndroidBridge()
    {
        Host.Reset();
        // CurrentCulture is saved and put back, so the pt-BR setting does not reach other tests on
        // the thread.
        CultureInfo saved = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
            // The bridge is expected to report the current culture's name, here pt-BR.
            Assert.Equal("pt-BR", CallNativeUtil.Instance.getLocaleInfo());
        }
        finally { CultureInfo.CurrentCulture = saved; }
    }
}
