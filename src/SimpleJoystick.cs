using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
[ExecuteInEditMode]
public class SimpleJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public RectTransform joystick;
    public RectTransform joystickSizeFolder;
    private Vector3 joystickCenter;
    private Vector2 textureCenter;
    private Vector2 defaultPos;
    public Anchor anchor;
    public JoystickTouchSize joystickTouchSize;

    public float joystickSize = 2.5f; //2.5 = 0.25
    private float radius;

    //Modifiers
    public float radiusModifier = 4.5f; //4.5 = 0.45

    public bool touchBasedPositioning;
    public bool overrideTouchSize;
    public float tbp_X = 50;
    public float tbp_Y = 75;
    public float cs_X = 5;
    public float cs_Y = 20;
    
    private void Start()
    {
        // Because of ExecuteInEditMode, Start also runs in the editor, so layout is only computed
        // while playing.
        if (Application.isPlaying)
        {
            UpdatePositioning();
        }
    }
    
    
    
    public enum Anchor
    {
        Left = 0,
        Right = 1
    }
    
    public enum JoystickTouchSize
    {
        Default,
        Medium,
        Large
    }
    
    /// <summary>
    /// Each axis is in -1..1 because UpdateJoystick clamps the knob to radius; radius stays 0 until
    /// UpdatePositioning has run.
    /// </summary>
    public Vector2 JoystickPosition
    {
        get
        {
            Vector2 pos = (Vector2)(joystick.position - joystickCenter);
            return pos / radius;
        }
    }

    public float JoystickDistance
    {
        get
        {
            float dist = Vector3.Distance(joystick.position, joystickCenter) / radius;
            return dist;
        }
    }
    
    public void OnPointerDown(PointerEventData touchInfo)
    {
        if (touchBasedPositioning)
        {
            // Moves the texture so that its centre sits under the finger.
            joystickSizeFolder.position = touchInfo.position - textureCenter;
            joystickCenter = touchInfo.position;
        }
        UpdateJoystick(touchInfo);
    }

    public void OnDrag(PointerEventData touchInfo)
    {
        UpdateJoystick(touchInfo);
    }

    public void OnPointerUp(PointerEventData touchInfo)
    {
        if (touchBasedPositioning)
        {
            joystickSizeFolder.position = defaultPos;
            joystickCenter = (Vector2)joystickSizeFolder.position + textureCenter;
        }
        // Snaps the knob back to the centre, so JoystickPosition reads zero after release.
        joystick.position = joystickCenter;
    }

    private void UpdateJoystick(PointerEventData touchInfo)
    {
        //Getting Joystick Vector2 position
        Vector2 pos = touchInfo.position - (Vector2)joystickCenter;
        
        //Setting Vector2 distance from Joystick position to finger position
        pos = Vector2.ClampMagnitude(pos, radius);
        
        //Setting final joystick position with distance offset
        joystick.transform.position = (Vector2)joystickCenter + pos;
    }

    
    /// <summary>
    /// Example: with Screen.height 1080 and joystickSize 2.5, size is 270 px; with radiusModifier
    /// 4.5, radius is 121.5 px.
    /// </summary>
    public void UpdatePositioning()
    {
        //Getting the raw SIZE (in pixels) of the Joystick using the quality and modifier
        float size = Screen.height * (joystickSize / 10);
        
        //Getting Radius which will limit the finger position
        radius = size * (radiusModifier / 10);

        //Getting rectTranform and fixing zoom issue with the Unity UI system
        RectTransform rt = GetComponent<RectTransform>();
        // Scale and rotation are reset so pixel sizes taken from Screen map one to one onto the
        // rect.
        if(rt.transform.localScale != Vector3.one)
            rt.transform.localScale = Vector3.one;
        
        if(rt.rotation != Quaternion.identity)
            rt.rotation = Quaternion.identity;
        
        //Confinguring a position where the texture should me placed
        Vector2 pos = ConfigureTexturePosition(size);

        //Configuring positioning if touchSizeOverride is enabled
        if (overrideTouchSize)
        {
            //Setting World space for touch
            //Using custom inputs to check the value
            float wValue = tbp_X / 100;
            float hValue = tbp_Y / 100;
            
            //Changing the sizeDelta of the touchInput
            rt.sizeDelta = new Vector2(Screen.width * wValue, Screen.height * hValue);

            //Changing values depending on the dropdown result
            if (anchor == Anchor.Left)
            {
                rt.transform.position = new Vector2(0, 0);
            }
            else
            {
                if (overrideTouchSize)
                {
                    rt.transform.position = new Vector2(Screen.width - rt.sizeDelta.x, 0);
                }
                else
                {
                    rt.transform.position = new Vector2(Screen.width / 2, 0);
                }
            }
        }
        else
        {
            float offset;
            
            if(joystickTouchSize == JoystickTouchSize.Large)
                offset = 2f;
            else if(joystickTouchSize == JoystickTouchSize.Medium)
                offset = 1.51f;
            else
                offset = 1.01f;

            Vector2 size2 = new Vector2(size, size);
            rt.sizeDelta = size2 * offset;
            // Grows the touch area by offset and shifts it by half the extra size so the texture
            // stays centred; size 270 on Large gives 540, shifted by 135.
            rt.transform.position = pos - (rt.sizeDelta - size2) / 2;
        }

        //Get Center of the TouchInput
        if (touchBasedPositioning)
        {
            // textureCenter is half the texture size, so positioning the folder at touch minus
            // textureCenter centres it on the finger.
            textureCenter = new Vector2(size / 2, size / 2);
            defaultPos = pos;
        }

        //Change size of the joystick
        joystickSizeFolder.sizeDelta = new Vector2(size, size);
        // The folder must be placed before the centre is read from the knob on the next line.
        joystickSizeFolder.position = pos;
        
        //Fixing position of joystick
        joystickCenter = joystick.position;
    }

    //Function to calculate a position for the joystick texture
    private Vector2 ConfigureTexturePosition(float textureSize)
    {
        Vector2 pos;
        
        //Getting values from cs_X and cs_Y as fractions of the screen
        float pX = cs_X / 100;
        float pY = cs_Y / 100;
        
        // Equals (Screen.width - textureSize) * pX, so cs_X 0..100 keeps the texture on screen;
        // width 1920, size 270, cs_X 5 gives 82.5.
        float x = Screen.width * pX - textureSize * pX;
        float y = Screen.height * pY - textureSize * pY;

        if (anchor == Anchor.Left)
        {
            pos.x = x;
        }
        else
        {
            // Right anchor mirrors the same offset from the right edge.
            pos.x = Screen.width - textureSize - x;
        }

        pos.y = y;

        return pos;
    }
}
