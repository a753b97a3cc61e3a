/*
 * Turns player input into a steering value from -1 to 1 and an acceleration value for the car,
 * with the source picked by the current EInputType. HUD button events set bit flags in
 * m_inputPressed, and those flags become fallback axis values for when Unity's keyboard axes read
 * zero. Controller and remote types read InControl action sets: m_carActions holds the default
 * gamepad bindings, and on TV a second set, m_carRemoteActions, is rebound by EnableInputType for
 * each remote type. Tilt types scale the accelerometer through TiltUsableRange. Start must run
 * EnableInputType before the axis getters give meaningful values.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;

public class InputHandler : MonoBehaviour {
   /// <summary>
   /// When true, Start saves the inspector's m_inputType into the user profile and uses it, instead
   /// of using the type stored in the profile.
   /// </summary>
   public bool ForceInputType = false;
   [SerializeField]
   private EInputType m_inputType;
   /// <summary>
   /// Accelerometer band: a reading whose magnitude is below RangeStart counts as no tilt, and a
   /// reading at or beyond RangeEnd gives full steering.
   /// </summary>
   [MinMaxRange( 0.0f, 1.0f )]
   public MinMaxRange TiltUsableRange = new MinMaxRange( 0.07f, 0.4f );
   /// <summary>
   /// SetupTiltInput sets this to true only for Tilt1 and Tilt2; nothing in this class reads it.
   /// </summary>
   public bool EnableCameraTilt = false;
   /// <summary>
   /// When false, steering is reduced to -1, 0 or 1 by ToDigitalInput or GetDigitalTilt.
   /// </summary>
   public bool UseAnalogInput = true;
   public float TiltMultiplier = 1.0f;
   /// <summary>
   /// Axis values derived from the held HUD buttons; they are returned only when Unity's
   /// "Horizontal" or "Vertical" axis reads exactly zero.
   /// </summary>
   private float m_horizontalAxis = 0.0f;
   private float m_verticalAxis = 0.0f;
   private UserProfile m_userProfile;
   private CarActions m_carActions;
   /// <summary>
   /// Created only on TV and null elsewhere, so every use checks for null first.
   /// </summary>
   private CarActions m_carRemoteActions;
   private PlayerAction m_accelAction = null;
   private PlayerAction m_nitroAction = null;
   /// <summary>
   /// Bit flags, so several HUD buttons can be held at once; BothHorizontal masks the two steering
   /// bits together.
   /// </summary>
   [System.Flags]
   private enum EInputPressed {
      None = 0,
      Left = 1 << 0,
      Right = 1 << 1,
      Forward = 1 << 2,
      Backward = 1 << 3,
      BothHorizontal = Left | Right
   }

   private EInputPressed m_inputPressed = EInputPressed.None;

   /// <summary>
   /// True for types where the car drives forward without input; GetVerticalAxis uses it to invert
   /// the remote accelerate value, so for these types holding the bound button lowers throttle.
   /// </summary>
   public bool IsAutoAccelerate { get { return m_inputType == EInputType.AutoAccelerate1 
      || m_inputType == EInputType.AutoAccelerate2
      || m_inputType == EInputType.AutoAccelerate3
      || m_inputType == EInputType.Tilt1
      || m_inputType == EInputType.Tilt2
      || m_inputType == EInputType.AppleRemoteTilt1
      || m_inputType == EInputType.AppleRemoteAutoAccelerate1
      || m_inputType == EInputType.AndroidRemoteAutoAccelerate1
      || m_inputType == EInputType.AndroidRemoteAutoAccelerate2; } }


   // Use this for initialization
   void Start( ) {
      // The HUD raises these with true on press and false on release.
      HudController hud = RRApplication.Instance.UI.HUD;
      hud.onLeftPress += OnLeftButton;
      hud.onRightPress += OnRightButton;
      hud.onAcceleratorPress += OnAccelButton;
      hud.onNitroPress += OnNitroButton;

      m_carActions = new CarActions();
      m_carActions.SetDefaultActions();

      // The remote set must exist before EnableInputType runs, because EnableInputType binds it
      // only when it is non-null.
      if (PlatformUtils.IsTV) {
         m_carRemoteActions = new CarActions();
      }

      if (ForceInputType) {
         UserProfilePersistence.Instance.SetInputType(m_inputType);
         EnableInputType(m_inputType);
      } else {
         EnableInputType(UserProfilePersistence.Instance.UserProfile.InputType);
      }
   }

   // Update is called once per frame
   void Update( ) {
      // Runs only while the component is enabled, which EnableInputType allows only for Controller
      // and remote types; WasPressed is true only in the frame the button goes down, so each press
      // fires nitro once.
      switch (m_inputType) {
         case EInputType.Controller:
            if (m_carActions.Nitro.WasPressed) {
               OnNitroButton(true);
            }
            break;
         case EInputType.AppleRemoteTilt2:
         case EInputType.AppleRemoteTilt1:
         case EInputType.AppleRemoteAutoAccelerate1:
         case EInputType.AndroidRemoteClassic1:
         case EInputType.AndroidRemoteAutoAccelerate1:
         case EInputType.AndroidRemoteAutoAccelerate2:

            if (m_carActions.Nitro.WasPressed || (m_carRemoteActions != null && m_carRemoteActions.Nitro.WasPressed)) {
               OnNitroButton(true);
            }
            break;
      }
   }

   void OnDestroy( ) {
   }

   /// <summary>
   /// Sets or clears only the given bits and keeps the others; for example, Left|Forward (5) with
   /// Left cleared becomes Forward (4).
   /// </summary>
   private void UpdateInputPressed(EInputPressed p_flagToSet, bool p_add) {
      if (p_add) {
         m_inputPressed |= (p_flagToSet);
      } else {
         m_inputPressed &= ~(p_flagToSet);
      }
   }

   private void OnLeftButton(bool p_pressed) {
      UpdateInputPressed(EInputPressed.Left, p_pressed);
      UpdateHorizontalAxis();
   }

   private void OnRightButton(bool p_pressed) {
      UpdateInputPressed(EInputPressed.Right, p_pressed);
      UpdateHorizontalAxis();
   }

   /// <summary>
   /// Both steering buttons held, or neither, gives 0; otherwise the held side gives -1 or 1.
   /// Holding Left and then pressing Right gives 0, and releasing Left then gives 1.
   /// </summary>
   private void UpdateHorizontalAxis() {
      if (((m_inputPressed & EInputPressed.BothHorizontal) == EInputPressed.BothHorizontal) 
         || ((m_inputPressed & EInputPressed.BothHorizontal) == EInputPressed.None)) {
         m_horizontalAxis = 0.0f;
      } else if ((m_inputPressed & EInputPressed.Left) != EInputPressed.None) {
         m_horizontalAxis = -1.0f;
      } else if ((m_inputPressed & EInputPressed.Right) != EInputPressed.None) {
         m_horizontalAxis = 1.0f;
      }
   }

   /// <summary>
   /// Only the Forward bit is read; Backward is tracked but does not affect the axis.
   /// </summary>
   private void UpdateVerticalAxis( ) {
      if ((m_inputPressed & EInputPressed.Forward) != EInputPressed.None) {
         m_verticalAxis = 1.0f;
      } else {
         m_verticalAxis = 0.0f;
      }
   }

   /// <summary>
   /// Classic types set Forward while the button is held, so pressing gives 1. Every other type
   /// inverts this: pressing clears Forward, so an AutoAccelerate1 car reads 0 while the button is
   /// held and 1 once it is released.
   /// </summary>
   private void OnAccelButton(bool p_pressed) {
      switch (m_inputType) {
         case EInputType.Classic1:
         case EInputType.Classic2:
            UpdateInputPressed(EInputPressed.Forward, p_pressed);
            UpdateInputPressed(EInputPressed.Backward, !p_pressed);
            UpdateVerticalAxis();
            break;
         default:
            UpdateInputPressed(EInputPressed.Forward, !p_pressed);
            UpdateInputPressed(EInputPressed.Backward, p_pressed);
            UpdateVerticalAxis();
            break;
      }
   }

   /// <summary>
   /// Release events are ignored; only a press triggers nitro.
   /// </summary>
   private void OnNitroButton(bool p_pressed) {
      if (p_pressed) {
         RRApplication.Instance.Game.PlayerCar.DoNitro();
      }
   }

   /// <summary>
   /// Stores the type, sets the tilt flag, enables or disables Update, rebinds the remote set, and
   /// finally resets the HUD vertical state. The reset gives Classic types 0 and every other type
   /// 1, so auto types start at full throttle.
   /// </summary>
   public void EnableInputType(EInputType p_type) {
      m_inputType = p_type;
      switch (p_type) {
         case EInputType.Tilt1:
         case EInputType.Tilt2:
            SetupTiltInput(true);
            break;
         default:
            SetupTiltInput(false);
            break;
      }
      switch (p_type) {
         case EInputType.Controller:
         case EInputType.AppleRemoteTilt2:
         case EInputType.AppleRemoteTilt1:
         case EInputType.AppleRemoteAutoAccelerate1:
         case EInputType.AndroidRemoteClassic1:
         case EInputType.AndroidRemoteAutoAccelerate1:
         case EInputType.AndroidRemoteAutoAccelerate2:
            SetupControllerInput(true);
            break;
         default:
            SetupControllerInput(false);
            break;
      }
      // SetActionsByInputType only adds bindings, so clearing first stops the previous type's
      // bindings from staying active.
      if (m_carRemoteActions != null) {
         m_carRemoteActions.ClearBindings();
         m_carRemoteActions.SetActionsByInputType(m_inputType);
      }
      OnAccelButton(false);
   }

   /// <summary>
   /// Turning off the MonoBehaviour stops Unity from calling Update, so nitro polling stops for
   /// non-controller types.
   /// </summary>
   private void SetupControllerInput(bool p_isController) {
      if (p_isController) {
         enabled = true;
      } else {
         enabled = false;
      }
   }

   private void SetupTiltInput(bool p_isTilt) {
      EnableCameraTilt = p_isTilt;
   }

   /// <summary>
   /// Each type has its own order of sources; each source is used only when the one before it reads
   /// zero.
   /// </summary>
   public float GetHorizontalAxis() {
      switch (m_inputType) {
         case EInputType.Classic1:
         case EInputType.Classic2:
         case EInputType.AutoAccelerate1:
         case EInputType.AutoAccelerate2:
         case EInputType.AutoAccelerate3: {
            // A keyboard or stick axis that is not zero wins over the HUD buttons; for example,
            // 0.3 with UseAnalogInput off returns 1.
            float axis = Input.GetAxis( "Horizontal" );
            return (axis == 0.0f) ? m_horizontalAxis : (UseAnalogInput ? axis : ToDigitalInput( axis ));
         }
         case EInputType.Tilt1:
         case EInputType.Tilt2: {
            // Tilt inside the dead zone reads 0, which lets the keyboard axis take over.
            float tilt = UseAnalogInput ? GetAnalogTilt() : GetDigitalTilt();
            return (tilt == 0.0f) ? Input.GetAxis( "Horizontal" ) : tilt;
         }
         case EInputType.Controller: {
            float input = m_carActions.Move.Value;
            return UseAnalogInput ? input : ToDigitalInput( input );
         }
         case EInputType.AppleRemoteTilt2:
         case EInputType.AppleRemoteTilt1: {
            // Pad steering is used first; accelerometer tilt is used only on TV, where the remote
            // set exists, and only when the pad reads 0.
            float input = UseAnalogInput ? m_carActions.Move.Value : ToDigitalInput(m_carActions.Move.Value);
            if (m_carRemoteActions != null && input == 0.0f) {
               input = UseAnalogInput ? GetAnalogTilt() : GetDigitalTilt();
            }
               
            return input;
         }
         case EInputType.AppleRemoteAutoAccelerate1:
         case EInputType.AndroidRemoteClassic1:
         case EInputType.AndroidRemoteAutoAccelerate1:
         case EInputType.AndroidRemoteAutoAccelerate2: {
            float input = m_carActions.Move.Value;
            if (m_carRemoteActions != null && input == 0.0f) {
                // The remote set is read only when the default set reads 0, so a gamepad overrides
                // the remote.
                input = m_carRemoteActions.Move.Value;
            }
            return UseAnalogInput ? input : ToDigitalInput(input);
         }
         default:
            // Reached for any type that is not listed above; the car gets no steering.
            Debug.LogWarning( "[InputHandler::GetHorizontalAxis()] Input type not implemented (" + m_inputType.ToString() + ")" );
            return 0.0f;
      }
   }

   /// <summary>
   /// For the three AppleRemote types the axes are turned a quarter turn: -y serves as X here and x
   /// as Y in GetControlAccelerationY; other types use the raw readings.
   /// </summary>
   private float GetControlAccelerationX() {
      switch (m_inputType) {
         case EInputType.AppleRemoteTilt2:
         case EInputType.AppleRemoteTilt1:
         case EInputType.AppleRemoteAutoAccelerate1:
            return -Input.acceleration.y;
         default:
            return Input.acceleration.x;
      }
   }

   private float GetControlAccelerationY() {
      switch (m_inputType) {
         case EInputType.AppleRemoteTilt2:
         case EInputType.AppleRemoteTilt1:
         case EInputType.AppleRemoteAutoAccelerate1:
            return Input.acceleration.x;
         default:
            return Input.acceleration.y;
      }
   }

   /// <summary>
   /// The X reading is multiplied by -sign(Y), and Unity's Mathf.Sign returns 1 for 0. With the
   /// default range of 0.07 to 0.4, X=0.2 and Y&lt;0 give (0.2-0.07)/0.33, about 0.39; X=0.5 is
   /// clamped to 0.4 and gives 1; magnitudes below 0.07 give 0.
   /// </summary>
   private float GetAnalogTilt() {
      float input = (Mathf.Abs( GetControlAccelerationX() ) < TiltUsableRange.RangeStart) ? 0.0f : GetControlAccelerationX() * -Mathf.Sign( GetControlAccelerationY() );
      if (input < 0.0f) {
         input = (Mathf.Clamp( input, -TiltUsableRange.RangeEnd, -TiltUsableRange.RangeStart ) + TiltUsableRange.RangeStart) / (TiltUsableRange.RangeEnd - TiltUsableRange.RangeStart);
      } else if (input > 0.0f) {
         input = (Mathf.Clamp( input, TiltUsableRange.RangeStart, TiltUsableRange.RangeEnd ) - TiltUsableRange.RangeStart) / (TiltUsableRange.RangeEnd - TiltUsableRange.RangeStart);
      }
      return input;
   }

   private float GetDigitalTilt() {
      // As in the analog path, the sign of the Y reading flips the X reading; only the sign picks
      // the direction.
      float input = (Mathf.Abs(GetControlAccelerationX()) < TiltUsableRange.RangeStart) ? 0.0f : GetControlAccelerationX() * -Mathf.Sign(GetControlAccelerationY());
      // Any tilt past the dead zone becomes full steering in that direction.
      if (input < 0.0f) {
         input = -1.0f;
      } else if (input > 0.0f) {
         input = 1.0f;
      }
      return input;
   }

   /// <summary>
   /// Keyboard, HUD and tilt types prefer Unity's "Vertical" axis and fall back to the HUD value;
   /// Controller returns the Accelerate action as it is.
   /// </summary>
   public float GetVerticalAxis() {
      switch (m_inputType) {
         case EInputType.Classic1:
         case EInputType.Classic2:
         case EInputType.AutoAccelerate1:
         case EInputType.AutoAccelerate2:
         case EInputType.AutoAccelerate3:
         case EInputType.Tilt1:
         case EInputType.Tilt2: {
            float axis = Input.GetAxis( "Vertical" );
            return (axis == 0.0f) ? m_verticalAxis : axis;
         }
         case EInputType.Controller:
            return m_carActions.Accelerate.Value;
         case EInputType.AppleRemoteTilt2:
         case EInputType.AppleRemoteTilt1:
         case EInputType.AppleRemoteAutoAccelerate1:
         case EInputType.AndroidRemoteClassic1:
         case EInputType.AndroidRemoteAutoAccelerate1:
         case EInputType.AndroidRemoteAutoAccelerate2:
            // The remote set is checked only when the default set reads 0. For auto types the
            // result is 1 - input: for AndroidRemoteAutoAccelerate1, nothing held gives 1 and the
            // bound button fully held gives 0.
            float input = m_carActions.Accelerate.Value;
            if (m_carRemoteActions != null && input == 0.0f) {
               input = m_carRemoteActions.Accelerate.Value;
            }
            return IsAutoAccelerate ? (1.0f - input) : input;
         default:
            Debug.LogWarning( "[InputHandler::GetVerticalAxis()] Input type not implemented (" + m_inputType.ToString() + ")" );
            return 0.0f;
      }
   }

   /// <summary>
   /// Unlike Mathf.Sign, 0 stays 0 here; 0.01 returns 1 and -0.5 returns -1.
   /// </summary>
   private float ToDigitalInput(float p_input) {
      if (p_input < 0.0f) {
         return -1.0f;
      } else if (p_input > 0.0f) {
         return 1.0f;
      } else {
         return 0.0f;
      }
   }

   /// <summary>
   /// InControl action set; Move combines Left as its negative side and Right as its positive side
   /// into one axis.
   /// </summary>
   private class CarActions : PlayerActionSet {
      public PlayerAction Left;
      public PlayerAction Right;
      public PlayerOneAxisAction Move;
      public PlayerAction Accelerate;
      public PlayerAction Nitro;

      public CarActions() {
         Accelerate = CreatePlayerAction( "Accelerate" );
         Nitro = CreatePlayerAction( "Nitro" );
         Left = CreatePlayerAction( "Left" );
         Right = CreatePlayerAction( "Right" );
         // Move is built from Left and Right, so it must be created after them.
         Move = CreateOneAxisPlayerAction( Left, Right );
      }

      /// <summary>
      /// Gamepad defaults; on TV the devices built from m_remoteDevicesClassNames are excluded from
      /// this set.
      /// </summary>
      public void SetDefaultActions() {
         Left.AddDefaultBinding( InputControlType.DPadLeft );
         Left.AddDefaultBinding( InputControlType.LeftStickLeft );
         Right.AddDefaultBinding( InputControlType.DPadRight );
         Right.AddDefaultBinding( InputControlType.LeftStickRight );
         Accelerate.AddDefaultBinding( InputControlType.Action1 );
         Accelerate.AddDefaultBinding( InputControlType.RightBumper );
         Accelerate.AddDefaultBinding( InputControlType.RightTrigger );
         Nitro.AddDefaultBinding( InputControlType.Action2 );
         Nitro.AddDefaultBinding( InputControlType.Action3 );

         if (PlatformUtils.IsTV) {
            ExcludeDevices.AddRange(GetInputDeviceListByString(m_remoteDevicesClassNames));
         }
      }

      /// <summary>
      /// Only the six remote types add bindings; any other type leaves the set without bindings
      /// after ClearBindings.
      /// </summary>
      public void SetActionsByInputType(EInputType p_inputType) {
         switch (p_inputType) {
            case EInputType.AppleRemoteTilt2:
               SetAppleRemoteAActions();
               break;
            case EInputType.AppleRemoteTilt1:
               SetAppleRemoteBActions();
               break;
            case EInputType.AppleRemoteAutoAccelerate1:
               SetAppleRemoteCActions();
               break;
            case EInputType.AndroidRemoteClassic1:
               SetAndroidRemoteAActions();
               break;
            case EInputType.AndroidRemoteAutoAccelerate1:
               SetAndroidRemoteBActions();
               break;
            case EInputType.AndroidRemoteAutoAccelerate2:
               SetAndroidRemoteCActions();
               break;
         }
      }

      /// <summary>
      /// Accelerate on up and nitro on Action1; this is a classic type, so GetVerticalAxis does not
      /// invert the value.
      /// </summary>
      private void SetAndroidRemoteAActions() {
         Left.AddDefaultBinding( InputControlType.DPadLeft ); // Left dpad button
         Left.AddDefaultBinding( InputControlType.LeftStickLeft ); // Left dpad rotation
         Right.AddDefaultBinding( InputControlType.DPadRight ); // Right dpad button
         Right.AddDefaultBinding( InputControlType.LeftStickRight ); // Right dpad rotation
         Accelerate.AddDefaultBinding( InputControlType.DPadUp ); // Top dpad / rotation
         Accelerate.AddDefaultBinding( InputControlType.LeftStickUp ); // Top joystick
         Nitro.AddDefaultBinding( InputControlType.Action1 ); // Ok / Rewind button
         IncludeDevices.AddRange( GetInputDeviceListByString( m_remoteDevicesClassNames ) );
      }

      /// <summary>
      /// Accelerate on Action1 and nitro on up; this is an auto type, so holding Action1 lowers
      /// throttle.
      /// </summary>
      private void SetAndroidRemoteBActions() {
         Left.AddDefaultBinding( InputControlType.DPadLeft ); // Left dpad button
         Left.AddDefaultBinding( InputControlType.LeftStickLeft ); // Left dpad rotation
         Right.AddDefaultBinding( InputControlType.DPadRight ); // Right dpad button
         Right.AddDefaultBinding( InputControlType.LeftStickRight ); // Right dpad rotation
         Accelerate.AddDefaultBinding( InputControlType.Action1 ); // Ok / Rewind button
         Nitro.AddDefaultBinding( InputControlType.DPadUp ); // Top dpad / rotation
         Nitro.AddDefaultBinding( InputControlType.LeftStickUp ); // Top joystick
         IncludeDevices.AddRange( GetInputDeviceListByString( m_remoteDevicesClassNames ) );
      }

      /// <summary>
      /// Accelerate on down and nitro on up; the value is inverted because this is an auto type.
      /// </summary>
      private void SetAndroidRemoteCActions() {
         Left.AddDefaultBinding( InputControlType.DPadLeft ); // Left dpad button
         Left.AddDefaultBinding( InputControlType.LeftStickLeft ); // Left dpad rotation
         Right.AddDefaultBinding( InputControlType.DPadRight ); // Right dpad button
         Right.AddDefaultBinding( InputControlType.LeftStickRight ); // Right dpad rotation
         Accelerate.AddDefaultBinding( InputControlType.DPadDown ); // Bottom dpad / rotation
         Accelerate.AddDefaultBinding( InputControlType.LeftStickDown ); // Bottom joystick
         Nitro.AddDefaultBinding( InputControlType.DPadUp ); // Top dpad / rotation
         Nitro.AddDefaultBinding( InputControlType.LeftStickUp ); // Top joystick
         IncludeDevices.AddRange( GetInputDeviceListByString( m_remoteDevicesClassNames ) );
      }

      /// <summary>
      /// No steering bindings, so Move stays 0 and GetHorizontalAxis falls back to tilt for
      /// AppleRemoteTilt2.
      /// </summary>
      private void SetAppleRemoteAActions() {
         Accelerate.AddDefaultBinding( InputControlType.Action1 );
         Nitro.AddDefaultBinding( InputControlType.Action2 );
         IncludeDevices.AddRange( GetInputDeviceListByString( m_remoteDevicesClassNames ) );
      }

      /// <summary>
      /// Same bindings as SetAppleRemoteAActions; this one is used for AppleRemoteTilt1.
      /// </summary>
      private void SetAppleRemoteBActions() {
         Accelerate.AddDefaultBinding( InputControlType.Action1 );
         Nitro.AddDefaultBinding( InputControlType.Action2 );
         IncludeDevices.AddRange( GetInputDeviceListByString( m_remoteDevicesClassNames ) );
      }

      /// <summary>
      /// Adds stick steering, which AppleRemoteAutoAccelerate1 reads through Move.
      /// </summary>
      private void SetAppleRemoteCActions() {
         Left.AddDefaultBinding( InputControlType.LeftStickLeft );
         Right.AddDefaultBinding( InputControlType.LeftStickRight );
         Accelerate.AddDefaultBinding( InputControlType.Action1 );
         Nitro.AddDefaultBinding( InputControlType.Action2 );
         IncludeDevices.AddRange( GetInputDeviceListByString( m_remoteDevicesClassNames ) );
      }

      /// <summary>
      /// Move has no bindings of its own; it follows Left and Right.
      /// </summary>
      public void ClearBindings() {
         Left.ClearBindings();
         Right.ClearBindings();
         Accelerate.ClearBindings();
         Nitro.ClearBindings();
      }

      /// <summary>
      /// Class names resolved by reflection in GetInputDeviceListByString.
      /// </summary>
      private static readonly string[] m_remoteDevicesClassNames = new string[] {
            "InControl.AmazonFireTVRemoteProfile",
            "InControl.AndroidTVRemoteProfile",
            "InControl.AppleTVRemoteProfile",
            "InControl.NexusPlayerRemoteProfile",
            "InControl.Xbox360AmazonProfile",
            "InControl.Xbox360AndroidProfile",
            "InControl.Xbox360LinuxProfile",
            "InControl.Xbox360MacProfile",
            "InControl.Xbox360RockCandyAndroidProfile",
            "InControl.Xbox360WinProfile",
            "InControl.XboxOneMacProfile",
            "InControl.XboxOneProfile",
            "InControl.XboxOneWin10Profile",
         };

      /// <summary>
      /// Each call builds a new list with a new UnityInputDevice per profile. Type.GetType with a
      /// name that is not assembly-qualified searches only the calling assembly and mscorlib.
      /// </summary>
      private static List<InputDevice> GetInputDeviceListByString(params string[] p_deviceClassNames) {
         List<InputDevice> devices = new List<InputDevice>();
         foreach (string deviceClassName in p_deviceClassNames) {
            System.Type type = System.Type.GetType( deviceClassName );
            UnityInputDeviceProfileBase profileBase = System.Activator.CreateInstance( type ) as UnityInputDeviceProfileBase;
            devices.Add( new UnityInputDevice( profileBase ) ); ;
         }
         return devices;
      }
   }
}
