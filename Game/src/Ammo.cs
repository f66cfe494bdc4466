/*
 * Reads and writes an ammo count through Mitato.Prefs under stock_pref_key, passing stock_start as
 * the default.
 */
using UnityEngine;

[System.Serializable]
public class Ammo:ScriptableObject{

  public string stock_pref_key;
  public int stock_start;

  public int stock{
    get{
      return Mitato.Prefs.Get(stock_pref_key, stock_start);
    }
    set{
      Mitato.Prefs.Set(stock_pref_key, value);
    }
  }
}
