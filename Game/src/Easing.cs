/*
 * Easing curves that map a progress value t, normally 0 to 1, to eased progress, most returning 0
 * at t=0 and 1 at t=1. Functions holds all 31 as delegates so a curve can be picked by index. The
 * in-out variants double t, ease the first half with the in curve and the second half with the
 * mirrored out curve, and scale each half by 0.5.
 */
using UnityEngine;

public static class Easing{

  /// <summary>
  /// Index order is fixed here: 0 is Linear and 30 is EaseInOutBounce, so reordering changes which
  /// curve each index selects.
  /// </summary>
  static public System.Func<float, float>[] Functions = new System.Func<float, float>[]{
    Linear, EaseInQuad, EaseOutQuad, EaseInOutQuad, EaseInCubic, EaseOutCubic, EaseInOutCubic,
    EaseInQuart, EaseOutQuart, EaseInOutQuart, EaseInQuint, EaseOutQuint, EaseInOutQuint,
    EaseInSine, EaseOutSine, EaseInOutSine, EaseInExpo, EaseOutExpo, EaseInOutExpo, EaseInCirc,
    EaseOutCirc, EaseInOutCirc, EaseInElastic, EaseOutElastic, EaseInOutElastic, EaseInBack,
    EaseOutBack, EaseInOutBack, EaseInBounce, EaseOutBounce, EaseInOutBounce
  };

  /*
    Expo := Exponential
    Quad := Quadratic
    Sine := Sinusoidal
    Elastic := Exponentially decaying sine wave
  */


  static public float Linear(float t){
    return t;
  }

  static public float EaseInQuad(float t){
    return t*t;
  }

  static public float EaseOutQuad(float t){
    return -t*(t - 2);
  }

  static public float EaseInOutQuad( float t){
    // t is doubled inside the condition and the second branch then decrements it, so t=0.75
    // becomes 1.5 then 0.5, giving -0.5*(0.5*-1.5-1)=0.875.
    return ((t = t*2) < 1) ?
      0.5f*t*t :
      -0.5f * ((--t) * (t-2) - 1);
  }

  static public float EaseInCubic(float t){
    return t*t*t;
  }

  static public float EaseOutCubic(float t){
    return (--t)*t*t + 1;
  }

  static public float EaseInOutCubic(float t){
    return ((t=t*2) < 1) ?
      0.5f*t*t*t :
      0.5f*((t -= 2)*t*t + 2);
  }

  static public float EaseInQuart(float t){
    return t*t*t*t;
  }

  static public float EaseOutQuart(float t){
    return -((--t)*t*t*t - 1);
  }

  static public float EaseInOutQuart(float t){
    return ((t=t*2) < 1) ?
      0.5f*t*t*t*t :
      -0.5f * ((t -= 2)*t*t*t - 2);
  }

  static public float EaseInQuint(float t){
    return t*t*t*t*t;
  }

  static public float EaseOutQuint(float t){
    return (--t)*t*t*t*t + 1;
  }

  static public float EaseInOutQuint(float t){
    return ((t=t*2) < 1 ) ?
      0.5f*t*t*t*t*t:
      0.5f*((t-=2)*t*t*t*t + 2);
  }

  static public float EaseInSine(float t){
    return -Mathf.Cos(t * (Mathf.PI/2)) + 1;
  }

  static public float EaseOutSine(float t){
    return Mathf.Sin(t * (Mathf.PI/2));
  }

  static public float EaseInOutSine(float t){
    return -0.5f * (Mathf.Cos(Mathf.PI*t) - 1);
  }

  static public float EaseInExpo(float t){
    // Guarded because 2^(10*(0-1)) is about 0.001, not 0.
    return (t == 0f) ? 0f : Mathf.Pow(2f, 10f * (t - 1)); 
  }

  static public float EaseOutExpo(float t){
    return (t == 1f) ? 1f : -Mathf.Pow(2, -10 * t) + 1;
  }

