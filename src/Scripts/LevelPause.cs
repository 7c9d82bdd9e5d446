/*
 * Owns the pause state and broadcasts it through the static onPauseGame event. The game starts
 * paused. Any key or click toggles the pause, except one that lands on the slider handle, and each
 * toggle runs the Fade coroutine. On pausing, listeners are told first, then fog fades in and the
 * panel slides to yValues.x. On resuming, MoveUpDown is moved back to its paused position while
 * fog fades out and the panel slides to yValues.y, and only after that are listeners told. The
 * slider maps 0..1 to a mic sensitivity of 0..100 on MicController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelPause : MonoBehaviour {

  public delegate void PauseGame (bool p);
  public static event PauseGame onPauseGame;

  private bool paused = true;
  private bool canToggle = true;

  public AnimationCurve aC;
  public AnimationCurve remap;

  public MoveUpDown mUD;

  public RectTransform rect;

  public GameObject sliderHandle;
  public Slider slider;
  public Text sliderInfo;

  public Vector2 yValues;

  private bool clickedSlider;

  private float _sliderValue;

  public HandleAnim hAnim;

  private void OnEnable ()
  {
    _sliderValue = MicController.instance.SliderSensitivity;
    // The stored sensitivity is on a 0..100 scale and the slider on 0..1, so 50 gives a slider
    // value of 0.5.
    slider.value = _sliderValue * 0.01f;
    slider.onValueChanged.AddListener(SliderValue);

    sliderInfo.text = "Mic Sensitivity: " + (int)_sliderValue;

    // The handle animation speed grows with sensitivity. For example, 50 gives 2 + 50 * 0.075 =
    // 5.75.
    hAnim.animSpeed = 2 + _sliderValue * 0.075f;
  }

  private void SliderValue (float value)
  {
    _sliderValue = value * 100.0f;
    sliderInfo.text = "Mic Sensitivity: " + _sliderValue.ToString("F1");
    MicController.instance.SliderSensitivity = _sliderValue;
    hAnim.animSpeed = 2 + _sliderValue * 0.075f;
  }

	private void Start ()
  {
    // Listeners that subscribed in their OnEnable get the initial paused state here.
    if (onPauseGame != null) onPauseGame(paused);

    RenderSettings.fog = true;
    RenderSettings.fogStartDistance = -1;
    RenderSettings.fogEndDistance = 0.9f;
  }

	private void Update ()
  {
    // Input.anyKey is true for mouse buttons and stays true while a key is held. canToggle
    // prevents a second toggle until the current fade ends.
    if (Input.anyKey && canToggle)
    {
      // Checking if we clicked on the slider, different behaivor needed here
      if (Input.GetMouseButtonDown(0))
      {
        EventSystem eventSystem = EventSystem.current;
        List<RaycastResult> results = new List<RaycastResult>();

        PointerEventData pointer = new PointerEventData(eventSystem);
        pointer.position = Input.mousePosition;

        eventSystem.RaycastAll(pointer, results);

        if (results.Count > 0)
        {
          for (int i = 0; i < results.Count; i++)
          {
            if (results[i].gameObject == sliderHandle)
            {
              // clickedSlider stays set until the mouse button is released, so dragging the slider
              // never toggles the pause.
              clickedSlider = true;
            }
          }
        }
      }

      if (!clickedSlider)
      {
        paused = paused ? false : true;

        Cursor.visible = paused;

        StartCoroutine(Fade());
      }
    }

    if (Input.GetMouseButtonUp(0))
    {
      clickedSlider = false;
    }
  }

  private IEnumerator Fade ()
  {
    canToggle = false;

    float count = 0;

    // Pausing notifies listeners before the fade, so physics objects freeze at once and MoveUpDown
    // records its position.
    if (paused && onPauseGame != null) onPauseGame(paused);

    if (paused) RenderSettings.fog = true;

    if (!paused)
    {
      // Must run before the loop calls mUD.Lerp, because StartLerp records the position that Lerp
      // starts from.
      mUD.StartLerp();
    }

    while (count < 1.0f)
    {
      // Two units per second, so each fade lasts about half a second.
      count += Time.deltaTime * 2;

      float lerp = aC.Evaluate(count);

      float yPos;

      if (paused)
      {
        RenderSettings.fogStartDistance = Mathf.Lerp(2, -1, lerp);
        RenderSettings.fogEndDistance = Mathf.Lerp(3, 0.9f, lerp);

        yPos = Mathf.Lerp(yValues.y, yValues.x, lerp);
      }
      else
      {
        RenderSettings.fogStartDistance = Mathf.Lerp(-1, 2, lerp);
        RenderSettings.fogEndDistance = Mathf.Lerp(0.9f, 3, lerp);

        mUD.Lerp(lerp);

        yPos = Mathf.Lerp(yValues.x, yValues.y, lerp);
      }

      rect.localPosition = new Vector3(0, yPos, 0);

      yield return null;
    }

    if (!paused)
    {
      mUD.EndLerp();
      RenderSettings.fog = false;
    }

    canToggle = true;

    // Resuming notifies listeners only after the fade, so characters and spawning stay frozen
    // until the animation completes.
    if (!paused && onPauseGame != null) onPauseGame(paused);
  }
}
