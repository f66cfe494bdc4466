/*
 * Runs the shop scene: it browses a looped list of items, buys packs of stock with saved money,
 * and returns to the scene stored in previousLevel. Touch buttons registered in Awake set a
 * pressed flag on touch and act on release. Update counts the shown money down after a purchase,
 * or drives a blink when a purchase is refused, and OnGUI draws from these fields. Both animations
 * share t, so each action calls EndBuy first to snap a running count-down to the real total.
 */
using UnityEngine;

using Mitato;


public class MarketGui : MonoBehaviour
{
  public MarketItem[]  items;

  public Texture[]     skulls;

  public AudioClip    tapSound;
  public AudioClip    buySound;
  public AudioClip    cantBuySound;

  public GUISkin       skin;

  /// <summary>
  /// Set by the scene that opens the market; OnBackEnded loads this level index.
  /// </summary>
  public static int   previousLevel;

  public float        step_speed  = 1f;
  public float        blink_speed = 1f;
  public int          blink_count = 3;
  public Color        blink_color;


  /// <summary>
  /// Displayed amount only; during a purchase it lags behind MoneyManager.Total.
  /// </summary>
  protected int       money;

  public Texture      cashTexture;
 
  public Texture      previousTexture;
  public Texture      previousPressedTexture;
  public Texture      nextTexture;
  public Texture      nextPressedTexture;
  public Texture      backTexture;
  public Texture      backPressedTexture;
  public Texture      buyTexture;
  public Texture      buyPressedTexture;

  protected bool      previousPressed;
  protected bool      nextPressed;
  protected bool      backPressed;
  protected bool      buyPressed;


//----
  protected TouchManager touchManager = new TouchManager();

  protected int     itemIndex;
  protected bool    buying;

  protected float   t;

  protected bool    blink_money;
  protected bool    blink_stock;
  protected bool    blink_switch;

  public MarketItem item
  {
    get {
      return items[itemIndex];
    }
  }

  void Awake()
  {
    // With the cheat on and not yet used, money is zeroed, every item is filled to its limit and
    // the Game scene is loaded; cheated keeps this to one time.
    if(GameLogic.cheat && ! GameLogic.cheated) {
      MoneyManager.Saved = 0;
      foreach(MarketItem it in items) {
        it.stock = it.stock_limit;
      }

      GameLogic.cheated = true;
      Application.LoadLevel("Game");
    }

    touchManager.AddButton(GUIHelper.PointsRect(0, 169, 100, 315),
        OnPreviousPressed,
        OnPreviousEnded);
    
    touchManager.AddButton(GUIHelper.PointsRect(700, 169, 800, 315),
        OnNextPressed,
        OnNextEnded);
    
    touchManager.AddButton(GUIHelper.PointsRect(480, 360, 726, 462),
        OnBuyPressed,
        OnBuyEnded);

    touchManager.AddButton(GUIHelper.PointsRect(45, 385, 184, 468),
        OnBackPressed,
        OnBackEnded);
    
  
    money = MoneyManager.Total;
  }

  void pc_inputs()
  {
  }

 
  public void Update()
  {
    // The early return also skips input and the purchase count-down while blinking. With
    // blink_speed 1, t rises one per second, blink_switch is true in the second half of each
    // second, and blinking stops once t passes blink_count.
    if(blink_money || blink_stock) {
      t += Time.deltaTime * blink_speed;
      blink_switch = (t % 1) > 0.5;

      if(t > blink_count) {
        t = 0;
        blink_money = false;
        blink_stock = false;
      }

      return;
    }

  //doing this in Update() to avoid latency
    if(buying) {
      t += Time.deltaTime * step_speed;
      // Counts from the pre-purchase total down to the current one: spending 300 from 1000 shows
      // 850 at t = 0.5. Lerp clamps t at 1, so the equality below is reached and EndBuy resets.
      money = (int)Mathf.Lerp(MoneyManager.Total + item.price,
          MoneyManager.Total,
          t);

      if(money == MoneyManager.Total)
        EndBuy();
    }

  //input
    touchManager.Update();
    pc_inputs();

    // On Android the Escape key acts as the back button, with press and release mapped separately.
    if(Application.platform == RuntimePlatform.Android) {
      if(Input.GetKeyDown(KeyCode.Escape))
        OnBackPressed(new TouchInput());
      
      if(Input.GetKeyUp(KeyCode.Escape))
        OnBackEnded(new TouchInput());
    }
  }

