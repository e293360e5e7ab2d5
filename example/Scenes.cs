// The engine's part: builds each scene as the engine would load it, with the objects the scripts
// look up, their components and the inspector fields the scenes set. Art and sound are blank
// placeholders named after what they stand for. Start runs in the order the components are made.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    /// <summary>Collider pairs whose contact the engine reports as they come within reach.</summary>
    public static readonly List<Collider[]> watched = new List<Collider[]>();

    /// <summary>
    /// Each scene is stored under the name that EngineHost.Load and Application.LoadLevel are
    /// given. The name "Main" runs MainMenu, so a new scene must be stored under the exact name the
    /// scripts load.
    /// </summary>
    public static void Register()
    {
        EngineHost.scenes["Logo"] = Logo;
        EngineHost.scenes["Main"] = MainMenu;
        EngineHost.scenes["StageSelect"] = StageSelect;
        EngineHost.scenes["HelloWorld"] = HelloWorld;
    }

    /// <summary>
    /// Makes a GameObject and, when a parent is given, hangs it under the parent's transform, so a
    /// Find on that parent's transform can reach it by name.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// Each call makes a new clip object, so two calls with the same name give two distinct clips.
    /// </summary>
    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    /// <summary>
    /// The text defaults to empty. Player's show command skips labels whose trimmed text is empty,
    /// so such a label prints only once a script writes to it.
    /// </summary>
    static UILabel Label(string name, GameObject parent, string text = "")
    {
        UILabel label = Make(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Each sprite gets a child object of its own under the parent, named as given and carrying the
    /// starting sprite name that the show command prints.
    /// </summary>
    static T Sprite<T>(string name, GameObject parent, string spriteName) where T : UISprite, new()
    {
        T sprite = Make(name, parent).AddComponent<T>();
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>
    /// Adds a collider and sets the tag; with no other arguments the object is untagged and solid.
    /// Player sends OnCollisionEnter for a contact between two solid colliders, but OnTriggerEnter
    /// and OnTriggerExit when either side is a trigger.
    /// </summary>
    static Collider Solid(GameObject go, string tag = "Untagged", bool isTrigger = false)
    {
        go.tag = tag;
        Collider c = go.AddComponent<Collider>();
        c.isTrigger = isTrigger;
        return c;
    }

    static void Logo()
    {
        // The caution sprite and the AdjustingLanguage script share one object, and the script is
        // handed the sprite directly through _uiSprite.
        GameObject caution = Make("CautionSpr");
        UISlicedSprite cautionSpr = caution.AddComponent<UISlicedSprite>();
        cautionSpr.spriteName = "caution";
        caution.AddComponent<AdjustingLanguage>()._uiSprite = cautionSpr;

        GameObject logo = Make("LogoConsole");
        logo.AddComponent<AudioSource>();
        // LogoConsole sits beside an AudioSource on the same object and gets its clip through
        // sndFire.
        logo.AddComponent<LogoConsole>().sndFire = Clip("sndFire");

        Make("AdmobManager").AddComponent<AdmobManager>();
        Make("IAPManager").AddComponent<IAPManager>();
        Make("LocalNotificationManager").AddComponent<LocalNotificationManager>();
    }

    static void MainMenu()
    {
        GameObject console = Make("MainConsole");
        console.AddComponent<AudioSource>();
        console.AddComponent<MainConsole>().sndKnockdown = Clip("sndKnockdown");

        // The menu music is set to loop and started here, as the scene is built, rather than by a
        // script.
        AudioSource music = Make("MusicBox").AddComponent<AudioSource>();
        music.clip = Clip("musicMain");
        music.loop = true;
        music.Play();

        GameObject background = Make("Background");
        background.AddComponent<Scaler>();
        // PlayButtonInMain is made as a child of MainPanel.
        Make("PlayButtonInMain", Make("MainPanel"));
        Make("QuitPanel");
    }

    static void StageSelect()
    {
        // Pairs from an earlier visit to this scene are dropped first. Without this, each visit
        // would add three more pairs to the list that Player checks every frame.
        watched.Clear();
        GameObject console = Make("StageSelectConsole");
        console.AddComponent<AudioSource>();
        console.AddComponent<StageSelectConsole>();
        console.AddComponent<DataManagerInStageSelect>();
        MusicManagerInStageSelect music = console.AddComponent<MusicManagerInStageSelect>();
        music.musicStage1 = Clip("musicStage1");
        music.musicStage2 = Clip("musicStage2");
        music.musicStage3 = Clip("musicStage3");
        SoundManagerInStageSelect sound = console.AddComponent<SoundManagerInStageSelect>();
        sound.sndKnockdown = Clip("sndKnockdown");
        sound.sndTap = Clip("sndTap");
        sound.sndCheering = Clip("sndCheering");

        GameObject camera = Make("Main Camera");
        camera.AddComponent<Camera>();
        // The camera's collider is a trigger. When Player finds it within half a unit of a stop,
        // it sends OnTriggerEnter to both the camera and the stop, and that is the contact
        // CameraScript receives on arrival.
        Collider cameraCollider = Solid(camera, isTrigger: true);
        camera.AddComponent<CameraScript>();

        for (int i = 0; i < 3; i++)
        {
            // The stops lie at x 0, 10 and 20, so the camera is within the half-unit reach of at
            // most one stop at a time. Dest0 to Dest2 are the names StageSelectConsole looks up
            // for stages 1 to 3.
            GameObject dest = Make("Dest" + i);
            dest.transform.position = new Vector3(10 * i, 0, 0);
            watched.Add(new[] { cameraCollider, Solid(dest, isTrigger: true) });
        }
        Make("ModelBall").AddComponent<ModelBallScript>();
    }

    /// <summary>
    /// Builds the template for a spawned effect, with script T on the root. A ParticleSystem goes
    /// on the root, or on a child of that name when particleChild is given. The template is stored
    /// in EngineHost.resources under its own name.
    /// </summary>
    static GameObject Effect<T>(string name, string particleChild = null) where T : Component, new()
    {
        GameObject effect = EngineHost.Asset(Make(name));
        effect.AddComponent<T>();
        (particleChild == null ? effect : Make(particleChild, effect)).AddComponent<ParticleSystem>();
        EngineHost.resources[name] = effect;
        return effect;
    }

    /// <summary>
    /// Builds one stage root holding Ground, a solid Bottom tagged Bottom, and 23 solid lanes on
    /// the Lane layer.
    /// </summary>
    static GameObject StageRoot(int stage)
    {
        GameObject root = Make("Stage" + stage);
        Make("Ground", root);
        Solid(Make("Bottom", root), "Bottom");
        GameObject[] lanes = new GameObject[23];
        for (int i = 0; i < 23; i++)
        {
            lanes[i] = Make("Lane" + i, root);
            lanes[i].layer = LayerMask.NameToLayer("Lane");
            Solid(lanes[i]);
            // Lane 0 sits at local z 0 and lane 1 at z 40. Every later lane, 2 to 22, gets z -80,
            // so lane 5, for example, is at z -80.
            lanes[i].transform.localPosition = new Vector3(0, 0, i < 2 ? 40 * i : -80);
        }
        // The pads are triggers tagged SlowPad and JumpPad. Both pads and both obstacle kinds
        // exist only under lane 1.
        Solid(Make("SlowPad", lanes[1]), "SlowPad", true);
        Solid(Make("JumpPad", lanes[1]), "JumpPad", true);
        foreach (string obstacle in new[] { "Obstacle", "ObstacleLarge" })
        {
            // Each obstacle is tagged with its own name, put on the Obstacle layer and given a
            // Rigidbody, which in this engine moves only by its velocity.
            GameObject go = Make(obstacle, lanes[1]);
            go.layer = LayerMask.NameToLayer("Obstacle");
            Solid(go, obstacle);
            go.AddComponent<Rigidbody>();
        }
        return EngineHost.Asset(root);
    }

    static GameObject PinSet()
    {
        GameObject pinSet = Make("PinSet");
        // The pins form a triangle with rows of 1, 2, 3 and 4 pins. inRow counts up within a row,
        // and once it passes the row number the row advances. Pin0 is at x 0, z 0. Pin1 and Pin2
        // are at x -0.3 and 0.3, z 0.26. Pin6 to Pin9 are at x -0.9, -0.3, 0.3 and 0.9, z 0.78.
        for (int i = 0, row = 0, inRow = 0; i < 10; i++)
        {
            // Throw looks up Pin0 to Pin9 by name under the checker's parent, so these names must
            // stay as they are and PinChecker must remain a child of PinSet.
            GameObject pin = Make("Pin" + i, pinSet);
            pin.transform.localPosition = new Vector3(0.3f * (2 * inRow - row), 0, 0.26f * row);
            Solid(pin, "Pin");
            pin.AddComponent<PinScript>().sndPin = new[] { Clip("sndPinHit") };
            if (++inRow > row) { row++; inRow = 0; }
        }
        GameObject checker = Make("PinChecker", pinSet);
        Solid(checker, isTrigger: true);
        // The checker's array has twelve entries: sndPin0 to sndPin9 at indices 0 to 9, the spare
        // clip at 10 and the strike clip at 11.
        AudioClip[] sndPin = new AudioClip[12];
        for (int i = 0; i < 10; i++) sndPin[i] = Clip("sndPin" + i);
        sndPin[10] = Clip("sndSpare");
        sndPin[11] = Clip("sndStrike");
        checker.AddComponent<CheckCollider>().sndPin = sndPin;
        return EngineHost.Asset(pinSet);
    }

    static void HelloWorld()
    {
        Effect<BlastScript>("EnergyBlast");
        Effect<ExplosionScript>("Explosion", "HitEmitter_B");
        Effect<ExplosionSmallScript>("ExplosionSmall", "HitWave");
        Effect<SlowScript>("SlowEffect", "GuardFX");
        Effect<GaugeEffectScript>("GaugeEffect");
        GameObject plusText = EngineHost.Asset(Make("DestroyPlusText"));
        plusText.AddComponent<TextMesh>();
        plusText.AddComponent<DestroyPlusTextScript>();
        EngineHost.resources["DestroyPlusText"] = plusText;
        // Textures are made only for the listed ball types, each stored under BallTexture/ball_
        // plus its number. Type 21, for example, is stored as BallTexture/ball_21, and a number
        // not in the list has no entry.
        foreach (int type in new[] { 0, 1, 2, 11, 12, 13, 14, 21, 22, 23, 24, 31, 32, 33, 41, 42 })
            EngineHost.resources["BallTexture/ball_" + type] = new Texture { name = "ball_" + type };

        GameObject console = Make("Console");
        // The game's managers share the Console object, and their references to one another are
        // set at the end of this method.
        Console consoleSc = console.AddComponent<Console>();
        DataManager data = console.AddComponent<DataManager>();
        MapManager map = console.AddComponent<MapManager>();
        TutorialManager tutor = console.AddComponent<TutorialManager>();
        PinSetManager pins = console.AddComponent<PinSetManager>();
        EffectManager effects = console.AddComponent<EffectManager>();
        SoundManager sound = console.AddComponent<SoundManager>();
        console.AddComponent<AudioSource>().clip = Clip("sndFullCharge");
        // Reflection gives every public AudioClip field of SoundManager a clip named after the
        // field. A clip field added to SoundManager is therefore filled without a change here, and
        // fields of other types are left alone.
        foreach (System.Reflection.FieldInfo f in typeof(SoundManager).GetFields())
            if (f.FieldType == typeof(AudioClip)) f.SetValue(sound, Clip(f.Name));
        // Index i of stageRootPrefab holds the root for stage i, Stage0 to Stage3.
        // StageSelectConsole keeps PlayStage at 0 for the tutorial and sets it to 1 to 3 for the
        // stages.
        map.stageRootPrefab = new[] { StageRoot(0), StageRoot(1), StageRoot(2), StageRoot(3) };
        pins.pinSetOri = PinSet();

        GameObject ball = Make("ball");
        // The ball starts at z -10. Throw runs frames until the ball nears the pin checker, and
        // later until it passes z 30 or stops moving forward.
        ball.transform.position = new Vector3(0, 0, -10);
        Solid(ball, "Ball");
        BallScript ballSc = ball.AddComponent<BallScript>();
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<Renderer>();
        ball.AddComponent<AudioSource>().clip = Clip("sndBall");
        GameObject sensor = Make("Sensor", ball);
        // The Sensor is a trigger child of the ball that carries SensorScript.
        Solid(sensor, isTrigger: true);
        sensor.AddComponent<SensorScript>();

        // Main Camera is made as a child of CamParent, while Pin Camera has no parent.
        Make("Main Camera", Make("CamParent")).AddComponent<Camera>();
        Make("CamViewPoint");
        Make("Pin Camera").AddComponent<Camera>();
        Make("FrameBall");
        Make("BallShadow").AddComponent<Projector>();
        Make("CoinEnergyBall").AddComponent<ParticleSystem>();
        GameObject musicBox = Make("MusicBox");
        musicBox.AddComponent<AudioSource>();
        MusicManager music = musicBox.AddComponent<MusicManager>();
        music.musicStage1 = Clip("musicStage1");
        music.musicStage2 = Clip("musicStage2");
        music.musicStage3 = Clip("musicStage3");
        GameObject energyBalls = Make("EnergyBallSet");
        // Thirty energy balls, triggers tagged EnergyBall, stand one unit apart along z from 5 to
        // 34. This scene adds no pairs to watched, so contacts here are sent only by Player's
        // touch and throw commands.
        for (int i = 0; i < 30; i++)
        {
            GameObject energyBall = Make("EnergyBall" + i, energyBalls);
            energyBall.transform.position = new Vector3(0, 0, 5 + i);
            Solid(energyBall, "EnergyBall", true);
            energyBall.AddComponent<ParticleSystem>();
        }
        GameObject tutorialObstacle = Make("TutorialObstacle", Make("TutorialObstacleSet"));
        tutorialObstacle.layer = LayerMask.NameToLayer("Obstacle");
        Solid(tutorialObstacle, "Obstacle");
        tutorialObstacle.AddComponent<Rigidbody>();
        Solid(Make("RightGuard"));
        Solid(Make("LeftGuard"));
        Make("Shadow");

        GameObject ui = Make("UI Root (2D)");
        // This UI camera under UI Root is the one given to BallScript and TutorialManager as
        // nguiCamera.
        Camera nguiCamera = Make("UI Camera", ui).AddComponent<Camera>();
        Make("Item", ui);
        Make("Grid", ui);
        GameObject scorePanel = Make("ScorePanel", ui);
        scorePanel.AddComponent<UIPanel>();
        // Each of the ten frames gets two roll labels and a total label, so frame 3 has Label_3_1,
        // Label_3_2 and Label_3_total. Only frame 10 gets a third roll label, Label_10_3.
        for (int i = 1; i <= 10; i++)
        {
            Label("Label_" + i + "_1", scorePanel);
            Label("Label_" + i + "_2", scorePanel);
            Label("Label_" + i + "_total", scorePanel);
        }
        Label("Label_10_3", scorePanel);
        Label("CoinLabel", ui);
        Label("AddScoreLabel", ui);
        Label("NotEnoughEnergyLabel", ui, "Not enough energy");
        // CoinMultipleText starts as x2, while its ads and time labels start empty. DataManager
        // receives those two both as objects and as labels.
        UILabel coinMultiple = Label("CoinMultipleText", ui, "x2");
        UILabel coinMultipleAds = Label("CoinMultipleAdsText", ui);
        UILabel coinMultipleTime = Label("CoinMultipleTimeText", ui);
        Make("ProgressBar", ui).AddComponent<UISlider>();
        GameObject boostButton = Make("BoostButton", ui);
        // BoostButton and PauseButton get solid colliders, and their sprites sit on child objects.
        Solid(boostButton);
        UISlicedSprite boostBackground = Sprite<UISlicedSprite>("BoostBackground", boostButton, "BoostGray");
        // The boost background starts with sprite BoostGray at alpha 0.2.
        boostBackground.alpha = 0.2f;
        UISlicedSprite rightBackground = Sprite<UISlicedSprite>("RightBackground", Make("RightButton", ui), "Right");
        UISlicedSprite leftBackground = Sprite<UISlicedSprite>("LeftBackground", Make("LeftButton", ui), "Left");
        GameObject pauseButton = Make("PauseButton", ui);
        Solid(pauseButton);
        Sprite<UISlicedSprite>("Background", pauseButton, "Pause");
        Label("PauseLabel", Make("PausePanel", ui), "Pause");
        Label("QuestionLabel", Make("QuestionPanel", ui), "Back to menu?");
        GameObject tutorialPanel = Make("TutorialPanel", ui);
        Label("TutorialLabel", tutorialPanel, "Push down\nRight side");
        Sprite<UISprite>("TutorialImage", tutorialPanel, "ControlRight");
        GameObject[] shadows = new GameObject[4];
        for (int i = 0; i < 4; i++) shadows[i] = Make("TutorialShadow" + i, ui);
        GameObject gameOverPanel = Make("GameOverPanel", ui);
        Label("GameOverLabel", gameOverPanel);
        Label("ScoreDataLabelInGameOver", gameOverPanel);
        Label("GainedEnergyBallDataLabelInGameOver", gameOverPanel);
        Label("StageRecordLabelInGameOver", gameOverPanel);
        Label("ScoreLabelInGameOver", gameOverPanel, "Score");
        Label("GainedEnergyBallLabelInGameOver", gameOverPanel, "Coins");
        Label("StageClearBonusLabel", gameOverPanel, "Clear bonus +10%");
        Sprite<UISprite>("NewRecordSpr", gameOverPanel, "NewRecord");
        GameObject retryButton = Make("RetryButton", gameOverPanel);

        // These assignments stand in for inspector references, so the scripts receive their
        // managers, sprites, labels and UI camera here rather than looking them up. DataManager
        // and Console refer to each other, and Console and TutorialManager share the boost
        // background sprite.
        ballSc.soundManager = sound;
        ballSc.effectManager = effects;
        ballSc.consoleSc = consoleSc;
        ballSc.tutorialManager = tutor;
        ballSc.nguiCamera = nguiCamera;
        consoleSc.soundManager = sound;
        consoleSc.boostBackgroundSpr = boostBackground;
        consoleSc.rightBackgroundSpr = rightBackground;
        consoleSc.leftBackgroundSpr = leftBackground;
        consoleSc.retryButton = retryButton;
        consoleSc.dataManager = data;
        data.console = consoleSc;
        data.coinMultipleTextObj = coinMultiple.gameObject;
        data.coinMultipleAdsTextObj = coinMultipleAds.gameObject;
        data.coinMultipleTimeTextObj = coinMultipleTime.gameObject;
        data.coinMultipleAdsText = coinMultipleAds;
        data.coinMultipleTimeText = coinMultipleTime;
        tutor.boostBackgroundSpr = boostBackground;
        tutor.tutorialShadow = shadows;
        tutor.nguiCamera = nguiCamera;
    }
}