  static public float EaseInOutExpo(float t){
    if(t == 0f)
      return 0f;
    if(t == 1f)
      return 1f;
    if((t=t*2) < 1)
      return 0.5f*Mathf.Pow(2f, 10f * (t-1));
    // --t maps the second half back onto 0..1 before the decaying exponent.
    return 0.5f * (-Mathf.Pow(2f, -10f * --t) + 2);
  }

  static public float EaseInCirc(float t){
    // Inputs outside -1..1 make the square root argument negative and return NaN.
    return -(Mathf.Sqrt(1 - t*t) - 1);
  }

  static public float EaseOutCirc(float t){
    return Mathf.Sqrt(1 - (--t)*t);
  }

  static public float EaseInOutCirc(float t){
    return (t=t*2) < 1 ?
      -0.5f * (Mathf.Sqrt(1 - t*t) - 1):
      0.5f * (Mathf.Sqrt(1 - (t-=2)*t) + 1);
  }

  static public float EaseInElastic(float t){
    if(t == 0)
      return 0;
    if(t == 1)
      return 1;
    // After --t the exponent runs from -10 to 0, so the oscillation grows toward t=1; the endpoint
    // guards make 0 and 1 exact.
    return -(Mathf.Pow(2, 10 * (--t)) * Mathf.Sin( (t/.3f - 0.25f) * (2 * Mathf.PI))); 
  }

  static public float EaseOutElastic(float t){
    return (t == 0f) ? 0f : (t == 1f) ? 1f : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t / 0.3f - 0.25f) * (2f * Mathf.PI)) + 1;
  }

  static public float EaseInOutElastic(float t){
    if(t == 0) 
      return 0;
    if( (t=t*2) == 2 )
      return 1;
    if(t < 1)
      return -0.5f * (Mathf.Pow(2, 10 * (t-=1)) * Mathf.Sin((t/.45f - 0.25f) * (2 * Mathf.PI)));
    return Mathf.Pow (2f, -10f * (t-=1)) * Mathf.Sin((t/.45f - 0.25f) * (2 * Mathf.PI)) * 0.5f + 1;
  }

  static public float EaseInBack(float t){
    float s = 1.70158f;
    // Dips below zero before rising: t=0.2 gives 0.04*(2.70158*0.2-1.70158), about -0.046, while
    // t=1 gives exactly 1.
    return t*t*((s+1)*t - s);
  }

  static public float EaseOutBack(float t){
    var s = 1.70158f;
    return (--t)*t*((s + 1)*t + s) + 1;
  }

  static public float EaseInOutBack(float t){
    var s = 1.70158f;
    // Only one branch runs, so s is scaled by 1.525 just once per call.
    return ( (t=t*2) < 1 ) ?
      0.5f*(t*t*(((s*=(1.525f))+1)*t - s)) :
      0.5f*((t-=2)*t*(((s*=(1.525f))+1)*t + s) + 2);
  }

  static public float EaseInBounce(float t){
    // Mirrors the out-bounce: f(t)=1-EaseOutBounce(1-t).
    return 1f - EaseOutBounce(1f - t);
  }

  static public float EaseOutBounce(float t){
    // Four upward parabolas with factor 7.5625, which is 2.75 squared, so the first reaches 1 at
    // t=1/2.75. The subtracted offsets are the segment midpoints 1.5/2.75, 2.25/2.75 and
    // 2.625/2.75, where each later bounce dips to 0.75, 0.9375 and 0.984375 before returning to 1
    // at the segment's end.
    return (t < ( 1f / 2.75f )) ?
      ( 7.5625f * t * t ) :
      ( t < ( 2f / 2.75f ) ) ?
      ( 7.5625f * ( t -= 0.54545456f) * t + 0.75f ) :
      ( t < ( 2.5f / 2.75f ) ) ?
      ( 7.5625f * ( t -= 0.8181818f) * t + 0.9375f ) :
      ( 7.5625f * (t -= 0.95454544f) * t + 0.984375f );
  }

  static public float EaseInOutBounce(float t){
    // Each half squeezes a full bounce into half of t and half of the output.
    return ( t < 0.5f ) ?
      EaseInBounce( t * 2f) * 0.5f :
      EaseOutBounce(t * 2f - 1) * 0.5f + 0.5f;
  }
}
