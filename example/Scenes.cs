// The build's scenes, built in code with the values an inspector would set. Art is left out:
// textures are blank placeholders with a name.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets._2D;

public static class Scenes
{
    /// <summary>
    /// Objects on this layer count as ground. The mask 1 &lt;&lt; 8 = 256 goes to both the player's
    /// and the enemy's ground checks.
    /// </summary>
    const int GroundLayer = 8;

    /// <summary>
    /// The array position is the build index: Preintro 0, which Engine.Start loads first, then
    /// MainMenu 1, Lvl01 2, Credits 3 and Tutorial 4. The last two hold only a Back button.
    /// </summary>
    public static readonly (string, Action)[] Build =
    {
        ("Preintro", BuildPreintro), ("MainMenu", BuildMainMenu), ("Lvl01", BuildLvl01),
        ("Credits", () => MenuButton<GoToMainMenu>("Back", -2.5f)), ("Tutorial", () => MenuButton<GoToMainMenu>("Back", -2.5f)),
    };

    /// <summary>
    /// SetParent with false keeps x and y as offsets from the parent. The GameObject constructor
    /// has already entered the object into the scene.
    /// </summary>
    static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    /// <summary>Sets a serialized field by name, as Unity's scene loading does; a field the script lacks is passed over.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.SetValue(target, value);

    static T Collider<T>(GameObject go, bool isTrigger = false) where T : Collider2D, new()
    {
        T c = go.AddComponent<T>();
        c.isTrigger = isTrigger;
        return c;
    }

    static void BuildPreintro()
    {
        GameObject target = Make("ClickTarget", 0, 0);
        // At 100 pixels per unit this box is 10.24 by 7.68 units around the origin, the whole
        // screen, so every click position lands on it.
        Collider<BoxCollider2D>(target).size = new Vector2(Screen.width / 100f, Screen.height / 100f);
        target.AddComponent<AudioSource>();
        Preintro preintro = target.AddComponent<Preintro>();
        preintro.HajerSmall = Make("HajerSmall", 0, 0);
        preintro.HajerBig = Make("HajerBig", 0, 0);
    }

    static void BuildMainMenu()
    {
        MenuButton<GoToLvl01>("Play", 1.5f);
        MenuButton<GoToTutorial>("Tutorial", 0.5f);
        MenuButton<GoToCredits>("Credits", -0.5f);
        MenuButton<GoToQuit>("Quit", -1.5f);
    }

    static void MenuButton<T>(string name, float y) where T : MonoBehaviour, new()
    {
        GameObject button = Make(name, 0, y);
        // A 3 by 0.8 box is 300 by 80 pixels. Play, at y 1.5, spans screen pixels 362 to 662
        // across and 494 to 574 up.
        Collider<BoxCollider2D>(button).size = new Vector2(3, 0.8f);
        button.AddComponent<AudioSource>();
        T script = button.AddComponent<T>();
        // Set reaches the script's fields by name, so they may be private. The hover renderer
        // starts disabled.
        Set(script, "rendNormal", Make(name + "Normal", 0, 0, button.transform).AddComponent<SpriteRenderer>());
        SpriteRenderer hover = Make(name + "Hover", 0, 0, button.transform).AddComponent<SpriteRenderer>();
        hover.enabled = false;
        Set(script, "newSprite", hover);
    }

