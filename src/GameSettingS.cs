/*
 * Applies and remembers the graphics quality and sound choices. The button handlers set the Unity
 * quality level or the global listener volume and store a code in PlayerPrefs. Start reapplies the
 * stored codes when the scene opens. ChangeButtonColor reads the codes back, paints the selected
 * buttons green and paints the others grey. Quality codes 1, 2 and 3 map to quality levels 5, 3
 * and 0, and Sound code 1 means muted while 0 means full volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSettingS : MonoBehaviour {

    public GameObject HighBtn;
    public GameObject MediamBtn;
    public GameObject LowBtn;
    public GameObject SoundOn;
    public GameObject SoundOff;


    /// <summary>
    /// A value other than 1, 2 or 3 changes neither the quality level nor the stored code, but the
    /// buttons are still repainted.
    /// </summary>
    public void GraphicsSetting(int i)
    {
        if (i == 1)
        {
            // Passing true also applies the expensive changes, such as anti-aliasing, immediately.
            QualitySettings.SetQualityLevel(5, true);
            PlayerPrefs.SetInt("Quality", 1);
        }
        if (i == 2)
        {
            QualitySettings.SetQualityLevel(3, true);
            PlayerPrefs.SetInt("Quality", 2);
        }
        if (i == 3)
        {
            QualitySettings.SetQualityLevel(0, true);
            PlayerPrefs.SetInt("Quality", 3);
        }

        ChangeButtonColor();
    }


    /// <summary>
    /// A value other than 0 or 1 leaves the volume and the stored code unchanged.
    /// </summary>
    public void SoundOnOff(int i)
    {
        if (i == 1)
        {
            AudioListener.volume = 0;//off mutes the sound
            PlayerPrefs.SetInt("Sound", 1);
        }
        if (i == 0)
        {
            AudioListener.volume = 1;//on sets to full
            PlayerPrefs.SetInt("Sound", 0);
        }

        ChangeButtonColor();
    }




    /// <summary>
    /// Every button is reset to grey first, so only the stored choices end up green.
    /// </summary>
    void ChangeButtonColor()
    {
        HighBtn.GetComponent<Image>().color = new Color32(170, 170, 170, 255);
        LowBtn.GetComponent<Image>().color = new Color32(170, 170, 170, 255);
        MediamBtn.GetComponent<Image>().color = new Color32(170, 170, 170, 255);

        SoundOn.GetComponent<Image>().color = new Color32(170, 170, 170, 255);
        SoundOff.GetComponent<Image>().color = new Color32(170, 170, 170, 255);

        // GetInt returns 0 when Quality was never saved, so a fresh install highlights the High
        // button.
        if (PlayerPrefs.GetInt("Quality") == 1 || PlayerPrefs.GetInt("Quality") == 0)
        {
            HighBtn.GetComponent<Image>().color = new Color32(100, 255, 0, 255);
        }
        if (PlayerPrefs.GetInt("Quality") == 2)
        {
            MediamBtn.GetComponent<Image>().color = new Color32(100, 255, 0, 255);
        }
        if (PlayerPrefs.GetInt("Quality") == 3)
        {
            LowBtn.GetComponent<Image>().color = new Color32(100, 255, 0, 255);
        }

        // Sound code 1 (muted) highlights the SoundOn object, and code 0 highlights SoundOff.
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            SoundOn.GetComponent<Image>().color = new Color32(100, 255, 0, 255);
        }

        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            SoundOff.GetComponent<Image>().color = new Color32(100, 255, 0, 255);
        }
    }


    // Use this for initialization
    void Start () {


        // When Quality was never saved it reads as 0, none of these branches runs, and the
        // project's default quality level stays in effect.
        if (PlayerPrefs.GetInt("Quality") == 1)
        {
            QualitySettings.SetQualityLevel(5, true);
            PlayerPrefs.SetInt("Quality", 1);
        }
        if (PlayerPrefs.GetInt("Quality") == 2)
        {
            QualitySettings.SetQualityLevel(3, true);
            PlayerPrefs.SetInt("Quality", 2);
        }
        if (PlayerPrefs.GetInt("Quality") == 3)
        {
            QualitySettings.SetQualityLevel(0, true);
            PlayerPrefs.SetInt("Quality", 3);
        }



        // A missing Sound key reads as 0, so the second branch runs and the default is full
        // volume.
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            AudioListener.volume = 0;//off mutes the sound
            PlayerPrefs.SetInt("Sound", 1);
        }
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            AudioListener.volume = 1;//on sets to full
            PlayerPrefs.SetInt("Sound", 0);
        }

        ChangeButtonColor();
    }
	
	// Update is called once per frame
	void Update () {
		
	}


}
