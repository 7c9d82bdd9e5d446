/*
 * Each test builds a level with a fixed random seed and a microphone recording of one constant
 * level. It advances the game one frame at a time with Host.Frame, sends taps and clicks through
 * Program, and then checks the state that results. The static paused flag, Host.scene and the
 * Screen size are shared by every test, so the assembly attribute makes the tests run one after
 * another. Each test has to call Load before anything else.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The level as the example builds it, driven through the stand-in's frames, input and microphone.
public class LevelTests
{
  /// <summary>
  /// Holds the most recent value raised by LevelPause.onPauseGame, so a test can read the pause
  /// state without a reference to the pause object.
  /// </summary>
  private static bool paused;
  private Level level;

  /// <summary>
  /// The handler is added once for the whole type, not once per test instance, so the event never
  /// gets more than one subscriber from this class.
  /// </summary>
  static LevelTests ()
  {
    LevelPause.onPauseGame += p => paused = p;
  }

  /// <summary>
  /// Seed 3 fixes the spawner's random picks, so the colour and timing checks repeat from run to
  /// run. The recording is 44100 × 3 samples, all equal to voice. The single frame at the end lets
  /// the new level's components start before the test asserts anything.
  /// </summary>
  private void Load (bool mover = false, float voice = 0)
  {
    Random.InitState(3);
    Microphone.recording = Enumerable.Repeat(voice, 44100 * 3).ToArray();
    level = Level.Load(mover);
    Host.Frame();
  }

  /// <summary>
  /// Each simulated second is 60 frames. The loop stops early once until returns true. When until
  /// is null, `?.Invoke()` gives null, which is never equal to true, so the full count of frames
  /// runs.
  /// </summary>
  private static void Run (float seconds, System.Func<bool> until = null)
  {
    for (int i = 0; i < seconds * 60 && until?.Invoke() != true; i++) Host.Frame();
  }

  /// <summary>
  /// FindObjectsOfType returns only active objects, so pooled characters and particles count here
  /// only while they are in use.
  /// </summary>
  private static GameObject[] Chars () => Object.FindObjectsOfType<CharAnim>().Select(c => c.gameObject).ToArray();
  private static Color[] Particles () => Object.FindObjectsOfType<Particl>().Select(p => p.GetComponent<Renderer>().material.color).ToArray();

  /// <summary>
  /// Single fails the test unless exactly one character is active by the time the first one
  /// appears.
  /// </summary>
  private GameObject PlayUntilSpawned ()
  {
    Program.Tap();
    Run(10, () => Chars().Length > 0);
    return Chars().Single();
  }

  [Fact]
  public void TapPlaysAndPauses ()
  {
    Load();
    Assert.Equal("Tap to play!", level.tapText.text);
    Assert.True(paused && RenderSettings.fog);
    Program.Tap();
    Run(0.6f);
    Assert.False(paused || RenderSettings.fog);
    // After 0.6 s the pause panel has slid up to y = 720. When the game pauses again, it slides
    // back to 0.
    Assert.Equal(720, level.pause.rect.localPosition.y);
    Program.Tap();
    Assert.True(paused);
    Run(0.6f);
    Assert.True(RenderSettings.fog);
    Assert.Equal(0, level.pause.rect.localPosition.y);
  }

  [Fact]
  public void SliderOnHandleSetsSensitivityWithoutTogglingPause ()
  {
    Load();
    Assert.Equal("Mic Sensitivity: 50", level.sliderInfo.text);
    // The click is pressed on the handle and released elsewhere. paused staying true shows that a
    // drag on the slider never reaches the tap that toggles pausing.
    Program.Click(level.handle.rect.x + 1, level.handle.rect.y + 1, true);
    level.slider.value = 0.8f;
    Program.Click(0, 0, false);
    Assert.True(paused);
    Assert.Equal("Mic Sensitivity: 80.0", level.sliderInfo.text);
    Assert.Equal(80, MicController.instance.SliderSensitivity);
    HandleAnim anim = level.handle.GetComponent<HandleAnim>();
    Assert.Equal(8, anim.animSpeed);
    int flips = 0;
    for (int i = 0; i < 60; i++)
    {
      UnityEngine.UI.Sprite before = anim.image.sprite;
      Host.Frame();
      if (anim.image.sprite != before) flips++;
    }
    // animSpeed 8 over 60 frames (one second) should give about 8 sprite changes. The range allows
    // one change either way for frame rounding.
    Assert.InRange(flips, 7, 9);
  }

  [Fact]
  public void VoiceRaisesPlatformAndSilenceLowersIt ()
  {
    Load(voice: 0.5f);
    Run(1);
    // Before the first tap the platform stays at 11, even though the voice is already recorded.
    Assert.Equal(11, level.platform.transform.position.y);
    Program.Tap();
    Run(0.4f);
    Assert.InRange(level.platform.transform.position.y, 0.5f, 3);
    Run(1);
    Assert.True(MicController.instance.InputSmoothed > 0.9f);
    Assert.Equal(11, level.platform.transform.position.y);
    Assert.True(level.face.faces[1].enabled && !level.face.faces[0].enabled);
    Assert.NotEqual(1, level.face.transform.localScale.y);
    Run(1.2f);
    // Load plus 1 + 0.4 + 1 + 1.2 s is now longer than the 3 × 44100-sample recording. The face
    // switches back, and one second later the platform is down at 0.5.
    Assert.True(level.face.faces[0].enabled);
    Run(1);
    Assert.Equal(0.5f, level.platform.transform.position.y);
  }

  [Fact]
  public void SpawnerMakesCharactersOfTheThreeColours ()
  {
    Load();
    Program.Tap();
    // No character appears in the first 4 s of play, and one appears before 5 s.
    Run(4);
    Assert.Empty(Chars());
    Run(1);
    CharAnim c = Chars().Single().GetComponent<CharAnim>();
    Assert.Equal(level.spawner.charColors[c.myColor], c.GetComponent<Renderer>().material.color);
    Run(21);
    Assert.Equal(2, level.spawner.spawnRate);
  }

  [Fact]
  public void PhysicsCharacterHopsRight ()
  {
    Load();
    Rigidbody body = PlayUntilSpawned().GetComponent<Rigidbody>();
    Run(2, () => body.velocity.x > 0);
    Assert.Equal(new Vector3(6.1f, 8, 0), body.velocity);
    float x = body.transform.position.x;
    Run(0.5f);
    Assert.True(body.transform.position.x > x + 2);
  }

  [Fact]
  public void MoverCharacterHopsOneUnitRight ()
  {
    Load(mover: true);
    GameObject c = PlayUntilSpawned();
    CharacterMover m = c.GetComponent<CharacterMover>();
    Vector3 start = c.transform.position;
    Run(2, () => m.state == CharacterMover.CharState.Moving);
    Run(1, () => m.state == CharacterMover.CharState.Idle);
    Assert.Equal(start + new Vector3(1, 0, 0), c.transform.position);
    Run(2, () => m.state == CharacterMover.CharState.Moving);
    // The water trigger takes the mover away. Waiting until c is active again shows that the same
    // pooled object is reused, and the check after that shows it still moves.
    c.transform.position = Object.FindObjectsOfType<DeathTrigger>().First(d => d.water).transform.position;
    Host.Frame();
    Run(6, () => c.activeSelf);
    start = c.transform.position;
    Run(2);
    Assert.NotEqual(start, c.transform.position);
  }

  [Fact]
  public void HomeCountsItsColourAndBurstsAnyOther ()
  {
    Load();
    GameObject c = PlayUntilSpawned();
    for (int i = 0; i < 3; i++) Assert.Equal(level.spawner.charColors[i], level.homes[i].r.material.color);
    HomeTrigger home = level.homes[c.GetComponent<CharAnim>().myColor];
    c.transform.position = home.transform.position;
    Host.Frame();
    Assert.False(c.activeSelf);
    Assert.Equal("1", home.t.text);
    Assert.Empty(Particles());
    Run(5, () => Chars().Length > 0);
    CharAnim other = Chars().Single().GetComponent<CharAnim>();
    // (myColor + 1) % 3 always names a home of a different colour. For example, myColor 2 gives
    // home 0.
    other.transform.position = level.homes[(other.myColor + 1) % 3].transform.position;
    Host.Frame();
    Assert.Equal("1", home.t.text);
    Assert.Equal(Enumerable.Repeat(level.spawner.charColors[other.myColor], 20), Particles());
  }

  [Fact]
  public void WaterSplashesAndTheOtherTriggerGivesConfetti ()
  {
    Load();
    GameObject c = PlayUntilSpawned();
    DeathTrigger[] deaths = Object.FindObjectsOfType<DeathTrigger>();
    c.transform.position = deaths.First(d => d.water).transform.position;
    Host.Frame();
    Assert.False(c.activeSelf);
    Assert.Equal(Enumerable.Repeat(level.particlSpawn.pC[3], 20), Particles());
    Run(3.1f);
    Assert.Empty(Particles());
    Run(5, () => Chars().Length > 0);
    Chars().Single().transform.position = deaths.First(d => !d.water).transform.position;
    Host.Frame();
    Assert.Equal(60, Particles().Length);
    // Both sequences are sorted by their index in charColors, so the 60 confetti particles must
    // use exactly the three character colours.
    Assert.Equal(level.spawner.charColors, Particles().Distinct().OrderBy(p => System.Array.IndexOf(level.spawner.charColors, p)));
  }

  [Fact]
  public void WavesSlideRightWrapAndBob ()
  {
    Load();
    Program.Tap();
    Run(0.6f);
    Transform wave = level.waves[0].transform;
    Vector3 start = wave.position;
    Run(1);
    // 1 s of sliding moves the wave 0.6 to the right. After 2.4 s more it is left of that point,
    // so it has wrapped.
    Assert.Equal(start.x + 0.6f, wave.position.x, 3);
    Assert.NotEqual(start.y, wave.position.y);
    Run(2.4f);
    Assert.True(wave.position.x < start.x + 0.6f);
  }

  [Fact]
  public void FrameRateAsksForSixtyAndShowsIt ()
  {
    Load();
    Run(0.5f);
    Assert.Equal(60, Application.targetFrameRate);
    Assert.Contains("<b>60</b>", level.frameText.text);
  }

  [Fact]
  public void AspectLetterboxesLandscapeOnly ()
  {
    Load();
    // With the 1280 × 720 screen that is set back below, 0.421875 × 1280 = 540 px wide and
    // 0.2890625 × 1280 = 370 = (1280 − 540) / 2, which is a centred column. The last assert checks
    // the rect made by the portrait Load, because no Load follows the restore.
    Assert.Equal(new Rect(0.2890625f, 0, 0.421875f, 1), level.camera.rect);
    Screen.width = 720;
    Screen.height = 1280;
    Load();
    Screen.width = 1280;
    Screen.height = 720;
    Assert.Equal(new Rect(0, 0, 1, 1), level.camera.rect);
  }

  [Fact]
  public void ScaleRangeMapsEitherRangeReversed ()
  {
    // 2 is 20% of the way from 0 to 10. Reversing one range gives 80, and reversing both gives 20
    // again.
    Assert.Equal(20, 2f.MIScaleRange(0, 10, 0, 100));
    Assert.Equal(80, 2f.MIScaleRange(10, 0, 0, 100));
    Assert.Equal(80, 2f.MIScaleRange(0, 10, 100, 0));
    Assert.Equal(20, 2f.MIScaleRange(10, 0, 100, 0));
  }

  [Fact]
  public void PauseStopsTheClocksAndResumingGivesVelocitiesBack ()
  {
    Load();
    Rigidbody body = PlayUntilSpawned().GetComponent<Rigidbody>();
    Run(2, () => body.velocity.x > 0);
    body.GetComponent<CharAnim>().SpawnParticles(false, false);
    Program.Tap();
    Vector3 velocity = body.velocity, position = body.transform.position, wave = level.waves[0].transform.position;
    Run(5);
    Assert.Equal(position, body.transform.position);
    Assert.Equal(wave, level.waves[0].transform.position);
    // Unpaused, particles are gone after 3.1 s (see the water test). These 20 are still here after
    // 5 s, so their lifetimes stop while the game is paused.
    Assert.Equal(20, Particles().Length);
    Assert.Single(Chars());
    Program.Tap();
    Run(1, () => !paused);
    // The velocity from before the pause must come back exactly, not be recomputed.
    Assert.Equal(velocity, body.velocity);
    Run(0.1f);
    Assert.NotEqual(position, body.transform.position);
  }

  [Fact]
  public void PoolsGrowWhenAllAreInUse ()
  {
    Load();
    GameObject c = PlayUntilSpawned();
    // Every sibling in the character pool is switched on, so all 20 are in use and the next spawn
    // must add a 21st.
    Host.scene.Where(o => o.transform.parent == c.transform.parent).ToList().ForEach(o => o.SetActive(true));
    Assert.Equal(20, Chars().Length);
    Run(4, () => Chars().Length > 20);
    Assert.Equal(21, Chars().Length);
    for (int i = 0; i < 6; i++) level.particlSpawn.SpawnHere(0, Vector3.zero);
    // 6 bursts of 20 particles gives 120.
    Assert.Equal(120, Particles().Length);
  }

  [Fact]
  public void MoverRidesThePlatformStaysOverNothingAndDiesOnSpecial ()
  {
    Load(mover: true);
    GameObject c = PlayUntilSpawned();
    CharacterMover m = c.GetComponent<CharacterMover>();
    c.transform.position = new Vector3(-5, 0.5f, 0);
    Run(3, () => c.transform.parent == level.platform.transform && m.state == CharacterMover.CharState.Idle);
    Assert.Equal(level.platform.transform.position.y + 1, c.transform.position.y);
    c.transform.parent = null;
    // At x = 30 there is nothing under the mover, and it stays in place instead of falling.
    c.transform.position = new Vector3(30, 5, 0);
    Run(2);
    Assert.Equal(new Vector3(30, 5, 0), c.transform.position);
    GameObject special = new GameObject("Special") { tag = "special" };
    special.AddComponent<BoxCollider>();
    special.transform.position = new Vector3(31, 3, 0);
    // The special collider takes the character out of Host.scene entirely, where the water and
    // home triggers only deactivate it.
    Run(3, () => !Host.scene.Contains(c));
    Assert.DoesNotContain(c, Host.scene);
  }
}
