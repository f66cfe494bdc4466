/*
 * Market entry asset whose stock lives in preferences under stock_pref_key, with stock_start
 * passed as the default.
 */
using UnityEngine;

[System.Serializable]
public class MarketItem:ScriptableObject{

  public Texture texture;
  public int price;
  public bool bullets = false;

  public bool  show_properties = false;
  public int  power, speed, accuracy;

  public string stock_pref_key;
  public int stock_start;
  public int stock_limit;
  public bool display_stock_pack = false;
  public int  stock_pack = 1;

  public Color stock_text_color;

  public int stock{
    get{
      return Mitato.Prefs.Get(stock_pref_key, stock_start);
    }

    set{
      Mitato.Prefs.Set(stock_pref_key, value);
    }
  }

  public string stock_to_s{
    get{
      // Formats as count over limit, e.g. 3 and 10 give "3 / 10".
      return stock + " / " + stock_limit;
    }
  }

}
