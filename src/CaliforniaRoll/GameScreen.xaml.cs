/*
 * Runs one round of the game from the per-frame Rendering event as a three-state machine. Start
 * plays the intro storyboard for 60 frames. Gaming moves the objects, tests clicks and bounds, and
 * then deletes queued objects on each frame. GameOver waits 60 frames, updates the stored high
 * score and navigates to the GameOver page. Models reach this screen's lists and canvases through
 * the static Instance and report removal by queuing themselves in a 2Del list, and each sprite
 * control sits on the canvas for its kind.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Reflection;
using GameHelper;
using CaliforniaRoll.Model.Characters;
using CaliforniaRoll.Model.Effect;
using CaliforniaRoll.Model;
using System.Globalization;
using CaliforniaRoll.Model.Background;

namespace CaliforniaRoll
{
    //---------------------------------------------------------
    //クラス : GameScreen
    //ゲーム画面
    //---------------------------------------------------------
    public partial class GameScreen : UserControl
    {
        //--------------------------------------------
        //ゲームの経過フレーム
        ulong frame = 0;

        //タイムの時間割り当て (1/60秒単位）
        static int[] timeCount = { 1, 2, 1, 2, 2, 2 };

        /// <summary>
        /// time loses timeCount[frame % 6] on each Gaming frame, which is 10 every six frames.
        /// Starting from 1000, it reaches 0 after 600 frames, about ten seconds at 60 frames a
        /// second.
        /// </summary>
        int time = 1000;

        System.Random random = new System.Random();

        //--------------------------------------------
        //ステータス
        //--------------------------------------------
        
        //ゲームのステータス
        enum Status
        { 
            /// <summary>
            /// substatus counts frames within the current state. Start lasts 60 frames, Gaming
            /// lasts until Check ends the round, and GameOver lasts 60 frames before the page
            /// changes.
            /// </summary>
            Start,
            Gaming,
            GameOver,
        }

        //現在のステータス
        Status status;

        //現在のサブステータス
        int substatus = 0;

        //--------------------------------------------
        //マウス
        //--------------------------------------------

        ////クリック位置
        public Point ClickPoint;

        //前回のクリック状態
        public bool LastClicked = false;

        //クリック状態
        public bool Clicked = false;

        //--------------------------------------------
        //設定項目
        //--------------------------------------------
        public int score = 0;
        /// <summary>
        /// Set when a click hits a roll; it decides whether the game-over page gets IsAllClear.
        /// </summary>
        private bool isHit = false;

        //--------------------------------------------
        //シングルトン
        //--------------------------------------------

        //インスタンス
        private static GameScreen instance;

        //インスタンスのプロパティ
        public static GameScreen Instance
        {
            get
            {
                return instance;
            }
        }

        //キーハンドラ
        public static KeyHandler keyHandler;

        //--------------------------------------------
        // オブジェクト保持リスト
        //--------------------------------------------

        public List<BaseObject> InstancesBackGround = new List<BaseObject>();

        /// <summary>
        /// A roll's Remove only adds it to the 2Del list. RemoveObjects takes it out of the live
        /// list after the Update and Check loops have finished iterating, and the effect lists work
        /// the same way.
        /// </summary>
        public List<Model.Characters.CaliforniaRoll> InstancesCaliforniaRoll = new List<Model.Characters.CaliforniaRoll>();
        public List<Model.Characters.CaliforniaRoll> InstancesCaliforniaRoll2Del = new List<Model.Characters.CaliforniaRoll>();

        public List<Effect> InstancesEffect = new List<Effect>();
        public List<Effect> InstancesEffect2Del = new List<Effect>();


        //---------------------------------------------------------
        // コンストラクタ
        //---------------------------------------------------------
        public GameScreen(FrameworkElement parent)
        {
            InitializeComponent();
            // keyHandler is static, so each new GameScreen replaces the previous handler.
            keyHandler = new KeyHandler(parent);
            // This subscription stays until the GameOver branch of GameLoop removes it, so every
            // rendered frame drives this instance until then.
            CompositionTarget.Rendering += new EventHandler(CompositionTarget_Rendering);

            // Models use Instance to reach the lists and canvases, so it must point here before
            // the first frame runs.
            instance = this;

            StartStage();
        }

        //---------------------------------------------------------
        // ステージ開始時の初期化と挨拶
        //---------------------------------------------------------
        private void InitializeStage()
        {
            StartStoryBoard.Begin();
        }

        //---------------------------------------------------------
        // ステージ終了時の終了の挨拶と後始末
        //---------------------------------------------------------
        private void UnInitializeStage()
        {
        }

        //---------------------------------------------------------
        // ゲームステージの監督をはじめます
        //---------------------------------------------------------
        private void StartStage()
        {
            ToBeStart();
        }

        private void ToBeStart()
        {
            // Each transition resets substatus so that the new state counts its frames from 0.
            substatus = 0;
            status = Status.Start;
        }

        private void ToBeGaming()
        {
            substatus = 0;
            status = Status.Gaming;
        }

        private void ToBeGameOver()
        {
            substatus = 0;
            status = Status.GameOver;
        }

        //---------------------------------------------------------
        // 1/60 周期で呼ばれるイベント
        //---------------------------------------------------------
        private void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            GameLoop();
        }

        //---------------------------------------------------------
        // 毎ループごとにやるゲームの処理だよ
        //---------------------------------------------------------
        private void Update()
        {
            // A model's Update raises Moved, which makes its sprite move its control to the new
            // position.
            foreach (var i in InstancesCaliforniaRoll)
            {
                i.Update();
            }

            foreach (var i in InstancesEffect)
            {
                i.Update();
            }

            // Every item in InstancesBackGround must be a Cloud, or this loop's cast throws
            // InvalidCastException.
            foreach (Cloud i in InstancesBackGround)
            {
                i.Update();
            }

            //ゲーム開始時の処理
            if (substatus == 0)
            {
                // substatus is 0 only on the first Gaming frame, because GameLoop increments it
                // afterwards, so one roll is spawned per round.
                CreateCaliforniaRoll();
            }

            // frame advances only on Gaming frames, so the six-step time pattern moves on only
            // during play.
            time -= timeCount[frame % 6];
            ++frame;
        }

        /// <summary>
        /// カリフォルニアロール生成
        /// </summary>
        private void CreateCaliforniaRoll()
        {
            // One roll starts at x = -40, y = 440 and moves 10 px per frame. It is spawned on
            // Gaming frame 0 and first moves on frame 1, so on frame k it sits at -40 + 10k. It
            // therefore passes 550, 560 and 570 on frames 59 to 61, the only positions inside
            // Check's hit window.
            double[] YPOSS = { 440 };
            double[] XPOSS = { -40 };
            double[] SPEEDS = { 10 };

            for (int i = 0; i < 1;++i )
            {
                Model.Characters.CaliforniaRoll i_Model = new Model.Characters.CaliforniaRoll();
                i_Model.position.X = XPOSS[i];
                i_Model.position.Y = YPOSS[i];
                i_Model.velocity.X = SPEEDS[i];

                // The model is created first because the sprite constructor subscribes to its
                // Moved event, registers itself as the model's usercontrol and places itself at
                // the model's position.
                Sprite.Characters.CaliforniaRoll i_Sprite = new Sprite.Characters.CaliforniaRoll(i_Model);
                InstancesCaliforniaRoll.Add(i_Model);
                AddCharacter(i_Sprite);
            }
        }

        //---------------------------------------------------------
        // 当たり判定チェック
        //---------------------------------------------------------
        private void Check()
        {
            int count = 0;

            foreach (var i in InstancesCaliforniaRoll)
            {
                // LastClicked != Clicked && Clicked holds only for a press that Check has not yet
                // seen, and Check clears Clicked below, so one click counts in at most one frame.
                // The roll's X must be between 550 and 574 inclusive at that frame; ClickPoint is
                // not compared.
                if (LastClicked != Clicked && Clicked && i.position.X >= 550 && i.position.X <= 574)
                {
                    ++count;
                    isHit = true;
                    // The roll is only queued here and stays in InstancesCaliforniaRoll until
                    // RemoveObjects runs later in this frame.
                    i.Remove();

                    //スコアUP!
                    score += 100;

                    //ひっとえふぇくとたいむよ！
                    Model.Effect.Effect hit = new Model.Effect.Effect();
                    hit.position = i.position;

                    Sprite.Effects.Hit hitEffect = new Sprite.Effects.Hit(hit);

                    InstancesEffect.Add(hit);
                    AddEffect(hitEffect);

                    //がっしゃんこ！
                    Play(SETYPE.Clash);

                    //もうだめだー
                    ToBeGameOver();
                }

                //画面切れた時の当たり判定
                if (i.position.X > this.Width)
                {
                    // A roll past the control's Width also ends the round. Calling ToBeGameOver
                    // more than once in a frame only resets substatus to 0 again.
                    ToBeGameOver();
                }
            }

            // Saves this frame's state and clears the flag, so the same press is not seen again
            // next frame.
            LastClicked = Clicked;
            Clicked = false;

            //時間切れ
            if (time <= 0)
            {
                // Running out of time ends the round even without a click.
                ToBeGameOver();
            }

        }

        //---------------------------------------------------------
        // ゲームのループ処理
        //---------------------------------------------------------
        private void GameLoop()
        {
            // ゲーム中の動き！
            if (status == Status.Gaming)
            {
                //動かして
                Update();

                //ぶつけて
                Check();

                //ふっ飛ばす
                RemoveObjects();

                //ループさせて
                if (status == Status.Gaming)
                {
                    // status is checked again because Check may have switched to GameOver. In that
                    // case substatus stays 0 and the 60-frame countdown starts from zero.
                    ++substatus;
                }
            }
            // ゲームオーバーの挨拶とリセットぼたーん！
            else if (status == Status.GameOver)
            {
                ++substatus;

                if (substatus == 60)
                {
                    // Unsubscribing first stops this screen's loop once the page is replaced.
                    CompositionTarget.Rendering -= CompositionTarget_Rendering;

                    PageSwitcher parent = this.Parent as PageSwitcher;
                    GameOver gameover = new GameOver(parent);

                    if (isHit)
                    {
                        // IsAllClear makes the game-over page collapse its GameOver01Image when it
                        // loads.
                        gameover.IsAllClear = true;
                    }

                    //---------------グットスコー!---------------
                    gameover.Score = score;
                    // The stored high score is text with comma grouping, e.g. "1,200".
                    // AllowThousands with the invariant culture lets it parse back to 1200.
                    uint highscore = uint.Parse(HighScore._highestScore, NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
                    // An int compared with a uint is compared as long on both sides.
                    if (score > highscore)
                    {
                        // Written back in the grouped format that the parse above expects, then
                        // persisted.
                        HighScore._highestScore = score.ToString("N0", CultureInfo.InvariantCulture);
                        HighScore.WriteOutHighScore();
                        // Set before Navigate, because GameOver reads its flags in its Loaded
                        // handler.
                        gameover.IsNewHighScore = true;
                    }

                    parent.Navigate(gameover);
                }
            }
            // 始まりの挨拶
            else if (status == Status.Start)
            {
                if (substatus == 0)
                {
                    // Stage initialisation runs only on the first Start frame.
                    InitializeStage();
                }

                ++substatus;

                if (substatus == 60)
                {
                    // After 60 Start frames play begins, and the first Gaming frame spawns the
                    // roll.
                    ToBeGaming();
                }
            }
        }

        //-----------------------------------------------------
        // 背景画像追加
        //-----------------------------------------------------

        //背景画像を追加
        public void AddBackground(UserControl usercontrol)
        {
            // Each kind of control lives on its own canvas, so a removal only searches that
            // canvas.
            this.BackgroundCanvas.Children.Add(usercontrol);
        }

        //背景画像を削除
        public void RemoveBackground(UserControl usercontrol)
        {
            this.BackgroundCanvas.Children.Remove(usercontrol);
        }

        //前景を追加
        public void AddForeground(UserControl usercontrol)
        {
            this.ForegroundCanvas.Children.Add(usercontrol);
        }

        //-----------------------------------------------------
        // 人物追加
        //-----------------------------------------------------

        //人物を追加
        public void AddCharacter(UserControl usercontrol)
        {
            this.CharactersCanvas.Children.Add(usercontrol);
        }

        //人物を削除
        public void RemoveCharacter(UserControl usercontrol)
        {
            this.CharactersCanvas.Children.Remove(usercontrol);
        }

        //エフェクト追加
        public void AddEffect(UserControl usercontrol)
        {
            this.EffectCanvas.Children.Add(usercontrol);
        }

        public void RemoveEffect(UserControl usercontrol)
        {
            this.EffectCanvas.Children.Remove(usercontrol);
        }

        //---------------------------------------------------------
        // クリック処理
        //---------------------------------------------------------
        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only records the press; the next Gaming frame's Check decides whether it hit.
            // LastClicked takes the old state before Clicked is set.
            ClickPoint = e.GetPosition(this);
            LastClicked = Clicked;
            Clicked = true;
        }

        private void RemoveObjects()
        {
            //レイムたち
            foreach (var i in InstancesCaliforniaRoll2Del)
            {
                // Instance is this screen once the constructor has run.
                GameScreen.Instance.RemoveCharacter(i.usercontrol);
                InstancesCaliforniaRoll.Remove(i);
            }

            //エフェクト
            foreach (var i in InstancesEffect2Del)
            {
                GameScreen.Instance.RemoveEffect(i.usercontrol);
                InstancesEffect.Remove(i);
            }
        }

        public enum SETYPE
        {
            Clash, Gosu
        }
        private System.IO.Stream SoundClash;
        private System.IO.Stream SoundGosu;
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
             var assm = this.GetType().Assembly;
             // Loaded when the control loads; Play expects these streams to be set by then.
             SoundClash = assm.GetManifestResourceStream("CaliforniaRoll.SE.crash21.mp3");
             SoundGosu = assm.GetManifestResourceStream("CaliforniaRoll.SE.bosu03.mp3");

        }

        /// <summary>
        /// 効果音鳴らすよ
        /// </summary>
        /// <param name="type"></param>
        public void Play(SETYPE type)
        {
            // The stream is chosen by type, and a value matching neither case gives null.
            System.IO.Stream st =
                (type == SETYPE.Clash)?SoundClash:
                (type == SETYPE.Gosu)?SoundGosu:null;
            //mp3から取得して
            MediaElement _mediaElement = new MediaElement();
            // A new MediaElement per call lets sounds overlap, and each element removes itself
            // from LayoutRoot when playback ends.
            _mediaElement.Volume = 0.3;
            _mediaElement.SetSource(st);
            //再生終了時は
            _mediaElement.MediaEnded += new RoutedEventHandler(me_MediaEnded);
            //画面に追加して
            this.LayoutRoot.Children.Add(_mediaElement);
            //例外発生時は
            _mediaElement.MediaFailed += new EventHandler<ExceptionRoutedEventArgs>(me_MediaFailed);
            //再生する
            _mediaElement.Play();
        }
        private void me_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
        }

        private void me_MediaEnded(object sender, RoutedEventArgs e)
        {
            // sender is the element that finished, so only the element that Play added for this
            // sound is removed.
            MediaElement me = sender as MediaElement;
            //再生が終了したらDOMから消します
            this.LayoutRoot.Children.Remove(me);
        }

        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {

        }
    }
}
