// The scenes of Dotalypse, built in code as the Unity editor would hold them: the objects that the scripts
// find by name, with their scripts and the fields their code indexes, and blank placeholder prefabs that
// carry the game's scripts. Art, sound and materials are blank placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Register gives Host one builder method for each scene name. Program calls it before
/// Host.LoadScene(MENU), so the registration has to come first. BuildLevel looks up the GameManager
/// that BuildMenu made, so the level depends on the menu.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Program loads the menu by the MENU constant. Both names must match what Register passes to
    /// Host.AddScene, because scenes are looked up by these strings.
    /// </summary>
    public const string MENU = "menu", LEVEL = "lvl1";
    public static void Register()
    {
        Host.AddScene(MENU, BuildMenu);
        Host.AddScene(LEVEL, BuildLevel);
    }

    // ---------- helpers ----------
    static GameObject Obj(string name, Transform parent = null, bool rect = false)
    {
        // The RectTransform is asked for when the object is created, because UI code later casts
        // transform to RectTransform (for example at 214 and 569). An object made without it would
        // make that cast throw.
        var g = new GameObject(name, rect ? new[] { typeof(RectTransform) } : new Type[0]);
        // Passing false for worldPositionStays keeps the child's local position, rotation and
        // scale as they are, so offsets set afterwards are relative to the parent.
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }
    /// <summary>
    /// Prefab objects are templates that scripts reach only through the fields set below. Each call
    /// builds a separate object, even when the same name is used twice.
    /// </summary>
    static GameObject Prefab(string name, bool rect = false) { return GameObject.CreatePrefab(name, rect); }
    static T Add<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }
    static T Child<T>(string name, Transform parent, Vector3 local = default(Vector3)) where T : Component
    {
        // The child gets a RectTransform when T is a RectTransform, Graphic or Selectable. For
        // example, Child<Text> and Child<Button> get one, while Child<Light> and
        // Child<ParticleSystem> keep a plain Transform.
        var g = Obj(name, parent, typeof(RectTransform).IsAssignableFrom(typeof(T)) || typeof(Graphic).IsAssignableFrom(typeof(T)) || typeof(Selectable).IsAssignableFrom(typeof(T)));
        g.transform.localPosition = local;
        // For Transform or RectTransform the existing transform is returned, since a GameObject
        // already has one and it can't be added. The detour through object is needed because C#
        // can't cast a Transform to the generic T directly.
        return typeof(T) == typeof(Transform) || typeof(T) == typeof(RectTransform) ? (T)(object)g.transform : Add<T>(g);
    }
    /// <summary>
    /// A Label is a Text child whose text starts empty unless given. Many HUD labels are made with
    /// no text and filled in later by the scripts.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "") { var t = Child<Text>(name, parent); t.text = text; return t; }
    static Button Btn(string name, Transform parent, UnityEngine.Object target, string method, string arg = null)
    {
        var b = Child<Button>(name, parent);
        // A null target leaves the button with no call. The argument always travels as a string,
        // so numbers and booleans are written as "3" or "true" at the call sites.
        if (target != null) b.AddCall(target, method, arg);
        return b;
    }
    static InputField Field(string name, Transform parent) { return Child<InputField>(name, parent); }
    /// <summary>
    /// Duration defaults to one second. Bullets pass 0.3 and the player's destruction effect passes
    /// 2.
    /// </summary>
    static ParticleSystem PS(string name, Transform parent, float duration = 1) { var p = Child<ParticleSystem>(name, parent); p.duration = duration; return p; }
    static Texture Tex(string name) { return new Texture2D(32, 32) { name = name }; }
    /// <summary>
    /// Textures are named by appending the index. For example, Textures("weapon", 14) yields
    /// weapon0 to weapon13, one per weapon index used by the player's weapon tables.
    /// </summary>
    static Texture2D[] Textures(string name, int n) { return Enumerable.Range(0, n).Select(i => new Texture2D(32, 32) { name = name + i }).ToArray(); }
    static Material Mat(string name) { return new Material { name = name }; }
    static AudioClip Clip(string name) { return new AudioClip { name = name }; }
    /// <summary>
    /// By default the body has no gravity and isn't kinematic. Triggers that must not be pushed
    /// around pass kinematic true, and pickups that fall pass gravity true.
    /// </summary>
    static Rigidbody Body(GameObject g, bool gravity = false, bool kinematic = false) { var r = Add<Rigidbody>(g); r.useGravity = gravity; r.isKinematic = kinematic; return r; }
    static BoxCollider Box(GameObject g, Vector3 size, bool trigger = false, Vector3 center = default(Vector3))
    {
        // The center shifts the box from its object. For example, the flashlight trigger of size
        // 3,1,6 centred at z 3 covers z 0 to 6 in front of the player.
        var c = Add<BoxCollider>(g); c.size = size; c.isTrigger = trigger; c.center = center; return c;
    }
    static SphereCollider Sphere(GameObject g, float r, bool trigger = false) { var c = Add<SphereCollider>(g); c.radius = r; c.isTrigger = trigger; return c; }
    /// <summary>
    /// Blank is a prefab that also carries a MeshRenderer. BuildPlayerPrefab reads that renderer
    /// back for the barrier at 329.
    /// </summary>
    static GameObject Blank(string name) { var g = Prefab(name); Add<MeshRenderer>(g); return g; }

    // ---------- scene "menu" (index 0) ----------
    static void BuildMenu()
    {
        var gm = Obj("GameManager");
        // The manager is made first so the buttons below can name it as their target. Its player
        // field holds the Player prefab's transform, not a placed player.
        var manager = Add<GameManagerScript>(gm);
        manager.player = BuildPlayerPrefab().transform;

        // The EventSystem is kept in es so LoginFormScript can be handed the same instance at 161.
        var es = Add<EventSystem>(Obj("EventSystem"));
        var auth = Obj("AuthMenu", null, true);
        var ui = Add<UIAuthScript>(auth);
        // MsgText hangs under AuthMenu, yet it is the manager's message label. Hiding AuthMenu
        // also hides that label.
        manager.msgUI = Label("MsgText", auth.transform);

        ui.login_form = Obj("LoginForm", auth.transform, true);
        ui.login_nickUI = Field("LoginNick", ui.login_form.transform);
        ui.login_passUI = Field("LoginPass", ui.login_form.transform);
        // The login button calls the manager's newGame, not a method of UIAuthScript. The tab
        // buttons beside it switch forms through UIAuthScript instead.
        Btn("LoginButton", ui.login_form.transform, manager, "newGame");
        Btn("RegisterTabButton", ui.login_form.transform, ui, "enableRegisterTab");
        Btn("ForgotTabButton", ui.login_form.transform, ui, "enableForgotTab");
        var loginForm = Add<LoginFormScript>(ui.login_form);
        // The inputs are ordered nick first, then password. LoginFormScript gets them as an array,
        // so changing the order changes which field comes first in it.
        loginForm.inputs = new[] { ui.login_nickUI, ui.login_passUI };
        loginForm.esystem = es;

        // The register form has four fields: nick, mail, password and repeated password. Its
        // submit goes to the manager's registerUser and its back button returns to the login tab.
        ui.register_form = Obj("RegisterForm", auth.transform, true);
        ui.register_nickUI = Field("RegisterNick", ui.register_form.transform);
        ui.register_mailUI = Field("RegisterMail", ui.register_form.transform);
        ui.register_passUI = Field("RegisterPass", ui.register_form.transform);
        ui.register_rpassUI = Field("RegisterRPass", ui.register_form.transform);
        Btn("RegisterButton", ui.register_form.transform, manager, "registerUser");
        Btn("RegisterBackButton", ui.register_form.transform, ui, "enableLoginTab");

        // The recovery flow runs in two steps on the manager, generateCode and then submitCode.
        // The new-password form below finishes it with changePassword.
        ui.forgot_form = Obj("ForgotForm", auth.transform, true);
        ui.forgot_mailUI = Field("ForgotMail", ui.forgot_form.transform);
        ui.forgot_codeUI = Field("ForgotCode", ui.forgot_form.transform);
        Btn("GenerateCodeButton", ui.forgot_form.transform, manager, "generateCode");
        Btn("SubmitCodeButton", ui.forgot_form.transform, manager, "submitCode");
        Btn("ForgotBackButton", ui.forgot_form.transform, ui, "enableLoginTab");

        ui.newpass_form = Obj("NewPassForm", auth.transform, true);
        ui.recover_passUI = Field("RecoverPass", ui.newpass_form.transform);
        ui.recover_rpassUI = Field("RecoverRPass", ui.newpass_form.transform);
        Btn("ChangePasswordButton", ui.newpass_form.transform, manager, "changePassword");

        // The HUD and StatisticsSystem are built with the menu scene, not the level. Both carry
        // DontDestroyOnLoadScript.
        BuildUserInterface();
        var stats = Obj("StatisticsSystem");
        Add<StatisticsScript>(stats);
        Add<DontDestroyOnLoadScript>(stats);
    }

    // The HUD: kept across loads, its children hidden until a level shows them (GameManagerScript.enableUI).
    static void BuildUserInterface()
    {
        var ui = Obj("UserInterface", null, true);
        ((RectTransform)ui.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        Add<DontDestroyOnLoadScript>(ui);
        var t = ui.transform;
        foreach (var n in new[] { "HealthText", "ResistanceText", "FoodText", "EnergyText", "NitrogenText" })
            Child<RectTransform>("Icon", Label(n, t).transform);
        foreach (var n in new[] { "PrimaryWeaponAmmo", "SecondaryWeaponAmmo", "NSpawnPointsText", "PocketDotsText", "BankPocketDotsText", "HighScoreText", "ScoreText" })
            Label(n, t);
        foreach (var n in new[] { "HealthBar", "FoodBar", "ResistanceBar", "EnergyBar", "NitrogenBar", "PrimaryCooldownBar", "SecondaryCooldownBar", "SpecialCooldownBar" })
            Child<RectTransform>(n, t);
        foreach (var n in new[] { "SpawnPointsImage", "NSpawnPointsImage", "PrimaryWeaponImage", "SecondaryWeaponImage", "SpecialWeaponImage" })
            Child<RawImage>(n, t);
        foreach (var n in new[] { "Inmortal", "NoEnergy", "FireMode", "BasicMachineGun", "Invisible", "Army", "NoResistance" })
            Child<RectTransform>("PowerUp" + n + "Position", t);
        // Only direct children of UserInterface are switched off. The Icon grandchildren stay
        // active themselves but are inactive in the hierarchy until their label is shown again.
        for (int i = 0; i < t.childCount; i++) t.GetChild(i).gameObject.SetActive(false);
    }

    static GameObject IconMessagePrefab()
    {
        // One IconMessage prefab is made per player. PlayerStatsScript and WeaponControllerScript
        // receive the same RectTransform at 275 and 289.
        var p = Prefab("IconMessage", true);
        var s = Add<IconMessageScript>(p);
        s.speed = 5;
        // The cast holds because Child gives RawImage and Text objects a RectTransform, as both
        // are Graphics.
        s.icon = (RectTransform)Child<RawImage>("Icon", p.transform).transform;
        s.message = (RectTransform)Child<Text>("Message", p.transform).transform;
        return p;
    }

    static BulletScript Bullet(string name, float speed)
    {
        var p = Blank(name);
        // The body has no gravity and the sphere is not a trigger, so bullets fly level and
        // collide physically.
        Body(p); Sphere(p, 0.15f);
        var b = Add<BulletScript>(p);
        b.bulletspeed = speed;
        b.destructionPS = PS("DestructionPS", p.transform, 0.3f);
        return b;
    }

    /// <summary>
    /// The explosion is a kinematic body with a trigger sphere of radius 1.5. This method is called
    /// once for the player at 254 and again for the level at 647, each time making a separate
    /// object.
    /// </summary>
    static ExplosionScript ExplosionPrefab()
    {
        var p = Prefab("Explosion");
        Body(p, false, true); Sphere(p, 1.5f, true);
        return Add<ExplosionScript>(p);
    }

    static FireScript FirePrefab(string name, bool body = true)
    {
        var p = Prefab(name);
        // The NavMeshObstacle starts disabled. Passing body false, as FriendlyFire does, leaves
        // the fire with no Rigidbody.
        Sphere(p, 0.5f, true); Add<AudioSource>(p); Add<NavMeshObstacle>(p).enabled = false;
        if (body) Body(p, false, true);
        PS("FirePS", p.transform);
        return Add<FireScript>(p);
    }

    static GameObject BuildPlayerPrefab()
    {
        var p = Prefab("Player");
        // The Player tag is set on the prefab, so every copy of the template carries it.
        p.tag = "Player";
        Body(p); Box(p, Vector3.one);
        var t = p.transform;
        // The Head offset 0, 0.5, 1.2 is the same one used for the ally and enemy heads. Weapons
        // such as the flamethrower and laser sight are parented under it.
        var head = Child<Transform>("Head", t, new Vector3(0, 0.5f, 1.2f));
        // One LightCore light is shared: the controller, the stats and the weapon controller all
        // get this same reference (267, 271, 278).
        var lightcore = Child<Light>("LightCore", t); Add<LightOffScript>(lightcore.gameObject);
        var icon = IconMessagePrefab();
        var explosion = ExplosionPrefab();

        var pc = Add<PlayerControllerScript>(p);
        pc.audios = Add<AudioSource>(p);
        pc.flashlight_trigger = Obj("FlashlightTrigger", t);
        pc.flashlight_trigger.tag = "PlayerFlashLight";
        // The flashlight trigger is 3 by 1 by 6 and centred 3 ahead, so it reaches 6 units
        // forward. It starts inactive.
        Box(pc.flashlight_trigger, new Vector3(3, 1, 6), true, new Vector3(0, 0, 3));
        pc.flashlight_trigger.SetActive(false);
        // The chained assignment gives resistance and maxresistance the same starting value of 60.
        pc.deceleration = 2; pc.acceleration = 4; pc.speed = 5; pc.maxresistance = pc.resistance = 60; pc.maxspeedrunning = 1;
        pc.PSCore = PS("PSCore", t); Add<MeshRenderer>(pc.PSCore.gameObject);
        pc.PSCoreEdge = PS("PSCoreEdge", t);
        pc.trail = Child<TrailRenderer>("Trail", t);
        pc.flashlight = Child<Light>("Flashlight", t);
        pc.lightcore = lightcore;

        var ps = Add<PlayerStatsScript>(p);
        // The destruction effect sits in its own PlayerDestruction prefab rather than under the
        // player, with a duration of 2.
        ps.destructionPS = PS("PlayerDestructionPS", Prefab("PlayerDestruction").transform, 2);
        ps.lightcore = lightcore;
        ps.pocketdoticon = Tex("pocketdot"); ps.healthicon = Tex("health"); ps.foodicon = Tex("food");
        ps.food = 50; ps.maxhealth = 60;
        // The stats script uses the controller's AudioSource, so both play through one source.
        ps.audios = pc.audios;
        ps.iconmessage = (RectTransform)icon.transform;

        var w = Add<WeaponControllerScript>(p);
        w.lightcore = lightcore;
        var nitrogen = Obj("Nitrogen", t);
        nitrogen.tag = "nitrogen";
        // The nitrogen trigger is 2 by 1 by 3 and centred 2 ahead, covering z 0.5 to 3.5. The
        // decal below carries the same nitrogen tag.
        Box(nitrogen, new Vector3(2, 1, 3), true, new Vector3(0, 0, 2));
        Add<AudioSource>(nitrogen);
        w.nitrogen = nitrogen.transform;
        w.nitrogenicon = Tex("nitrogen");
        w.nitrogenPS = PS("NitrogenPS", t);
        var decal = Prefab("NitrogenDecal"); decal.tag = "nitrogen";
        w.nitrogendecal = decal.transform;
        w.noenergyPS = PS("NoEnergyPS", t);
        w.iconmessage = (RectTransform)icon.transform;
        w.maxenergy = 60;
        var flame = Obj("Flamethrower", head);
        // Rotating 90 degrees about X tips the flamethrower's local axes relative to the head. The
        // enemy heads at 750 get the same rotation.
        flame.transform.localRotation = Quaternion.Euler(90, 0, 0);
        var ft = Add<FlamethrowerScript>(flame);
        ft.flamethrowerPS = Add<ParticleSystem>(flame);
        ft.audiosource = Add<AudioSource>(flame);
        ft.fireRatio = 0.2f;
        ft.fireTransform = FirePrefab("FlameFire").transform;
        w.flamethrower_weapon = flame.transform;
        Add<LaserSightScript>(Child<LineRenderer>("LaserSight", head).gameObject);
        w.BASICMACHINEGUNFIRERATIO = 0.05f;
        // BuildWeapons returns 14 transforms in a fixed order. Index i of weapons, weapontype,
        // ammo, damage, firerate, energycost, textureicon and desc_weapons all describe the same
        // weapon, so all arrays must keep 14 entries in the same order.
        w.weapons = BuildWeapons(explosion);
        w.weapontype = new[] { 1, 1, 1, 1, 3, 2, 2, 2, 2, 2, 2, 3, 3, 3 };
        w.ammo = new[] { 0, 0, 0, 0, 0, 3, 1, 1, 5, 3, 2, 0, 0, 2 };
        // Reading across one index: index 5 (Mine) has type 2, ammo 3, damage 250, fire rate 1 and
        // energy cost 0. Index 2 (Energy grenade) has type 1, ammo 0, damage 100, fire rate 1 and
        // cost 8.
        w.damage = new[] { 8, 25, 100, 5, 15, 250, 0, 0, 75, 100, 150, 0, 0, 0 };
        // Clone gives the upgraded arrays their own storage. Writing to upgdamage, upgfirerate or
        // upgenergycost leaves the base values untouched.
        w.upgdamage = (int[])w.damage.Clone();
        w.firerate = new[] { 0.15f, 0.5f, 1f, 0.1f, 5f, 1f, 2f, 1f, 1f, 1.5f, 2f, 2f, 3f, 2f };
        w.upgfirerate = (float[])w.firerate.Clone();
        w.energycost = new[] { 0, 2, 8, 1, 40, 0, 0, 0, 0, 0, 0, 0, 20, 0 };
        w.upgenergycost = (int[])w.energycost.Clone();
        w.textureicon = Textures("weapon", 14);
        w.desc_weapons = new[] { "Basic gun", "Laser", "Energy grenade", "Flamethrower", "Energy blast", "Mine", "Energy shield", "Ally",
            "Sticky mine", "Fire grenade", "Missile", "Paralyzing dart", "Teleport", "Hook" };

        var hud = Add<UIScript>(p);
        hud.cursorTexture = Textures("cursor", 5);
        Add<PlayerManagerScript>(p);

        var power = Add<PlayerPowerUpStatsScript>(p);
        power.fireFriendly = FirePrefab("FriendlyFire", false).transform;
        // The ally power-up uses the same ally prefab as weapon index 7, so both paths spawn the
        // same template.
        power.playerAlly = w.weapons[7];
        power.PlayerPsCore = pc.PSCore;
        power.PlayerPsCoreEdge = pc.PSCoreEdge;
        // MeshCore is a MeshRenderer child of the player. Its transform, like those of PSCore and
        // PSCoreEdge, is shared with the controller.
        power.PlayerMeshCore = Child<MeshRenderer>("MeshCore", t);
        power.normalPSMaterial = Mat("normal"); power.InvisiblePSMaterial = Mat("invisible");

        var barrier = Blank("PlayerBarrier");
        Box(barrier, new Vector3(1, 1, 0.2f)); Add<AudioSource>(barrier);
        var bs = Add<BarrierScript>(barrier);
        // Blank already added a MeshRenderer, so GetComponent finds it here. Body returns the new
        // Rigidbody, which fills rbs.
        bs.meshrenderers = new[] { barrier.GetComponent<MeshRenderer>() };
        bs.rbs = new[] { Body(barrier, false, true) };
        bs.PS = PS("BarrierPS", barrier.transform);
        // The barrier prefab is reachable only through OnLevelLoadedScript. Nothing else in the
        // player keeps it.
        Add<OnLevelLoadedScript>(p).playerbarrier = barrier.transform;
        return p;
    }

    static Transform[] BuildWeapons(ExplosionScript explosion)
    {
        // The slots follow desc_weapons: 0 basic bullet, 1 laser, 2 energy grenade, and so on up
        // to 13 hook. A slot moved here has to move in every weapon table too.
        var w = new Transform[14];
        w[0] = Bullet("BasicBullet", 15).transform;
        w[1] = Bullet("LaserBullet", 20).transform;

        var g = Blank("EnergyGrenade");
        // The DestructionPS is made before anything else is parented to the grenade, so it is
        // child 0. That is why GetChild(0) at 346 finds it; adding a child earlier would break
        // that lookup.
        PS("DestructionPS", g.transform, 0.5f);
        Body(g, true); Sphere(g, 0.2f, true);
        var eg = Add<EnergyGrenadeScript>(g);
        eg.destructionPS = g.transform.GetChild(0).GetComponent<ParticleSystem>();
        eg.explosion = explosion.transform;
        w[2] = g.transform;
        // Slot 3 is a bare prefab. The flamethrower that fires is the Flamethrower object under
        // the head, given to the weapon controller at 298.
        w[3] = Prefab("FlamethrowerWeapon").transform;

        var blast = Prefab("EnergyBlast");
        Body(blast, false, true); Sphere(blast, 0.5f, true); Add<Light>(blast); Add<ParticleSystem>(blast);
        Add<EnergyAreaExplosionScript>(blast);
        w[4] = blast.transform;

        // One ExplosionDecal prefab is shared by the mine and the missile.
        var decal = Prefab("ExplosionDecal").transform;
        var mine = Blank("Mine");
        Body(mine, false, true); Box(mine, new Vector3(1, 1, 1), true);
        var ms = Add<MineScript>(mine);
        ms.destructionPS = PS("DestructionPS", mine.transform);
        ms.explosion = explosion.transform; ms.explosiondecal = decal;
        w[5] = mine.transform;

        var shield = Prefab("EnergyShieldPrefab");
        shield.tag = "EnergyShield";
        Body(shield, false, true); Sphere(shield, 1.5f); Add<ParticleSystem>(shield);
        var orbit = Add<RotationTowardsScript>(PS("CoreEmitter", shield.transform).gameObject);
        // The emitter sits 1.2 units out on X and is given the shield as its center with a speed
        // of 180.
        orbit.transform.localPosition = new Vector3(1.2f, 0, 0); orbit.center = shield.transform; orbit.speed = 180;
        Add<EnergyShieldScript>(shield);
        w[6] = shield.transform;

        // The ally fires the same BasicBullet prefab as weapon slot 0.
        w[7] = AllyPrefab(w[0]).transform;

        var sticky = Blank("StickyMine");
        Body(sticky, true); Sphere(sticky, 0.2f);
        var sm = Add<StickyMineScript>(sticky);
        sm.destructionPS = PS("DestructionPS", sticky.transform, 0.5f);
        sm.explosion = explosion.transform;
        w[8] = sticky.transform;

        var fg = Blank("FireGrenade");
        // As with the energy grenade, the DestructionPS must be the first child, because 385 reads
        // GetChild(0).
        PS("DestructionPS", fg.transform, 0.5f);
        Body(fg, true); Sphere(fg, 0.2f, true);
        var fgs = Add<FireGrenadeScript>(fg);
        fgs.destructionPS = fg.transform.GetChild(0).GetComponent<ParticleSystem>();
        fgs.explosion = explosion.transform;
        fgs.fire = FirePrefab("Fire").transform;
        w[9] = fg.transform;

        var missile = Blank("Missile");
        Body(missile); Box(missile, new Vector3(0.3f, 0.3f, 0.6f));
        var mis = Add<MissileScript>(missile);
        mis.bulletspeed = 10;
        mis.travelPS = PS("TravelPS", missile.transform);
        mis.destructionPS = PS("DestructionPS", missile.transform, 0.5f);
        mis.explosion = explosion.transform; mis.explosiondecal = decal;
        w[10] = missile.transform;

        var dart = Prefab("Dart");
        Body(dart); Box(dart, new Vector3(0.2f, 0.2f, 0.4f), true); Add<TrailRenderer>(dart);
        Add<DartScript>(dart).bulletspeed = 12;
        w[11] = dart.transform;

        var tp = Prefab("Teleport");
        var st = Add<SpecialTeleportScript>(tp);
        st.initPS = PS("InitPS", tp.transform); st.finalPS = PS("FinalPS", tp.transform);
        w[12] = tp.transform;

        var hook = Prefab("HookShot");
        Body(hook);
        var hs = Add<HookScriptv2>(hook);
        // The hook shot gets its head speed 8, TTL_NOT_ATTACHED 3 and ATTACH_BREAK_FORCE 400 here.
        // The head is a separate child with its own box and a HookHeadScript pointing back at the
        // parent.
        hs.hookheadspeed = 8; hs.TTL_NOT_ATTACHED = 3; hs.ATTACH_BREAK_FORCE = 400;
        hs.trail = Add<TrailRenderer>(hook);
        var headObj = Obj("Hook", hook.transform);
        Box(headObj, new Vector3(0.4f, 0.4f, 0.4f));
        Add<HookHeadScript>(headObj).hookparent = hook.transform;
        hs.hook = headObj.transform;
        hs.hook_base = Child<Transform>("HookBase", hook.transform);
        hs.hook_top = Child<Transform>("HookTop", hook.transform);
        w[13] = hook.transform;
        return w;
    }

    static GameObject AllyPrefab(Transform bullet)
    {
        var a = Blank("Ally");
        a.tag = "PlayerAlly";
        Body(a); Box(a, Vector3.one);
        // The ally's Radar is a trigger sphere of radius 6, smaller than the enemies' view radar
        // of 12.
        Sphere(Obj("Radar", a.transform), 6, true);
        Child<Transform>("Head", a.transform, new Vector3(0, 0.5f, 1.2f));
        var s = Add<AIPlayerAllyScript>(a);
        s.agent = Add<NavMeshAgent>(a);
        s.bullet = bullet;
        // The order effects each live in their own prefab, Order and AttackOrder, not under the
        // ally.
        s.orderPS = PS("OrderPS", Prefab("Order").transform);
        s.attackorderPS = PS("AttackOrderPS", Prefab("AttackOrder").transform);
        // Sphere_ makes new EnergySphere and HealthSphere prefabs for the ally. These are separate
        // objects from the ones the level builds at 648.
        Stats(a, 100, Sphere_("EnergySphere"), Sphere_("HealthSphere"));
        return a;
    }

    // ---------- scene "lvl1" (index 1) ----------
    static void BuildLevel()
    {
        // The level needs the GameManager from the menu scene. Find returns null for a missing or
        // inactive object, and calling GetComponent on that null throws, so lvl1 must be built
        // after the menu while the manager is still active.
        var manager = GameObject.Find("GameManager").GetComponent<GameManagerScript>();
        BuildMainMenu(manager);
        var audio = Add<AudioUIManagerScript>(Obj("AudioUIManager"));
        // Eight clips are made, ui0 to ui7.
        audio.clips = Enumerable.Range(0, 8).Select(i => Clip("ui" + i)).ToArray();
        var msg = Add<MessageSystemScript>(Obj("MessageSystem"));
        var msgPrefab = Prefab("Message", true);
        Child<Text>("Text", msgPrefab.transform);
        Child<RawImage>("Icon", msgPrefab.transform);
        msg.message = (RectTransform)msgPrefab.transform;
        // Twelve icons are made, icon0 to icon11.
        msg.icons = Textures("icon", 12);
        Add<SpawnManagerScript>(Obj("SpawnManager"));
        Add<ScoreScript>(Obj("Score"));

        var cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        // The camera starts at 50, 7, 50, above the middle of the terrain placed below.
        cam.transform.position = new Vector3(50, 7, 50);
        Add<Camera>(cam); Add<FollowPlayerScript>(cam);

        var terrain = Obj("Terrain");
        terrain.tag = "Terrain";
        // A unit box scaled 100, 1, 100 at 50, -0.5, 50 spans x and z from 0 to 100 with its top
        // at y 0. The camera and the rooms stand on that top surface.
        terrain.transform.position = new Vector3(50, -0.5f, 50);
        terrain.transform.localScale = new Vector3(100, 1, 100);
        Box(terrain, Vector3.one);
        var pp = Obj("EnemyPPGenerator", terrain.transform);
        Add<EnemyPPGeneratorScript>(pp).patrolpoint = Prefab("PatrolPoint").transform;

        BuildMiniMap();
        BuildInventory();
        BuildShop();
        BuildMapGenerator();
    }

    static void BuildMainMenu(GameManagerScript manager)
    {
        var menu = Obj("MainMenu", null, true).transform;
        var main = Obj("MainPanel", menu, true).transform;
        // The menu buttons pass "true" as a string argument to the manager's show methods.
        // ExitButton passes none.
        Btn("PlayButton", main, manager, "showDifficultyMenu", "true");
        Btn("HighscoresButton", main, manager, "showHighscoreMenu", "true");
        Btn("StatisticsButton", main, manager, "showStatisticsMenu", "true");
        Btn("ExitButton", main, manager, "exitGame");
        var slider = Child<Slider>("AmbientSlider", main);
        // The value is set before the listener is added, so the starting value of 1 doesn't call
        // changeAmbientIntensity.
        slider.value = 1;
        slider.onValueChanged.AddListener(manager.changeAmbientIntensity);

        var high = Obj("HighscorePanel", menu, true);
        var names = Label("NameContent", high.transform);
        // ScrollFixScript sits on ScoreContent and is given the NameContent rect.
        var scroll = Add<ScrollFixScript>(Label("ScoreContent", high.transform).gameObject);
        scroll.namerect = (RectTransform)names.transform;
        Btn("HighscoreBackButton", high.transform, manager, "showMainMenuPanel", "true");
        Add<HighscorePanelScript>(high);

        var over = Obj("GameOverPanel", menu, true).transform;
        Btn("NewLevelButton", over, manager, "startNewLevel");
        Btn("GameOverStatisticsButton", over, manager, "showStatisticsMenu", "true");
        Btn("GameOverHighscoresButton", over, manager, "showHighscoreMenu", "true");

        var diff = Obj("DifficultyPanel", menu, true).transform;
        for (int i = 0; i < 6; i++)
        {
            // Each difficulty button makes two calls: setDifficulty with its index as a string,
            // then respawnPlayer. For example, Difficulty3 passes "3".
            var b = Btn("Difficulty" + i, diff, manager, "setDifficulty", i.ToString());
            b.AddCall(manager, "respawnPlayer");
        }

        var stats = Obj("StatisticsPanel", menu, true);
        var us = Add<UIStatisticsScript>(stats);
        // Twenty labels are made, Stat0 to Stat19, in that order in statstext.
        us.statstext = Enumerable.Range(0, 20).Select(i => Label("Stat" + i, stats.transform)).ToArray();
        us.wastedhealthpatchtext = Label("WastedHealthText", stats.transform);
        us.chartImages = Enumerable.Range(0, 4).Select(i => (RectTransform)Child<RawImage>("Chart" + i, stats.transform).transform).ToArray();
        Btn("StatisticsBackButton", stats.transform, manager, "showMainMenuPanel", "true");
        // The panels were made in this order: MainPanel, HighscorePanel, GameOverPanel,
        // DifficultyPanel, StatisticsPanel. Hiding children 1 to 4 leaves only MainPanel visible,
        // so reordering the panels above changes which one shows.
        for (int i = 1; i < 5; i++) menu.GetChild(i).gameObject.SetActive(false);
    }

    static void BuildMiniMap()
    {
        var mini = Obj("MiniMap");
        var map = Obj("Map", mini.transform);
        var m = Add<MiniMapScript>(map);
        // Each tile is a Blank prefab named Tile plus its suffix, so tile("") is plain Tile.
        Func<string, Transform> tile = n => Blank("Tile" + n).transform;
        m.tile = tile(""); m.tileblank = tile("Blank"); m.tilegenerator = tile("Generator"); m.tilemaze = tile("Maze");
        m.tileopenmaze = tile("OpenMaze"); m.tilespawn = tile("Spawn"); m.tileexitportal = tile("ExitPortal");
        m.tileclearspawn = tile("ClearSpawn"); m.tilenitrogen = tile("Nitrogen"); m.tilebank = tile("Bank");
        m.tileshop = tile("Shop"); m.playertile = tile("Player");
        m.nosignalscreen = Child<MeshRenderer>("NoSignal", map.transform).transform;
    }

    // The pointer's calls on a UI object: a method of the script when the pointer enters, one when it leaves.
    static void Pointer(MonoBehaviour script, string enter, string exit)
    {
        // The trigger sits on the script's own GameObject. Program's hover and leave commands send
        // OnPointerEnter and OnPointerExit to a named object by SendMessage, so the components
        // there receive them.
        var trigger = Add<EventTrigger>(script.gameObject);
        trigger.target = script; trigger.pointerEnter = enter; trigger.pointerExit = exit;
    }

    static RectTransform ItemButton(string name, string method, bool withMask, string pointer = "")
    {
        var b = Prefab(name, true);
        var img = Child<RawImage>("Image", b.transform);
        // No caller in this file passes withMask true, so item buttons have only the Image child.
        if (withMask) Child<Image>("Mask", img.transform);
        var button = Add<Button>(b);
        var script = Add<InventoryButtonScript>(b);
        button.AddCall(script, method);
        // The suffix picks the method pair. An empty suffix gives OnMouseOver and OnMouseExit,
        // while WeaponShop gives OnMouseOverWeaponShop and OnMouseExitWeaponShop.
        Pointer(script, "OnMouseOver" + pointer, "OnMouseExit" + pointer);
        return (RectTransform)b.transform;
    }

    static RectTransform Selection(string name, Transform parent, int n)
    {
        var s = Child<RectTransform>(name, parent);
        // Each slot is a RawImage named Slot plus its index, with an Image called Mask under it.
        // The primary and secondary selections get three slots, the special one gets one.
        for (int i = 0; i < n; i++) Child<Image>("Mask", Child<RawImage>("Slot" + i, s).transform);
        return s;
    }

    static void BuildInventory()
    {
        var inv = Obj("InventoryUserInterface", null, true);
        var m = Add<InventoryUIManager>(inv);
        var panel = Obj("InventoryPanel", inv.transform, true);
        m.inventorypanel = panel;
        var t = panel.transform;
        m.primarycontent = Child<RectTransform>("PrimaryContent", t);
        m.secondarycontent = Child<RectTransform>("SecondaryContent", t);
        m.specialcontent = Child<RectTransform>("SpecialContent", t);
        m.primaryselection = Selection("PrimarySelection", t, 3);
        m.secondaryselection = Selection("SecondarySelection", t, 3);
        m.specialselection = Selection("SpecialSelection", t, 1);
        m.inventorybutton = ItemButton("InventoryButton", "sendSelection", false);
        // Two plain Sprites are created here, one named iterator and one named blank.
        m.iteratormask = new Sprite { name = "iterator" }; m.iteratorblankmask = new Sprite { name = "blank" };
        m.damagechartext = (RectTransform)Label("DamageText", t).transform;
        m.fireratechartext = (RectTransform)Label("FirerateText", t).transform;
        m.energycostchartext = (RectTransform)Label("EnergyCostText", t).transform;
        m.ammochartext = (RectTransform)Label("AmmoText", t).transform;
        m.desctext = (RectTransform)Label("InventoryDescText", t).transform;
        Btn("SaveSelectionButton", t, m, "saveSelection");
        // The inventory panel is built active so its children can be made, then hidden last.
        panel.SetActive(false);
    }

    static void BuildShop()
    {
        var shop = Obj("ShopUserInterface", null, true);
        var s = Add<ShopUIManager>(shop);

        var attr = Obj("AttributesPanel", shop.transform, true);
        var a = Add<AttributesUIManager>(attr);
        var t = attr.transform;
        a.desc_text = Label("AttributesDescText", t);
        string[] names = { "MaxHealth", "MaxEnergy", "MaxResistance", "MaxSpeed" };
        // The lvl, cost and buy arrays follow the names order, so index 0 is MaxHealth and index 3
        // is MaxSpeed. For example, BuyMaxSpeedButton passes "3" to buyAttributeUpgrade.
        var lvl = names.Select(n => Label(n + "LvlText", t)).ToArray();
        var cost = names.Select(n => Label(n + "CostText", t)).ToArray();
        var buy = names.Select((n, i) => Btn("Buy" + n + "Button", t, a, "buyAttributeUpgrade", i.ToString())).ToArray();
        foreach (var n in names)
        {
            var icon = Add<AttributesDescriptionScript>(Obj(n + "Icon", t, true));
            // All four icons share the panel's one description Text.
            icon.description_text = a.desc_text;
            Pointer(icon, "OnMouseEnter", "OnMouseExit");
        }
        a.maxhealthlvl_text = lvl[0]; a.maxenergylvl_text = lvl[1]; a.maxresistancelvl_text = lvl[2]; a.maxspeedlvl_text = lvl[3];
        a.maxhealthcost_text = cost[0]; a.maxenergycost_text = cost[1]; a.maxresistancecost_text = cost[2]; a.maxspeedcost_text = cost[3];
        a.maxhealth_button = buy[0]; a.maxenergy_button = buy[1]; a.maxresistance_button = buy[2]; a.maxspeed_button = buy[3];
        // A new bool[4] starts all false, one flag per attribute in the names order.
        a.STATUS_attribute_bought = new bool[4];

        var wp = Obj("WeaponsPanel", shop.transform, true);
        var w = Add<WeaponsUIManager>(wp);
        t = wp.transform;
        w.inventorybutton = ItemButton("WeaponShopButton", "sendSelectionWeaponShop", false, "WeaponShop");
        w.buybutton = Btn("BuyWeaponButton", t, w, "buyWeaponUnlock");
        w.primarycontent = Child<RectTransform>("WeaponsPrimaryContent", t);
        w.secondarycontent = Child<RectTransform>("WeaponsSecondaryContent", t);
        w.specialcontent = Child<RectTransform>("WeaponsSpecialContent", t);
        w.selectedimage = Child<RawImage>("WeaponSelectedImage", t);
        w.damagechartext = (RectTransform)Label("WeaponDamageText", t).transform;
        w.fireratechartext = (RectTransform)Label("WeaponFirerateText", t).transform;
        w.energycostchartext = (RectTransform)Label("WeaponEnergyCostText", t).transform;
        w.weaponcost = (RectTransform)Label("WeaponCostText", t).transform;
        w.desctext = (RectTransform)Label("WeaponDescText", t).transform;

        var cp = Obj("ConsumablesPanel", shop.transform, true);
        var c = Add<ConsumablesUIManager>(cp);
        t = cp.transform;
        c.inventorybutton = ItemButton("ConsumableShopButton", "sendSelectionConsumablesShop", false, "ConsumablesShop");
        c.buybutton = Btn("BuyConsumableButton", t, c, "buyConsumable");
        // The two item buttons pass the literal strings -11 and -12 to setSelection.
        Btn("FoodItemButton", t, c, "setSelection", "-11");
        Btn("NitrogenItemButton", t, c, "setSelection", "-12");
        c.secondarycontent = Child<RectTransform>("ConsumablesContent", t);
        c.selectedimage = Child<RawImage>("ConsumableSelectedImage", t);
        c.foodicon = Tex("food"); c.nitrogenicon = Tex("nitrogen");
        c.amounttext = (RectTransform)Label("ConsumableAmountText", t).transform;
        c.ammotext = (RectTransform)Label("ConsumableAmmoText", t).transform;
        c.consumablecost = (RectTransform)Label("ConsumableCostText", t).transform;
        c.desctext = (RectTransform)Label("ConsumableDescText", t).transform;

        s.attributespanel = attr; s.weaponspanel = wp; s.consumablespanel = cp;
        // Each tab button makes three calls: it hides the other two panels, then shows its own.
        // The third call is added by finding the button just made by name under the shop root.
        Btn("AttributesTabButton", shop.transform, wp, "SetActive", "false").AddCall(cp, "SetActive", "false");
        shop.transform.Find("AttributesTabButton").GetComponent<Button>().AddCall(attr, "SetActive", "true");
        Btn("WeaponsTabButton", shop.transform, attr, "SetActive", "false").AddCall(cp, "SetActive", "false");
        shop.transform.Find("WeaponsTabButton").GetComponent<Button>().AddCall(wp, "SetActive", "true");
        Btn("ConsumablesTabButton", shop.transform, attr, "SetActive", "false").AddCall(wp, "SetActive", "false");
        shop.transform.Find("ConsumablesTabButton").GetComponent<Button>().AddCall(cp, "SetActive", "true");
        // All three shop panels start hidden, so no tab shows until a tab button is pressed.
        attr.SetActive(false); wp.SetActive(false); cp.SetActive(false);
    }

    // ---------- the map generator, its rooms and everything it places ----------
    static void BuildMapGenerator()
    {
        var gen = Obj("MapGenerator");
        var m = Add<MapGeneratorScript>(gen);
        var explosion = ExplosionPrefab();
        var energySphere = Sphere_("EnergySphere");
        var healthSphere = Sphere_("HealthSphere");
        var pocketdot = PocketDot();
        var crystal = Crystal();
        // The enemy order is fixed: 0 Enemy, 1 Runner, 2 Tank, 3 Infected, 4 Grubber, 5 Special, 6
        // Multihead, 7 Electric. The lines below and 707 to 708 index by it.
        var enemies = new[] { "Enemy", "EnemyRunner", "EnemyTank", "EnemyInfected", "EnemyGrubber", "EnemySpecial", "EnemyMultihead", "EnemyElectric" }
            .Select(n => EnemyPrefab(n, energySphere, healthSphere)).ToArray();
        var runner = enemies[1];
        // The infected enemy is handed the runner prefab, and the grubber gets a grub prefab with
        // spawn bounds of 2 to 4. Both scripts go on top of the AIEnhancedScript from EnemyPrefab.
        enemies[3].gameObject.AddComponent<EnemyInfectedScript>().enemyrunner = runner;
        var grubber = enemies[4].gameObject.AddComponent<EnemyGrubberScript>();
        grubber.grub = GrubPrefab(); grubber.MIN_SPAWN = 2; grubber.MAX_SPAWN = 4;

        m.roomcatalog = BuildRooms(enemies, energySphere, pocketdot, crystal, explosion.transform);
        m.env_stonecatalog = new[] { Prefab("Stone0").transform, Prefab("Stone1").transform };
        m.env_grasscatalog = new[] { Prefab("Grass0").transform, Prefab("Grass1").transform };
        m.env_bushcatalog = new[] { Prefab("Bush0").transform, Prefab("Bush1").transform };
        var pipe = Blank("EnvironmentPipe");
        Box(pipe, new Vector3(1, 1, 4), true);
        Add<EnvironmentPipeScript>(pipe).materials = new[] { Mat("pipe"), Mat("pipelit") };
        m.env_pipecatalog = pipe.transform;
        m.env_geisercatalog = Prefab("Geiser").transform;
        // Range(1, 7) gives the ids 1 to 7, so the prefabs are PowerUp1 to PowerUp7.
        m.powerup_catalog = Enumerable.Range(1, 7).Select(PowerUpPrefab).ToArray();

        var nitro = Prefab("NitrogenPoint");
        Box(nitro, new Vector3(2, 1, 2), true);
        Add<NitrogenBarrelScript>(nitro);
        m.nitrogenpoint = nitro.transform;

        var portal = Prefab("Portal");
        Box(portal, Vector3.one, true);
        var ps = Add<PortalScript>(portal);
        ps.destinationportal = Child<Transform>("Destination", portal.transform);
        ps.destinationPS = PS("DestinationPS", ps.destinationportal);
        m.portal = portal.transform;

        var barrel = Blank("ExplosiveBarrel");
        Box(barrel, Vector3.one);
        var eb = Add<ExplosionBarrelScript>(barrel);
        eb.explosionPS = PS("ExplosionPS", barrel.transform);
        eb.explosion = explosion.transform;
        eb.fire = FirePrefab("BarrelFire").transform;
        m.explosivebarrel = barrel.transform;

        var bank = Prefab("Bank");
        Box(bank, new Vector3(2, 1, 2), true);
        var bs = Add<BankScript>(bank);
        // RotatingDot is only a transform under the bank, apart from the PocketDot prefab.
        bs.pocketdot = Child<Transform>("RotatingDot", bank.transform);
        bs.textscreen = Child<TextMesh>("Screen", bank.transform);
        m.bank = bank.transform;

        var exit = Prefab("NewLevelPortal");
        Box(exit, new Vector3(2, 1, 2), true);
        Add<NewLevelPortalScript>(exit);
        m.newlevelportal = exit.transform;

        var spawn = Prefab("SpawnPoint");
        Box(spawn, new Vector3(2, 1, 2));
        Body(spawn, false, true);
        var es = Add<EnemySpawnScript>(spawn);
        es.pocketdot = pocketdot;
        es.enemy = enemies[0]; es.enemyrunner = enemies[1]; es.enemytank = enemies[2]; es.enemyinfected = enemies[3];
        es.enemygrubber = enemies[4]; es.enemyspecial = enemies[5]; es.enemymultihead = enemies[6]; es.enemyelectric = enemies[7];
        // The spawn point's freeze visuals are one Ice renderer and one FreezePS, each wrapped in
        // a one-element array.
        es.freezerenderers = new[] { Child<MeshRenderer>("Ice", spawn.transform) };
        es.freezePS = new[] { PS("FreezePS", spawn.transform) };
        m.spawnpoint = spawn.transform;
    }

    static Transform Sphere_(string tag)
    {
        var s = Blank(tag);
        // The name doubles as the tag, so EnergySphere and HealthSphere objects can be told apart
        // by tag. Each call makes a new prefab.
        s.tag = tag;
        Body(s, true); Sphere(s, 0.3f, true);
        return s.transform;
    }

    static Transform PocketDot()
    {
        var d = Blank("PocketDot");
        Body(d, true); Sphere(d, 0.2f, true);
        Add<PocketDotScript>(d).pocketdotvalue = 1;
        return d.transform;
    }

    static Transform Crystal()
    {
        var c = Prefab("AmmoCrystal");
        Body(c, true); Box(c, Vector3.one, true);
        Child<MeshRenderer>("Crystal", c.transform);
        // Fourteen materials are made, crystal0 to crystal13, the same count as the player's
        // weapon slots.
        Add<CrystalAmmoScript>(c).materials = Enumerable.Range(0, 14).Select(i => Mat("crystal" + i)).ToArray();
        return c.transform;
    }

    static Transform EnemyPrefab(string name, Transform energySphere, Transform healthSphere)
    {
        var e = Blank(name);
        e.tag = "Enemy";
        Body(e); Box(e, Vector3.one);
        var t = e.transform;
        var ai = Add<AIEnhancedScript>(e);
        ai.agent = Add<NavMeshAgent>(e);
        ai.body = Child<Transform>("Body", t);
        // The multihead enemy gets three heads, Head0 to Head2, and every other enemy gets one.
        // All heads sit at the same offset under Body.
        int heads = name == "EnemyMultihead" ? 3 : 1;
        ai.head = Enumerable.Range(0, heads).Select(i => Child<Transform>("Head" + i, ai.body, new Vector3(0, 0.5f, 1.2f))).ToArray();
        foreach (var h in ai.head) h.localRotation = Quaternion.Euler(90, 0, 0);
        ai.ParalyzePS = PS("ParalyzePS", t);
        ai.proximityradar = Sphere(Obj("ProximityRadar", t), 3, true);
        ai.viewradar = Sphere(Obj("ViewRadar", t), 12, true);
        // Each enemy prefab builds its own EnemyBullet with a speed of 8. The robot and turret
        // borrow the one from enemies[0].
        ai.bullet = Bullet("EnemyBullet", 8).transform;
        ai.minfireRate = 1; ai.maxfireRate = 2; ai.ENEMY_SCORE = 10;

        // The tank gets a max health of 300 and every other enemy 100. All flee at a fleehealth of
        // 30.
        var s = Stats(e, name == "EnemyTank" ? 300 : 100, energySphere, healthSphere);
        var lightcore = Child<Light>("LightCore", t); Add<LightOffScript>(lightcore.gameObject);
        s.lightcore = lightcore;
        s.enemycanflee = true; s.fleehealth = 30;
        // Only EnemyElectric gets the Electricity child with its 2 by 1 by 2 trigger, particles,
        // audio and light.
        if (name == "EnemyElectric")
        {
            var el = Obj("Electricity", t);
            var es = Add<ElectricityScript>(el);
            es.trigger = Box(el, new Vector3(2, 1, 2), true);
            es.ps = Add<ParticleSystem>(el); es.audios = Add<AudioSource>(el); es.l = Add<Light>(el);
        }
        return t;
    }

    // What an enemy's body holds (an ally's too): health, drops, limbs, blood that fades, a health bar.
    static EnemyStatsScript Stats(GameObject e, float maxhealth, Transform energySphere, Transform healthSphere)
    {
        var s = Add<EnemyStatsScript>(e);
        s.maxhealth = maxhealth;
        s.spawnPS = PS("SpawnPS", e.transform);
        s.destructionPS = PS("EnemyDestructionPS", Prefab("EnemyDestruction").transform);
        s.energySphere = energySphere; s.healthSphere = healthSphere;
        // There are two limb prefabs, Limb0 and Limb1, each with a ScaleLerpScript.
        s.limbs = Enumerable.Range(0, 2).Select(i => { var l = Prefab("Limb" + i); Add<ScaleLerpScript>(l); return l.transform; }).ToArray();
        s.blooddecal = Prefab("BloodDecal").transform; s.blooddecal2 = Blank("BloodDecal2").transform;
        var fade = Add<AlphaSlerpScript>(s.blooddecal2.gameObject);
        // The second blood decal fades its alpha from 1 to 0 at a speed of 0.5, with a delay_max
        // of 2.
        fade.from = 1; fade.to = 0; fade.speed = 0.5f; fade.delay_max = 2;
        s.healthbar = HealthBarPrefab();
        return s;
    }

    // The first robots: AIScript chases the player it sees, else patrols.
    static Transform RobotPrefab(string name, Transform enemy)
    {
        var r = Blank(name);
        r.tag = "Enemy";
        Body(r); Box(r, Vector3.one);
        Sphere(Obj("Radar", r.transform), 8, true);
        Child<Transform>("Head", r.transform, new Vector3(0, 0.5f, 1.2f));
        var ai = Add<AIScript>(r);
        ai.agent = Add<NavMeshAgent>(r);
        // The robot gets no assets of its own. Its bullet and, below, its destruction effect,
        // spheres, limbs, decals and health bar are the same references as the template enemy's,
        // so changing one changes both.
        ai.bullet = enemy.GetComponent<AIEnhancedScript>().bullet;
        ai.minfireRate = 1; ai.maxfireRate = 2; ai.ENEMY_SCORE = 5;
        var s = Add<EnemyStatsScript>(r);
        var template = enemy.GetComponent<EnemyStatsScript>();
        // Robots have 80 max health and a score of 5. Only their SpawnPS is their own.
        s.maxhealth = 80;
        s.spawnPS = PS("SpawnPS", r.transform);
        s.destructionPS = template.destructionPS; s.energySphere = template.energySphere; s.healthSphere = template.healthSphere;
        s.limbs = template.limbs; s.blooddecal = template.blooddecal; s.blooddecal2 = template.blooddecal2; s.healthbar = template.healthbar;
        return r.transform;
    }

    static Transform HealthBarPrefab()
    {
        var h = Blank("HealthBar");
        var g = Add<GameHealthBarScript>(h);
        g.health = Child<Text>("HealthValue", h.transform);
        return h.transform;
    }

    static Transform GrubPrefab()
    {
        var g = Prefab("Grub");
        Body(g); Box(g, new Vector3(0.5f, 0.5f, 0.5f), true);
        PS("CorePS", g.transform);
        Child<MeshRenderer>("Mesh", g.transform);
        var s = Add<GrubScript>(g);
        s.diePS = PS("DiePS", g.transform);
        s.speed = 1; s.lifetime = 20; s.damage = 2; s.CHANGE_DIR_MINTIME = 1; s.CHANGE_DIR_MAXTIME = 3;
        return g.transform;
    }

    static Transform PowerUpPrefab(int id)
    {
        var p = Prefab("PowerUp" + id);
        // The pickup trigger starts disabled. QuadOn starts hidden while QuadOff stays visible.
        Box(p, new Vector3(1.5f, 1, 1.5f), true).enabled = false;
        Add<Animator>(p);
        var s = Add<PowerUpScript>(p);
        s.PowerUpId = id; s.PowerUpDuration = 10; s.EnabledTime = 20;
        // The circle timer is a separate UI prefab with a RawImage, not a child of the pad.
        var timer = Prefab("CircleTimer", true);
        Add<RawImage>(timer); Add<CircleTimerScript>(timer);
        s.circletimer = (RectTransform)timer.transform;
        s.Quad_ON = Child<Transform>("QuadOn", p.transform);
        s.Quad_ON.gameObject.SetActive(false);
        s.Quad_OFF = Child<Transform>("QuadOff", p.transform);
        s.PSs = new[] { PS("PadPS", p.transform) };
        s.timeText = Child<TextMesh>("Time", p.transform);
        return p.transform;
    }

    static Transform Room(string name, int w, int h, int type, Action<Transform> contents, bool shop = false)
    {
        var r = Prefab(name);
        var s = Add<RoomScript>(r);
        s._width = w; s._height = h; s.roomtypeid = type; s.isshop = shop;
        s.floor = Child<MeshRenderer>("Floor", r.transform).transform;
        // The floor is scaled to the room's width and height. Children parented under Floor, like
        // the EnemyGenerator, inherit that scale.
        s.floor.localScale = new Vector3(w, 1, h);
        s.floormats = new[] { Mat(name + "Floor") };
        // The exit sits one unit inside the near edge: for h 10 that is z -4, and for h 8 it is z
        // -3.
        s.exitpositions = new[] { Child<Transform>("Exit", r.transform, new Vector3(0, 0, -h / 2f + 1)) };
        // Contents run after Floor and Exit exist, so a contents method can Find("Floor"). A null
        // contents action is skipped.
        contents?.Invoke(r.transform);
        return r.transform;
    }

    static Transform[] BuildRooms(Transform[] enemies, Transform energySphere, Transform pocketdot, Transform crystal, Transform explosion)
    {
        var plain = Room("OpenRoom", 8, 8, 3, null);
        var generator = Room("GeneratorRoom", 10, 10, 1, r =>
        {
            var g = Add<EnemyGeneratorScript>(Obj("EnemyGenerator", r.Find("Floor")));
            g.patrolpoint = Prefab("GeneratorPatrolPoint").transform;
            // All three robots are built from enemies[0] as their template.
            g.enemy = RobotPrefab("Robot", enemies[0]); g.enemyrunner = RobotPrefab("RobotRunner", enemies[0]); g.enemytank = RobotPrefab("RobotTank", enemies[0]);
        });
        var maze = Room("MazeRoom", 10, 10, 2, r => MazeContents(r, pocketdot, crystal));
        var power = Room("PowerRoom", 10, 10, 3, r => PowerContents(r, pocketdot, crystal));
        var traps = Room("TrapRoom", 10, 10, 2, r => TrapContents(r, enemies[0], explosion));
        var shopRoom = Room("ShopRoom", 8, 8, 9, r =>
        {
            var d = Obj("DotShop", r);
            Box(d, new Vector3(3, 1, 3), true);
            Add<DotShopScript>(d);
        }, true);
        var catalog = new Transform[22];
        // The catalog fills 22 slots by cycling plain, maze, power, traps on i % 4. Slot 0 then
        // becomes the generator room and slot 13, which was maze, the shop. Repeated slots hold
        // the same Transform, not copies.
        for (int i = 0; i < 22; i++) catalog[i] = new[] { plain, maze, power, traps }[i % 4];
        catalog[0] = generator;
        catalog[13] = shopRoom;
        return catalog;
    }

    static void MazeContents(Transform r, Transform pocketdot, Transform crystal)
    {
        var door = Obj("Door", r, false);
        // The plain door sits at x 4 as a trigger. The lever door at x -4 has no collider and is
        // marked leverDoor; the lever at 898 gets it as its door.
        door.transform.localPosition = new Vector3(4, 0, 0);
        Box(door, new Vector3(1, 1, 2), true); Add<Animator>(door);
        Add<OpenDoorScript>(door);

        var leverDoor = Obj("LeverDoor", r);
        leverDoor.transform.localPosition = new Vector3(-4, 0, 0);
        Add<Animator>(leverDoor);
        Add<OpenDoorScript>(leverDoor).leverDoor = true;
        var lever = Obj("Lever", r);
        lever.transform.localPosition = new Vector3(-3, 0, 3);
        Box(lever, Vector3.one);
        var ls = Add<LeverScript>(lever);
        ls.door = leverDoor.transform; ls.button = Child<MeshRenderer>("Button", lever.transform).transform;
        ls.greencolor = Mat("green"); ls.redcolor = Mat("red");

        var torch = Obj("HealthTorch", r);
        torch.transform.localPosition = new Vector3(3, 0, 3);
        Sphere(torch, 1.5f, true); Add<AudioSource>(torch);
        var hts = Add<HealthTorchScript>(torch);
        hts.PSCore = PS("TorchPS", torch.transform); hts.lightcore = Add<Light>(torch);

        var chest = Obj("TreasureChest", r);
        chest.transform.localPosition = new Vector3(0, 0, 3);
        Box(chest, Vector3.one); Add<Animator>(chest);
        var tc = Add<TreasureChestScript>(chest);
        tc.rbcover1 = Body(Obj("Cover1", chest.transform), false, true);
        tc.rbcover2 = Body(Obj("Cover2", chest.transform), false, true);
        tc.pocketdots = new[] { pocketdot };
        tc.ammocrystal = crystal;
        // By the weapon table order, the IDs 5, 6, 8, 9 and 10 are Mine, Energy shield, Sticky
        // mine, Fire grenade and Missile. The item generator below gets the same list.
        tc.weaponIDs = new[] { 5, 6, 8, 9, 10 };

        var items = Add<ItemGeneratorScript>(Obj("ItemGenerator", r));
        items.transform.localPosition = new Vector3(-3, 0, -3);
        items.weaponIDs = new[] { 5, 6, 8, 9, 10 };
        items.ammocrystal = crystal;
        var crate = Prefab("Crate");
        Box(crate, Vector3.one, true); Child<Transform>("Orb", crate.transform);
        // The crate is given CRATE_ID 4 and an Orb child.
        Add<CrateScript>(crate).CRATE_ID = 4;
        items.otheritems = new[] { crate.transform };

        var pipe = Obj("GasPipe", r);
        var gas = Add<GasPipeScript>(pipe);
        gas.IdleGasPS = PS("IdleGas", pipe.transform); gas.RoomGasPS = PS("RoomGas", pipe.transform); gas.StartGasPS = PS("StartGas", pipe.transform);
        // The gas trigger is 10 by 10, the size of the maze room it is built in. It uses a damage
        // rate of 1 and a damage of 2.
        gas.gascollider = Box(pipe, new Vector3(10, 1, 10), true);
        gas.gasdamagerate = 1; gas.gasdamage = 2;

        var enabler = Obj("ObstacleEnabler", r);
        Box(enabler, new Vector3(10, 1, 10), true);
        Obj("Obstacle", enabler.transform);
        Add<AIObstacleEnablerScript>(enabler);
    }

    static void PowerContents(Transform r, Transform pocketdot, Transform crystal)
    {
        var plate = Obj("PowerCubePlate", r);
        // The plate sits at x -3, with its PULSE_DELAY of 0.2 set on the script below.
        plate.transform.localPosition = new Vector3(-3, 0, 0);
        Box(plate, new Vector3(1.5f, 1, 1.5f), true);
        Child<Transform>("Node", plate.transform);
        var wires = Obj("WireSystem", r).transform;
        var pulse = Prefab("Pulse");
        Sphere(pulse, 0.3f, true); Body(pulse, false, true);
        Add<PulseScript>(pulse);
        var pcs = Add<PowerCubePlateScript>(plate);
        pcs.pulse = pulse.transform; pcs.wiresystem = wires; pcs.PULSE_DELAY = 0.2f;

        // Every wire is a child of WireSystem with its own Node. The powered object hangs under
        // the wire: door at x 0, light at 2, chest at 4, electricity at 4, 3.
        Transform Wire(string name, Vector3 at)
        {
            var w = Obj(name, wires);
            w.transform.localPosition = at;
            Child<Transform>("Node", w.transform);
            return w.transform;
        }
        var doorWire = Wire("DoorWire", new Vector3(0, 0, 0));
        var door = Obj("PoweredDoor", doorWire); Box(door, Vector3.one); Add<Animator>(door); Add<PoweredDoorScript>(door);
        var lightWire = Wire("LightWire", new Vector3(2, 0, 0));
        var dl = Obj("DotLight", lightWire); Box(dl, Vector3.one); Add<DotLightScript>(dl).l = Add<Light>(dl);
        var chestWire = Wire("ChestWire", new Vector3(4, 0, 0));
        var chest = Obj("LockedChest", chestWire); Box(chest, Vector3.one); Add<Animator>(chest);
        var tc = Add<TreasureChestScript>(chest);
        tc.lockedchest = true;
        tc.rbcover1 = Body(Obj("Cover1", chest.transform), false, true);
        tc.rbcover2 = Body(Obj("Cover2", chest.transform), false, true);
        // The locked chest offers only IDs 5 and 8, Mine and Sticky mine by the weapon table.
        tc.pocketdots = new[] { pocketdot }; tc.ammocrystal = crystal; tc.weaponIDs = new[] { 5, 8 };
        var elWire = Wire("ElectricityWire", new Vector3(4, 0, 3));
        var el = Obj("Electricity", elWire);
        var es = Add<ElectricityScript>(el);
        es.trigger = Box(el, new Vector3(2, 1, 2), true);
        // The electricity object carries two boxes. trigger is the first, a 2 by 2 trigger; the
        // second is a solid 0.5 by 0.5 box.
        Box(el, new Vector3(0.5f, 1, 0.5f));
        es.ps = Add<ParticleSystem>(el); es.audios = Add<AudioSource>(el); es.l = Add<Light>(el);
        es.button = Child<MeshRenderer>("Button", el.transform).transform;
        es.greencolor = Mat("green"); es.redcolor = Mat("red");

        var cube = Obj("Powercube", r);
        cube.tag = "Powercube";
        cube.transform.localPosition = new Vector3(0, 0, -3);
        // The powercube has a mass of 10000 and an RBSleepScript.
        Box(cube, new Vector3(0.8f, 0.8f, 0.8f)); Body(cube).mass = 10000; Add<RBSleepScript>(cube);
    }

    static void TrapContents(Transform r, Transform enemy, Transform explosion)
    {
        var laser = Obj("LaserBeam", r);
        Body(laser, false, true);
        var lb = Add<LaserBeamScript>(laser);
        // The beam collider is a solid 8 by 0.3 box on a Beam child, with a laserbeamdamage of 4.
        lb.laserbeamcollider = Box(Obj("Beam", laser.transform), new Vector3(8, 1, 0.3f));
        lb.laserPS = new[] { PS("LaserPS", laser.transform) };
        lb.lights = new[] { Add<Light>(laser) };
        lb.corelight = Child<Light>("CoreLight", laser.transform);
        lb.laserbeamsoundsource = Add<AudioSource>(laser);
        lb.laserbeamdamage = 4;

        var acid = Obj("Acid", r);
        Add<MeshRenderer>(acid); Add<AcidScript>(acid);

        var turret = Obj("Turret", r);
        turret.tag = "EnemyTurret";
        turret.transform.localPosition = new Vector3(3, 0, 3);
        Box(turret, Vector3.one); Body(turret, false, true);
        Sphere(Obj("TurretRadar", turret.transform), 8, true);
        var tai = Add<AIScript_EnemyTurret>(turret);
        tai.head = Child<Transform>("TurretHead", turret.transform);
        tai.cannon = Child<Transform>("Cannon", tai.head, new Vector3(0, 0.5f, 1.2f));
        // The turret borrows the template enemy's bullet, destruction effect, energy sphere and
        // health bar as shared references. Its max health is 150 and its score 20.
        tai.bullet = enemy.GetComponent<AIEnhancedScript>().bullet;
        tai.minfireRate = 1; tai.maxfireRate = 2; tai.ENEMY_SCORE = 20;
        var ts = Add<EnemyTurretStatsScript>(turret);
        ts.maxhealth = 150;
        ts.destructionPS = enemy.GetComponent<EnemyStatsScript>().destructionPS;
        var tl = Child<Light>("TurretLight", turret.transform); Add<LightOffScript>(tl.gameObject);
        ts.lightcore = tl;
        ts.energySphere = enemy.GetComponent<EnemyStatsScript>().energySphere;
        ts.healthbar = enemy.GetComponent<EnemyStatsScript>().healthbar;

        var root = Obj("EnemyRoot", r);
        root.transform.localPosition = new Vector3(-3, 0, 3);
        var er = Add<AIEnemyRoot>(root);
        er.anim = Add<Animator>(root);
        er.anim.clipBool = "isAttacking"; er.anim.clipLength = 1.5f;
        // The three event arrays are read in parallel and must stay the same length. At 0.5 s of
        // the 1.5 s clip setCanDamagePlayer gets 1, and at 1 s it gets 0.
        er.anim.eventTimes = new[] { 0.5f, 1f }; er.anim.eventMethods = new[] { "setCanDamagePlayer", "setCanDamagePlayer" }; er.anim.eventArguments = new[] { 1, 0 };
        er.radar = Sphere(root, 2.5f, true);
        er.damagedealer = Box(root, new Vector3(2, 1, 2), true);
        // The damage box starts disabled, while the radar sphere on the same object stays enabled.
        er.damagedealer.enabled = false;
        er.damage = 10;

        var box = Obj("BreakBox", r);
        box.transform.localPosition = new Vector3(0, 0, -3);
        Box(box, Vector3.one); Add<MeshRenderer>(box); Add<Light>(box);
        Add<BreakBoxScript>(box).destructionPS = enemy.GetComponent<EnemyStatsScript>().destructionPS;

        var blink = Obj("BlinkLight", r); Add<Light>(blink);
        var bl = Add<BlinkLight>(blink); bl.blinkspeed = 2; bl.max_intensity = 4;
        // The thunder source loops a 60-second clip. The same object also carries a
        // ChangeRotationRandomScript.
        var thunder = Obj("Thunder", r); Add<Light>(thunder); var rain = Add<AudioSource>(thunder); rain.loop = true; rain.clip = Clip("thunder"); rain.clip.length = 60; Add<ThunderScript>(thunder);
        var turn = Add<ChangeRotationRandomScript>(thunder); turn.RateTime = 0.5f; turn.offset = 30; turn.RotateY = true;

        var asteroid = Blank("Asteroid");
        Body(asteroid, true); Box(asteroid, Vector3.one);
        var ast = Add<AsteroidScript>(asteroid);
        // The asteroid prefab is given itself as its asteroid, and the explosion as a GameObject
        // rather than a transform.
        ast.asteroid = asteroid; ast.explosion = explosion.gameObject;
        ast.explosionPS = PS("AsteroidExplosionPS", asteroid.transform); ast.ExplosionDuration = 1;
        ast.hitDecal = Prefab("AsteroidDecal").transform; ast.ForceTime = 0.5f;
        var spawner = Obj("AsteroidSpawner", r);
        // The spawner sits 10 units above the room. It uses spawn ratios of 1 to 3, forces of -5
        // to 5 and an ApocalypseDuration of 20.
        spawner.transform.localPosition = new Vector3(0, 10, 0);
        var sp = Add<AsteroidSpawnerScript>(spawner);
        sp.asteroid = asteroid; sp.minSpawnRatio = 1; sp.maxSpawnRatio = 3; sp.minAsteroidForce = -5; sp.maxAsteroidForce = 5; sp.ApocalypseDuration = 20;
    }
}
