/*
 * Builds the level scene in code. Load clears the host scene and sets gravity, then creates each
 * object through Make, attaches components and wires their fields, and at the end activates every
 * recorded object in creation order. Because objects stay inactive until that last step, no Awake
 * or OnEnable runs while references such as LevelPause's slider or Spawner's entries are still
 * unset. The character and particle objects are built with new GameObject instead of Make, so they
 * are never activated and are only handed to Spawner and ParticlSpawn. The mover flag chooses a
 * kinematic CharacterMover or a CharacterPhysics component for the character.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The level scene, as the scene file would hold it: built inactive, then activated object by object.
public class Level
{
  public Camera camera;
  public Text tapText, sliderInfo, frameText;
  public Slider slider;
  public RectTransform handle;
  public LevelPause pause;
  public MoveUpDown platform;
  public CreepoFace face;
  public Spawner spawner;
  public ParticlSpawn particlSpawn;
  public HomeTrigger[] homes = new HomeTrigger[3];
  public WaveAnim[] waves = new WaveAnim[3];

  /// <summary>
  /// Objects created through Make, in creation order. The final loop in Load activates them in this
  /// order, so their Awake and OnEnable calls follow it too.
  /// </summary>
  private List<GameObject> scene = new List<GameObject>();

  /// <summary>
  /// Each object starts inactive, so components added to it are not woken before their fields are
  /// assigned.
  /// </summary>
  private GameObject Make (string name, float x, float y, string tag = "Untagged")
  {
    GameObject o = new GameObject(name) { tag = tag };
    o.SetActive(false);
    o.transform.position = new Vector3(x, y, 0);
    scene.Add(o);
    return o;
  }

  /// <summary>
  /// Depth is 1 along z, so boxes placed at z 0 always overlap on that axis. In the host physics, a
  /// trigger box never stops a falling body; it only reports overlaps.
  /// </summary>
  private static BoxCollider Box (GameObject o, float width, float height, bool trigger)
  {
    BoxCollider b = o.AddComponent<BoxCollider>();
    b.size = new Vector3(width, height, 1);
    b.isTrigger = trigger;
    return b;
  }

  public static Level Load (bool mover)
  {
    // Destroys everything from a previous load and drops running coroutines, so Load can be called
    // more than once.
    Host.Clear();
    Physics.gravity = new Vector3(0, -25, 0);
    Level l = new Level();

    GameObject cam = l.Make("Camera", 0, 5);
    l.camera = cam.AddComponent<Camera>();
    cam.AddComponent<Aspect>();
    l.Make("MicController", 0, 0).AddComponent<MicController>();

    GameObject panel = l.Make("Menu", 0, 0);
    RectTransform rect = panel.AddComponent<RectTransform>();
    GameObject tap = l.Make("TapTo", 0, 0);
    l.tapText = tap.AddComponent<Text>();
    tap.AddComponent<TapTo>();
    l.slider = l.Make("Slider", 0, 0).AddComponent<Slider>();
    GameObject handle = l.Make("Handle", 0, 0);
    l.handle = handle.AddComponent<RectTransform>();
    // Program clicks at (621, 301), one unit inside this 40 by 40 rect, so the event system's
    // raycast hits the handle. The Menu panel's rect keeps its default zero size and never
    // contains a point.
    l.handle.rect = new Rect(620, 300, 40, 40);
    HandleAnim hAnim = handle.AddComponent<HandleAnim>();
    hAnim.image = handle.AddComponent<Image>();
    hAnim.one = new Sprite();
    hAnim.two = new Sprite();
    l.sliderInfo = l.Make("SliderInfo", 0, 0).AddComponent<Text>();
    GameObject fps = l.Make("FrameRate", 0, 0);
    l.frameText = fps.AddComponent<Text>();
    fps.AddComponent<FrameRate>();
    l.Make("EventSystem", 0, 0).AddComponent<EventSystem>();

    GameObject platform = l.Make("Creepo", 0, 0.5f, "platform");
    // With useGravity off, the host physics neither pulls the platform down nor lifts it out of
    // other boxes; it still moves by its velocity.
    platform.AddComponent<Rigidbody>().useGravity = false;
    Box(platform, 9, 1, false);
    l.platform = platform.AddComponent<MoveUpDown>();
    l.platform.endPoints = new float[] { 11, 0.5f };
    GameObject face = l.Make("Face", 0, 0.5f);
    // Setting parent keeps the world position, so the face at y 0.5 under the platform at y 0.5
    // ends with a local position of (0, 0, 0).
    face.transform.parent = platform.transform;
    // The same CreepoFace is reachable from Level.face and from the platform's cF field.
    l.face = l.platform.cF = face.AddComponent<CreepoFace>();
    l.face.faces = new Renderer[] { face.AddComponent<Renderer>(), face.AddComponent<Renderer>() };

    GameObject pause = l.Make("LevelPause", 0, 0);
    l.pause = pause.AddComponent<LevelPause>();
    // One curve object is shared by both fields. It is linear from (0, 0) to (1, 1), so
    // Evaluate(t) returns t inside 0..1, 0 below that range and 1 above it.
    l.pause.aC = l.pause.remap = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    l.pause.mUD = l.platform;
    l.pause.rect = rect;
    l.pause.sliderHandle = handle;
    l.pause.slider = l.slider;
    l.pause.sliderInfo = l.sliderInfo;
    l.pause.yValues = new Vector2 { x = 0, y = 720 };
    l.pause.hAnim = hAnim;

    // Layer 2 makes the host's Physics.Raycast skip the character. activeSelf false and not going
    // through Make keep it inactive, so its behaviours never run and FindObjectsOfType and physics
    // ignore it.
    GameObject character = new GameObject("Char") { tag = "char", layer = 2, activeSelf = false };
    character.AddComponent<Renderer>();
    Box(character, 1, 1, false);
    Rigidbody body = character.AddComponent<Rigidbody>();
    character.AddComponent<CharAnim>();
    // A kinematic body is skipped by the physics step, so CharacterMover has to place it. Without
    // mover, the body falls under the gravity set above.
    if (mover)
    {
      body.isKinematic = true;
      character.AddComponent<CharacterMover>().smooth = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, -1));
    }
    else
    {
      character.AddComponent<CharacterPhysics>();
    }

    GameObject spawner = l.Make("Spawner", -12, 0.5f, "spawner");
    l.spawner = spawner.AddComponent<Spawner>();
    l.spawner.character = character;
    // Two entry points, at x -12 and x -11, both at the spawner's height.
    l.spawner.entries = new Transform[] { l.Make("Entry", -12, 0.5f).transform, l.Make("Entry", -11, 0.5f).transform };
    l.spawner.spawnRate = 3;
    l.spawner.rateShrink = 0.05f;
    // Three colours, indexed 0 to 2, the same range as the homes' myColor values below.
    l.spawner.charColors = new Color[] { new Color(0.9f, 0.2f, 0.2f), new Color(0.2f, 0.8f, 0.3f), new Color(0.9f, 0.8f, 0.1f) };

    // Like the character, this stays inactive because it is built outside Make.
    GameObject particl = new GameObject("Particl") { activeSelf = false };
    particl.AddComponent<Renderer>();
    particl.AddComponent<Rigidbody>();
    particl.AddComponent<Particl>();
    l.particlSpawn = l.spawner.pS = l.Make("ParticlSpawn", 0, 0).AddComponent<ParticlSpawn>();
    l.particlSpawn.p = particl;
    // CharAnim.SpawnParticles passes 0 to 2 (character colours) or 3 (water), which matches these
    // four entries. Only entry 3 is given a colour here.
    l.particlSpawn.pC = new Color[] { new Color(), new Color(), new Color(), new Color(0.2f, 0.5f, 0.9f) };

    Box(l.Make("Ground", -9, -0.5f), 10, 1, false);
    // The water spans x -4 to 14 and y -4 to 0.25. It starts where the ground (x -14 to -4, top at
    // y 0) ends.
    Box(l.Make("Water", 5, -1.875f), 18, 4.25f, true).gameObject.AddComponent<DeathTrigger>().water = true;
    // The spikes span y 10.45 to 15.95, directly above the top home.
    Box(l.Make("Spikes", 8, 13.2f), 4, 5.5f, true).gameObject.AddComponent<DeathTrigger>();
    for (int i = 0; i < 3; i++)
    {
      // Home centres are at 1.95, 5.35 and 8.75, each 3.4 tall. They fill y 0.25 to 10.45 without
      // gaps, from the water's top to the spikes' bottom.
      GameObject home = l.Make("Home", 8, 1.95f + i * 3.4f);
      Box(home, 4, 3.4f, true);
      l.homes[i] = home.AddComponent<HomeTrigger>();
      // Home i accepts colour index i, matching Spawner.charColors.
      l.homes[i].myColor = i;
      l.homes[i].r = home.AddComponent<Renderer>();
      l.homes[i].t = home.AddComponent<Text>();
    }
    for (int i = 0; i < 3; i++)
    {
      // Waves sit at x -4, 2 and 8, with count values 0, 1/3 and 2/3.
      l.waves[i] = l.Make("Wave", -4 + i * 6, 0).AddComponent<WaveAnim>();
      l.waves[i].count = i / 3f;
      l.waves[i].dist = 2;
      l.waves[i].speed = 0.3f;
    }

    // Activation wakes each object's behaviours, Awake then OnEnable, now that every reference is
    // assigned.
    l.scene.ForEach(o => o.SetActive(true));
    return l;
  }
}
