// Does the engine's part for the scripts in src/: builds what a scene would hold, wires their
// fields as the inspector would, then runs frames while it feeds device input, and prints what
// the scripts did.
using System;
using System.IO;
using Quantized.Controllers;
using Quantized.Controllers.Devices;
using Quantized.Game.AchievementsUse;
using Quantized.Game.AchievementsUse.UI;
using Quantized.Game.SaveDatas.Achieve;
using Quantized.Game.SaveDatas.Map;
using Quantized.Game.SaveDatas.Shop;
using Quantized.Game.SteamAchievements;
using Quantized.Game.Units.Player;
using UnityEngine;
using Names = Quantized.Game.SteamAchievements.SteamAchieveManager.AchieveNames;

static class Program
{
    /// <summary>
    /// Set by BuildExample and read by Main and Run. Run tests player and popups as Unity objects,
    /// which read false once destroyed, for example by a later scene load.
    /// </summary>
    static InputControl input;
    static Guy player;
    static Renderer flipbook, water;
    static Animation clip;
    static AchieveUI popups;
    /// <summary>
    /// lastSaid is the last line printed, for Say's repeat check. shown is the list of popup names
    /// Run saw active in the last frame, each with a leading space.
    /// </summary>
    static string lastSaid, shown;

    /// <summary>
    /// Prints the formatted line unless it equals the line printed just before, so a report that
    /// Run repeats frame after frame with the same values appears once.
    /// </summary>
    static void Say(string format, params object[] args)
    {
        string line = string.Format(format, args);
        if (line != lastSaid) Console.WriteLine(lastSaid = line);
    }

    /// <summary>Adds T on a new object, its fields set before Awake as the inspector would.</summary>
    static T Place<T>(string name, Action<T> wire = null) where T : Component, new()
    {
        var gameObject = new GameObject(name);
        // The object starts inactive because AddComponent sends Awake and OnEnable at once on an
        // active object, which would run Awake before wire sets the fields.
        gameObject.SetActive(false);
        var component = gameObject.AddComponent<T>();
        if (wire != null) wire(component);
        // Activating now sends Awake, then OnEnable, with the wired fields in place; Start waits
        // for the next frame.
        gameObject.SetActive(true);
        return component;
    }

    static void AddScene(string name, Action build)
    {
        // The build runs when a LoadLevel of this name takes effect at the end of a frame, after
        // loadedLevelName is set to it, so the printed line names the new scene.
        Host.AddScene(name, () => { Say("scene loaded: {0}", Application.loadedLevelName); build(); });
    }

    /// <summary>
    /// Camera.main is the first enabled camera on an active object. ScreenPointToRay here starts
    /// the ray at the camera plus the pixel position, so the mouse at (3, 4) casts from (3, 4, -10)
    /// along +z.
    /// </summary>
    static void AddCamera() { Place<Camera>("camera", c => c.transform.position = new Vector3(0, 0, -10)); }

