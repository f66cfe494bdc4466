/*
 * Keeps per-level lock flags in preferences under keys like scenario_0_level_3_locked, passing
 * true as the default, so an unset key reads as locked.
 */
using UnityEngine;

public static class LevelManager{

  [System.NonSerialized]
  static public int last_scenario = 0;

  [System.NonSerialized]
  static private int last_level = 11;

  public static bool IsLevelLocked(object scenario, object level){
    // Debug mode and scenario 0 level 0 are never locked; the Equals checks match only a boxed int
    // 0.
    return GameLogic.debug ? false : (object.Equals(scenario, 0) && object.Equals(level, 0)) ? false : Mitato.Prefs.Get("scenario_" + scenario + "_level_" + level + "_locked", true);
  }
  public static void UnlockLevel(object scenario, object level){
    Mitato.Prefs.Set("scenario_" + scenario + "_level_" + level + "_locked", false);
  }

  public static void LevelCleared(){
    // Clearing level 11 unlocks level 0 of the next scenario, if there is one.
    if(GameLogic.level < last_level){
      UnlockLevel(GameLogic.scenario, GameLogic.level + 1);
    }else{
      if(GameLogic.scenario < last_scenario){
        UnlockLevel(GameLogic.scenario + 1, 0);
      }
    }

    Application.LoadLevel("LevelClear");
    Mitato.Prefs.Flush();
  }
}
