/*
 * Manages the language picker. Each LangPatti entry is tinted green when its index equals the
 * saved LangNo and grey otherwise, and LangCodeStr supplies the code text shown in two labels. On
 * the first Start, while FT is not 1, every entry is grey and the OK button is shown. On later
 * starts the saved choice is highlighted and OK is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLanguage : MonoBehaviour {

    public GameObject[] LangPatti;

    public GameObject OkBtn;

    public string[] LangCodeStr;

    public Text LanguageCode;
    public Text LanguageCode2;

	// Use this for initialization
	void Start () {


        if (PlayerPrefs.GetInt("FT")!= 1)
        {
            OkBtn.SetActive(true);

            for (int i = 0; i < LangPatti.Length; i++)
            {
               
                        LangPatti[i].GetComponent<Image>().color = new Color32(73, 73, 73, 255);
                    
            }
            PlayerPrefs.SetInt("FT", 1);
        }
        else
        {
            OkBtn.SetActive(false);

            for (int i = 0; i < LangPatti.Length; i++)
            {
                if (PlayerPrefs.GetInt("LangNo") == i)
                {
                    LangPatti[i].GetComponent<Image>().color = new Color32(0, 180, 0, 255);
                }
                else
                {
                    LangPatti[i].GetComponent<Image>().color = new Color32(73,73,73, 255);
                }
            }
        }





       // LangNo indexes LangCodeStr directly, and a missing key reads as 0, so LangCodeStr needs
       // at least one entry and every stored value must be a valid index.
       LanguageCode.text = LangCodeStr[PlayerPrefs.GetInt("LangNo")];
       LanguageCode2.text =  LangCodeStr[PlayerPrefs.GetInt("LangNo")];

    }
	
	/// <summary>
	/// Stores the choice, hides OK and repaints the entries: the chosen index green, all the others
	/// grey.
	/// </summary>
	public void _SelectLanguage (int LangNo)
    {

        PlayerPrefs.SetInt("LangNo" , LangNo);
        OkBtn.SetActive(false);
        LanguageCode.text = LangCodeStr[LangNo];
        LanguageCode2.text = LangCodeStr[LangNo];
        for (int i = 0; i < LangPatti.Length; i++)
        {
            if (LangNo == i)
            {
                LangPatti[i].GetComponent<Image>().color = new Color32(0 , 180,0, 255);
            }
            else
            {
                LangPatti[i].GetComponent<Image>().color = new Color32(73,73,73, 255);
            }
        }



    }

	// Update is called once per frame
	void Update () {


        // R clears every PlayerPrefs key, including coins, unlocks and the first-run flags, and
        // reloads the scene; P only reloads it.
        if (Input.GetKeyDown(KeyCode.R))

        {
            
            PlayerPrefs.DeleteAll();
            Application.LoadLevel(Application.loadedLevel);
        }


        if (Input.GetKeyDown(KeyCode.P))

        {
            Application.LoadLevel(Application.loadedLevel);
        }
    

	
	}
}
