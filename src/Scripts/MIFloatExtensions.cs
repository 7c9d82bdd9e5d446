/*
 * Linearly maps a value from one range to another, with either range given in either order. Each
 * range is first sorted into min and max. A reversed old range measures from its max, and a
 * reversed new range subtracts from its max. For example, 2.5 in 0..10 to 0..100 gives 25; with
 * old range 10..0 it gives (10 - 2.5) * 100 / 10 = 75. Equal old bounds make the divisor zero.
 */
using UnityEngine;

public static class MIFloatExtensions {

	public static float MIScaleRange( this float value, float oldMin, float oldMax, float newMin, float newMax )
    {
        
        bool oldReversed = false;
        float mOldMin = Mathf.Min( oldMin, oldMax );
        float mOldMax = Mathf.Max( oldMin, oldMax );
        if ( mOldMin != oldMin ) oldReversed = true;
        
        
        bool newReversed = false;
        float mNewMin = Mathf.Min( newMin, newMax );
        float mNewMax = Mathf.Max( newMin, newMax );
        if ( mNewMin != newMin ) newReversed = true;
        
        
        float firstPass = ( value - mOldMin) * ( mNewMax - mNewMin ) / ( mOldMax - mOldMin );
        // Measuring from the old max makes the old range's high end map to the new range's low
        // end.
        if ( oldReversed ) firstPass = ( mOldMax - value) * ( mNewMax - mNewMin ) / ( mOldMax - mOldMin );
        
        
        float secondPass = firstPass + mNewMin;
        // A reversed new range counts down from its max: 25 into 100..0 gives 75.
        if ( newReversed ) secondPass = mNewMax - firstPass;
        
        
        return secondPass;
        
    }

  }

  /// <summary>
  /// These enums are declared at namespace level, outside the static class.
  /// </summary>
  public enum LoopType
  {
      loop,
      pingPong
  }

  public enum EaseType
  {
    easeInQuad,
    easeOutQuad,
    easeInOutQuad,
    easeInCubic,
    easeOutCubic,
    easeInOutCubic,
    easeInQuart,
    easeOutQuart,
    easeInOutQuart,
    easeInQuint,
    easeOutQuint,
    easeInOutQuint,
    easeInSine,
    easeOutSine,
    easeInOutSine,
    easeInExpo,
    easeOutExpo,
    easeInOutExpo,
    easeInCirc,
    easeOutCirc,
    easeInOutCirc,
    linear,
    spring,
    easeInBounce,
    easeOutBounce,
    easeInOutBounce,
    easeInBack,
    easeOutBack,
    easeInOutBack,
    easeInElastic,
    easeOutElastic,
    easeInOutElastic,
    punch
  };
