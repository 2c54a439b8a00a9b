/*
 * Turns touches on four on-screen buttons, plus tilt or a mobileDirection control, into static
 * driving inputs. Start sizes and centres the buttons from the screen width. Update reads steering
 * from one source chosen by isAcceleration, then checks every touch against each button. These
 * values stay in place between frames until a later touch changes them. Switch flips the steering
 * source.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GasScript : MonoBehaviour
{
    public GUITexture gasPedal;
    public GUITexture frenPedal;
    public GUITexture handBrakeTexture;
    public GUITexture boostButton;
    public Texture2D handBrake1;
    public Texture2D handBrake2;
    [NonSerialized]
    public static float motor;
    [NonSerialized]
    public static float brake;
    [NonSerialized]
    public static float steer;
    [NonSerialized]
    public static bool boost;
    [NonSerialized]
    public static bool handbrake;
    [NonSerialized]
    public static float handbrakeinput;
    public bool isAcceleration;
    private Vector3 ilkPozisyon;
    public mobileDirection direction;

    static GasScript()
    {
        boost = false;
    }

    public virtual void Start()
    {
        // This reading is the zero point for tilt steering, so the device's angle at Start counts
        // as straight.
        ilkPozisyon = Input.acceleration;
        gasPedal = GameObject.FindGameObjectWithTag("Gas").guiTexture;
        frenPedal = GameObject.FindGameObjectWithTag("Fren").guiTexture;
        handBrakeTexture = GameObject.FindGameObjectWithTag("HandBrake").guiTexture;
        boostButton = GameObject.FindGameObjectWithTag("Boost").guiTexture;
        // Each step reads pixelInset, changes one field and writes it back, because Rect is a
        // struct and editing the returned copy would not stick.
        int wit = Screen.width / 10;
        Rect pixelInset = gasPedal.guiTexture.pixelInset;
        pixelInset.width = wit;
        Rect rect2;
        gasPedal.guiTexture.pixelInset = rect2 = pixelInset;
        //X position 
        int wit2 = -(Screen.width / 10) / 2;
        Rect pixelInset2 = gasPedal.guiTexture.pixelInset;
        pixelInset2.x = wit2;
        Rect rect3;
        gasPedal.guiTexture.pixelInset = rect3 = pixelInset2;

        //Button height
        int wit3 = Screen.width / 10;
        Rect pixelInset3 = gasPedal.guiTexture.pixelInset;
        pixelInset3.height = wit3;
        Rect rect4;
        gasPedal.guiTexture.pixelInset = rect4 = pixelInset3;
        //Y position 
        int wit4 = -(Screen.width / 10) / 2;
        Rect pixelInset4 = gasPedal.guiTexture.pixelInset;
        pixelInset4.y = wit4;
        Rect rect5;
        gasPedal.guiTexture.pixelInset = rect5 = pixelInset4;
        //FREN
        int wit5 = Screen.width / 10;
        Rect pixelInset5 = frenPedal.guiTexture.pixelInset;
        pixelInset5.width = wit5;
        Rect rect6;
        frenPedal.guiTexture.pixelInset = rect6 = pixelInset5;
        //X position 
        int wit6 = -(Screen.width / 10) / 2;
        Rect pixelInset6 = frenPedal.guiTexture.pixelInset;
        pixelInset6.x = wit6;
        Rect rect7;
        frenPedal.guiTexture.pixelInset = rect7 = pixelInset6;

        //Button height
        int wit7 = Screen.width / 10;
        Rect pixelInset7 = frenPedal.guiTexture.pixelInset;
        pixelInset7.height = wit7;
        Rect rect8;
        frenPedal.guiTexture.pixelInset = rect8 = pixelInset7;
        //Y position 
        int wit8 = -(Screen.width / 10) / 2;
        Rect pixelInset8 = frenPedal.guiTexture.pixelInset;
        pixelInset8.y = wit8;
        Rect rect9;
        frenPedal.guiTexture.pixelInset = rect9 = pixelInset8;
        //HANDBREAK
        int wit9 = Screen.width / 5;
        Rect pixelInset9 = handBrakeTexture.guiTexture.pixelInset;
        pixelInset9.width = wit9;
        Rect rect10;
        handBrakeTexture.guiTexture.pixelInset = rect10 = pixelInset9;
        //X position 
        int wit10 = -(Screen.width / 5) / 2;
        Rect pixelInset10 = handBrakeTexture.guiTexture.pixelInset;
        pixelInset10.x = wit10;
        Rect rect11;
        handBrakeTexture.guiTexture.pixelInset = rect11 = pixelInset10;

        //Button height
        int wit11 = Screen.width / 5;
        Rect pixelInset11 = handBrakeTexture.guiTexture.pixelInset;
        pixelInset11.height = wit11;
        Rect rect12;
        handBrakeTexture.guiTexture.pixelInset = rect12 = pixelInset11;
        //Y position 
        int wit12 = -(Screen.width / 5) / 2;
        Rect pixelInset12 = handBrakeTexture.guiTexture.pixelInset;
        pixelInset12.y = wit12;
        Rect rect13;
        handBrakeTexture.guiTexture.pixelInset = rect13 = pixelInset12;

        //Boost
        int wit13 = Screen.width / 10;
        Rect pixelInset13 = boostButton.guiTexture.pixelInset;
        pixelInset13.width = wit13;
        Rect rect14;
        boostButton.guiTexture.pixelInset = rect14 = pixelInset13;
        //X position 
        int wit14 = -(Screen.width / 10) / 2;
        Rect pixelInset14 = boostButton.guiTexture.pixelInset;
        pixelInset14.x = wit14;
        Rect rect15;
        boostButton.guiTexture.pixelInset = rect15 = pixelInset14;

        //Button height
        int wit15 = Screen.width / 10;
        Rect pixelInset15 = boostButton.guiTexture.pixelInset;
        pixelInset15.height = wit15;
        Rect rect16;
        boostButton.guiTexture.pixelInset = rect16 = pixelInset15;
        //Y position 
        int wit16 = -(Screen.width / 10) / 2;
        Rect pixelInset16 = boostButton.guiTexture.pixelInset;
        pixelInset16.y = wit16;
        Rect rect17;
        boostButton.guiTexture.pixelInset = rect17 = pixelInset16;
    }

    public virtual void Update()
    {
        // Enabling the mobileDirection component while it is the steering source, and disabling it
        // during tilt, keeps only one control active.
        if (!isAcceleration)
        {
            steer = -mobileDirection._egim; //0 ile -1 arasinda sinirliyiz ondan bunla carpiyoruz.
            direction.enabled = true;
        } else {
            // Steer is the sideways tilt relative to the Start reading.
            steer = Input.acceleration.x - ilkPozisyon.x;
            direction.enabled = false;
        }
        foreach (Touch hit in Input.touches)
        {
            // Began, Moved or Stationary over the handbrake holds it; only an Ended touch over the
            // same texture lets it go.
            if (handBrakeTexture.HitTest(hit.position))
                if(hit.phase == TouchPhase.Began || hit.phase == TouchPhase.Stationary || hit.phase == TouchPhase.Moved)
                {
                    handBrakeTexture.texture = handBrake2;
                    handbrake = true;
                    handbrakeinput = 1;
                }
            if (handBrakeTexture.HitTest(hit.position) && hit.phase == TouchPhase.Ended)
            {
                handBrakeTexture.texture = handBrake1;
                handbrake = false;
                handbrakeinput = 0;
            }        
            //gase basiyoruz
            if (gasPedal.HitTest(hit.position) && hit.phase == TouchPhase.Stationary)
                motor = 1;
            else if (gasPedal.HitTest(hit.position))
                if (hit.phase == TouchPhase.Ended || hit.phase == TouchPhase.Moved)
                    motor = 0;
            //break e basiyoruz
            if (frenPedal.HitTest(hit.position) && hit.phase == TouchPhase.Stationary)
                motor = -1;
            else if (frenPedal.HitTest(hit.position))
                if (hit.phase == TouchPhase.Ended || hit.phase == TouchPhase.Moved)
                    motor = 0;
            //boosta basiyoruz
            if (boostButton.HitTest(hit.position) && hit.phase != TouchPhase.Ended)
                boost = true;
            else if (boostButton.HitTest(hit.position) && hit.phase == TouchPhase.Ended)
                boost = false;
        }
    }

    public virtual void Switch()
    {
        isAcceleration = !isAcceleration;
    }

    public virtual void Main()
    {
    }
}