    static void BuildExample()
    {
        AddCamera();
        input = Place<InputControl>("input", i =>
        {
            // The device layouts are read from a path under the program's output folder;
            // File.ReadAllText throws if the file is not there.
            i.padsDef = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Quantized/Controllers/Devices/Xml/devices.xml")));
            // Each event is created before its listener is added, inside the wire, so it exists
            // before the script's Awake. Each listener prints the control's first name and its id.
            i.onNewControl = new InputControl.EventNewControl();
            i.onNewControl.AddListener(c => Say("control added: {0} (id {1})", c.names[0], c.id));
            i.onRemoveControl = new InputControl.EventRemoveControl();
            i.onRemoveControl.AddListener(c => Say("control removed: {0} (id {1})", c.names[0], c.id));
            i.onButtonPressControl = new InputControl.EventButtonPressControl();
            i.onButtonPressControl.AddListener((c, b) => Say("button {0} pressed on {1}", b, c.names[0]));
        });
        // The managers are placed before the achievement scripts, so those scripts wake after the
        // managers have already woken.
        Place<SteamAchieveManager>("steam");
        Place<AchieveLocal>("achievements");
        // The lists hold the same names that the all-blueprints and all-weapons scripts below are
        // given.
        Place<MapManager>("map", m => m.allCollectBlueprintNames.AddRange(new[] { "bp_door", "bp_gate" }));
        Place<ShopManager>("shop", s => s.allCollectedGuns.AddRange(new[] { "pistol", "rifle" }));
        Place<AchieveFirstKey>("first key", a => a.achievement = Names.firstKey);
        Place<AchieveAllKeys>("all keys", a => { a.achievement = Names.allKeys; a.allKeysCountMax = 3; });
        Place<AchieveAllBlueprints>("all blueprints", a => { a.achievement = Names.allBlueprints; a.allBlueprints = new[] { "bp_door", "bp_gate" }; });
        Place<AchieveAllWeapons>("all weapons", a => { a.achievement = Names.allWeapons; a.allGuns = new[] { "pistol", "rifle" }; });
        Place<AchieveTakeNewGun>("new gun", a => { a.achievement = Names.takeNewGun; a.basicGuns = new[] { "pistol" }; });
        Place<AchieveIKnowEveryCorner>("every corner", a => { a.achievement = Names.iKnowEveryCorner; a.cornersAchieve = new[] { Names.corner1 }; });
        popups = Place<AchieveUI>("popups");
        // One inactive child under popups for each member of AchieveNames, named after it; Run
        // lists any child that is active in a frame.
        foreach (string name in Enum.GetNames(typeof(Names)))
        {
            var popup = new GameObject(name);
            popup.transform.parent = popups.transform;
            popup.SetActive(false);
        }
        player = Place<Guy>("player");
        // LAYER_MASK_PLAYER is 1 << 8, and Physics2D.OverlapArea tests mask & (1 << layer), so it
        // finds this object only while it is on layer 8.
        player.gameObject.layer = 8; // the player's layer, LayersManager.LAYER_MASK_PLAYER
        // Collider2D's default size gives a 1 × 1 box, and Run prints the Rigidbody's velocity
        // after a jump. behTest is added last, on an active object, so it wakes at once with both
        // already in place.
        player.gameObject.AddComponent<Collider2D>();
        player.gameObject.AddComponent<Rigidbody>();
        player.gameObject.AddComponent<behTest>();
        Place<AchieveUserInArea>("corner", a =>
        {
            a.achievement = Names.corner1;
            // The walk in Main moves the player along y = 0 from x = 0 to 10.
            a.area = new AchieveUserInArea.Area { position = new Vector2(10, 0), size = new Vector2(4, 2) };
        });
        // The materials are given before anything reads them. The first read of material makes the
        // renderer's own copy, and the offsets printed later come from that copy.
        flipbook = Place<Renderer>("flipbook", r => r.materials = new[] { new Material() });
        flipbook.gameObject.AddComponent<AnimatedOffset>();
        water = Place<Renderer>("water", r => r.materials = new[] { new Material() });
        water.gameObject.AddComponent<AnimatedUVs>().uvAnimationRate = new Vector2(0.5f, 0.25f);
        // With playAutomatically false, isPlaying turns true only if a script calls Play, and the
        // final report prints its value.
        clip = Place<Animation>("door", a => a.playAutomatically = false);
        clip.gameObject.AddComponent<AnimatorOffsetPlay>().offsetTime = 1;
        Place<Spadowa>("reload");
        Place<gotoTestData>("test data button");
        Place<goto_mephi_level>("level button");
    }

    /// <summary>Steps frames of 0.1 s, with what a state machine does with the body, and reports what changed.</summary>
    static void Run(int frames)
    {
        // Each frame sends Start to new scripts, then Update, steps the coroutines, sends
        // LateUpdate, OnGUI and OnDrawGizmos, and at its end applies destroys and any pending
        // scene load.
        for (int i = 0; i < frames; i++)
        {
            Host.Frame(0.1f);
            // The player is gone after a scene load, and a destroyed object reads false, so body
            // is null from then on.
            var body = player ? player.GetComponent<behTest>() : null;
            // Nothing else calls Jump or Rotate: Run calls them when behTest's flags ask for it,
            // doing what a state machine would do with the body.
            if (body && body.isJump && body.isCanJump)
            {
                body.Jump();
                Say("jump: velocity {0}", body.GetComponent<Rigidbody>().velocity);
            }
            if (body && body.isRotate)
            {
                body.Rotate();
                Say("turning: rotation {0}", body.transform.eulerAngles);
            }
            string nowShown = "";
            // Once popups is destroyed, a fresh Transform with no children is iterated instead, so
            // nothing is listed.
            foreach (Transform popup in popups ? popups.transform : new Transform())
            {
                if (popup.gameObject.activeInHierarchy) nowShown += " " + popup.name;
            }
            // The assignment inside the test updates shown on every change. An empty list is
            // recorded but not printed, so popups that appear again are printed again.
            if (nowShown != shown && (shown = nowShown) != "") Say("popups shown:{0}", shown);
        }
    }

