/*
 * Shows the pause menu while the static on flag is set and help is not open, with buttons for
 * sound, resume, help and leave. Each button is registered in Awake with a press callback that
 * only marks it pressed for drawing and an end callback that acts. Resume and leave both call
 * PauseManager.Unpause; leave also calls MoneyManager.Loose and loads the Start scene.
 */
using UnityEngine;

using Mitato;


public class PauseGui : MonoBehaviour
{
  /// <summary>
  /// Read by other scripts as well; together with HelpGui.on it decides whether this menu reads
  /// input and draws, and Awake clears it when this component starts.
  /// </summary>
  public static bool on;

  public Texture  background;

  public AudioClip tapSound;

  public Texture    soundButtonOn;
  public Texture    soundButtonOnPressed;
  public Texture    soundButtonOff;
  public Texture    soundButtonOffPressed;

  public Texture    resumeButton;
  public Texture    resumeButtonPressed;
  public Texture    helpButton;
  public Texture    helpButtonPressed;
  public Texture    leaveButton;
  public Texture    leaveButtonPressed;

  protected TouchManager touchManager = new TouchManager();

  protected bool    help_pressed;
  protected bool    resume_pressed;
  protected bool    leave_pressed;
  protected bool    sound_pressed;

  public void Awake()
  {
    on = false;

    touchManager.AddButton(GUIHelper.PointsRect( 15,  5,  77,  63),
        OnSoundPressed,
        OnSoundEnded);

    touchManager.AddButton(GUIHelper.PointsRect(266, 139, 536, 250),
        OnResumePressed,
        OnResumeEnded);

    touchManager.AddButton(GUIHelper.PointsRect(322, 253, 483, 337),
        OnHelpPressed,
        OnHelpEnded);
    
    touchManager.AddButton(GUIHelper.PointsRect(313, 339, 486, 421),
        OnLeavePressed,
        OnLeaveEnded);
  }

  public void pc_inputs()
  {
  }

  public void Update()
  {
    if(! on)                return;
    // While help is open this menu neither reads input nor draws, so the two screens never both
    // respond.
    if(HelpGui.on)          return;

    touchManager.Update();
    pc_inputs();

    // The Escape key resumes the game, keeping the same press-then-end order as a touch.
    if(Application.platform == RuntimePlatform.Android) {
      if(Input.GetKeyDown(KeyCode.Escape))
        OnResumePressed(new TouchInput());
      
      if(Input.GetKeyUp(KeyCode.Escape))
        OnResumeEnded(new TouchInput());
    }
  }

  public void OnGUI()
  {
    if(! on)                return;
    if(HelpGui.on)          return;

    Matrix4x4 matrix = GUI.matrix;
    GUI.matrix = GUIHelper.ScaledMatrix;

    GUIHelper.DrawBackground(background);

    if(SoundManager.muted) {
      if(sound_pressed)
        GUIHelper.DrawTexture(soundButtonOffPressed, new Vector2(46, 34));
      else
        GUIHelper.DrawTexture(soundButtonOff, new Vector2(46, 34));
    } else {
      if(sound_pressed)
        GUIHelper.DrawTexture(soundButtonOnPressed, new Vector2(46, 34));
      else
        GUIHelper.DrawTexture(soundButtonOn, new Vector2(46, 34));
    }

    if(resume_pressed)
      GUIHelper.DrawTexture(resumeButtonPressed, new Vector2(402, 200));
    else
      GUIHelper.DrawTexture(resumeButton, new Vector2(402, 200));
    
    if(help_pressed)
      GUIHelper.DrawTexture(helpButtonPressed, new Vector2(403, 297));
    else
      GUIHelper.DrawTexture(helpButton, new Vector2(403, 297));
    
    if(leave_pressed)
      GUIHelper.DrawTexture(leaveButtonPressed, new Vector2(401, 382));
    else
      GUIHelper.DrawTexture(leaveButton, new Vector2(401, 382));

    GUI.matrix = matrix;
  }

  
//ACTIONS
  public void OnHelpPressed(TouchInput touch)
  {
    help_pressed = true;
  }

  public void OnHelpEnded(TouchInput touch)
  {
    help_pressed = false;
    audio.PlayOneShot(tapSound);

    // Only opens help; on stays true, so the menu shows again once HelpGui.on is cleared.
    HelpGui.on = true;
  }



  public void OnResumePressed(TouchInput touch)
  {
    resume_pressed = true;
  }

  public void OnResumeEnded(TouchInput touch)
  {
    resume_pressed = false;
    audio.PlayOneShot(tapSound);

    PauseManager.Unpause();

    // Clearing on stops Update and OnGUI from the next frame, so the menu vanishes and its buttons
    // go dead.
    on = false;
	BxAds.EnterGame();
  }


  public void OnLeavePressed(TouchInput touch)
  {
    leave_pressed = true;
  }

  public void OnLeaveEnded(TouchInput touch)
  {
    MoneyManager.Loose();

    leave_pressed = false;
    audio.PlayOneShot(tapSound);
    
    PauseManager.Unpause();
	BxAds.ExitGame();
	Application.LoadLevel("Start");
  }



  public void OnSoundPressed(TouchInput touch)
  {
    sound_pressed = true;
  }

  public void OnSoundEnded(TouchInput touch)
  {
    sound_pressed = false;
    audio.PlayOneShot(tapSound);

    // The sound button's texture follows SoundManager.muted, so it switches on the next OnGUI.
    SoundManager.toggle();
  }
}
