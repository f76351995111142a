using UnityEngine;

public class InitControl : MonoBehaviour {
	
	public GUISkin guiSkin;
	public Color menuColor = new Color(0.09f, 0.77f, 1, 1);

	// Use this for initialization
	void Start ()
	{
		// Clearing PlayerPrefs also discards saved cInput mappings, so the defaults below apply on
		// every start.
		PlayerPrefs.DeleteAll();	// For debug, star always from 1
		
		cInput.Init();
		cGUI.cSkin = guiSkin;
		cGUI.bgColor = menuColor;
		cGUI.windowMaxSize = new Vector2(1024,600);

		// Each action gets a keyboard key first and a joystick input second.
		cInput.SetKey( "Left", "A", "Joy1 Axis 1-" );
		cInput.SetKey( "Right", "D", "Joy1 Axis 1+" );
		cInput.SetKey( "Up", "W", "Joy1 Axis 2-" );
		cInput.SetKey( "Down", "S", "Joy1 Axis 2+" );
		// Shoot.cs fires on Dash, Jump or Dash2, not on this Shoot key.
		cInput.SetKey( "Shoot", "Mouse0", "Joy1 Axis 10+" );
		cInput.SetKey( "Jump", "X", "Joystick1Button2" );
		cInput.SetKey( "Dash", "Space", "Joystick1Button1" );
		cInput.SetKey( "Dash2", "Joystick1Button4", "Joystick1Button3" );

		// Axis are a virtual mapping of two keys
		cInput.SetAxis( "Horizontal", "Left", "Right" );
		// Down comes before Up, so Up gives the positive direction.
		cInput.SetAxis( "Vertical", "Down", "Up" );
		// Info, Axis 'Horizontal' already exists in default InputMap, ovewriting with a new value
		// So, any call to this axis will return this second value
	}
	
	// Update is called once per frame
	void Update () {
	}
}