    static void Main()
    {
        AddScene("example", BuildExample);
        AddScene("test 2", () => { AddCamera(); Place<goto_mephi_level>("level button"); });
        AddScene("level_1", AddCamera);
        // The load takes effect at the end of Run's first frame, which builds the example scene;
        // its scripts get Start in the second frame.
        Application.LoadLevel("example");
        Run(3);

        Say("-- a joystick is plugged in, and its A button claims it for the player");
        // Slot one reports the device from the next frame on, and Run(6) gives InputControl six
        // frames, 0.6 s, with it plugged in.
        Host.joysticks = new[] { "Arcade Stick" };
        Run(6);
        IControl pad = null;
        // The callback stores the control that InputControl hands over for the player; the pad's
        // button is pressed in the frame that follows.
        input.GetControl(player.gameObject, c => pad = c, InputControl.ButtonPress.a);
        // The button is held for exactly one frame, so GetButtonDown on "1 button 1" is true in
        // that frame only.
        Host.Hold("1 button 1", true);
        Run(1);
        Host.Hold("1 button 1", false);
        Say("claimed: {0} (id {1}) by {2}", pad.names[0], pad.id, pad.customer.name);
        // These are raw device axes; which stick each one feeds comes from the layout in
        // devices.xml.
        Host.SetAxis("1 X axis", 0.7f);
        Host.SetAxis("1 Y axis", 0.2f);
        Host.SetAxis("1 3th axis", -0.9f);
        Run(1);
        Say("pad sticks: left ({0}, {1}), right ({2}, {3})", pad.stickLeftHorizontal, pad.stickLeftVertical, pad.stickRightHorizontal, pad.stickRightVertical);
        input.ReturnControl(pad);
        Say("returned: customer {0}", pad.customer == null ? "none" : pad.customer.name);
        // An empty name frees slot one, as if the joystick were unplugged.
        Host.joysticks = new[] { "" };
        Run(6);

        Say("-- the keyboard is claimed with Space; the mouse moves, clicks and turns the body");
        IControl keyboard = null;
        input.GetControl(player.gameObject, c => keyboard = c);
        // Space is held for one frame, so its GetKeyDown is true only once.
        Host.Hold(KeyCode.Space, true);
        Run(1);
        Host.Hold(KeyCode.Space, false);
        Host.mouse = new Vector3(3, 4);
        Run(1);
        Say("keyboard sticks for {0}: ({1}, {2})", keyboard.customer.name, keyboard.stickLeftHorizontal, keyboard.stickLeftVertical);
        // Mouse0 is pressed for one frame, then Mouse1 is held for three frames, 0.3 s.
        Host.Hold(KeyCode.Mouse0, true);
        Run(1);
        Host.Hold(KeyCode.Mouse0, false);
        Host.Hold(KeyCode.Mouse1, true);
        Run(3);
        Host.Hold(KeyCode.Mouse1, false);

        Say("-- the player walks into the corner");
        // The player stands at x = 0, 2, 4, 6, 8 and 10, one frame at each.
        for (int x = 0; x <= 10; x += 2)
        {
            player.transform.position = new Vector3(x, 0);
            Run(1);
        }
        // These values are read after every frame run so far.
        Say("textures: flipbook offset {0}, water offset {1}; door animation playing: {2}",
            flipbook.material.GetTextureOffset("_MainTex"), water.material.GetTextureOffset("_MainTex"), clip.isPlaying);

        Say("-- F5, then the level buttons");
        // F5 is held for three frames; GetKeyDown sees it only in the first.
        Host.Hold(KeyCode.F5, true);
        Run(3);
        Host.Hold(KeyCode.F5, false);
        // Host.Click acts in the next frame on the first button drawn with this label. It is
        // cleared at the end of that frame whether or not such a button was drawn.
        Host.Click("go to test data");
        Run(2);
        Host.Click("go to test data");
        Run(2);
    }
}
