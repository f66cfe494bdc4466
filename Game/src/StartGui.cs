/*
 * Runs the title screen: it shows saved money, buttons for help, sound, market, start and exit,
 * and an exit prompt with cancel and confirm. Two TouchManager instances hold the buttons, and
 * exit_will chooses which one Update feeds, so while the prompt is open only cancel and confirm
 * respond. Press callbacks only set the flags OnGUI uses to pick the pressed texture; end
 * callbacks play the tap sound and then act. Nothing reads input or draws while HelpGui.on is set.
 */
using UnityEngine;

using Mitato;


public class StartGui : MonoBehaviour
{
  public Texture  background;

  public AudioClip tapSound;

  public Texture    cashTexture;

  public GUISkin    skin;

  public Texture    startButton;
  public Texture    startButtonPressed;

  public Texture    helpButton;
  public Texture    helpButtonPressed;

  public Texture    marketButton;
  public Texture    marketButtonPressed;

  public Texture    soundButtonOn;
  public Texture    soundButtonOnPressed;
  public Texture    soundButtonOff;
  public Texture    soundButtonOffPressed;

  public Texture    exitButton;
  public Texture    exitButtonPressed;
  public Texture    exitPrompt;
  public Texture    cancelExitButton;
  public Texture    cancelExitButtonPressed;
  public Texture    confirmExitButton;
  public Texture    confirmExitButtonPressed;

  protected TouchManager touchManager = new TouchManager();
  /// <summary>
  /// Holds only the prompt's cancel and confirm buttons, fed instead of touchManager while
  /// exit_will is true.
  /// </summary>
  protected TouchManager exitTouchManager = new TouchManager();

  /// <summary>
  /// True while the exit prompt is open: OnExitEnded sets it and OnCancelExitEnded clears it.
  /// </summary>
  protected bool exit_will;

  protected bool start_pressed;
  protected bool help_pressed;
  protected bool market_pressed;
  protected bool sound_pressed;

//exit prompt
  protected bool exit_pressed;
  protected bool cancel_exit_pressed;
  protected bool confirm_exit_pressed;


//METHODS
  private void Awake()
  {
    // Applies the saved mute to the listener, as SoundManager asks at startup.
    SoundManager.muted = SoundManager.muted;

    touchManager.AddButton(GUIHelper.PointsRect(450, 6, 500, 60),
        OnHelpPressed,
        OnHelpEnded);

    touchManager.AddButton(GUIHelper.PointsRect(505, 6, 555, 60),
        OnSoundPressed,
        OnSoundEnded);

    touchManager.AddButton(GUIHelper.PointsRect( 85, 385, 246, 474),
        OnMarketPressed,
        OnMarketEnded);

    touchManager.AddButton(GUIHelper.PointsRect(454, 333, 776, 472),
        OnStartPressed,
        OnStartEnded);

    touchManager.AddButton(GUIHelper.PointsRect(730, 6, 790, 66),
        OnExitPressed,
        OnExitEnded);

    exitTouchManager.AddButton(GUIHelper.PointsRect(276, 245, 386, 306),
        OnCancelExitPressed,
        OnCancelExitEnded);

    exitTouchManager.AddButton(GUIHelper.PointsRect(394, 245, 506, 306),
        OnConfirmExitPressed,
        OnConfirmExitEnded);
  }




  public void pc_inputs()
  {
  }

  public void exit_pc_inputs()
  {
  }


  private void Update()
  {
    // While help is open, neither set of buttons nor the Escape key is read.
    if(HelpGui.on) return;

    if(exit_will) {
      exitTouchManager.Update();
      exit_pc_inputs();
    } else {
      touchManager.Update();
      pc_inputs();
    }

  //application
    if(Application.platform == RuntimePlatform.Android) {
      // On Android the Escape key presses the exit button, which opens the prompt rather than
      // quitting; this runs even while the prompt is already open.
      if(Input.GetKeyDown(KeyCode.Escape))
        OnExitPressed(new TouchInput());
      
      if(Input.GetKeyUp(KeyCode.Escape))
        OnExitEnded(new TouchInput());
    }
  }