    static void BuildLvl01()
    {
        GameObject ground = Make("Ground", 0, -3.5f);
        ground.layer = GroundLayer;
        // The box is 1 high, so the ground's top is at -3.5 + 0.5 = -3.0. The player's default
        // 1-unit box, centred at -2.5, already rests there.
        Collider<BoxCollider2D>(ground).size = new Vector2(20, 1);
        GameObject killZone = Make("KillZone", 0, -8);
        // A trigger 200 wide at y -8 reports any body that drops past the 20-unit ground.
        Collider<BoxCollider2D>(killZone, true).size = new Vector2(200, 2);
        killZone.AddComponent<EnemyKillZone>();

        GameObject player = Make("Player", -3, -2.5f);
        player.tag = "Player";
        player.AddComponent<PlatformerCharacter2D>().whatIsGround = 1 << GroundLayer;
        PlayerBehaviour behaviour = player.AddComponent<PlayerBehaviour>();
        behaviour.WinTexture = new Texture { name = "WinTexture" };
        behaviour.LooseTexture = new Texture { name = "LooseTexture" };
        player.AddComponent<Rigidbody2D>();
        Collider<BoxCollider2D>(player);
        player.AddComponent<Animator>();
        for (int i = 0; i < 7; i++) player.AddComponent<AudioSource>();
        Make("GroundCheck", 0, -0.5f, player.transform);
        GameObject fist = Make("Fist", 1.2f, 0, player.transform);
        // Scale 2 makes the fist's 0.5 box 1 by 1 world units. The 1.2 offset is multiplied by the
        // player's scale, so it moves to x -1.2 when the character flips to face left.
        fist.transform.localScale = new Vector3(2, 2, 2);
        BoxCollider2D fistCollider = Collider<BoxCollider2D>(fist, true);
        fistCollider.size = new Vector2(0.5f, 0.5f);
        // While disabled, this collider is left out of physics and mouse picking.
        fistCollider.enabled = false;
        fist.AddComponent<PlayerKillZone>();
        Make("Wound", -3, -2.5f).AddComponent<ParticleSystem>();

        Canvas canvas = Make("BackgroundCanvas", 0, 0).AddComponent<Canvas>();
        GameObject bar = Make("AttentionBar", 0, 3.6f, canvas.transform);
        Make("Image", 0, 0, bar.transform).AddComponent<Image>();

        GameObject guiPrefab = Make("SpectatorGUI", 0, 0);
        // Inactive objects get no engine messages and no physics, so this serves only as an
        // original for Instantiate, which makes its copies active.
        guiPrefab.SetActive(false);
        SpectatorGUIScript gui = guiPrefab.AddComponent<SpectatorGUIScript>();
        gui.Timer = Make("Timer", 0, 0.1f, guiPrefab.transform).AddComponent<Image>();
        gui.Fan = Make("Fan", 0, -0.1f, guiPrefab.transform).AddComponent<Image>();
        for (int i = 0; i < 3; i++)
        {
            // The spectators stand at x -1.5, 1.0 and 3.5 and share one player, canvas and GUI
            // original.
            GameObject spectator = Make("Spectator" + (i + 1), -1.5f + 2.5f * i, 1.2f);
            spectator.tag = "Spectator";
            for (int s = 0; s < 3; s++) spectator.AddComponent<AudioSource>();
            Make("spectatorON", 0, 0, spectator.transform);
            Make("spectatorOFF", 0, 0, spectator.transform);
            Make("Fanboy", 0, 0, spectator.transform).SetActive(false);
            Spectator_Basic basic = spectator.AddComponent<Spectator_Basic>();
            basic.Player = behaviour;
            basic.BackgroundCanvas = canvas;
            basic.myGUI = gui;
            basic.scaleVariance = 0.1f;
            basic.chanceToFlip = 0.5f;
        }

        GameObject effect = Make("HitEffect", 0, 0);
        effect.SetActive(false);
        effect.tag = "EnemyHit";
        Collider<BoxCollider2D>(effect, true).size = new Vector2(0.5f, 0.5f);
        GameObject enemy = Make("Enemy", 0, 0);
        enemy.SetActive(false);
        enemy.tag = "Enemy";
        enemy.AddComponent<SpriteRenderer>();
        enemy.AddComponent<Animator>();
        enemy.AddComponent<Rigidbody2D>();
        // The solid circle of radius 0.5 lets the enemy land on ground. The trigger circle of 0.6
        // reaches a little beyond it.
        Collider<CircleCollider2D>(enemy);
        Collider<CircleCollider2D>(enemy, true).radius = 0.6f;
        enemy.AddComponent<AudioSource>();
        enemy.AddComponent<AudioSource>();
        Make("GroundCheck", 0, -0.5f, enemy.transform);
        BasicEnemyBehaviour enemyBehaviour = enemy.AddComponent<BasicEnemyBehaviour>();
        // HitEffect is outside Enemy's hierarchy, so Instantiate leaves this reference alone and
        // every copied enemy points at this same script.
        enemyBehaviour.hitEffect = effect.AddComponent<EnemiHitEffectScript>();
        Set(enemyBehaviour, "m_WhatIsGround", (LayerMask)(1 << GroundLayer));
        EnemySpawner spawner = Make("EnemySpawner", 4.5f, -2.4f).AddComponent<EnemySpawner>();
        spawner.Target = player;
        // The spawner copies from the inactive Enemy's script and gets the Player as Target.
        spawner.Enemy = new[] { enemyBehaviour };

        Make("InGameMenu", 0, 0).AddComponent<InGameMenu>();
    }
}
