/*
 * Hosts the Google Earth plugin in a full-screen borderless window, builds side buttons from an
 * XML config, and steers the plugin camera with TUIO touch input. timer1 polls every second until
 * the plugin answers camera and window calls, then starts the TUIO client on port 3333 and enables
 * timer3. On each finger added or lifted, the TUIO callbacks record baseline indices into each
 * finger's path and snapshot the current camera into curCameraInfo. Every 10 ms timer3 compares
 * the fingers with those baselines and writes a new target into camera: two fingers, or four or
 * more, rotate and zoom, while three fingers tilt. The background DoWork thread sends camera to
 * the plugin when cameraChangeflag is set; cursorSync guards the finger collections shared by the
 * TUIO callbacks and timer3.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EARTHLib;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using TUIO;
using System.Diagnostics;

namespace google_earth_test1
{
    public partial class Form1 : Form, TuioListener 
    {
        //第一个标志用于控制程序是否初始化完成
        private bool isReady = false;

        /// <summary>
        /// Used only to post WM_QUIT to the plugin's main window when the exit button is pressed.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "PostMessage", CharSet = CharSet.Auto)]
        public static extern IntPtr PostMessage(int hWnd, int msg, int wParam, int intlParam);
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(int hwnd, int wMsg, int wParam, int lParam);
        /// <summary>
        /// ButtonInfo entries in config order, boxed, so buttons_Click must unbox them to read a
        /// match.
        /// </summary>
        private ArrayList buttonInfoList = new ArrayList();
        private ArrayList buttons = new ArrayList();
        /// <summary>
        /// 按钮的名字，定位置，语音名
        /// </summary>
        private struct ButtonInfo
        {
            /// <summary>
            /// Also the button's text, which buttons_Click matches against to find the entry.
            /// </summary>
            public string Name;
            public string Locality;
            public string Audio;
            /// <summary>
            /// Passed to the plugin as its "speed" value before a search; it stays 0 when the
            /// config gives no speed.
            /// </summary>
            public double Speed;
            public ButtonInfo(string name,string locality,string audio,double speed)
            {
                this.Name = name;
                this.Locality = locality;
                this.Audio = audio;
                this.Speed = speed;
            }
        }
        #region launch and shut down
        private double GRAD_PI = 57.29577951308232;
        private int viewHeight, viewWidth;
        private IntPtr hGE;           //Google earth 句柄
        private TuioClient client;
        /// <summary>
        /// Camera snapshot taken at the last finger add or lift; timer3 applies finger deltas to
        /// this, not to the previous tick, so changes do not accumulate.
        /// </summary>
        CameraInfoGE curCameraInfo = new CameraInfoGEClass();
        /// <summary>
        /// Target camera written by timer1, timer3 and the measure button, and read by DoWork when
        /// it calls SetCamera.
        /// </summary>
        CameraInfoGE camera = new CameraInfoGEClass();
        private TuioCursor blob1;       //第一个手指
        private TuioCursor blob2;       //下一个手指
        private TuioCursor blob3;       //第三个手指
        /// <summary>
        /// Maps a TUIO session id to its cursor; Dictionary.Add throws if the same id is added
        /// twice.
        /// </summary>
        private Dictionary<long, TuioCursor> cursorList = new Dictionary<long, TuioCursor>(32);
        private object cursorSync = new object();
        /// <summary>
        /// Session ids in touch-down order, so the last entry is the newest finger and the gesture
        /// code takes fingers from the end.
        /// </summary>
        private List<long> aliveObjectList = new List<long>(32);
        /// <summary>
        /// Baseline positions: each holds the path index a finger had when the gesture baseline was
        /// taken, and timer3 reads getPath()[index] as the start point.
        /// </summary>
        private int indexpath1 = -1, indexpath2 = -1, indexpath3 = -1, indexpath4 = -1, indexpath5 = -1;
        private double dang = 0;
        private double dzoom = 1;
        private int preCount = 0;
        private bool mouseDown = false;
        /// <summary>
        /// Set by timer1 once the plugin is ready; DoWork sends nothing while it is false.
        /// </summary>
        private bool threadflag = false;//线程标志
        private bool threadexit = false;
        /// <summary>
        /// Set after every change to camera and cleared by DoWork just before it sends.
        /// </summary>
        private bool cameraChangeflag = false;
        private ArrayList labelList = new ArrayList();
        private bool IsMsgUpdata = false;

        public Form1()
        {
            // The size is set before loadXml because each generated button is placed at this.Width
            // - 80.
            this.Width = Screen.PrimaryScreen.Bounds.Width;
            this.Height = Screen.PrimaryScreen.Bounds.Height;
            loadXml(Application.StartupPath + @"\config.xml");
            //初始化button
            InitializeComponent();
            // The form is hidden while its border and window state change, then shown maximized.
            this.SetVisibleCore(false);
            this.FormBorderStyle = FormBorderStyle.None;
            this.WindowState = FormWindowState.Maximized;            
            this.SetVisibleCore(true);
            IsMeasure = false;

            // Starts the sender loop at once; it waits on threadflag until timer1 finds the plugin
            // ready.
            this.cameraThread = new Thread(new ThreadStart(this.DoWork));
            this.cameraThread.Start();
        }

        #region tuio响应
        /// <summary>
        /// 一个对象加入的反应
        /// </summary>
        /// <param name="tobj"></param>
        public void addTuioObject(TuioObject tobj)
        {
        }

        public void updateTuioObject(TuioObject tobj)
        {
        }

        public void removeTuioObject(TuioObject tobj)
        {
        }
        /// <summary>
        /// 手指加入的反应
        /// </summary>
        /// <param name="c"></param>
        public void addTuioCursor(TuioCursor c)
        {
            // Taken by this callback, removeTuioCursor and timer3, so the gesture code never sees
            // a half-updated list.
            lock (this.cursorSync)
            {                
                this.cursorList.Add(c.getSessionID(), c);
                this.aliveObjectList.Add(c.getSessionID());
                // Two fingers, or four or more, take the newest two as a rotate/zoom pair; with
                // exactly three, the else branch also sets a baseline for the oldest of the three.
                if (this.aliveObjectList.Count >= 2&&this.aliveObjectList.Count!=3)
                {
                    // Count - 1 is the latest point of the path; a finger that has just touched
                    // down with a one-point path gives index 0.
                    indexpath1 = this.cursorList[this.aliveObjectList[this.aliveObjectList.Count - 2]].getPath().Count-1;
                    indexpath2 = this.cursorList[this.aliveObjectList[this.aliveObjectList.Count - 1]].getPath().Count-1;
                    this.state = "rotate";
                }
                else if (this.aliveObjectList.Count==3)
                {
                    indexpath1 = this.cursorList[this.aliveObjectList[this.aliveObjectList.Count - 2]].getPath().Count - 1;
                    indexpath2 = this.cursorList[this.aliveObjectList[this.aliveObjectList.Count - 1]].getPath().Count - 1;
                    indexpath3 = this.cursorList[this.aliveObjectList[this.aliveObjectList.Count - 3]].getPath().Count - 1;
                    // indexpath4 and indexpath5 equal indexpath1 and indexpath2, because in the
                    // three-finger branch of timer3 blob2 and blob3 are the second-last and last
                    // fingers.
                    indexpath4 = this.cursorList[this.aliveObjectList[this.aliveObjectList.Count - 2]].getPath().Count - 1;
                    indexpath5 = this.cursorList[this.aliveObjectList[this.aliveObjectList.Count - 1]].getPath().Count - 1;
                    this.state = "rotate";
                }
                // Runs for any finger count, so the snapshot also refreshes when a single finger
                // touches down.
                resetCamera();
            }
        }
        /// <summary>
        /// 手指移动的反应
        /// </summary>
        /// <param name="tcur"></param>
        /// <returns></returns>
        public void updateTuioCursor(TuioCursor tcur)
        {
        }
        /// <summary>
        /// 手指移开的反应
        /// </summary>
        /// <param name="c"></param>
        public void removeTuioCursor(TuioCursor c)
        {                        
            lock (this.cursorSync)
            {              
                // Lifting a finger forgets it, and the fingers left get new baselines and a new
                // snapshot, as on touch-down. Below two fingers timer3 leaves the camera alone.
                this.cursorList.Remove(c.getSessionID());
                this.aliveObjectList.Remove(c.getSessionID());
                // With one finger left or none, the baselines and camera snapshot stay as they
                // are.
                if (this.aliveObjectList.Count >= 2)
                {
                    indexpath1 = this.cursorList[this.aliveObjectList[this.aliveObjectList.Count - 2]].getPath().Count - 1;
                    indexpath2 = this.cursorList[this.aliveObjectList[this.aliveObjectList.Count - 1]].getPath().Count - 1;
                    if (this.aliveObjectList.Count == 3)
                    {
                        indexpath3 = this.cursorList[this.aliveObjectList[this.aliveObjectList.Count - 3]].getPath().Count - 1;
                        // Same reason as in addTuioCursor: the last two fingers double as the
                        // second and third fingers of the tilt gesture.
                        indexpath4 = indexpath1;
                        indexpath5 = indexpath2;
                    }
                    resetCamera();
                }
            }           
        }

        /// <summary>
        /// Called by the TUIO client at the end of each frame; only repaints the form.
        /// </summary>
        public void refresh(TuioTime frameTime)
        {
            Invalidate();
        }
        #endregion
        /// <summary>
        /// 加载配置文件并生成按钮
        /// </summary>
        /// <param name="path">配置文件的路径</param>
        /// 
        private void loadXml(String path)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                // If loading throws, the backup file is loaded instead; an exception from that
                // second load leaves the constructor.
                doc.Load(path);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Xml文件加载错误！自动加载默认配置文件");
                doc.Load(Application.StartupPath + @"\config_backup.xml");
            }            
            XmlNode buttons = doc.SelectSingleNode("buttons");                        
            XmlNodeList NodeList = buttons.SelectNodes("button");
            // The loop stops at whichever is smaller, count or 10; count must not exceed the
            // number of button elements, or NodeList[i] is null and the attribute read throws.
            int count = int.Parse(((XmlElement)buttons).GetAttribute("count"));
            for (int i = 0; i < count&&i<10; i++)
            {
                ButtonInfo bt = new ButtonInfo();
                XmlNode xn = NodeList[i];
                bt.Name = ((XmlElement)xn).GetAttribute("name");
                bt.Locality = ((XmlElement)xn).GetAttribute("locality");
                bt.Audio = ((XmlElement)xn).GetAttribute("audio");
                if (((XmlElement)xn).GetAttribute("speed") != "")
                    bt.Speed = double.Parse(((XmlElement)xn).GetAttribute("speed"));
                buttonInfoList.Add(bt);
                Button button = new Button();
                button.Size = new Size(50, 50);
                this.Controls.Add(button);
                button.Left = this.Width - 80;
                // Buttons stack down the right edge 60 pixels apart, for example i = 2 gives Top =
                // 270.
                button.Top = i * 60 + 150;
                button.Text = bt.Name;
                // All generated buttons share one handler, which picks the action from the button
                // text.
                button.Click += new EventHandler(buttons_Click);
            }           
        }
        
        private void Form1_Load(object sender, EventArgs e)
        {
            GE.Width = Screen.PrimaryScreen.Bounds.Width;
            GE.Height = Screen.PrimaryScreen.Bounds.Height+70;
            viewHeight = this.Height;
            viewWidth = this.Width;
        }
        private void Form1_Resize(object sender, EventArgs e)
        {
            GE.Width = Screen.PrimaryScreen.Bounds.Width;
            GE.Height = Screen.PrimaryScreen.Bounds.Height+70;
            viewHeight = this.Height;
            viewWidth = this.Width;
        }
        #region 单击事件 
        private void buttons_Click(object sender, EventArgs e)
        {
            // Button text comes from the config name, so a config button with one of these special
            // names gets that action instead of a search.
            if (((Button)sender).Text == "退出")
            {
                threadflag = false;
                threadexit = true;
                // client exists only after timer1 has found the plugin ready, hence the
                // null-conditional calls.
                client?.removeTuioListener(this);
                client?.disconnect();
                try
                {
                    // Any exception from the plugin is swallowed so the form still closes.
                    PostMessage(GE.ApplicationGE.GetMainHwnd(), WM_QUIT, 0, 0);   
                }
                catch (Exception ex)
                { }
                this.Close();
            }
            else if (((Button)sender).Text =="最小化")
            {
                this.WindowState = FormWindowState.Minimized;
            }
            else
            {
                IntPtr hwndGE = WinApi.FindWindow(null, "OSCCORE");
                if (((Button)sender).Text == "放弃测距")
                {
                    this.IsMeasure = false;
                    ((Button)sender).Text = "测距";
                }
                else if (((Button)sender).Text == "测距")
                {
                    // The caption flips so the same button switches measuring off on the next
                    // click.
                    this.IsMeasure = true;
                    ((Button)sender).Text = "放弃测距";
                    // Replaces the target object with the plugin's current camera.
                    camera=GE.ApplicationGE.GetCamera(0);
                    Thread.Sleep(100);
                }
                else
                {
                    int i;
                    // The first entry whose Name equals the button text wins if names repeat.
                    for (i = 0; i < buttonInfoList.Count && i < 10; i++)
                    {
                        if (((ButtonInfo)buttonInfoList[i]).Name == ((Button)sender).Text)
                        {                            
                            GE.setValue("speed", ((ButtonInfo)buttonInfoList[i]).Speed);
                            GE.ApplicationGE.SearchController.Search(((ButtonInfo)buttonInfoList[i]).Locality);
                            return;
                        }
                    }
                }
            }
        }
        #endregion

        private bool IsMeasure;
        private double MaxRange = 0;
        private double MinRange = 0;
        private Thread cameraThread;
             
        #endregion
        #region Timer时间某些函数
        /// <summary>
        /// Timer1,确认Google Earth是否加载完成,改变标志及开始计时
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (!isReady)
            {
                //检测是否更新完毕
                try
                {
                    // Both calls throw until the plugin has loaded, so the catch keeps timer1
                    // polling once a second.
                    this.GE.ApplicationGE.GetCamera(1);
                    hGE = (IntPtr)this.GE.ApplicationGE.GetRenderHwnd();
                }
                catch (Exception ex)
                {
                    isReady = false;
                    return;
                }
                isReady = true;
                // Gestures start only now, and timer1 stops so this setup runs once.
                timer3.Enabled = true;
                timer1.Enabled = false;
                threadflag = true;
                TUIO_ini(3333);
                camera = this.GE.ApplicationGE.GetCamera(1);
                // Initial view sent by DoWork on its next pass because cameraChangeflag is set
                // below.
                camera.Range = 20000000;
                camera.FocusPointLatitude = 34.904491;
                camera.FocusPointLongitude = 106.391466;
                camera.Azimuth = 0;
                camera.Tilt = 0;
                cameraChangeflag = true;
            }            
        }
        private double TwoPointDistance(double x1, double y1, double x2, double y2)
        {
            if (x1 == x2 && y1 == y2)
            {
                return 0;
            }
            double globeRadius = 6371004.0;
            return Math.Acos(Math.Sin(y1 * Math.PI / 180) * Math.Sin(y2 * Math.PI / 180) + Math.Cos(y1 * Math.PI / 180) * Math.Cos(y2 * Math.PI / 180) * Math.Cos((x2 - x1) * Math.PI / 180)) * globeRadius;
        }
        /// <summary>
        /// Timer3，循环等待用户输入信息，
        /// </summary>
        private void timer3_Tick(object sender, EventArgs e)
        {
            if(state=="drag")
            {

            }
            textBox1.Text = aliveObjectList.Count.ToString();
            lock (this.cursorSync)
            {                
                // Rotate/zoom uses the last two fingers: the angle and length of the vector from
                // blob1 to blob2 are compared with the same vector at the baselines.
                if (this.aliveObjectList.Count >= 2&&this.aliveObjectList.Count!=3)
                {
                    blob1 = this.cursorList[this.aliveObjectList[this.aliveObjectList.Count - 2]];
                    blob2 = this.cursorList[this.aliveObjectList[this.aliveObjectList.Count - 1]];
                    // Example: a baseline vector (0.1, 0) has angle 0 and a current vector (0,
                    // 0.1) has angle 90, so dang = 90 and the azimuth becomes the snapshot minus
                    // 90.
                    double dang = getAngleTrig(blob2.getX() - blob1.getX(), blob2.getY() - blob1.getY()) - getAngleTrig(blob2.getPath()[indexpath2].getX() - blob1.getPath()[indexpath1].getX(), blob2.getPath()[indexpath2].getY() - blob1.getPath()[indexpath1].getY());
                    // Ratio of current to baseline finger distance, for example 0.2 / 0.1 gives 2,
                    // which halves the snapshot range below.
                    double dzoom = Math.Sqrt(((blob2.getX() - blob1.getX()) * (blob2.getX() - blob1.getX()) + (blob2.getY() - blob1.getY()) * (blob2.getY() - blob1.getY()) ) / ((blob2.getPath()[indexpath2].getX() - blob1.getPath()[indexpath1].getX()) * (blob2.getPath()[indexpath2].getX() - blob1.getPath()[indexpath1].getX()) + (blob2.getPath()[indexpath2].getY() - blob1.getPath()[indexpath1].getY()) * (blob2.getPath()[indexpath2].getY() - blob1.getPath()[indexpath1].getY())));
                    camera.Range = curCameraInfo.Range / dzoom;
                    camera.Azimuth = curCameraInfo.Azimuth - dang;
                    // Because getAngleTrig returns 0..360, dang can jump: baseline 350 and current
                    // 10 give dang = -340, so snapshot 0 becomes 340 and wraps to -20, a 20 degree
                    // turn.
                    if (camera.Azimuth > 180)
                        camera.Azimuth = camera.Azimuth - 360;
                    if (camera.Azimuth < -180)
                        camera.Azimuth = camera.Azimuth + 360;
                    // Range is kept within 0..100000000 and tilt within 0..89.
                    if (camera.Range >= 100000000)
                        camera.Range = 100000000;
                    if (camera.Range <= 0)
                        camera.Range = 0;
                    if (camera.Tilt < 0.0001)
                        camera.Tilt = 0;
                    if (camera.Tilt > 89)
                        camera.Tilt = 89;
                    cameraChangeflag = true;
                }
                else if(aliveObjectList.Count==3)
                {
                    blob1 = this.cursorList[this.aliveObjectList[this.aliveObjectList.Count - 3]];
                    blob2 = this.cursorList[this.aliveObjectList[this.aliveObjectList.Count - 2]];
                    blob3 = this.cursorList[this.aliveObjectList[this.aliveObjectList.Count - 1]];                    
                    // Centroids of the three fingers now (X1, Y1) and at their baselines (X2, Y2).
                    double X1 = (blob1.getX() + blob2.getX() + blob3.getX()) / 3;
                    double Y1 = (blob1.getY() + blob2.getY() + blob3.getY()) / 3;
                    double X2 = (blob1.getPath()[indexpath3].getX() + blob2.getPath()[indexpath4].getX() + blob3.getPath()[indexpath5].getX()) / 3;
                    double Y2 = (blob1.getPath()[indexpath3].getY() + blob2.getPath()[indexpath4].getY() + blob3.getPath()[indexpath5].getY()) / 3; 
                    // The tilt step is sqrt(|dx * dy|) * 1500; dx = dy = 0.02 gives 0.02 * 1500 =
                    // 30 degrees, subtracted when the centroid's y has grown and added otherwise.
                    // A move along one axis only gives a zero product and leaves tilt unchanged.
                    if (Y1 >= Y2)
                    {
                        camera.Tilt = this.curCameraInfo.Tilt - Math.Sqrt(Math.Abs((X1 - X2) * (Y1 - Y2)))*1500 ;
                    }
                    else
                    {
                        camera.Tilt = this.curCameraInfo.Tilt + Math.Sqrt(Math.Abs((X1 - X2) * (Y1 - Y2)))*1500;
                    }
                    // Shows the tilt before it is clamped to 0..89.
                    textBox2.Text = camera.Tilt.ToString();
                    if (camera.Tilt > 89)
                    {
                        camera.Tilt = 89;
                    }
                    else if(camera.Tilt<0.0001)
                    {
                        camera.Tilt = 0;
                        
                    }
                    cameraChangeflag = true;
                }                    
            }
        }
        private void resetCamera()
        {            
            // Fields are copied one by one into the existing camera object so the target starts
            // equal to the current view, with no jump on the next tick.
            curCameraInfo = this.GE.ApplicationGE.GetCamera(0);
            camera.Azimuth = curCameraInfo.Azimuth;
            camera.Range = curCameraInfo.Range;
            camera.Tilt = curCameraInfo.Tilt;
            camera.FocusPointLatitude = curCameraInfo.FocusPointLatitude;
            camera.FocusPointLongitude = curCameraInfo.FocusPointLongitude;
            camera.FocusPointAltitude = curCameraInfo.FocusPointAltitude;
        }
        /// <summary>
        /// 计算两个手指的转动的角度
        /// </summary>     
        private double getAngleTrig(double X, double Y)
        {
            // Converts a vector to degrees with GRAD_PI, the number of degrees per radian. The
            // result is the usual 0..360 angle.
            if (X == 0)
            {
                if (Y >= 0)
                    return 90;
                else
                    return 270;
            }
            else if (Y == 0)
            {
                if (X >= 0)
                    return 0;
                else
                    return 180;
            }
            else
            {
                // Off-axis vectors get a quadrant-adjusted arctangent, for example X = -1, Y = 1
                // gives 180 - 45 = 135 and X = 1, Y = -1 gives 360 - 45 = 315.
                if (Y > 0)
                    if (X > 0)
                        return Math.Atan(Y / X) * GRAD_PI;
                    else
                        return 180 - (Math.Atan(Y / (-X))) * GRAD_PI;
                else if (X > 0)
                    return 360 - (Math.Atan((-Y) / X) * GRAD_PI);
                else
                    return 180 + (Math.Atan((-Y) / (-X)) * GRAD_PI);
            }
        }
        #endregion
        #region 后台线程执行函数
        //定义字符串变量 
        String state = "none";
        /// <summary>
        /// Sender loop that keeps plugin SetCamera calls on this thread while the timers and TUIO
        /// callbacks only write camera.
        /// </summary>
        public void DoWork()
        {
            System.Threading.Thread.Sleep(2000);            
            // Runs until the form closes and sets threadexit. It sends the camera only after timer1
            // sets threadflag, and only when a tick has changed it.
            while (!threadexit)
            {
                if (threadflag)
                {
                    if (cameraChangeflag)
                    {
                        // Times each SetCamera call and writes the elapsed time to the trace
                        // listeners.
                        DateTime begin=DateTime.Now;
                        // Only this thread sends the camera to the plugin. The flag is cleared
                        // first, so a change made during the call is sent on the next pass.
                        cameraChangeflag = false;
                        this.GE.ApplicationGE.SetCamera(camera, 4.99);
                        DateTime end=DateTime.Now;
                        Trace.Write(end - begin);
                        Trace.Write(" ");
                    }                    
                    System.Threading.Thread.Sleep(10);
                }
            }
        }
        #endregion
        #region TUIO函数
        /// <summary>
        /// Registers this form for cursor callbacks before connecting, so it receives touches from
        /// the first frame on.
        /// </summary>
        private void TUIO_ini(int port)
        {
            client = new TuioClient(port);
            client.addTuioListener(this);
            client.connect();
            if (!client.isConnected())
            {
            }
        }
        #endregion
        /// <summary>
        /// Standard Windows message that tells a thread's message loop to end.
        /// </summary>
        static readonly int WM_QUIT = 0x0012;

        /// <summary>
        /// 窗体关闭
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops DoWork from sending more camera updates before the application exits.
            threadflag = false;            
            Application.Exit();
        }
    }
}