  private void OnGUI()
  {
    if(HelpGui.on) return;

    Matrix4x4 matrix = GUI.matrix;
    GUI.matrix = GUIHelper.ScaledMatrix;
    GUI.skin = skin;


    GUIHelper.DrawBackground(background);

  //cash
    GUIHelper.DrawTexture(cashTexture, new Vector2(600, 34));
    // D5 pads to five digits, so 1234 shows as 01234, one digit fewer than the market's display.
    GUI.Label(new Rect(630, 22, 160, 30), MoneyManager.Total.ToString("D5"), "market-cash");

  //help
    if(help_pressed)
      GUIHelper.DrawTexture(helpButtonPressed, new Vector2(475, 34));
    else
      GUIHelper.DrawTexture(helpButton, new Vector2(475, 34));

  //sound
    if(SoundManager.muted) {
      if(sound_pressed)
        GUIHelper.DrawTexture(soundButtonOffPressed, new Vector2(530, 34));
      else
        GUIHelper.DrawTexture(soundButtonOff, new Vector2(530, 34));
    } else {
      if(sound_pressed)
        GUIHelper.DrawTexture(soundButtonOnPressed, new Vector2(530, 34));
      else
        GUIHelper.DrawTexture(soundButtonOn, new Vector2(530, 34));
    }

  //exit
    if(exit_pressed)
      GUIHelper.DrawTexture(exitButtonPressed, new Vector2(760, 34));
    else
      GUIHelper.DrawTexture(exitButton, new Vector2(760, 34));

  //market
    if(market_pressed)
      GUIHelper.DrawTexture(marketButtonPressed, new Vector2(159, 436));
    else
      GUIHelper.DrawTexture(marketButton, new Vector2(159, 436));

  //start
    if(start_pressed)
      GUIHelper.DrawTexture(startButtonPressed, new Vector2(621, 408));
    else
      GUIHelper.DrawTexture(startButton, new Vector2(621, 408));


  //if we are exiting, draw prompt and its buttons
    if(exit_will) {
      // The prompt is drawn last so it covers the main buttons, which stay visible but get no
      // input while it is open.
      GUIHelper.DrawTexture(exitPrompt, new Vector2(390, 240));

      if(cancel_exit_pressed)
        GUIHelper.DrawTexture(cancelExitButtonPressed, new Vector2(331, 276));
      else
        GUIHelper.DrawTexture(cancelExitButton, new Vector2(331, 276));

      if(confirm_exit_pressed)
        GUIHelper.DrawTexture(confirmExitButtonPressed, new Vector2(450, 275));
      else 
        GUIHelper.DrawTexture(confirmExitButton, new Vector2(450, 275));
    }

    GUI.matrix = matrix;
  }

//ACTIONS
  public void OnStartPressed(TouchInput touch)
  {
    start_pressed = true;
  }

  public void OnStartEnded(TouchInput touch)
  {
    start_pressed = false;
    audio.PlayOneShot(tapSound);

    Application.LoadLevel("Levels");
  }




  public void OnHelpPressed(TouchInput touch)
  {
    help_pressed = true;
  }

  public void OnHelpEnded(TouchInput touch)
  {
    help_pressed = false;
    audio.PlayOneShot(tapSound);

    HelpGui.on = true;
  }



  public void OnMarketPressed(TouchInput touch)
  {
    market_pressed = true;
  }

  public void OnMarketEnded(TouchInput touch)
  {
    market_pressed = false;
    audio.PlayOneShot(tapSound);

    // Records this scene's index so the market's back button returns here.
    MarketGui.previousLevel = Application.loadedLevel;
    Application.LoadLevel("Market");
  }



  public void OnSoundPressed(TouchInput touch)
  {
    sound_pressed = true;
  }

  public void OnSoundEnded(TouchInput touch)
  {
    sound_pressed = false;
    audio.PlayOneShot(tapSound);

    SoundManager.toggle();
  }


  public void OnExitPressed(TouchInput touch)
  {
    exit_pressed = true;
  }

  public void OnExitEnded(TouchInput touch)
  {
    exit_pressed = false;
    audio.PlayOneShot(tapSound);
    
    // Moves input to exitTouchManager from the next Update; the main buttons stop responding until
    // cancel.
    exit_will = true;
	BxAds.OnExit();
  }

  public void OnCancelExitPressed(TouchInput touch)
  {
    cancel_exit_pressed = true;
  }

  public void OnCancelExitEnded(TouchInput touch)
  {
    cancel_exit_pressed = false;
    audio.PlayOneShot(tapSound);

    // Hands input back to touchManager; the prompt disappears on the next OnGUI.
    exit_will = false;
  }

  public void OnConfirmExitPressed(TouchInput touch)
  {
    confirm_exit_pressed = true;
  }

  public void OnConfirmExitEnded(TouchInput touch)
  {
    confirm_exit_pressed = false;
    audio.PlayOneShot(tapSound);

	// store upgrades and money
    Prefs.Flush();
	
    Application.Quit();
  }
}
