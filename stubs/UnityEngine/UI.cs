// Stand-in for the Unity engine: UI components and the event system's pointer raycast.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
  public class Text : Component
  {
    public string text;
    public Material material = new Material();
  }

  public class Sprite : Object
  {
  }

  public class Image : Component
  {
    public Sprite sprite;
  }

  public class Slider : Component
  {
    public class SliderEvent
    {
      internal Action<float> listeners;

      public void AddListener (Action<float> call)
      {
        listeners += call;
      }
    }

    public SliderEvent onValueChanged = new SliderEvent();
    private float _value;

    public float value
    {
      get => _value;
      set
      {
        // There is no clamping here. Unity's Slider clamps value to its minimum and maximum, 0 and
        // 1 by default, before notifying listeners.
        if (_value == value) return;
        _value = value;
        onValueChanged.listeners?.Invoke(value);
      }
    }
  }
}

namespace UnityEngine
{
  public class RectTransform : Component
  {
    public Rect rect;

    public Vector3 localPosition
    {
      get => transform.localPosition;
      set => transform.localPosition = value;
    }
  }
}

namespace UnityEngine.EventSystems
{
  public class EventSystem : MonoBehaviour
  {
    public static EventSystem current;

    private void OnEnable ()
    {
      current = this;
    }

    public void RaycastAll (PointerEventData eventData, List<RaycastResult> raycastResults)
    {
      foreach (RectTransform r in FindObjectsOfType<RectTransform>())
      {
        if (r.rect.Contains(eventData.position)) raycastResults.Add(new RaycastResult { gameObject = r.gameObject });
      }
    }
  }

  public class PointerEventData
  {
    public Vector2 position;

    public PointerEventData (EventSystem eventSystem)
    {
    }
  }

  public struct RaycastResult
  {
    public GameObject gameObject;
  }
}
