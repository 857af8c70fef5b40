/*
 * Hosts a borderless WPF window that shows a Direct3D 9 scene drawn by clsPlanet through the
 * D3DImage d3dimg. The constructor restores size, position, title-bar layout, maximized state and
 * pause state from Settings.Default. It then builds the planet device at SurfaceWidth by
 * SurfaceHeight, opens TomatoCF.egg beside the entry assembly and subscribes
 * CompositionTarget_Rendering. That handler throttles frames, turns the camera according to
 * mCameraAngle, which the arrow buttons set, and renders only when something changes. mMouseState
 * is shared by all handlers: Move stops camera updates and rendering during drags, corner resizes
 * and the options dialog, and Refresh forces one redraw before it is reset to None.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using Microsoft.DirectX.Direct3D;
using System.IO;
using IWshRuntimeLibrary;
using System.Reflection;
using System.Windows.Resources;
using Planet;
using System.Globalization;
using System.ComponentModel;
using QuaviRex.Properties;
using System.Windows.Threading;

namespace QuaviRex
{
    /// <summary>
    /// TomatoCF.xaml の相互作用ロジック
    /// </summary>
    public partial class TomatoCF : Window
    {
        /// <summary>
        /// Engine object created in the constructor. It owns the device and the surface that d3dimg
        /// presents, and Window_Closing disposes it.
        /// </summary>
        private Planet.clsPlanet mPlanet;
        /// <summary>
        /// RenderingTime of the last frame that passed the throttle. It starts at zero, so the
        /// first frame's elapsed time is huge and gets clamped.
        /// </summary>
        private TimeSpan _lastRender;
        /// <summary>
        /// Set to one rotation direction while an arrow button is held, and back to None on
        /// release. It is read on every throttled frame.
        /// </summary>
        private Angle mCameraAngle;                 //カメラ角度
        /// <summary>
        /// Rendering gate shared by the drag, resize, dialog, maximize and pause paths.
        /// </summary>
        private MouseState mMouseState;             //マウスステート
        /// <summary>
        /// Screen point of the previous mouse position during a corner resize. WindowSizeGrow
        /// replaces it on every move, so each delta is incremental.
        /// </summary>
        private Point mMousePoint;                  //マウスクリック座標
        /// <summary>
        /// True after the last drag snapped the window to a work-area edge.
        /// </summary>
        private bool mboolSnapped;
        /// <summary>
        /// Startup-folder shortcut whose existence decides the RunStart setting.
        /// </summary>
        private String mShortcutPath;
        private String mTargetPath;

        /// <summary>
        /// Routed command owned by Button, handled by FoodCommandExecuted.
        /// </summary>
        public static readonly ICommand FoodCommand = new RoutedCommand("FoodCommand", typeof(Button)); //エサのコマンド

        /// <summary>
        /// YawAdd and YawSub turn the camera horizontally. PitchAdd raises pitch up to -10 and
        /// PitchSub lowers it down to -90.
        /// </summary>
        private enum Angle : int{   //マウスカメラ制御角度
            None = 0,
            YawAdd = 1,
            YawSub = 2,
            PitchAdd = 3,
            PitchSub = 4
        }
        /// <summary>
        /// Selects which signs WindowSizeGrow gives the mouse delta.
        /// </summary>
        private enum CornerWay : int { //ウィンドウリサイズ方向
            LeftUp = 0,
            LeftDown = 1,
            RightUp = 2,
            RightDown = 3
        }
        /// <summary>
        /// Move blocks camera updates and rendering; Refresh forces a single render.
        /// </summary>
        private enum MouseState : int { //マウス操作状態
            None = 0,
            Move = 1,
            Refresh = 2
        }

        public TomatoCF()
        {
            InitializeComponent();

            CultureResources.ChangeCulture(System.Globalization.CultureInfo.CurrentCulture);

            //ウィンドウ表示、位置設定
            Width = Settings.Default.Width;
            Height = Settings.Default.Height;
            // Zero width and height mean no saved window yet. The size then defaults to a quarter
            // of the primary screen in each axis, for example 1920×1080 gives 480×270, and the
            // position is left to WPF.
            if (Width == 0 && Height == 0)  //ウィンドウ未製作ならデフォルトウィンドウ初期化
            {
                Width = (int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width * 0.25f);
                Height = (int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height * 0.25f);
                Settings.Default.Width = Width;
                Settings.Default.Height = Height;
            }
            else
            {
                Top = Settings.Default.Top;
                Left = Settings.Default.Left;
            }
            // Topmost comes from settings here and again after the options dialog closes.
            Topmost = Settings.Default.Topmost;

            //タイトルバー数の制御
            if (Settings.Default.DropOpen)
            {
                // With the title bar expanded, both canvases and the collapse button show;
                // collapsed, only DropClose shows.
                canvas1.Visibility = Visibility.Visible;
                canvas2.Visibility = Visibility.Visible;
                DropBtn.Visibility = Visibility.Visible;
                DropClose.Visibility = Visibility.Hidden;
            }
            else
            {
                DropClose.Visibility = Visibility.Visible;
                canvas1.Visibility = Visibility.Hidden;
                canvas2.Visibility = Visibility.Hidden;
                DropBtn.Visibility = Visibility.Hidden;
            }
            // The Maximized setting picks both the window state and which of the two
            // restore/maximize buttons is visible.
            if (Settings.Default.Maximized)
            {
                WindowState = WindowState.Maximized;
                Maximized.Visibility = Visibility.Hidden;
                WSNormal.Visibility = Visibility.Visible;
            }
            else
            {
                WindowState = WindowState.Normal;
                WSNormal.Visibility = Visibility.Hidden;
                Maximized.Visibility = Visibility.Visible;
            }
            // Must come after DropOpen and Maximized are applied, because CornerVisibility reads
            // both settings.
            CornerVisibility();

            //設定の反映
            ShowInTaskbar = Settings.Default.ShowInTaskbar;
            // Minimize is only enabled while the window has a taskbar entry.
            Minimized.IsEnabled = Settings.Default.ShowInTaskbar;

            // Any exception here shows initError and a message box. Rendering is then never
            // subscribed, so nothing is drawn.
            try
            {
                //自動起動のショートカットパス　スタートアップのフォルダを取得
                mShortcutPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Startup), Properties.Resources.ShortcutPath);
                // RunStart mirrors whether the shortcut actually exists, not the stored value.
                Settings.Default.RunStart = System.IO.File.Exists(mShortcutPath);

                // Also used below to find the TomatoCF data folder beside the executable.
                mTargetPath = System.Reflection.Assembly.GetEntryAssembly().Location;

                //地球クラス製作
                mPlanet = new clsPlanet();
                //地球初期化
                mPlanet.boolUniverseUse = false;    //宇宙を使用しない
                // SurfaceWidth and SurfaceHeight read Width, Height and settings, so the window
                // size must be set before this call.
                mPlanet.WPFDxCreate(true, SurfaceWidth, SurfaceHeight, true);     //WPFデバイス作成
                //地球ファイルオープン
                mPlanet.FileOpen(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(mTargetPath), "TomatoCF\\TomatoCF.egg"));
                //設定反映
                mPlanet.LifeLOD = Settings.Default.Resolution;
                // When paused, life updates stop and Refresh is set so the first frame is still
                // drawn once.
                if (Settings.Default.Pause)
                {
                    mPlanet.boolLifeUpdate = false;
                    Play.Visibility = Visibility.Visible;
                    Pause.Visibility = Visibility.Hidden;
                    mMouseState = MouseState.Refresh;
                }
                else
                {
                    mPlanet.boolLifeUpdate = true;
                    Pause.Visibility = Visibility.Visible;
                    Play.Visibility = Visibility.Hidden;
                }
                //カメラアングル反映
                mPlanet.WalkThroughPitch = Settings.Default.Pitch;
                mPlanet.WalkThroughYaw = Settings.Default.Yaw;
                // Persists the default size and the RunStart value computed above.
                Settings.Default.Save();
                // Subscribed last, so the handler only runs after mPlanet is fully set up.
                CompositionTarget.Rendering += CompositionTarget_Rendering;
            }
            catch (Exception ex)
            {
                txtError.Visibility = Visibility.Visible;
                txtError.Text = Properties.Resources.initError;
                Pause.Visibility = Visibility.Visible;
                Play.Visibility = Visibility.Hidden;
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Rendering can fire more than once with the same RenderingTime; comparing it with
        /// _lastRender skips repeats.
        /// </summary>
        private unsafe void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            RenderingEventArgs renderArgs = (RenderingEventArgs)e;

            //レンダリング処理
            if (d3dimg.IsFrontBufferAvailable && _lastRender != renderArgs.RenderingTime)
            {
                // CheckSurface runs before the null test so a surface it recreates is picked up
                // this frame.
                mPlanet.CheckSurface();
                if (mPlanet.WPFDx.DXSurface != null)
                {
                    // Clears a draw error once a surface exists again.
                    if (txtError.Visibility == Visibility.Visible)
                    {
                        txtError.Visibility = Visibility.Hidden;
                    }

                    //前回更新時からの経過時間
                    float StepTime = (float)(renderArgs.RenderingTime.Ticks - _lastRender.Ticks) / TimeSpan.TicksPerSecond;
                    // Frames run only after more than 1/25 s. Shorter ticks leave _lastRender
                    // alone, so time accumulates. At 60 Hz ticks, the third tick (about 50 ms)
                    // passes.
                    if (StepTime > (1f / 25))
                    {
                        // Caps the step at 80 ms so long gaps do not jump the simulation; a 0.5 s
                        // gap becomes 0.08.
                        if (StepTime > 0.08f)
                        {
                            StepTime = 0.08f;
                        }
                        // While moving or minimized there is no camera change and no render, but
                        // _lastRender still advances, so the skipped time is not replayed later.
                        if (mMouseState != MouseState.Move && WindowState != WindowState.Minimized)
                        {
                            //カメラのワールド上の方角制御
                            CameraAngleUpdate(StepTime);

                            //ライフ状態が更新中か、カメラが移動中の場合
                            if (mPlanet.boolLifeUpdate || mCameraAngle != Angle.None || mMouseState == MouseState.Refresh)
                            {
                                //D3DImageをロックし、レンダリング処理
                                //  D3DImageのロックは、IntPtrしか取れないようなので、SetBackBuffer関数内でリソースを取る
                                d3dimg.Lock();
                                // The back buffer is rebound every frame because WPFDxSetSize may
                                // have replaced the surface.
                                d3dimg.SetBackBuffer(D3DResourceType.IDirect3DSurface9, new IntPtr(mPlanet.WPFDx.DXSurface.UnmanagedComPointer));

                                mPlanet.Render(StepTime);

                                // Marks the whole image dirty so WPF recomposes all of it.
                                d3dimg.AddDirtyRect(new Int32Rect(0, 0, d3dimg.PixelWidth, d3dimg.PixelHeight));
                                d3dimg.Unlock();
                            }
                            // Consumes a pending Refresh even when nothing needed drawing.
                            mMouseState = MouseState.None;
                        }
                        _lastRender = renderArgs.RenderingTime;
                    }
                }
                else if (txtError.Visibility != Visibility.Visible)
                {
                    // Shows drawError only once, while the surface is missing.
                    txtError.Visibility = Visibility.Visible;
                    txtError.Text = Properties.Resources.drawError;
                }
            }
            //フロントバッファが利用できない場合
            else if (!d3dimg.IsFrontBufferAvailable)
            {
                if (mPlanet.WPFDx.CheckDeviceStateEx() && mPlanet.WPFDx.DXSurface != null)
                {
                    d3dimg.Lock();
                    d3dimg.SetBackBuffer(D3DResourceType.IDirect3DSurface9, new IntPtr(mPlanet.WPFDx.DXSurface.UnmanagedComPointer));
                    d3dimg.AddDirtyRect(new Int32Rect(0, 0, d3dimg.PixelWidth, d3dimg.PixelHeight));
                    d3dimg.Unlock();
                }
                else if (!d3dimg.IsFrontBufferAvailable && txtError.Visibility != Visibility.Visible)
                {
                    txtError.Visibility = Visibility.Visible;
                    txtError.Text = Properties.Resources.drawError;
                }
            }
        }

        //マウス左クリックが押された時、ウィンドウ動かす　画面端に近づいた時スナップ反映させる
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Dragging only happens when not maximized. DragMove blocks until the button is
            // released, and Move keeps rendering off meanwhile.
            base.OnMouseLeftButtonDown(e);
            if (!Settings.Default.Maximized)
            {
                double Bleft = Left;
                double Btop = Top;

                mMouseState = MouseState.Move;
                DragMove();
                mMouseState = MouseState.None;

                // A move of more than 20 px in either axis clears the snapped flag so the window
                // may snap again.
                if (Math.Abs(Bleft - Left) > 20 || Math.Abs(Btop - Top) > 20)
                {
                    mboolSnapped = false;
                }

                if (!mboolSnapped)
                {
                    // Two passes with thresholds of 20 then 40 px. The second pass only runs if
                    // the first snapped something. Example: Left 15, Top 35 — pass one snaps Left
                    // to the work-area left edge, then pass two snaps Top because 35 is within 40.
                    System.Drawing.Rectangle WorkArea = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
                    for (int i = 1; i < 3; i++)
                    {
                        if (Math.Abs(Left) <= WorkArea.Left + (20 * i))
                        {
                            mboolSnapped = true;
                            Left = WorkArea.Left;
                        }
                        else if (Left + Width >= WorkArea.Right - (20 * i) && Left + Width <= WorkArea.Right + (20 * i))
                        {
                            mboolSnapped = true;
                            Left = WorkArea.Right - Width;
                        }
                        if (Math.Abs(Top) <= WorkArea.Top + (20 * i))
                        {
                            mboolSnapped = true;
                            Top = WorkArea.Top;
                        }
                        else if (Top + Height >= WorkArea.Bottom - (20 * i) && Top + Height <= WorkArea.Bottom + (20 * i))
                        {
                            mboolSnapped = true;
                            Top = WorkArea.Bottom - Height;
                        }
                        if (!mboolSnapped)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // A drag of 20 px or less away from a snapped edge keeps the new position and
                    // just clears the flag.
                    mboolSnapped = false;
                }
                // Position is saved after every drag, snapped or not.
                Settings.Default.Top = Top;
                Settings.Default.Left = Left;
                Settings.Default.Save();
            }
        }
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Unsubscribes before Dispose so no rendering tick touches a disposed planet.
            CompositionTarget.Rendering -= CompositionTarget_Rendering;
            if (mPlanet != null)
            {
                mPlanet.Dispose();
            }
            Settings.Default.Save();
        }
        /// <summary>
        /// Back-buffer width. Maximized uses the full primary-screen width. Resolution 2 scales the
        /// screen height by the window aspect, for example a 1080-high screen and a 480×270 window
        /// give 1920. Otherwise it is the window width.
        /// </summary>
        private int SurfaceWidth
        {
            get
            {
                if (Settings.Default.Maximized)
                {
                    System.Drawing.Rectangle WorkArea = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
                    return WorkArea.Width;
                }
                else if (Settings.Default.Resolution == 2)
                {
                    return (int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height * Width / Height);
                }
                else
                {
                    return (int)Width;
                }
            }
        }
        /// <summary>
        /// Back-buffer height, matching SurfaceWidth: the screen height when maximized or at
        /// Resolution 2, else the window height.
        /// </summary>
        private int SurfaceHeight
        {
            get
            {
                if (Settings.Default.Maximized || Settings.Default.Resolution == 2)
                {
                    return System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                }
                else
                {
                    return (int)Height;
                }
            }
        }
        //再生コマンド
        private void PlayCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Toggles life updates, ignored in the error state. Pause is written to settings here
            // but only saved by a later Save call.
            if (txtError.Visibility != Visibility.Visible)
            {
                if (mPlanet.boolLifeUpdate)
                {
                    Settings.Default.Pause = true;
                    mPlanet.boolLifeUpdate = false;
                    Play.Visibility = Visibility.Visible;
                    Pause.Visibility = Visibility.Hidden;
                }
                else
                {
                    Settings.Default.Pause = false;
                    mPlanet.boolLifeUpdate = true;
                    Pause.Visibility = Visibility.Visible;
                    Play.Visibility = Visibility.Hidden;
                }
            }
        }
        //終了コマンド
        private void CloseCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            this.Close();
        }
        //エサ追加コマンド
        private void FoodCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            //ポーズ中か、エラー状態の時、無視
            if (txtError.Visibility != Visibility.Visible && !Settings.Default.Pause)
            {
                // The count is read before Add, so Life(foodCount) is the entry that Add just made.
                // Food is capped at 10 entries of model 5 and spawns 3 units along LatitudeUp
                // above the camera's look-at point.
                int foodCount = mPlanet.ALife.Model(5).LifeCount;
                //10未満なら追加 10以上は邪魔過ぎでしょ
                if (foodCount < 10)
                {
                    mPlanet.ALife.Model(5).Add(-1);
                    mPlanet.ALife.Model(5).Life(foodCount).CreateLife(mPlanet.CameraLookAt + mPlanet.LatitudeUp * 3f, false);
                }
            }
        }
        //最大化ボタン
        private void Maximized_Click(object sender, RoutedEventArgs e)
        {
            // The setting is changed before WPFDxSetSize because SurfaceWidth reads it. Refresh
            // redraws even when paused.
            Settings.Default.Maximized = true;
            //ウィンドウサイズ変更
            WindowState = WindowState.Maximized;
            Maximized.Visibility = Visibility.Hidden;
            WSNormal.Visibility = Visibility.Visible;
            mPlanet.WPFDxSetSize(SurfaceWidth, SurfaceHeight);
            CornerVisibility();
            mMouseState = MouseState.Refresh;
        }
        //標準ボタン
        private void WSNormal_Click(object sender, RoutedEventArgs e)
        {
            // Same order as maximizing: setting, state, buttons, back-buffer size, corners, then a
            // forced redraw.
            Settings.Default.Maximized = false;
            //ウィンドウサイズ変更
            WindowState = WindowState.Normal;
            Maximized.Visibility = Visibility.Visible;
            WSNormal.Visibility = Visibility.Hidden;
            mPlanet.WPFDxSetSize(SurfaceWidth, SurfaceHeight);
            CornerVisibility();
            mMouseState = MouseState.Refresh;
        }
        //最小化ボタン
        private void Minimized_Click(object sender, RoutedEventArgs e)
        {
            // Rendering stops while minimized because the rendering handler checks WindowState.
            WindowState = WindowState.Minimized;
        }
        //左ボタンが押された時
        private void LeftBtn_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Each arrow button sets a direction on press and clears it on release;
            // CameraAngleUpdate applies it per frame.
            mCameraAngle = Angle.YawSub;
        }
        //左ボタンが離された時
        private void LeftBtn_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            mCameraAngle = Angle.None;
        }
        //山のボタンが押された時
        private void Up_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mCameraAngle = Angle.PitchSub;
        }
        //山のボタンが離された時
        private void Up_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            mCameraAngle = Angle.None;
        }
        //谷のボタンが押された時
        private void Down_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mCameraAngle = Angle.PitchAdd;
        }
        //谷のボタンが離された時
        private void Down_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            mCameraAngle = Angle.None;
        }
        //右ボタンが押された時
        private void Right_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mCameraAngle = Angle.YawAdd;
        }
        //右ボタンが離された時
        private void Right_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            mCameraAngle = Angle.None;
        }

        //カメラの角度
        private void CameraAngleUpdate(float StepTime)
        {
            // When running, yaw speed is skewed by 2 each way: YawAdd moves 18 per second and
            // YawSub 22. With StepTime 0.04 that is +0.72 or -0.88.
            float PauseAngle;       //ライフ更新中の水平回転の補正
            if (Settings.Default.Pause)
            {
                PauseAngle = 0;
            }
            else
            {
                PauseAngle = 2;
            }
            switch (mCameraAngle)
            {
                case Angle.YawAdd:
                    // C# % keeps the sign, so yaw stays within (-360, 360) and may be negative.
                    mPlanet.WalkThroughYaw = (mPlanet.WalkThroughYaw + (20 - PauseAngle) * StepTime) % 360;
                    Settings.Default.Yaw = mPlanet.WalkThroughYaw;
                    break;
                case Angle.YawSub:
                    mPlanet.WalkThroughYaw = (mPlanet.WalkThroughYaw - (20 + PauseAngle) * StepTime) % 360;
                    Settings.Default.Yaw = mPlanet.WalkThroughYaw;
                    break;
                case Angle.PitchAdd:
                    mPlanet.WalkThroughPitch = mPlanet.WalkThroughPitch + 20 * StepTime;
                    // Pitch is clamped to the range -90 to -10; every change is written to
                    // settings but not saved here.
                    if (mPlanet.WalkThroughPitch > -10)
                    {
                        mPlanet.WalkThroughPitch = -10;
                    }
                    Settings.Default.Pitch = mPlanet.WalkThroughPitch;
                    break;
                case Angle.PitchSub:
                    mPlanet.WalkThroughPitch = mPlanet.WalkThroughPitch - 20 * StepTime;
                    if (mPlanet.WalkThroughPitch < -90)
                    {
                        mPlanet.WalkThroughPitch = -90;
                    }
                    Settings.Default.Pitch = mPlanet.WalkThroughPitch;
                    break;
            }
        }
        //オプションボタン問い合わせ
        private void Option_Click(object sender, RoutedEventArgs e)
        {
            //エラー状態じゃなければ
            if (txtError.Visibility != Visibility.Visible)
            {
                // Move suppresses rendering while the modal dialog is open, and Topmost is off
                // until it closes.
                Option OP = new Option();
                mMouseState = MouseState.Move;
                Topmost = false;
                // The dialog is centred horizontally with its bottom on the window's bottom. It is
                // then kept no further right or lower than the window's left and top, then clamped
                // to the screen. Example: Left 100, Width 480, dialog width 300 gives 190, which
                // becomes 100.
                OP.Left = Left + Width * 0.5 - OP.Width * 0.5;
                OP.Top = Top + Height - OP.Height;
                if (OP.Left > Left)
                {
                    OP.Left = Left;
                }
                if (OP.Top > Top)
                {
                    OP.Top = Top;
                }
                System.Drawing.Rectangle WorkArea = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
                if (OP.Left < WorkArea.Left)
                {
                    OP.Left = WorkArea.Left;
                }
                if (OP.Left + OP.Width > WorkArea.Right)
                {
                    OP.Left = WorkArea.Right - OP.Width;
                }
                if (OP.Top < WorkArea.Top)
                {
                    OP.Top = WorkArea.Top;
                }
                if (OP.Top + OP.Height > WorkArea.Bottom)
                {
                    OP.Top = WorkArea.Bottom - OP.Height;
                }
                //バージョン表示
                Assembly Asm = Assembly.GetExecutingAssembly();
                Version V = Asm.GetName().Version;
                OP.lblVersion.Content = "Version " + V.Major.ToString() + "." + V.Minor.ToString() + "        Build " + V.Build.ToString();
                //起動・カメラ制御の設定反映
                Settings.Default.RunStart = System.IO.File.Exists(mShortcutPath);
                OP.chkRunStart.IsChecked = Settings.Default.RunStart;
                OP.chkTopmost.IsChecked = Settings.Default.Topmost;
                OP.sldResolution.Value = Settings.Default.Resolution;
                OP.chkTaskbar.IsChecked = Settings.Default.ShowInTaskbar;

                OP.ShowDialog();
                //OKだったら
                if (OP.boolResultOK)
                {
                    //起動設定
                    Settings.Default.RunStart = (bool)OP.chkRunStart.IsChecked;

                    // On OK, the startup shortcut is created pointing at the entry assembly, or
                    // deleted; File.Delete does not throw when the file is absent.
                    if (Settings.Default.RunStart)      //ショートカット作成
                    {
                        WshShell shell = new WshShell();
                        IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(mShortcutPath);
                        shortcut.TargetPath = System.Reflection.Assembly.GetEntryAssembly().Location;
                        shortcut.Save();

                    }
                    else                  //ショートカット削除
                    {
                        System.IO.File.Delete(mShortcutPath);
                    }
                    //常に表示反映
                    Settings.Default.Topmost = (bool)OP.chkTopmost.IsChecked;

                    //解像度
                    Settings.Default.Resolution = (float)OP.sldResolution.Value;
                    // LifeLOD changes before the resize, and Resolution 2 also changes what
                    // SurfaceWidth and SurfaceHeight return.
                    mPlanet.LifeLOD = Settings.Default.Resolution;              //バックバッファのサイズ変更
                    mPlanet.WPFDxSetSize(SurfaceWidth, SurfaceHeight);

                    //タスクバー表示
                    Settings.Default.ShowInTaskbar = (bool)OP.chkTaskbar.IsChecked;
                    ShowInTaskbar = Settings.Default.ShowInTaskbar;
                    Minimized.IsEnabled = Settings.Default.ShowInTaskbar;
                    Settings.Default.Save();
                }
                // Forces a redraw and restores Topmost whether the dialog was accepted or
                // cancelled.
                mMouseState = MouseState.Refresh;
                Topmost = Settings.Default.Topmost;
            }
        }
        //ドロップ格納ボタン
        private void DropBtn_Click(object sender, RoutedEventArgs e)
        {
            // Collapsing the title bar also hides the resize corners through CornerVisibility.
            Settings.Default.DropOpen = false;
            DropClose.Visibility = Visibility.Visible;
            DropBtn.Visibility = Visibility.Hidden;
            canvas1.Visibility = Visibility.Hidden;
            canvas2.Visibility = Visibility.Hidden;
            CornerVisibility();
        }
        //ドロップ展開ボタン
        private void DropClose_Click(object sender, RoutedEventArgs e)
        {
            // Expanding restores the canvases and, unless maximized, the resize corners.
            Settings.Default.DropOpen = true;
            DropClose.Visibility = Visibility.Hidden;
            DropBtn.Visibility = Visibility.Visible;
            canvas1.Visibility = Visibility.Visible;
            canvas2.Visibility = Visibility.Visible;
            CornerVisibility();
        }

        //コーナーリサイズ開始
        private void Corner_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Starts a resize from the pressed screen point. Rendering pauses until release, and
            // the back buffer is only resized then.
            mMouseState = MouseState.Move;
            mMousePoint = this.PointToScreen(e.GetPosition(this));
        }
        //コーナーリサイズ終了
        private void Corner_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Resizes the back buffer to the final window size, forces a redraw and persists size
            // and position.
            mPlanet.WPFDxSetSize(SurfaceWidth, SurfaceHeight);
            mMouseState = MouseState.Refresh;
            Settings.Default.Width = Width;
            Settings.Default.Height = Height;
            Settings.Default.Top = Top;
            Settings.Default.Left = Left;
            Settings.Default.Save();
        }
        //左上リサイズ
        private void CornerUp_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (mMouseState == MouseState.Move)
            {
                // The returned new size minus the current size gives the growth. Left and Top
                // shift by it so the bottom-right corner stays fixed. Example: Width 480 and a 10
                // px move left give 490, so Left decreases by 10.
                Point ChangePoint = WindowSizeGrow(e, CornerWay.LeftUp);
                ChangePoint.Y -= Height;
                ChangePoint.X -= Width;
                Left -= ChangePoint.X;
                Top -= ChangePoint.Y;
                Width = (int)(Width + ChangePoint.X);    //Width、Heightを整数に揃える
                Height = (int)(Height + ChangePoint.Y);
                // If the window would cross the screen's top or left, the overflow is taken off
                // the size and the edge is pinned at 0.
                if (Top < 0)
                {
                    Height = (int)(Height + Top);
                    Top = 0;
                }
                if (Left < 0)
                {
                    Width = (int)(Width + Left);
                    Left = 0;
                }
            }
        }
        //左下リサイズ
        private void CornerDown_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (mMouseState == MouseState.Move)
            {
                // Only the left edge moves horizontally; height is set straight from the new size,
                // so the top stays fixed.
                Point ChangePoint = WindowSizeGrow(e, CornerWay.LeftDown);
                ChangePoint.X -= Width;
                Left -= ChangePoint.X;
                Width = (int)(Width + ChangePoint.X);    //Width、Heightを整数に揃える
                Height = (int)ChangePoint.Y;
                if (Left < 0)
                {
                    Width = (int)(Width + Left);
                    Left = 0;
                }
            }
        }
        //右下リサイズ
        private void CornerRight_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (mMouseState == MouseState.Move)
            {
                // Top-left stays fixed, so the new size applies directly.
                Point ChangePoint = WindowSizeGrow(e, CornerWay.RightDown);
                Width = (int)ChangePoint.X;    //Width、Heightを整数に揃える
                Height = (int)ChangePoint.Y;
            }
        }
        //リサイズのポイント計算
        private Point WindowSizeGrow(MouseEventArgs e, CornerWay Way)
        {
            float ScreenWidth;
            float ScreenHeight;

            ScreenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            ScreenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            Point NowScreenPoint = this.PointToScreen(e.GetPosition(this));
            Vector ChangePointVector;
            switch (Way)
            {
                default:
                    ChangePointVector = Point.Subtract(NowScreenPoint, mMousePoint);
                    break;
                case CornerWay.LeftUp:
                    ChangePointVector = Point.Subtract(mMousePoint, NowScreenPoint);
                    break;
                case CornerWay.LeftDown:
                    ChangePointVector = new Vector(mMousePoint.X - NowScreenPoint.X, NowScreenPoint.Y - mMousePoint.Y);
                    break;
                case CornerWay.RightUp:
                    ChangePointVector = new Vector(NowScreenPoint.X - mMousePoint.X, mMousePoint.Y - NowScreenPoint.Y);
                    break;
            }

            Point NewSize = new Point(this.Width + ChangePointVector.X, this.Height + ChangePointVector.Y);
            if (NewSize.X > ScreenWidth)
            {
                NewSize.X = ScreenWidth;
            }
            if (NewSize.Y > ScreenHeight)
            {
                NewSize.Y = ScreenHeight;
            }
            if (NewSize.X < 150)
            {
                NewSize.X = 150;
            }
            if (NewSize.Y < 150)
            {
                NewSize.Y = 150;
            }
            // Storing the current point makes the next call measure only further movement.
            mMousePoint = NowScreenPoint;
            return NewSize;
        }
        private void CornerVisibility()
        {
            // Resize grips show only when the title bar is expanded and the window is not
            // maximized.
            if (Settings.Default.DropOpen && !Settings.Default.Maximized)
            {
                CornerUp.Visibility = Visibility.Visible;
                CornerDown.Visibility = Visibility.Visible;
                CornerRight.Visibility = Visibility.Visible;
            }
            else
            {
                CornerUp.Visibility = Visibility.Hidden;
                CornerDown.Visibility = Visibility.Hidden;
                CornerRight.Visibility = Visibility.Hidden;
            }
        }
    }
}
