using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AxwebPlugin4ge;
using EARTHLib;
using google_earth_test1;
using Xunit;

/// <summary>
/// Drives Form1 as Program starts it: the viewer and EARTHLib stand-ins take the place of the
/// viewer, and touches arrive as real TUIO bundles on UDP port 3333, so the tests run one at a time.
/// </summary>
public class Form1Tests : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();
    private Form1 form;
    private ApplicationGE viewer;
    private int frame;

    public Form1Tests()
    {
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        if (form != null && !form.IsDisposed)
            Button("退出").PerformClick();
    }

    // Creates the form and pumps its messages until timer1 has found the viewer and the camera
    // thread has sent the opening view.
    private void Start()
    {
        form = new Form1();
        viewer = ((AxGEPluginX)form.Controls["GE"]).ApplicationGE;
        // A range of 20000000 is the opening view, so it shows that the camera thread has already
        // reached the viewer.
        Until(() => viewer.GetCamera(0).Range == 20000000);
    }

    private void Until(Func<bool> done)
    {
        // Polls every 10 ms and pumps messages between checks, since Form1 works on its UI thread;
        // after 10 s it fails and reports the last camera.
        for (DateTime end = DateTime.Now.AddSeconds(10); !done(); Thread.Sleep(10))
        {
            CameraInfoGE c = Camera;
            Assert.True(DateTime.Now < end, $"timed out; camera range {c.Range}, azimuth {c.Azimuth}, tilt {c.Tilt}");
            Application.DoEvents();
        }
    }

    private CameraInfoGE Camera => viewer.GetCamera(0);

    /// <summary>
    /// Reads a private instance field of Form1 by reflection; it throws if no such field exists.
    /// </summary>
    private T Field<T>(string name) => (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

    /// <summary>
    /// Single throws unless exactly one button carries the text, so a call also asserts that the
    /// label is unique.
    /// </summary>
    private Button Button(string text) => form.Controls.OfType<Button>().Single(b => b.Text == text);

    private string Text(string name) => form.Controls[name].Text;

    // Sends one TUIO 1.1 frame holding every finger now on the surface; then waits until the
    // form counts them.
    private void Touch(params (int id, float x, float y)[] fingers)
    {
        // The alive message lists every finger, so a finger left out of a call counts as lifted,
        // and Touch() with no fingers lifts all of them.
        var messages = new List<byte[]> { Message(new object[] { "alive" }.Concat(fingers.Select(f => (object)f.id)).ToArray()) };
        // Each set holds id, x, y and then three zero floats for the rest of a 2Dcur set.
        messages.AddRange(fingers.Select(f => Message("set", f.id, f.x, f.y, 0f, 0f, 0f)));
        messages.Add(Message("fseq", ++frame));
        var bundle = new MemoryStream();
        Write(bundle, "#bundle");
        // Eight zero bytes fill the time tag, which readPacket skips.
        bundle.Write(new byte[8], 0, 8);
        foreach (byte[] m in messages)
        {
            Write(bundle, m.Length);
            bundle.Write(m, 0, m.Length);
        }
        using (var udp = new UdpClient())
            udp.Send(bundle.ToArray(), (int)bundle.Length, "127.0.0.1", 3333);
        Until(() => Text("textBox1") == fingers.Length.ToString());
    }

    private static byte[] Message(params object[] args)
    {
        var message = new MemoryStream();
        Write(message, "/tuio/2Dcur");
        // The type tag takes i for int, f for float and s for anything else, after the leading
        // comma that readPacket skips.
        Write(message, "," + string.Concat(args.Select(a => a is int ? "i" : a is float ? "f" : "s")));
        foreach (object a in args)
        {
            if (a is string s)
                Write(message, s);
            else
                Write(message, a is float f ? BitConverter.ToInt32(BitConverter.GetBytes(f), 0) : (int)a);
        }
        return message.ToArray();
    }

    private static void Write(Stream stream, string value)
    {
        byte[] bytes = Encoding.ASCII.GetBytes(value);
        stream.Write(bytes, 0, bytes.Length);
        // Always adds 1 to 4 zero bytes, so a terminator is present even when the length is a
        // multiple of 4: "#bundle" (7) becomes 8 bytes and "alive" (5) becomes 8, matching
        // readString's (length / 4 + 1) * 4.
        stream.Write(new byte[4 - bytes.Length % 4], 0, 4 - bytes.Length % 4);
    }

    private static void Write(Stream stream, int value)
    {
        byte[] bytes = BitConverter.GetBytes(value);
        // Reversing makes the int big-endian, as OSC wants, when BitConverter is little-endian.
        Array.Reverse(bytes);
        stream.Write(bytes, 0, 4);
    }

    [Fact]
    public void StartShowsConfiguredButtonsAndSendsOpeningView()
    {
        Start();
        Button[] buttons = form.Controls.OfType<Button>().ToArray();
        Assert.Equal(new[] { "北京", "上海", "西安", "测距", "最小化", "退出" }, buttons.Select(b => b.Text));
        for (int i = 0; i < buttons.Length; i++)
        {
            // Buttons are expected to sit 80 px from the right edge of the primary screen, 60 px
            // apart from y = 150.
            Assert.Equal(Screen.PrimaryScreen.Bounds.Width - 80, buttons[i].Left);
            Assert.Equal(i * 60 + 150, buttons[i].Top);
        }
        Assert.Equal(new[] { 34.904491, 106.391466, 0, 0 }, new[] { Camera.FocusPointLatitude, Camera.FocusPointLongitude, Camera.Azimuth, Camera.Tilt });
    }

    [Fact]
    public void BrokenConfigShowsMessageAndFallsBackToBackup()
    {
        string config = Path.Combine(Application.StartupPath, "config.xml");
        string good = File.ReadAllText(config);
        bool closed = false;
        // Form1 shows a message while it is being built, which blocks Start; this timer closes
        // every open form, which dismisses that message.
        var closer = new System.Windows.Forms.Timer { Interval = 200 };
        closer.Tick += (s, e) =>
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().ToArray())
            {
                box.Close();
                closed = true;
                closer.Stop();
            }
        };
        File.WriteAllText(config, "<buttons count=");
        closer.Start();
        try
        {
            Start();
        }
        finally
        {
            closer.Stop();
            // The good config goes back even when Start fails, so later tests read it.
            File.WriteAllText(config, good);
        }
        Assert.True(closed);
        Assert.Equal(new[] { "北京", "测距", "最小化", "退出" }, form.Controls.OfType<Button>().Select(b => b.Text));
    }

    [Fact]
    public void PlaceButtonSetsSpeedAndSearchesLocality()
    {
        Start();
        Button("北京").PerformClick();
        Button("西安").PerformClick();
        // SetCamera lines come from the camera thread and are left out, since their number depends
        // on timing.
        string[] said = output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Where(l => !l.StartsWith("SetCamera")).ToArray();
        Assert.Equal(new[] { "setValue speed 0.5", "Search 北京市", "setValue speed 0", "Search 西安市" }, said);
    }

    [Fact]
    public void MeasureButtonTogglesItsText()
    {
        Start();
        Button("测距").PerformClick();
        Button("放弃测距").PerformClick();
        Assert.NotNull(Button("测距"));
    }

    [Fact]
    public void MinimiseButtonMinimisesTheWindow()
    {
        Start();
        Button("最小化").PerformClick();
        Until(() => form.WindowState == FormWindowState.Minimized);
    }

    [Fact]
    public void ExitButtonReleasesTuioClosesAndEndsCameraThread()
    {
        // Before timer1 has made the TUIO client.
        form = new Form1();
        Button("退出").PerformClick();
        Assert.True(form.IsDisposed);
        Start();
        var cameraThread = Field<Thread>("cameraThread");
        Button("退出").PerformClick();
        Assert.True(form.IsDisposed);
        Assert.True(cameraThread.Join(5000));
        // Binding port 3333 throws if the client still holds it, so this shows that exit released
        // it.
        new UdpClient(3333).Close();
        // Closed another way, as Alt+F4 does: the camera thread ends all the same.
        Start();
        cameraThread = Field<Thread>("cameraThread");
        form.Close();
        Assert.True(cameraThread.Join(5000));
        // Form.Close does not free the port here, so it is released by hand for the tests that
        // follow.
        Field<TUIO.TuioClient>("client").disconnect();
    }

    [Fact]
    public void TwoFingersZoomAndTurnUntilOneLifts()
    {
        Start();
        Touch((1, .4f, .5f), (2, .5f, .5f));
        Touch((1, .4f, .5f), (2, .6f, .5f));
        Until(() => Camera.Range < 20000000);
        // The gap between the fingers grows from .1 to .2, so the range halves from 20000000 to
        // 10000000.
        Assert.InRange(Camera.Range, 9999000, 10001000);
        Touch((1, .4f, .5f), (2, .6f, .52f));
        Until(() => Camera.Azimuth != 0);
        // Finger 2 turns from (.2, 0) to (.2, .02) about finger 1, atan(.1) = 5.71 degrees, and
        // the azimuth falls by that much.
        Assert.InRange(Camera.Azimuth, -5.72, -5.70);
        Touch((1, .4f, .5f));
        CameraInfoGE before = Camera;
        Touch((1, .2f, .3f));
        for (int i = 0; i < 20; i++, Thread.Sleep(10))
            Application.DoEvents();
        // One finger alone neither zooms nor turns, so range and azimuth must not change.
        Assert.Equal(new[] { before.Range, before.Azimuth }, new[] { Camera.Range, Camera.Azimuth });
    }

    [Fact]
    public void ThreeFingersMovedUpRaiseTiltAndDownLowerIt()
    {
        Start();
        Touch((1, .4f, .5f), (2, .5f, .5f), (3, .6f, .5f));
        Touch((1, .41f, .46f), (2, .51f, .46f), (3, .61f, .46f));
        Until(() => Camera.Tilt > 0);
        Assert.InRange(Camera.Tilt, 29.99, 30.01);
        Assert.InRange(double.Parse(Text("textBox2")), 29.99, 30.01);
        Touch();
        Touch((4, .4f, .5f), (5, .5f, .5f), (6, .6f, .5f));
        Touch((4, .41f, .51f), (5, .51f, .51f), (6, .61f, .51f));
        Until(() => Camera.Tilt < 29);
        Assert.InRange(Camera.Tilt, 14.99, 15.01);
        // One of three lifts: the two left zoom from where they stand then, not from where they landed.
        Touch((4, .31f, .51f), (5, .51f, .51f), (6, .61f, .51f));
        Touch((4, .31f, .51f), (5, .51f, .51f));
        Touch((4, .31f, .51f), (5, .61f, .51f));
        Until(() => Camera.Range < 20000000);
        // The two fingers left are .2 apart (.31 to .51) and move to .3 apart, so the range is
        // 20000000 * .2 / .3 = 13333333; measured from where they landed, .1 apart, it would be
        // 6666667.
        Assert.InRange(Camera.Range, 13333000, 13334000);
    }

    [Fact]
    public void AzimuthWrapsRangeAndTiltStayInBounds()
    {
        Start();
        Touch((1, .4f, .5f), (2, .5f, .49f));
        Touch((1, .4f, .5f), (2, .5f, .51f));
        Until(() => Camera.Azimuth != 0);
        // The vector to finger 2 turns from (.1, -.01) to (.1, .01), twice 5.71 degrees, so
        // -11.42.
        Assert.InRange(Camera.Azimuth, -11.43, -11.41);
        Touch();
        Touch((3, .4f, .5f), (4, .5f, .5f));
        Touch((3, .4f, .5f), (4, .3f, .49f));
        Until(() => Camera.Azimuth > 0);
        // The vector turns from (.1, 0) to (-.1, -.01); the expected 162.87 is -11.42 plus 174.29.
        Assert.InRange(Camera.Azimuth, 162.86, 162.88);
        Touch();
        Touch((5, .4f, .5f), (6, .5f, .5f));
        Touch((5, .4f, .5f), (6, .401f, .5f));
        Until(() => Camera.Range > 20000000);
        // The gap shrinks from .1 to .001, which would multiply the range 100 times to 2000000000,
        // but 100000000 is the largest range expected.
        Assert.Equal(100000000, Camera.Range);
        Touch();
        Touch((7, .4f, .5f), (8, .5f, .5f), (9, .6f, .5f));
        Touch((7, .5f, .4f), (8, .6f, .4f), (9, .7f, .4f));
        Until(() => Camera.Tilt > 0);
        // A .1 move up is expected to stop the tilt at 89, and the .2 move down that follows to
        // stop it at 0.
        Assert.Equal(89, Camera.Tilt);
        Touch((7, .5f, .6f), (8, .6f, .6f), (9, .7f, .6f));
        Until(() => Camera.Tilt < 89);
        Assert.Equal(0, Camera.Tilt);
    }
}