  public void OnGUI()
  {
    Matrix4x4 matrix = GUI.matrix;
    GUI.matrix = GUIHelper.ScaledMatrix;
    GUI.skin = skin;

    GUIHelper.DrawBackground(item.texture);

  //money
    if(blink_money) {
      if(blink_switch) {
        GUIHelper.DrawTexture(cashTexture, new Vector2(539, 36));
        
        GUI.color = blink_color;
        // D6 pads to six digits, so 1234 shows as 001234.
        GUI.Label(new Rect(568, 24, 160, 30), money.ToString("D6"), "market-cash");
        GUI.color = Color.white;
      }

    } else {
      GUIHelper.DrawTexture(cashTexture, new Vector2(539, 36));
      
      GUI.Label(new Rect(568, 24, 160, 30), money.ToString("D6"), "market-cash");
    }

  //properties
    if(item.show_properties) {
      // Power, speed and accuracy index straight into skulls, so each must be below skulls.Length.
      GUIHelper.DrawTexture(skulls[item.power], new Vector2(598, 137));
      GUIHelper.DrawTexture(skulls[item.speed], new Vector2(598, 162));
      GUIHelper.DrawTexture(skulls[item.accuracy], new Vector2(598, 189));
    }

  //stock
    Rect stockRect;
    
    if(item.bullets)
      stockRect = new Rect(555, 240, 100, 30);
    else
      stockRect = new Rect(555, 230, 100, 30);

    // The stock labels are drawn after this turn and the price after a further one; GUI.matrix is
    // set back to ScaledMatrix before the buttons so they are drawn unturned.
    GUIHelper.RotateAroundPivot(-3, new Vector2(585, 300));

    if(item.display_stock_pack) {
      GUI.color = item.stock_text_color;
      GUI.Label(new Rect(440, 160, 100, 30), item.stock_pack.ToString("x 0"), "market-stock-pack");
      GUI.color = Color.white;
    }

    if(blink_stock) {
      if(blink_switch) {
        GUI.color = blink_color;
        GUI.Label(stockRect, item.stock_to_s, "market-stock");
        GUI.color = Color.white;
      }
    } else {
      GUI.color = item.stock_text_color;
      GUI.Label(stockRect, item.stock_to_s, "market-stock");
      GUI.color = Color.white;
    }

    GUIHelper.RotateAroundPivot(-2, new Vector2(585, 300));

  //price
    GUI.Label(new Rect(542, 290, 100, 30), item.price.ToString(), "market-price");

  //the buy/back buttons
    GUI.matrix = GUIHelper.ScaledMatrix;

    //previous
    if(previousPressed)
      GUIHelper.DrawTexture(previousPressedTexture, new Vector2(36, 241)); 
    else
      GUIHelper.DrawTexture(previousTexture, new Vector2(36, 241)); 
    
    //next
    if(nextPressed)
      GUIHelper.DrawTexture(nextPressedTexture, new Vector2(762, 241));
    else
      GUIHelper.DrawTexture(nextTexture, new Vector2(762, 241));

    //back
    if(backPressed)
      GUIHelper.DrawTexture(backPressedTexture, new Vector2(113, 430));
    else
      GUIHelper.DrawTexture(backTexture, new Vector2(113, 430));

    //buy 
    if(buyPressed)
      GUIHelper.DrawTexture(buyPressedTexture, new Vector2(602, 412));
    else
      GUIHelper.DrawTexture(buyTexture, new Vector2(602, 412));

    GUI.matrix = matrix;
  }


//ACTIONS
  public void OnPreviousPressed(TouchInput touch)
  {
    previousPressed = true;
  }

  public void OnPreviousEnded(TouchInput touch)
  {
    previousPressed = false;
    EndBuy();

    audio.PlayOneShot(tapSound);

    // Wraps around: going back from the first item selects the last, and next from the last
    // selects the first.
    itemIndex--;
    if(itemIndex < 0)
      itemIndex = items.Length - 1;
  }

  public void OnNextPressed(TouchInput touch)
  {
    nextPressed = true;
  }

  public void OnNextEnded(TouchInput touch)
  {
    nextPressed = false;
    EndBuy();

    audio.PlayOneShot(tapSound);

    itemIndex++;
    if(itemIndex > items.Length - 1)
      itemIndex = 0;
  }

  
  public void OnBuyPressed(TouchInput touch)
  {
    buyPressed = true;
  }

  public void OnBuyEnded(TouchInput touch)
  {
    buyPressed = false;
    EndBuy();

  //if we don't have enough to buy will blink the cash or the shelf 
    if(item.price > MoneyManager.Total) {
      audio.PlayOneShot(cantBuySound);
      blink_money = true;
    } else if(item.stock >= item.stock_limit) {
      audio.PlayOneShot(cantBuySound);
      blink_stock = true;
    } else {
      // MoneyManager.Total drops at once; buying only animates the displayed money toward it.
      buying = true;
      MoneyManager.Spend(item.price);
      audio.PlayOneShot(buySound);

      // Stock stops at stock_limit: with stock 9, limit 10 and pack 5 it becomes 10.
      item.stock += Mathf.Clamp(item.stock_pack, 0, item.stock_limit - item.stock);
    }
  }


  public void OnBackPressed(TouchInput touch)
  {
    backPressed = true;
  }

  public void OnBackEnded(TouchInput touch)
  {
    backPressed = false;
    EndBuy();

    audio.PlayOneShot(tapSound);
    // save before leaving
	Prefs.Flush();
    Application.LoadLevel(previousLevel);
  }


//HELPERS
  public void EndBuy()
  {  
    // Does nothing unless a purchase is counting down; otherwise it snaps the display to the real
    // total and frees t for the next animation.
    if(buying) {
      money = MoneyManager.Total;
      t = 0;
      buying = false;
    }
  }
}
